using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using FenteLix.Core;
using Action = System.Action;

namespace FenteLix.Kit;

/// <summary>
/// A chat line burning away. The bubble is captured once as a picture, and the painter dissolves that picture
/// frame by frame above the plain bubble. The plain bubble fades back in underneath as the fire runs. When the
/// fire is out, the line's reserved height settles to nothing and the line reports that it is finished.
///
/// The burn is driven by one clock, which `Burn.FrozenAt` can override.
/// </summary>
internal sealed class BurningLine
{
    private readonly int _seed;
    private BurnPainter? _painter;
    private WriteableBitmap? _bitmap;
    private double _w, _h;

    private bool _capturing, _ticking;

    /// <summary>The wrapper this line is rebuilt into each time the list rebuilds — a plain <see cref="Grid"/>.</summary>
    private Grid? _box;

    /// <summary>The layer above the plain bubble. It holds the bubble waiting to be captured, and later the
    /// burning picture.</summary>
    private Grid? _inner;

    /// <summary>The plain bubble, layered below the fire.</summary>
    private FrameworkElement? _ghost;

    /// <summary>The bubble in the upper layer that is waiting to be captured. It is null once the picture has
    /// replaced it.</summary>
    private FrameworkElement? _live;

    private readonly Stopwatch _clock = new();
    private readonly Stopwatch _settle = new();
    private double _painted = double.NaN;

    public BurningLine(ChatLine old, int seed)
    {
        Old = old;
        _seed = seed;
        // The static Rendering event keeps this line alive and ticking from construction until
        // Stop unhooks it.
        CompositionTarget.Rendering += Tick;
        _ticking = true;
    }

    public ChatLine Old { get; }

    /// <summary>Raised once the fire's done (or went out) — the panel takes the card out.</summary>
    public event Action? Finished;

    /// <summary>Called each time the list rebuilds. It builds the line's view: the plain bubble below and,
    /// while the fire runs, the bubble to capture or its burning picture above it.</summary>
    public FrameworkElement View(FrameworkElement ghost, FrameworkElement? old, bool mine)
    {
        var alignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        ghost.HorizontalAlignment = alignment;
        ghost.VerticalAlignment = VerticalAlignment.Top;
        var box = new Grid { HorizontalAlignment = alignment };
        box.Children.Add(ghost);
        _box = box;
        _ghost = ghost;
        // Each rebuild makes new views, so references to the previous rebuild's layers are dropped
        // here.
        _inner = null;
        _live = null;

        // Once the fire is over, only the plain bubble remains while the height settles.
        if (_settle.IsRunning)
        {
            ghost.Opacity = 1;
            // A rebuild during the settle applies the current shrunken height to the new box at
            // once.
            Settle();
            return box;
        }

        // Set from the current time, so a rebuild in mid-burn neither flashes nor hides the plain
        // bubble. Before capture the clock is stopped, Time is 0, and the bubble stays hidden.
        ghost.Opacity = GhostOpacity(Time);
        var inner = new Grid { HorizontalAlignment = alignment, VerticalAlignment = VerticalAlignment.Top };
        _inner = inner;
        if (_painter is null)
        {
            inner.Children.Add(old);
            _live = old;
            // Capture once the bubble has loaded and can be rasterised.
            old.Loaded += (_, _) => Capture(old);
        }
        else
        {
            Fill(inner);
        }

        box.Children.Add(inner);
        return box;
    }

    /// <summary>
    /// The burn's clock: the frozen time if one is set, otherwise the line's own elapsed time.
    /// </summary>
    private double Time => Burn.FrozenAt ?? _clock.Elapsed.TotalSeconds;

    /// <summary>
    /// The plain bubble stays hidden through the flare and then fades back in underneath the fire.
    /// </summary>
    private static double GhostOpacity(double t) => Math.Clamp((t - Burn.FrontS) / Burn.GhostFadeS, 0, 1);

