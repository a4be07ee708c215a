using System;
using System.Diagnostics;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI;
using Windows.UI.ViewManagement;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

/// <summary>Three paw prints stepping across in a fixed diagonal row.</summary>
/// A small canvas of three paw outlines that appear one after another, each growing into
/// its place as it fades in, then all fade out before the cycle starts again.
///
/// Every paw is its own path with its own transform, built once. Only the scale and the
/// opacity animate; there is no per-frame allocation and nothing moves.
internal sealed class PawPrints : Canvas
{
    const double Cycle = 1200;   // one prowl, ms
    const double Gap = 180;   // stagger between paws, ms
    const double In = 120;   // how fast a paw fades until it lands, ms
    const double Fade = 260;   // how long a paw takes to fade out, ms
    const double From = 0.6;   // the paw starts small and grows to its full size as it lands
    const double UnitsWide = 18;
    const double First = 0.85;   // where the first paw sits, in prints
    const double Step = 1.45;   // distance between paws, in prints
    const double RowWide = 4.8;
    const double RowTall = 2.8;
    const double Hop = 0.22;

    readonly bool _still;
    readonly Path[] _prints = new Path[3];
    readonly ScaleTransform[] _grow = new ScaleTransform[3];
    readonly Stopwatch _clock = new();
    readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromMilliseconds(16) };

    // While held, all prints stay solid.
    public static bool Held { get; set; }

    public PawPrints(Color? colour = null, double print = 10)
    {
        // With the default print of 10, the canvas is 48 × 28.
        Width = print * RowWide;   // one row, never a stack, so nothing overlaps
        Height = print * RowTall;
        _still = !new UISettings().AnimationsEnabled;
        var c = Theme.Brush(colour ?? Theme.TextSecondary);
        var unit = print / UnitsWide;

        for (int i = 0; i < 3; i++)
        {
            // One paw outline built from the shared path data, drawn once here; the nonzero
            // fill keeps the pad and toes solid.
            var geometry = new GeometryGroup { FillRule = FillRule.Nonzero };
            foreach (var g in PawPaths.All) geometry.Children.Add((Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), g));
            // Scales its own size in place, never moves.
            _grow[i] = new ScaleTransform { ScaleX = unit, ScaleY = unit };
            var left = print * (First + i * Step);          // each paw a clean step further along
            var wobble = i == 1 ? -Hop * print : Hop * print / 2;   // the middle paw sits a touch higher
            // Grow, then turn to its own angle, then sit at its place, all in one fixed spot.
            var twist = new TransformGroup();
            // Children apply in order, so each paw grows around the path origin before it is
            // rotated and placed. Reordering would make it slide while it grows.
            twist.Children.Add(_grow[i]);
            twist.Children.Add(new RotateTransform { Angle = Tilt[i] });
            twist.Children.Add(new TranslateTransform { X = left, Y = Height / 2 + wobble });

            // Starts invisible so nothing flashes before the first Frame.
            _prints[i] = new Path { Data = geometry, Fill = c, RenderTransform = twist, Opacity = 0 };
            Children.Add(_prints[i]);
        }

        AutomationProperties.SetAccessibilityView(this, Microsoft.UI.Xaml.Automation.Peers.AccessibilityView.Raw);
        _timer.Tick += (_, _) => Frame(unit);
        // The clock restarts on each load, so the walk begins with every paw hidden. Calling Frame
        // here sets the first frame before the first tick.
        Loaded += (_, _) => { _clock.Restart(); Frame(unit); _timer.Start(); };
        Unloaded += (_, _) => _timer.Stop();
    }

    // Opacity and scale only; geometry, rotation and position are never touched after construction.
    void Frame(double unit)
    {
        var t = _clock.Elapsed.TotalMilliseconds % Cycle;
        for (int i = 0; i < 3; i++)
        {
            double o, s;
            if (!Held)
            {
                if (!_still)
                {
                    // Each paw steps up the diagonal in turn.
                    (o, s) = At(t, i);
                }
                else
                {
                    // Reduced motion: all prints pulse slowly in and out together rather than walking.
                    o = 0.45 + 0.35 * Math.Sin(_clock.Elapsed.TotalMilliseconds / Cycle * Math.PI * 2);
                    s = 1;
                }
            }
            else
            {
                // Held: keep them solid at full size.
                o = 1;
                s = 1;
            }
            _prints[i].Opacity = o;
            _grow[i].ScaleX = unit * s;
            _grow[i].ScaleY = unit * s;
        }
    }

    static readonly double[] Tilt = { -14, 6, 22 }; // each paw pressed at its own angle

    // Fade in and grow to full size on entrance, hold, then fade out. Positions never move.
    static (double o, double s) At(double ms, int index)
    {
        var start = index * Gap;
        // 940 + Fade (260) equals Cycle (1200), so every paw reaches zero opacity exactly when the
        // cycle wraps. Changing one of these needs the others adjusted.
        const double holdEnd = 940;
        // Before its turn a paw stays hidden at the starting scale, so it always grows from 0.6
        // rather than popping in at full size.
        if (ms < start) return (0, From);
        // At 60 ms, paw 0 gives p = 0.5, opacity 0.5 and scale 0.6 + 0.4 × 0.5 = 0.8. The last paw
        // lands at 360 + 120 = 480 ms.
        if (ms < start + In) { var p = (ms - start) / In; return (p, From + (1 - From) * p); }
        if (ms < holdEnd) return (1, 1);
        return (Math.Max(0, 1 - (ms - holdEnd) / Fade), 1);
    }
}
