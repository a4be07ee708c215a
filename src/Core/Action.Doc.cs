
namespace FenteLix.Core;

/// <summary>
/// A concrete UI gesture (flyout tap / toast button). Each subtype holds
/// exactly the data that the old inline lambda captured from the shortlist
/// model. Execution resolves the model from
/// <see cref="ActionShortlist.Generation"/>; if it's gone the action is
/// silently dropped (matching the original lambdas' implicit null-guard).
/// </summary>
internal partial record Action;
