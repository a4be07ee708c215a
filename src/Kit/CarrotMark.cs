/*
 * Draws an animated carrot badge by building a nested tree of canvases from path strings, where
 * each layer carries one transform, and then changing those transforms on every rendered frame.
 * The constructor builds the tree and reads the system animation setting once. Loaded starts the
 * stopwatch and hooks CompositionTarget.Rendering, and Unloaded unhooks it. Each frame sets an
 * idle sway, a leaf wobble, either a tap hop or a periodic idle hop, and a glint that slides along
 * the highlight stroke. Keys eases between keyframes and Cycle turns clock time into a repeating
 * 0–1 phase.
 */
using System;
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

internal sealed class CarrotMark : Grid
{
    /// <summary>
    /// Tap animation length in seconds; the tap curves also reuse it as their 0.7 keyframe time on
    /// the normalized 0–1 scale.
    /// </summary>
    const double TapLength = 0.7;
    const double LeafBaseX = 32.5;
    const double LeafBaseY = 31;
    const double GlintWidth = 1.8;
    readonly Path _glint;
    /// <summary>
    /// Null until the first tap, then the stopwatch time of the latest tap.
    /// </summary>
    double? _tappedAt;
    readonly bool _moving;
    /// <summary>
    /// Pivots are in the 124-unit scene space, so the hop scales about the carrot tip and the leaf
    /// transforms turn about the leaf base.
    /// </summary>
    readonly CompositeTransform _hop = new() { CenterX = 32, CenterY = CarrotPaths.TipY };
    readonly CompositeTransform _sway = new() { CenterX = 32, CenterY = 60 };
    readonly CompositeTransform _flick = new() { CenterX = LeafBaseX, CenterY = LeafBaseY };
    readonly RotateTransform _leafLeft = new() { CenterX = LeafBaseX, CenterY = LeafBaseY };
    readonly RotateTransform _leafRight = new() { CenterX = LeafBaseX, CenterY = LeafBaseY };
    readonly RotateTransform _leafMiddle = new() { CenterX = LeafBaseX, CenterY = LeafBaseY };
    readonly Stopwatch _clock = new();

    public CarrotMark(double side)
    {
        FlowDirection = Microsoft.UI.Xaml.FlowDirection.LeftToRight;
        Width = side;
        Height = side;
        // Read only once. When animations are off, the clock never starts, Frame is never hooked,
        // and taps only play the sound.
        _moving = new Windows.UI.ViewManagement.UISettings().AnimationsEnabled;
        // The scene is drawn in fixed 124×124 units, and the Viewbox added later scales it to the
        // requested side.
        Canvas scene = new() { Width = 124, Height = 124 };
        Canvas fixed_ = Layer(scene, new TranslateTransform { X = 30, Y = 4 });
        Canvas aside = Layer(fixed_, new RotateTransform { CenterX = CarrotPaths.PivotX, CenterY = CarrotPaths.PivotY, Angle = CarrotPaths.Tilt });
        // The sway canvas is nested inside the hop canvas, which sits inside the tilt, so a hop
        // moves the already swaying carrot.
        Panel moving = Layer(Layer(aside, _hop), _sway);
        Panel leaves = Layer(moving, _flick);
        leaves.Children.Add(Fill(CarrotPaths.LeafLeft, 0x2EB24F, _leafLeft));
        leaves.Children.Add(Fill(CarrotPaths.LeafRight, 0x2EB24F, _leafRight));
        // The middle leaf and stem get their own rotation on top of the shared flick, while the
        // side leaves rotate on their Path transforms.
        Panel front = Layer(leaves, _leafMiddle);
        front.Children.Add(Fill(CarrotPaths.LeafMiddle, 0x4CD873));
        front.Children.Add(Stroke(CarrotPaths.Stem, 0x1F8A3C, 1.4));
        moving.Children.Add(new Path
        {
            Data = Geometry(CarrotPaths.Body),
            Fill = new LinearGradientBrush
            {
                MappingMode = BrushMappingMode.Absolute,
                StartPoint = new Windows.Foundation.Point(19, 0), EndPoint = new Windows.Foundation.Point(45, 0),
                GradientStops = { new GradientStop { Color = Theme.C(0xFFFF8F3A), Offset = 0 }, new GradientStop { Color = Theme.Carrot, Offset = 0.5 }, new GradientStop { Color = Theme.C(0xFFD9570A), Offset = 1 } },
            },
        });
        Path highlight = Stroke(CarrotPaths.Highlight, 0xFFB27A, 2.2);
        highlight.Opacity = 0.55;
        moving.Children.Add(highlight);
        _glint = Stroke(CarrotPaths.Highlight, 0xFFD2AE, GlintWidth);
        _glint.Opacity = 0;
        // Added after the highlight and before the grate, so the grate lines draw over the glint.
        moving.Children.Add(_glint);
        Path grate = Stroke(CarrotPaths.Rings, 0xB94E08, 1.3);
        grate.Opacity = 0.6;
        moving.Children.Add(grate);
        Children.Add(new Viewbox { Child = scene });
        // A transparent brush, unlike no brush, lets the whole square receive Tapped.
        Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        Tapped += (_, _) =>
        {
            Sounds.Carrot();
            if (_moving)
                _tappedAt = _clock.Elapsed.TotalSeconds;
        };
        Loaded += (_, _) =>
        {
            if (!_moving)
                return;
            _clock.Start();
            CompositionTarget.Rendering += Frame;
        };
        Unloaded += (_, _) => CompositionTarget.Rendering -= Frame;
    }

