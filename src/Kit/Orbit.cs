using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using FenteLix.Core;
using FenteLix.Screens;
using UISettings = Windows.UI.ViewManagement.UISettings;

namespace FenteLix.Kit;

/// <summary>
/// Holds one canvas sized to the ring's footprint, grown vertically to fit the tilt and the hop.
/// The discs orbit and hop only while Motion is on.
/// </summary>
internal sealed class Orbit : Grid
{
    private readonly Canvas _canvas = new();
    private readonly List<(FrameworkElement Element, CompositeTransform Transform, double Seed, double Phase)> _discs = [];
    private readonly Stopwatch _clock = new();

    private static readonly UISettings Settings = new();

    /// <summary>The same switch system motion is honoured through,
    /// so a session that asks for fewer movements gets them.</summary>
    private static bool Motion => Settings.AnimationsEnabled;

    private const double Tilt = -7;
    private const double HopMs = 900;
    private const double HopHeight = 5;

    private readonly double _cx, _cy, _rx, _ry, _disc;
    private bool _running;

    private readonly bool _calm;

    /// <param name="centre">What sits at the centre of the ring</param>
    /// <param name="centreSize">Its size, so the ring can be centred on it</param>
    /// <param name="networks">One disc per network, in order around the ring</param>
    /// <param name="width">The ring's footprint</param>
    /// <param name="height">The ring's footprint. The ellipse is tilted, so it needs room vertically too</param>
    /// <param name="disc">Each disc's size — smaller keeps them from touching as they swing</param>
    /// <param name="onTop">Rendered above the centre — for badges that overlap it</param>
    public Orbit(FrameworkElement centre, double centreSize, IReadOnlyList<OrbitNetwork> networks, double width, double height, double disc = 40, bool calm = false, FrameworkElement? onTop = null)
    {
      _calm = calm;
      _disc = disc;
        // The radii pass through disc centres, inset by half a disc and 2 px. A width of 300 with
        // 40 px discs gives 128.
        _rx = width / 2 - disc / 2 - 2;
        // Without the floor, a height of 40 with 40 px discs would give −2.
        _ry = Math.Max(10, height / 2 - disc / 2 - 2);

        // The ring is tilted, so its highest and lowest points reach beyond _ry; the height grows to fit them,
        // plus room for the hop unless the discs stay still.
        var declineRadians = Tilt * Math.PI / 180;
        // The tilted ellipse reaches sqrt((rx·sin t)² + (ry·cos t)²) from its centre vertically.
        // With rx 128, ry 40 and t −7° that is about 42.66, or 2.66 beyond _ry. Adding the 5 px
        // hop gives 7.66, which rounds up to 8, so the height grows by 16.
        var overshoot = Math.Ceiling(Math.Sqrt(Math.Pow(_rx * Math.Sin(declineRadians), 2) + Math.Pow(_ry * Math.Cos(declineRadians), 2)) - _ry + (calm ? 0 : HopHeight));
        height += 2 * overshoot;

        Width = width;
        Height = height;
        _cx = width / 2;
        _cy = height / 2;

        _canvas.Width = width;
        _canvas.Height = height;
        Children.Add(_canvas);

        // The ring: a faint dashed ellipse, tilted.
        var ellipse = new Ellipse
        {
            Width = _rx * 2,
            Height = _ry * 2,
            Stroke = Theme.Brush(Theme.C(0x80FBFAF6)),
            StrokeThickness = 1.2,
            StrokeDashArray = [3, 3],
            RenderTransformOrigin = new Point(0.5, 0.5),
            RenderTransform = new RotateTransform { Angle = Tilt },
            IsHitTestVisible = false
        };
        Canvas.SetLeft(ellipse, _cx - _rx);
        Canvas.SetTop(ellipse, _cy - _ry);
        if (networks.Count > 0) _canvas.Children.Add(ellipse);

        Canvas.SetLeft(centre, _cx - centreSize / 2);
        Canvas.SetTop(centre, _cy - centreSize / 2);
        // Above the discs behind it, below those in front of it.
        Canvas.SetZIndex(centre, 30);
        _canvas.Children.Add(centre);

        if (onTop is not null)
        {
            Canvas.SetLeft(onTop, _cx - centreSize / 2);
            Canvas.SetTop(onTop, _cy - centreSize / 2);
            // At 35 this sits above the centre but still below the front discs at 40.
            Canvas.SetZIndex(onTop, 35);
            _canvas.Children.Add(onTop);
        }

        for (var i = 0; i < networks.Count; i++)
        {
            var element = Disc(networks[i], disc);
            // The pivot is the bottom centre of a disc-sized box, so squash and stretch leave the
            // base where it is.
            var transform = new CompositeTransform { CenterX = disc / 2, CenterY = disc };
            element.RenderTransform = transform;
            _canvas.Children.Add(element);

            // The first disc starts at 165°, left of centre and a little below it. The rest are
            // spaced evenly, so four discs start at 165°, 255°, 345° and 75°.
            var seed = 165 * Math.PI / 180 + Math.PI * 2 * i / Math.Max(1, networks.Count);
            // Hop offsets are spread over one cycle: four discs get 0, 0.25, 0.5 and 0.75.
            var phase = (double)i / Math.Max(1, networks.Count);
            _discs.Add((element, transform, seed, phase));
        }

        // This is the rest pose, shown before loading and whenever motion is off.
        Place(0);

        if (_discs.Count > 0)
        {
            Loaded += (_, _) => Start();
            Unloaded += (_, _) => Stop();
        }
    }