    // Rasterises the bubble and hands the picture to the painter. A call made while a capture is already
    // running, or after the picture exists, does nothing.
    private async void Capture(FrameworkElement old)
    {
        // Each rebuild hooks Loaded on a new bubble, so several calls can overlap; only one may
        // render at a time.
        if (_capturing || _painter is not null)
            return;
        _capturing = true;
        try
        {
            var width = old.ActualWidth;
            var height = old.ActualHeight;
            // Read before any await, while the bubble is still attached.
            var scale = old.XamlRoot?.RasterizationScale ?? 1;
            if (width <= 0 || height <= 0)
                return;
            var target = new RenderTargetBitmap();
            await target.RenderAsync(old);
            var pixels = (await target.GetPixelsAsync()).ToArray();
            // The pixel size is only known after rendering, and it can still be zero.
            if (target.PixelWidth <= 0 || target.PixelHeight <= 0)
                return;

            _w = width;
            _h = height;
            _painter = new BurnPainter(pixels, target.PixelWidth, target.PixelHeight, width, height, scale, _seed);
            _bitmap = new WriteableBitmap(_painter.PixelWidth, _painter.PixelHeight);
            // Burn time 0 is the moment the picture exists, not the moment the line was created.
            _clock.Start();
            // The first frame is painted before the picture is swapped in, so an empty bitmap is
            // never shown.
            Paint();

            // Swap the picture in for whichever bubble is still waiting in the upper layer.
            if (_inner is not null && _live is not null)
            {
                _inner.Children.Clear();
                Fill(_inner);
                _live = null;
            }
        }
        catch (Exception e) when (e is ArgumentException or InvalidOperationException or COMException)
        {
        }
        finally
        {
            _capturing = false;
        }

        // No picture yet while still burning. If a newer bubble is waiting, capture that one instead. If there
        // is none, the fire goes out.
        if (_painter is not null || !_ticking)
            return;
        // Taken once, because _live changes whenever the list rebuilds.
        var live = _live;
        if (live is not null && !ReferenceEquals(live, old))
        {
            if (live.IsLoaded)
                Capture(live);
            return;
        }
        GiveUp();
    }

    /// <summary>No picture could be made. This drops the upper layer, shows the plain bubble fully, and
    /// finishes the line.</summary>
    private void GiveUp()
    {
        if (_inner is not null)
            _box?.Children.Remove(_inner);
        _inner = null;
        _live = null;
        if (_ghost is not null)
            _ghost.Opacity = 1;
        Stop();
        Finished?.Invoke();
    }

    /// <summary>Layers the burning picture into the inner grid, at the captured bubble's size.</summary>
    private void Fill(Grid inner)
    {
        if (_painter is null || _bitmap is null)
            return;
        // Sized to the bubble, so the overhanging picture does not grow the line's layout.
        inner.Width = _w;
        inner.Height = _h;
        var image = new Image
        {
            Source = _bitmap,
            Stretch = Stretch.Fill,
            Width = _painter.PixelWidth / _painter.Scale,
            Height = _painter.PixelHeight / _painter.Scale,
            IsHitTestVisible = false,
        };
        // The picture reaches past the bubble to its left and above it.
        Canvas.SetLeft(image, -Burn.SpillSide);
        Canvas.SetTop(image, -Burn.SpillTop);
        // A Canvas does not clip its children, which lets the negative offsets reach outside the
        // bubble.
        inner.Children.Add(new Canvas { IsHitTestVisible = false, Children = { image } });
    }

    private void Paint()
    {
        if (_painter is null || _bitmap is null)
            return;
        // Clamped: past the fire's own span the picture stays as it ended.
        var elapsed = Math.Min(Time, Burn.TotalS);
        // _painted starts as NaN, so the first frame always paints. After that, a frozen clock or
        // a time past 2.4 repaints nothing.
        if (elapsed == _painted)
            return;
        _painted = elapsed;
        _painter.Paint(elapsed, _bitmap);
    }

    private void Tick(object? sender, object e)
    {
        if (_settle.IsRunning)
        {
            Settle();
            return;
        }
        if (_painter is null)
            return;

        Paint();
        if (_ghost is not null)
            _ghost.Opacity = GhostOpacity(Time);
        // While the time is frozen, the burn never ends. Otherwise the fire layer leaves once its
        // 2.4 seconds are up, by which time the plain bubble is fully opaque.
        if (Burn.FrozenAt is null && Time >= Burn.TotalS)
        {
            if (_inner is not null)
                _box?.Children.Remove(_inner);
            _inner = null;
            // From here on, Tick only settles.
            _settle.Start();
            Settle();
        }
    }

    /// <summary>Shrinks the height the line holds from the captured bubble's height down to nothing, then
    /// stops and reports that the line is finished.</summary>
    private void Settle()
    {
        if (_box is null)
            return;
        // ease-out-cubic over the settle time.
        var t = Math.Clamp(_settle.Elapsed.TotalSeconds / Burn.SettleS, 0, 1);
        // For example, at t = 0.5, eased is 0.875, so a 40-high line still holds 5.
        var eased = 1 - (1 - t) * (1 - t) * (1 - t);
        _box.MinHeight = _h * (1 - eased);
        if (t < 1)
            return;
        // Set exactly, because the eased value is a floating-point result.
        _box.MinHeight = 0;
        // The line is unhooked before Finished runs, so handlers see it stopped.
        Stop();
        Finished?.Invoke();
    }

    /// <summary>Unhooks the line from the render loop.</summary>
    public void Stop()
    {
        // Safe to call repeatedly; the handler is removed only once.
        if (!_ticking)
            return;
        _ticking = false;
        CompositionTarget.Rendering -= Tick;
    }
}