    void Frame(object? sender, object e)
    {
        double seconds = _clock.Elapsed.TotalSeconds;
        double? tapped = _tappedAt;
        // Null when there has never been a tap.
        double? since = tapped is { } t ? seconds - t : null;
        // Period of 4.8 s. At 0 s, sway is 1, giving a rotation of -2.5° and a scale of 1. At 2.4
        // s it is -1, giving 2.5° and a scale of 1.02.
        double sway = Math.Cos(2 * Math.PI * seconds / 4.8);
        _sway.Rotation = -2.5 * sway;
        _sway.ScaleX = _sway.ScaleY = 1 + 0.010 * (1 - sway);
        _leafLeft.Angle = -3 * (1 - Math.Cos(2 * Math.PI * seconds / 3.1));
        _leafMiddle.Angle = 0.5 - 2.5 * Math.Cos(2 * Math.PI * (seconds - 0.4) / 3.7);
        _leafRight.Angle = 3.5 * (1 - Math.Cos(2 * Math.PI * (seconds - 0.9) / 3.4));
        double u;
        double lift;
        double stretch;
        double squash;
        double twist;
        double spin;
        // The s >= 0 check ignores tap times later than the current frame time.
        if (since is { } s && s >= 0 && s < TapLength)
        {
            // For example, s = 0.28 gives u = 0.4, the frame where lift reaches its -10 peak.
            u = s / TapLength;
            lift = Keys(u, (0, 0), (0.15, 0), (0.4, -10), (TapLength, 0), (1, 0));
            stretch = Keys(u, (0, 1), (0.15, 1.050), (0.4, 0.96), (TapLength, 1.04), (1, 1));
            squash = Keys(u, (0, 1), (0.15, 0.940), (0.4, 1.05), (TapLength, 0.96), (1, 1));
            twist = Keys(u, (0, 1), (0.4, 1.15), (TapLength, 0.96), (1, 1));
            spin = Keys(u, (0, 0), (0.4, -5), (TapLength, 3), (1, 0));
        }
        else
        {
            // The idle hop, once every nine seconds.
            double phase = Cycle(seconds - 2.5, 9);
            lift = Keys(phase, (0, 0), (0.86, 0), (0.880, 0), (0.910, -7), (0.95, 0), (1, 0));
            stretch = Keys(phase, (0, 1), (0.86, 1), (0.88, 1.04), (0.910, 0.97), (0.95, 1.03), (0.975, 1.000), (1, 1));
            squash = Keys(phase, (0, 1), (0.86, 1), (0.88, 0.95), (0.910, 1.04), (0.95, 0.97), (0.975, 1.000), (1, 1));
            twist = Keys(phase, (0, 1), (0.890, 1), (0.92, 1.120), (0.95, 0.97), (0.98, 1.000), (1, 1));
            spin = Keys(phase, (0, 0), (0.890, 0), (0.92, -4), (0.95, 3), (0.98, 0), (1, 0));
        }
        // Negative lift moves the carrot up.
        _hop.TranslateY = lift;
        _hop.ScaleX = stretch; _hop.ScaleY = squash;
        _flick.ScaleY = _flick.ScaleX = twist; _flick.Rotation = spin;
        double glintPhase = Cycle(seconds - 1, 7);
        // glintStart is measured on a 0–50 scale along the highlight, and the lit window is 6
        // units wide.
        double glintStart = Keys(glintPhase, (0, -6), (0.55, -6), (0.78, 44), (1, 44));
        double glintBright = Keys(glintPhase, (0, 0), (0.55, 0), (0.62, 0.22), (0.78, 0.22), (0.85, 0), (1, 0));
        // For example, glintStart = 20 lights the highlight from 0.4 to 0.52 of its length. The
        // clamps trim the window at both ends.
        double glintFrom = Math.Max(0, glintStart / 50) * CarrotPaths.HighlightLength;
        double glintTo = Math.Min(1, (glintStart + 6) / 50) * CarrotPaths.HighlightLength;
        if (glintBright > 0 && glintTo > glintFrom)
        {
            // Dash values are multiples of stroke thickness, so the lengths are divided by
            // GlintWidth.
            _glint.StrokeDashArray = [0, glintFrom / GlintWidth, (glintTo - glintFrom) / GlintWidth, 41.544444444444444];
            _glint.Opacity = glintBright;
        }
        else
            _glint.Opacity = 0;
    }

