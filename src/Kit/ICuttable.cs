using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace FenteLix.Kit;

/// <summary>A host that takes cut shapes for a given size.</summary>
internal interface ICuttable
{
    /// <summary>
    /// Takes a function of size rather than fixed shapes, so cuts can be rebuilt for each new size.
    /// </summary>
    void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts);
}
