/*
 * Draws a bar chart of the last 60 round-trip samples. It shows a one-pixel baseline, one bar per
 * answered sample scaled to the largest visible value, and a full-height LostBrush bar for each
 * null sample. The element keeps no state of its own. Every property is registered with
 * AffectsRender, so assigning a new Values list or brush redraws it, but changing items inside the
 * same list object does not.
 */
using System.Windows;
using System.Windows.Media;

namespace FenteLix.Controls;

public sealed class Sparkline : FrameworkElement
{
    /// <summary>
    /// Floor for the vertical scale, so a run of tiny times such as all 1 ms doesn't draw
    /// full-height bars.
    /// </summary>
    const long MinScaleMs = 10;

    protected override void OnRender(DrawingContext dc)
    {
        var w = ActualWidth;
        var h = ActualHeight;
        // Needs at least 3 pixels of height: one for the baseline and two for the minimum bar.
        if (w <= 0 || h <= 2) return;

        // Flat baseline: the bottom edge is where "no reply" bars end.
        dc.DrawRectangle(BaseBrush, null, new Rect(0, h - 1, w, 1));

        var values = Values;
        if (values is null || values.Count == 0) return;

        var count = Math.Min(values.Count, 60);
        var first = values.Count - count;
        // Samples of 3, 8 and 25 ms give a max of 25; if every sample is under 10, the max stays
        // 10.
        long max = MinScaleMs;
        for (var i = first; i < values.Count; i++)
            if (values[i] is { } ms && ms > max) max = ms;

        // 60 slots across the width, filled from the right, so the newest
        // sample always sits at the right edge.
        var slot = w / 60;
        // Leaves a one-pixel gap between bars, but keeps each bar at least 1 pixel wide when a
        // slot is narrower than 2 pixels.
        var barW = Math.Max(1, Math.Floor(slot) - 1);
        var baseY = h - 1;
        for (var i = 0; i < count; i++)
        {
            // With 20 samples on a width of 300, each slot is 5 pixels and the first bar starts at
            // x = 200.
            var x = Math.Floor((60 - count + i) * slot);
            switch (values[first + i])
            {
                case { } ms:
                    // Bar height is proportional to max, with a minimum of 2 pixels so a 0 ms
                    // sample stays visible; baseY 39, 5 ms and max 10 give 19.5, which rounds to
                    // 20.
                    var barH = Math.Max(2, Math.Round(baseY * ms / max));
                    dc.DrawRectangle(BarBrush, null, new Rect(x, baseY - barH, barW, barH));
                    break;
                case null:
                    // A lost sample spans from the top edge down to the baseline.
                    dc.DrawRectangle(LostBrush, null, new Rect(x, 0, barW, baseY));
                    break;
            }
        }
    }

    public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
        nameof(Values), typeof(IReadOnlyList<long?>), typeof(Sparkline),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty BarBrushProperty = DependencyProperty.Register(
        nameof(BarBrush), typeof(Brush), typeof(Sparkline),
        new FrameworkPropertyMetadata(Brushes.Lime, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty LostBrushProperty = DependencyProperty.Register(
        nameof(LostBrush), typeof(Brush), typeof(Sparkline),
        new FrameworkPropertyMetadata(Brushes.Red, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty BaseBrushProperty = DependencyProperty.Register(
        nameof(BaseBrush), typeof(Brush), typeof(Sparkline),
        new FrameworkPropertyMetadata(Brushes.DarkGreen, FrameworkPropertyMetadataOptions.AffectsRender));

    public IReadOnlyList<long?>? Values
    {
        get => (IReadOnlyList<long?>?)GetValue(ValuesProperty);
        set => SetValue(ValuesProperty, value);
    }

    public Brush BarBrush
    {
        get => (Brush)GetValue(BarBrushProperty);
        set => SetValue(BarBrushProperty, value);
    }

    public Brush LostBrush
    {
        get => (Brush)GetValue(LostBrushProperty);
        set => SetValue(LostBrushProperty, value);
    }

    public Brush BaseBrush
    {
        get => (Brush)GetValue(BaseBrushProperty);
        set => SetValue(BaseBrushProperty, value);
    }

    public Sparkline()
    {
        // Aliased edges and pixel snapping keep the one-pixel bars and gaps crisp.
        RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
        SnapsToDevicePixels = true;
    }
}
