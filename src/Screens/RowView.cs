using System.Numerics;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using FenteLix.Kit;
using static FenteLix.Kit.Pieces;
using static FenteLix.Kit.Theme;

namespace FenteLix.Screens;

// ─── The rotor ──────────────────────────────────────────────────────────────

/// <summary>
/// One chat room row. The row holds a four-column <see cref="Body"/>; its own transform moves the row while
/// it is dragged or slides out of the way of a held neighbour.
/// </summary>
sealed class RowView : Grid
{
    /// <summary>
    /// _suppress is set by SuppressTap and cleared by the next tap, which it swallows.
    /// </summary>
    bool _lit, _suppress;
    bool _draggable;
    readonly TranslateTransform _move = new();
    Border? _band;
    Storyboard? _slide;

    public Grid Body { get; }
    public string RoomId { get; }
    public bool Pinned { get; }
    public int PinnedCount { get; set; }

    public event Action? Opened;

    /// <summary>Shows the move cursor over the row while set.</summary>
    public bool Draggable { get => _draggable; set { _draggable = value; ProtectedCursor = value ? InputSystemCursor.Create(InputSystemCursorShape.SizeAll) : null; } }

    public RowView(string roomId, bool pinned)
    {
        RoomId = roomId;
        Pinned = pinned;
        Body = new Grid { Padding = new(16, 10, 16, 10), ColumnSpacing = 12 };
        Body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        Body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Children.Add(Body);
        Background = Brush(Ground);
        RenderTransform = _move;

        PointerEntered += (_, _) => { if (!_lit) Background = Brush(RowHover); };
        // Leaving the row restores the selected or plain background, whichever Lit last chose.
        PointerExited += (_, _) => Background = _lit ? SelectedRow() : Brush(Ground);
        // Only the first tap after a drag is eaten; later taps open normally.
        Tapped += (_, _) => { if (_suppress) { _suppress = false; return; } Opened?.Invoke(); };
    }

    public void Lit(bool on) { _lit = on; Background = on ? SelectedRow() : Brush(Ground); }

    /// <summary>The gesture was a drag, not a tap — the click that follows the pointer-up must not open.</summary>
    public void SuppressTap() => _suppress = true;

    /// <summary>Lift the row off the list while it is held: a raised background, a hairline band, a real
    /// shadow and a real z-change.</summary>
    public void Lift(bool up)
    {
        // A z-index of 10 draws the held row over the sibling rows sliding beneath it.
        Canvas.SetZIndex(this, up ? 10 : 0);
        // Putting the row down restores the selected background if it is lit.
        Background = up ? Brush(SurfaceRaised) : _lit ? SelectedRow() : Brush(Ground);
        CornerRadius = new(0);
        // Held, the row gets a hairline above and below; it is hidden again when the row is put down.
        if (up && _band == null)
        {
            _band = new() { BorderBrush = Brush(Theme.Hairline), BorderThickness = new(0, 1, 0, 1), IsHitTestVisible = false };
            // Cover every column and row the row has.
            Grid.SetColumnSpan(_band, System.Math.Max(1, ColumnDefinitions.Count));
            Grid.SetRowSpan(_band, System.Math.Max(1, RowDefinitions.Count));
            Children.Add(_band);
        }
        // The band is built once, and later lifts and drops only toggle its visibility.
        if (_band is not null) _band.Visibility = up ? Visibility.Visible : Visibility.Collapsed;
        Shadow = up ? new ThemeShadow() : null;   // the floor's own shadow, not a hand-drawn one
        // ThemeShadow casts from the element's Z translation, so the shadow shows only with this
        // 24 lift and is cleared with it.
        Translation = up ? new Vector3(0, 0, 24) : Vector3.Zero;
    }

    public void DragTo(double y, bool animate = false)
    {
        // A running slide is stopped before the direct set, or its animated value would hide or
        // overwrite the new Y.
        if (!animate) { _slide?.Stop(); _slide = null; _move.Y = y; return; }
        SlideTo(y);
    }

    /// <summary>The held row's neighbours ease out of its way. The story is retargeted each time, but its
    /// completion commits <em>its own</em> end value — and only while it is still the current story, so a
    /// superseded slide never writes a stale end back over the transform.</summary>
    public void SlideTo(double y)
    {
        // Only one slide runs at a time, and each new target stops the previous story.
        _slide?.Stop();
        var story = new Storyboard();
        var anim = new DoubleAnimation { To = y, Duration = TimeSpan.FromMilliseconds(200), EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut } };
        Storyboard.SetTarget(anim, _move);
        Storyboard.SetTargetProperty(anim, "Y");
        story.Children.Add(anim);
        _slide = story;
        story.Completed += (_, _) =>
        {
            if (_slide != story) return;   // superseded: the render that retargeted it owns the transform now
            _slide = null;
            // Stopping releases the held animated value, and the assignment that follows makes the
            // end position the transform's own value.
            story.Stop();
            _move.Y = y;
        };
        story.Begin();
    }
}