    /// <summary>
    /// C# % keeps the sign of t, so negative t is shifted up. For example, t = -1 with length 7
    /// gives 6/7.
    /// </summary>
    static double Cycle(double t, double length) { double r = t % length; return (r < 0 ? r + length : r) / length; }

    /// <summary>
    /// Returns the value between the first keyframe whose time is at least u and the one before it.
    /// Past the last keyframe it holds that frame's value, and a zero-length segment jumps straight
    /// to its end value.
    /// </summary>
    static double Keys(double u, params (double Time, double Value)[] frames)
    {
        for (int i = 1; i < frames.Length; i++)
        {
            if (u <= frames[i].Time)
            {
                var (t0, v0) = frames[i - 1];
                var (t1, v1) = frames[i];
                double f = t1 > t0 ? (u - t0) / (t1 - t0) : 1;
                // Smoothstep 3f² − 2f³. For example, f = 0.25 gives 0.15625 and f = 0.5 gives 0.5.
                double e = f * f * (3 - 2 * f);
                return v0 + (v1 - v0) * e;
            }
        }
        return frames[^1].Value;
    }

    /// <summary>
    /// Returns the new canvas so that calls can chain into deeper layers.
    /// </summary>
    static Canvas Layer(Panel parent, Transform transform)
    {
        var c = new Canvas { RenderTransform = transform };
        parent.Children.Add(c);
        return c;
    }

    /// <summary>
    /// Parses path markup through the XAML value converter.
    /// </summary>
    static Geometry Geometry(string data) => (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data);

    /// <summary>
    /// The 24-bit colour is ORed with an opaque alpha byte.
    /// </summary>
    static Path Fill(string data, uint rgb, Transform? turn = null) =>
        new() { Data = Geometry(data), Fill = Theme.Brush(Theme.C(0xFF000000 | rgb)), RenderTransform = turn };

    static Path Stroke(string data, uint rgb, double width) =>
        new()
        {
            Data = Geometry(data),
            Stroke = Theme.Brush(Theme.C(0xFF000000 | rgb)),
            StrokeThickness = width,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
        };
}
