using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace FenteLix.Kit;

/// <summary>
/// A plate that holds several pictures and hands the cuts it is given on to the one in front,
/// its Target, so reactions notch the picture the eye reads as the message.
/// </summary>
internal sealed class CutForward : Grid, ICuttable
{
    private Func<Size, IReadOnlyList<Cut>>? _cuts;
    private FrameworkElement? _target;

    /// <summary>The picture that takes the cuts; cuts set before it arrive with it.</summary>
    public FrameworkElement? Target
    {
        get => _target;
        set
        {
            _target = value;
            if (_cuts is not null && value is ICuttable cuttable) cuttable.SetCuts(_cuts);
        }
    }

    public void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts)
    {
        _cuts = cuts;
        if (_target is ICuttable cuttable) cuttable.SetCuts(cuts);
    }
}