    /// <summary>One disc. Lit as a bridge badge in colour, otherwise a faded logo.</summary>
    /// <param name="size">The disc's diameter.</param>
    private static FrameworkElement Disc(OrbitNetwork network, double size)
    {
        FrameworkElement inner;

        if (network.Lit)
            inner = ChatListPane.BridgeBadge(new Bridge(network.Network, ""), size, fill: true);
        else
        {
            var logo = ChatListPane.Logo(network.Network, size * 0.5, Theme.TextSecondary);
            logo.HorizontalAlignment = HorizontalAlignment.Center;
            logo.VerticalAlignment = VerticalAlignment.Center;
            inner = new Border
            {
                Width = size,
                Height = size,
                CornerRadius = new CornerRadius(size / 2),
                Background = Theme.Brush(Theme.SurfaceRaised),
                BorderBrush = Theme.Brush(Theme.Hairline),
                BorderThickness = new Thickness(1),
                Child = logo,
                Opacity = 0.4
            };
        }

        ToolTipService.SetToolTip(inner, network.Label);
        AutomationProperties.SetName(inner, network.Label);
        return inner;
    }

    private void Start()
    {
        if (_running || !Motion) return;
        _running = true;
        // Stopwatch.Start resumes rather than resets, so after a reload the discs carry on from
        // where they stopped.
        _clock.Start();
        CompositionTarget.Rendering += Tick;
    }

    private void Stop()
    {
        if (!_running) return;
        _running = false;
        _clock.Stop();
        CompositionTarget.Rendering -= Tick;
    }

    private void Tick(object? sender, object e)
    {
        // Motion is read again every frame, so turning animations off freezes the discs where they
        // stand. They restart only on the next Loaded.
        if (!Motion) { Stop(); return; }

        Place(_clock.Elapsed.TotalMilliseconds);
    }

    private void Place(double ms)
    {
        // One full circuit every 21.6 seconds.
        var rotation = Math.PI * 2 * (ms / Theme.OrbitTurnMs);
        var tilt = Tilt * Math.PI / 180;

        foreach (var (element, transform, seed, phase) in _discs)
        {
            var angle = seed + rotation;
            var x = _rx * Math.Cos(angle);
            var y = _ry * Math.Sin(angle);

            // The tilt is encoded in the ellipse above; mirroring it here keeps the discs on that ellipse.
            var left = _cx + x * Math.Cos(tilt) - y * Math.Sin(tilt);
            var top = _cy + x * Math.Sin(tilt) + y * Math.Cos(tilt);

            Canvas.SetLeft(element, left - _disc / 2);
            Canvas.SetTop(element, top - _disc / 2);

            // Behind the centre when above it, so it reads as rising and falling around it.

            Canvas.SetZIndex(element, top < _cy ? 20 : 40);

            if (ms <= 0 || _calm)
            {
                transform.TranslateY = 0;
                transform.ScaleX = transform.ScaleY = 1;
                continue;
            }

            // One hop every 0.9 seconds, each disc offset by its phase so they aren't in step.
            var hop = ms / HopMs + phase;
            var p = hop % 1;
            var airborne = Math.Sin(Math.PI * p);

            // Up and down, squashed at take-off and landing — so it reads as hopping, not drifting.
            transform.TranslateY = -HopHeight * airborne;
            // Squash falls from 1 to 0 over the first 12% of a hop (about 108 ms) and rises back
            // over the last 8% (72 ms). It is 1 at both ends, so one hop joins the next without a
            // jump: 0.88 by 1.1 on contact, and 1.05 by 0.97 at the top.
            var squash = p < 0.12 ? 1 - p / 0.12 : p > 0.92 ? (p - 0.92) / 0.08 : 0;
            transform.ScaleY = 1 + 0.05 * airborne - 0.12 * squash;   // a little tall in the air, squashed on contact
            transform.ScaleX = 1 - 0.03 * airborne + 0.1 * squash;
        }
    }
}
