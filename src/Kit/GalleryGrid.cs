/*
 * Shows a full-window overlay of media thumbnails in a three-column grid of square cells, opened
 * from a source element and animated to and from it. Show rebuilds the cells, then Layout places
 * each one at its slot from Slots. When animating, Layout starts each cell over the source's
 * rectangle through its CompositeTransform, and Fly eases it back to identity with a per-index
 * delay. Close sends the cells back to the source rectangle in reverse order and collapses the
 * grid when the first cell lands. The _open flag, _source and the _views list are shared by these
 * steps. When system animations are off, cells fade instead of flying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.System;
using FenteLix.Core;
using Action = System.Action;

namespace FenteLix.Kit;

/// <summary>
/// The all-media grid — own padded canvas over the dashboard, not a
/// panel inside it. Open: each thumb flies from the source element to
/// its slot as a staggered storyboard wave. Close reverses: the thumbs
/// fly home and the grid collapses.
/// </summary>
internal sealed class GalleryGrid : Grid
{
    /// <summary>The live instance.</summary>
    public static GalleryGrid? Current { get; private set; }

    private const int Columns = 3;
    private const int FlyMs = 350;
    private const int StaggerMs = 20;

    private readonly Border _shade;
    private readonly Button _close;
    private readonly Canvas _cells = new();
    private readonly List<Border> _views = new();
    private FrameworkElement? _source;
    private bool _open;

    public GalleryGrid(string closeLabel)
    {
        // Each construction replaces the static instance, so the most recently built grid is the
        // one reached through Current.
        Current = this;
        // Stays collapsed until Show makes it visible.
        Visibility = Visibility.Collapsed;
        _shade = new Border
        {
            Background = new AcrylicBrush
            {
                TintColor = Theme.Ground, TintOpacity = 0.6,
                TintLuminosityOpacity = 0.5,
                FallbackColor = Theme.C(0xE7300020)
            },
            Opacity = 0
        };
        _shade.Tapped += (_, _) => Close();
        Children.Add(_shade);
        Children.Add(_cells);
        _close = Pieces.GlassClose(closeLabel, Close);
        _close.HorizontalAlignment = HorizontalAlignment.Left;
        _close.VerticalAlignment = VerticalAlignment.Top;
        _close.Margin = new Thickness(12);
        Children.Add(_close);
        var esc = new KeyboardAccelerator { Key = VirtualKey.Escape };
        esc.Invoked += (_, e) =>
        {
            // Escape does nothing while the grid is closed or while the photo viewer is active,
            // which leaves the viewer to handle the key itself.
            if (!_open || (PhotoViewer.Current?.Active ?? false)) return;
            e.Handled = true;
            Close();
        };
        KeyboardAccelerators.Add(esc);
        // After a resize while open, cells snap to their new slots without the fly-in.
        SizeChanged += (_, _) => { if (_open) Layout(false); };
    }

    /// <summary>
    /// A new UISettings is read each time, so the current system animation setting is always used.
    /// </summary>
    private static bool Motion
        => new Windows.UI.ViewManagement.UISettings().AnimationsEnabled;

    public void Show(FrameworkElement source, Media[] items, bool mine,
                     Action<int> open, string nOfM, string closeLabel)
    {
        _source = source;
        _open = true;
        Visibility = Visibility.Visible;
        _close.Opacity = 1;
        AutomationProperties.SetName(_close, closeLabel);
        // Clearing first stops repeated Show calls from stacking old cells.
        _cells.Children.Clear();
        _views.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            Media m = items[i];
            Border cell = new()
            {
                CornerRadius = new(10),
                Background = m.ThumbnailPath is { Length: > 0 } tp
                             && File.Exists(tp)
                    ? new ImageBrush
                    {
                        ImageSource = new BitmapImage(new Uri(tp)),
                        Stretch = Microsoft.UI.Xaml.Media.Stretch.UniformToFill
                    }
                    : mine ? Theme.PlasticWhite() : Theme.PlasticDark(),
                RenderTransform = new CompositeTransform()
            };
            // A per-iteration copy, so each tap handler keeps its own index.
            int n = i;
            cell.Tapped += (_, e) =>
            {
                e.Handled = true;
                Sounds.Tap();
                // The lookup lets the viewer ask for the cell at index k, returning null when k is
                // out of range; it reads _views live rather than a snapshot.
                PhotoViewer.Current?.BeginGallery(items, n, open,
                    k => k >= 0 && k < _views.Count ? _views[k] : null,
                    nOfM);
            };
            // Fills the template's {n} with the 1-based position and {total} with the count, so
            // "{n} of {total}" becomes "2 of 5" for the second of five items.
            AutomationProperties.SetName(cell,
                nOfM.Replace("{n}", (i + 1).ToString(
                               System.Globalization.CultureInfo.CurrentCulture), System.StringComparison.Ordinal)
                    .Replace("{total}", items.Length.ToString(
                               System.Globalization.CultureInfo.CurrentCulture), System.StringComparison.Ordinal));
            _views.Add(cell);
            _cells.Children.Add(cell);
        }
        // Forces a layout pass so that ActualWidth, ActualHeight and the source's position are
        // current before slots and the source rectangle are computed.
        UpdateLayout();
        Layout(true);
        Fade(_shade, 1);
    }

    /// <summary>Grid for the count: largest square that fits inside
    /// the padded area.</summary>
    private List<Rect> Slots()
    {
        // Falls back to 800 by 600 before the grid has been measured.
        double w = ActualWidth > 0 ? ActualWidth : 800;
        double h = ActualHeight > 0 ? ActualHeight : 600;
        int rows = (int)Math.Ceiling(_views.Count / (double)Columns);
        const double gap = 4;
        // The side is capped at 200, with 96 reserved for padding on each axis. For example, 800
        // by 600 with five items gives two rows, so side is the smallest of 200, 232 and 250,
        // which is 200. The grid then measures 608 by 404 with origin (96, 98), and item 4 lands
        // at (300, 302).
        double side = Math.Min(200, Math.Min(
            (w - 96 - gap * (Columns - 1)) / Columns,
            (h - 96 - gap * (rows - 1)) / rows));
        double gw = side * Columns + gap * (Columns - 1);
        double gh = side * rows + gap * (rows - 1);
        double x0 = (w - gw) / 2, y0 = (h - gh) / 2;
        return Enumerable.Range(0, _views.Count)
            .Select(i => new Rect(x0 + i % Columns * (side + gap),
                                  y0 + i / Columns * (side + gap), side, side))
            .ToList();
    }

    /// <summary>The source's rect in grid coordinates.</summary>
    private Rect? SourceRect()
    {
        // Returns null when there is no source or it has not been measured.
        if (_source == null || _source.ActualWidth <= 0) return null;
        try
        {
            return _source.TransformToVisual(this)
                          .TransformBounds(new Rect(0, 0,
                              _source.ActualWidth, _source.ActualHeight));
        }
        catch (ArgumentException) { return null; }  // not in our tree
    }

    private void Layout(bool animate)
    {
        var slots = Slots();
        Rect? src = SourceRect();
        for (int i = 0; i < _views.Count; i++)
        {
            Border v = _views[i];
            Rect s = slots[i];
            v.Width = s.Width;
            v.Height = s.Height;
            Canvas.SetLeft(v, s.X);
            Canvas.SetTop(v, s.Y);
            var t = (CompositeTransform)v.RenderTransform;
            // When not animating, or when the source cannot be located, the transform is reset to
            // identity.
            if (!animate || src is not { } r)
            {
                t.TranslateX = t.TranslateY = 0;
                t.ScaleX = t.ScaleY = 1;
                continue;
            }
            // With reduced motion, the cell fades in in place instead.
            if (!Motion) { v.Opacity = 0; Fade(v, 1); continue; }
            // With the origin at the top-left, translate plus scale maps the slot onto the source
            // rectangle. For example, slot (300, 302, 200, 200) and source (20, 40, 100, 50) give
            // a translate of (-280, -262) and a scale of (0.5, 0.25).
            t.CenterX = 0; t.CenterY = 0;
            t.TranslateX = r.X - s.X;
            t.TranslateY = r.Y - s.Y;
            t.ScaleX = r.Width / s.Width;
            t.ScaleY = r.Height / s.Height;
            // Animates back to identity, with each later cell delayed 20 ms more; BackEase
            // overshoots slightly.
            Fly(t, 0, 0, 1, 1, TimeSpan.FromMilliseconds(i * StaggerMs),
                new BackEase { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }, null);
        }
    }

    public void Close()
    {
        // A second Close while already closed is ignored.
        if (!_open) return;
        _open = false;
        var slots = Slots();
        Fade(_shade, 0);
        // Without motion, without cells or without a source rectangle, the grid collapses
        // immediately instead of flying back.
        if (!Motion || _views.Count == 0 || SourceRect() is not { } src)
        {
            Visibility = Visibility.Collapsed;
            return;
        }
        int last = _views.Count - 1;
        for (int i = 0; i <= last; i++)
        {
            Border v = _views[i];
            Rect s = slots[i];
            var t = (CompositeTransform)v.RenderTransform;
            double x = src.X - s.X, y = src.Y - s.Y;
            double sx = src.Width / s.Width, sy = src.Height / s.Height;
            // Delays run in reverse, so cell 0 starts last and finishes last. Its completion
            // collapses the grid, unless Show reopened it during the wave.
            Fly(t, x, y, sx, sy, TimeSpan.FromMilliseconds((last - i) * StaggerMs),
                new CubicEase { EasingMode = EasingMode.EaseIn },
                i == 0 ? () => { if (!_open) Visibility = Visibility.Collapsed; } : null);
        }
    }

    /// <summary>The open/close wave; stagger is the BeginTime.</summary>
    private static void Fly(CompositeTransform t, double x, double y,
        double sx, double sy, TimeSpan delay, EasingFunctionBase ease,
        Action? done)
    {
        // All four transform properties share one storyboard, delay, duration and easing; the
        // property names are resolved as strings on the CompositeTransform.
        var sb = new Storyboard();
        foreach (var (prop, to) in new (string, double)[] {
            ("TranslateX", x), ("TranslateY", y), ("ScaleX", sx), ("ScaleY", sy)})
        {
            var a = new DoubleAnimation
            {
                To = to, BeginTime = delay,
                Duration = TimeSpan.FromMilliseconds(FlyMs),
                EasingFunction = ease
            };
            Storyboard.SetTarget(a, t);
            Storyboard.SetTargetProperty(a, prop);
            sb.Children.Add(a);
        }
        if (done != null) sb.Completed += (_, _) => done();
        sb.Begin();
    }

    private static void Fade(UIElement element, double to)
    {
        var sb = new Storyboard();
        // With no From value, the fade starts from the element's current opacity. It takes 250 ms
        // when motion is enabled and 120 ms otherwise.
        var a = new DoubleAnimation
        {
            To = to, Duration = TimeSpan.FromMilliseconds(Motion ? 250 : 120)
        };
        Storyboard.SetTarget(a, element);
        Storyboard.SetTargetProperty(a, "Opacity");
        sb.Children.Add(a);
        sb.Begin();
    }
}
