using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace FenteLix.Kit;

/// <summary>
/// Lays a single child out at <see cref="Factor"/> of its size, reserving that space.
/// The child draws at the factor through a transform the panel installs on it.
/// </summary>
internal sealed class ScalePanel : Panel
{
    /// <summary>The text size the process launched with.</summary>
    public static double Launched { get; set; } = 1;

    double _scale = 1;
    readonly ScaleTransform _transform = new();

    public double Factor
    {
        get => _scale;
        set
        {
            // The clamp also keeps the divisions in measure and arrange away from zero.
            _scale = Math.Clamp(value, 0.5, 3);
            _transform.ScaleX = _scale;
            _transform.ScaleY = _scale;
            InvalidateMeasure();
        }
    }

    public UIElement? Child
    {
        get => Children.Count > 0 ? Children[0] : null;
        set
        {
            // The panel holds at most one child, and the shared transform moves to each new one.
            Children.Clear();
            if (value is null)
            {
                return;
            }
            value.RenderTransform = _transform;
            Children.Add(value);
        }
    }

    protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size available)
    {
        if (Child is not { } child)
        {
            return default;
        }
        // The child measures in its own units. Width 300 at factor 1.5 gives it 200, and a desired
        // width of 200 reports 300.
        child.Measure(new Windows.Foundation.Size(available.Width / _scale, available.Height / _scale));
        var d = child.DesiredSize;
        return new Windows.Foundation.Size(Math.Min(available.Width, d.Width * _scale), Math.Min(available.Height, d.Height * _scale));
    }

    protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size final)
    {
        // The child arranges in its own units, and the transform scales it back up to fill the
        // final size.
        Child?.Arrange(new Windows.Foundation.Rect(0, 0, final.Width / _scale, final.Height / _scale));
        return final;
    }
}
