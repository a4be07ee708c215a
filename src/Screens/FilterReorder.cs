using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using CoreAction = FenteLix.Core.Action;
using VirtualKey = Windows.System.VirtualKey;
using VirtualKeyModifiers = Windows.System.VirtualKeyModifiers;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>
/// The reorder sheet for chat filters: a floating panel with Done in its header, then
/// rows that lift under the pointer and give way around it. Every move is also
/// reachable from the keyboard and from a context menu.
/// </summary>
internal sealed class FilterReorder
{
    private const double RowHeight = 52, LiftScale = 1.03;
    private const int SlideMs = 250, SettleMs = 200;
    private readonly AppCore _core;
    private readonly FilterLabels _labels;
    /// <summary>The filter order as last sent to core, reconciled against each new
    /// snapshot.</summary>
    private List<string>? _sentOrder;
    private readonly ContentDialog _dialog;
    private bool _closedByCore;
    private readonly Canvas _rows = new();
    /// <summary>Top-to-bottom, as rendered.</summary>
    private readonly List<(FilterPill Pill, Grid Row)> _order = [];

    /// <summary>The OS animation setting, read once. Off means the rows land in their
    /// new place at once, with a short fade instead of a slide.</summary>
    private static readonly bool Motion = new Windows.UI.ViewManagement.UISettings().AnimationsEnabled;

    // ── The drag gesture in progress. ────────────────────────────────────────
    private Grid? _drag;
    private int _from, _target;
    private double _grabY;
    /// <summary>The settle of the last drop while its slide is still running.</summary>
    private System.Action? _settle;
    /// <summary>Every run's live storyboard, keyed by the property it animates, so a
    /// new one stops the last instead of fighting it for the same place.</summary>
    private static readonly Dictionary<(DependencyObject Target, string Property), Storyboard> Running = [];

    public event System.Action? Closed;

    public FilterReorder(AppCore core, XamlRoot root, ChatListState list)
    {
        _core = core;
        _labels = list.FilterLabels;
        // The Add pill never enters the set.
        foreach (var p in list.Filters.Where(p => p.Kind != FilterKind.Add))
        {
            _order.Add((p, Row(p)));
        }
        // Rows are placed absolutely, so the canvas does not size itself to them and needs an
        // explicit height.
        _rows.Height = RowHeight * _order.Count;
        _rows.Width = 360;
        Place(false);
        var body = new StackPanel { Spacing = 12, MinWidth = 360 };
        body.Children.Add(Kit.Pieces.Section(_rows));
        body.Children.Add(Kit.Pieces.Words(_labels.ReorderHint, 13, Kit.Theme.TextSecondary));

        // Done sits with the heading, where a header button belongs, rather than
        // stranded under the panel like a form's Save.
        var header = new Grid { ColumnSpacing = 12 };
        header.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        var title = Kit.Pieces.Words(_labels.ReorderTitle, 20, Kit.Theme.Text, 600);
        title.VerticalAlignment = VerticalAlignment.Center;
        header.Children.Add(title);
        var done = Kit.Pieces.Plastic(_labels.Done, true, CloseByDone, 32, false, 14);
        done.CornerRadius = new(16);
        done.Padding = new(16, 0, 16, 0);
        done.VerticalAlignment = VerticalAlignment.Center;
        if (done.Content is TextBlock doneText)
        {
            doneText.FontSize = 15;
        }
        Grid.SetColumn(done, 1);
        header.Children.Add(done);
        _dialog = Kit.Pieces.Dialog(root, "", new ScrollViewer
        {
            Content = body, MaxHeight = 520,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        });
        // The header sits in the title slot, above what the scroller owns.
        _dialog.Title = header;
        _dialog.KeyDown += (_, e) =>
        {
            // Escape goes through the same Closed handler as Done, so it also sends ReorderDone.
            if (e.Key != VirtualKey.Escape) { return; }
            // Escape closes only this sheet.
            e.Handled = true;
            _dialog.Hide();
        };
        _dialog.Closed += (_, _) =>
        {
            // A hide that core asked for sends no ReorderDone.
            if (!_closedByCore)
            {
                core.Send(new CoreAction.ReorderDone());
            }
            Closed?.Invoke();
        };
        Kit.Pieces.Show(_dialog);
    }

    private void CloseByDone() => _dialog.Hide();

    /// <summary>Close the sheet without telling core, for when core itself asked
    /// for it.</summary>
    public void Hide()
    {
        // This is set before hiding, so the Closed handler already sees it.
        _closedByCore = true;
        _dialog.Hide();
    }

    // ── Rows ──────────────────────────────────────────────────────────────────

    /// <summary>How a pill reads as a small mark: the chat's face when it has a photo,
    /// else the folder's emoji. Null when there is nothing to draw.</summary>
    public static FrameworkElement? Mark(FilterPill pill)
    {
        // An avatar with an empty path falls back to the emoji.
        if (pill.Avatar is { Path.Length: > 0 } avatar)
        {
            var face = Pieces.Face(avatar, 18);
            face.VerticalAlignment = VerticalAlignment.Center;
            return face;
        }
        if (pill.Emoji.Length == 0) { return null; }
        return new TextBlock
        {
            Text = pill.Emoji, FontFamily = Theme.Emoji,
            FontSize = 13, VerticalAlignment = VerticalAlignment.Center
        };
    }

    private Grid Row(FilterPill pill)
    {
        var row = new Grid
        {
            Height = RowHeight, Width = 360, Padding = new(16, 0, 8, 0),
            ColumnSpacing = 12,
            Background = Theme.Brush(Theme.Surface),
            BorderBrush = Theme.Brush(Theme.Hairline),
            BorderThickness = new(0, 0, 0, 1),
            // The lift grows what is under the pointer about its own middle.
            RenderTransformOrigin = new(0.5, 0.5), RenderTransform = new CompositeTransform()
        };
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        // The chat's own face or the folder's emoji, when there is one.
        var marker = Mark(pill);
        if (marker != null)
        {
            if (marker is TextBlock emojiText)
            {
                // Rows draw the emoji larger than the 13 pt that Mark gives.
                emojiText.FontSize = 17;
            }
            row.Children.Add(marker);
        }
        var name = Kit.Pieces.Words(pill.Name, 15, Kit.Theme.Text, 500);
        name.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(name, 1);
        row.Children.Add(name);

        AutomationProperties.SetName(row, pill.Name);
        var handle = new GripButton
        {
            Width = 40, Height = 40, Padding = new(0),
            // Borderless and transparent until hovered.
            Background = Theme.Brush(Microsoft.UI.Colors.Transparent), BorderThickness = new(0),
            VerticalAlignment = VerticalAlignment.Center,
            Content = Kit.Pieces.Glyph(Glyphs.Grip, 16, Kit.Theme.TextSecondary)
        };
        Pieces.GlassStates(handle);
        // Hover is the hint that a borderless handle is hit-testable.
        handle.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.Hairline);
        AutomationProperties.SetName(handle, pill.Name);
        ToolTipService.SetToolTip(handle, _labels.ReorderHint);
        // The button marks PointerPressed handled itself, so only a handler registered for handled
        // events sees the press.
        handle.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler((_, e) => Pressed(row, handle, e)), true);
        handle.PointerMoved += (_, e) => Moved(row, e);
        handle.PointerReleased += (_, e) => Released(row, handle);
        handle.PointerCaptureLost += (_, e) => Released(row, handle);
        handle.KeyDown += (_, e) =>
        {
            if (e.Key == VirtualKey.Up) { e.Handled = true; Step(row, -1); }
            else if (e.Key == VirtualKey.Down) { e.Handled = true; Step(row, 1); }
        };
        Grid.SetColumn(handle, 2);
        row.Children.Add(handle);

        // The same moves from a context menu and Alt+Up/Down.
        var menu = new MenuFlyout();
        var up = new MenuFlyoutItem
        {
            Text = _labels.MoveUp,
            Icon = new FontIcon { Glyph = "\uE70E", FontFamily = Theme.Icons }
        };
        up.Click += (_, _) => Step(row, -1);
        var down = new MenuFlyoutItem
        {
            Text = _labels.MoveDown,
            Icon = new FontIcon { Glyph = "\uE70D", FontFamily = Theme.Icons }
        };
        down.Click += (_, _) => Step(row, 1);
        menu.Items.Add(up);
        menu.Items.Add(down);
        row.ContextFlyout = menu;
        // The menu goes on the handle too, because a right press there is not taken as a drag.
        handle.ContextFlyout = menu;
        var keyUp = new Microsoft.UI.Xaml.Input.KeyboardAccelerator
        {
            Key = VirtualKey.Up,
            Modifiers = VirtualKeyModifiers.Menu
        };
        keyUp.Invoked += (_, e) => { e.Handled = true; Step(row, -1); };
        var keyDown = new Microsoft.UI.Xaml.Input.KeyboardAccelerator
        {
            Key = VirtualKey.Down,
            Modifiers = VirtualKeyModifiers.Menu
        };
        keyDown.Invoked += (_, e) => { e.Handled = true; Step(row, 1); };
        handle.KeyboardAccelerators.Add(keyUp);
        handle.KeyboardAccelerators.Add(keyDown);
        AutomationProperties.SetHelpText(handle, _labels.MoveUp + ", " + _labels.MoveDown);
        return row;
    }

    private int IndexOf(Grid row) => _order.FindIndex(o => o.Row == row);

    /// <summary>Put every row where the order says; when animating, each slides there
    /// from where it is shown now.</summary>
    private void Place(bool animate)
    {
        for (int i = 0; i < _order.Count; i++)
        {
            var row = _order[i].Row;
            // Only the first pass adds rows to the canvas. Later passes only move them.
            if (row.Parent == null) { _rows.Children.Add(row); }
            double top = i * RowHeight;
            var t = (CompositeTransform)row.RenderTransform;
            if (animate && Motion)
            {
                // Where the row is shown now, including any drift left on the transform.
                double from = Canvas.GetTop(row) + t.TranslateY;
                Canvas.SetTop(row, top);
                t.TranslateY = from - top;
                Animate(t, nameof(CompositeTransform.TranslateY), 0, SlideMs);
            }
            else
            {
                // No animation: land there at once.
                Stop(t, nameof(CompositeTransform.TranslateY));
                Canvas.SetTop(row, top);
                t.TranslateY = 0;
            }
        }
    }

    /// <summary>One step by keyboard or menu: the row trades places with its neighbour.</summary>
    private void Step(Grid row, int by)
    {
        _settle?.Invoke();
        var from = IndexOf(row);
        var to = Math.Clamp(from + by, 0, _order.Count - 1);
        // At either end the clamp keeps the index unchanged, so a move past the end does nothing.
        // A row missing from _order is ignored.
        if (from < 0 || to == from) { return; }
        Move(from, to);
        if (!Motion) { Fade(row); }
        Place(true);
    }

    /// <summary>Apply the move locally and ask core to match, naming the pill and its
    /// new index in core's order.</summary>
    private void Move(int from, int to)
    {
        var moving = _order[from];
        _order.RemoveAt(from);
        _order.Insert(to, moving);
        _core.Send(new CoreAction.MoveFilter(moving.Pill.Id, CoreIndex(moving.Pill.Id, to)));
    }

    /// <summary>The index in core's filter order for the pill now at <paramref name="to"/>:
    /// right after the row placed above it, or just ahead of the row below when it is
    /// topmost.</summary>
    private uint CoreIndex(string id, int to)
    {
        if (_core.ChatList is not { } list)
        {
            // Without a snapshot the local index goes out as is, and _sentOrder stays null until
            // one arrives.
            return (uint)to; // no snapshot yet
        }
        // The Add pill is dropped here as in the constructor, so the ids line up with _order.
        var core = list.Filters.Where(p => p.Kind != FilterKind.Add).Select(p => p.Id).ToList();
        // Reconcile with folders core added or dropped since the last send.
        _sentOrder ??= [.. core];
        _sentOrder.RemoveAll(p => !core.Contains(p));
        for (int i = 0; i < core.Count; i++)
        {
            if (!_sentOrder.Contains(core[i]))
            {
                // A folder core added since the last send goes in at its core position, clamped to
                // the end of the list kept so far.
                _sentOrder.Insert(Math.Min(i, _sentOrder.Count), core[i]);
            }
        }
        // The moving id is taken out first, so the neighbour lookups below index the list without
        // it.
        _sentOrder.Remove(id);
        int at;
        if (to > 0)
        {
            // Example: core holds [A, X, B, C], where X is not shown here, and C is dragged to row
            // 1, giving rows [A, C, B]. After C is removed, A sits at 0, so C goes in at 1 and
            // core gets 1, with X left below C.
            int after = _sentOrder.IndexOf(_order[to - 1].Pill.Id);
            at = after >= 0 ? after + 1 : -1;
        }
        else
        {
            // Topmost: just ahead of the row now below it.
            at = _order.Count > 1 ? _sentOrder.IndexOf(_order[1].Pill.Id) : 0;
        }
        if (at < 0)
        {
            // When the neighbour is not in core's order, the local row index is used, capped at
            // the list length.
            at = Math.Min(to, _sentOrder.Count);
        }
        _sentOrder.Insert(at, id);
        return (uint)at;
    }

    // ── Pointer gesture ──────────────────────────────────────────────────────

    private void Pressed(Grid row, Button handle, PointerRoutedEventArgs e)
    {
        // Only a left press grabs; a right press is left to the context menu.
        if (!e.GetCurrentPoint(handle).Properties.IsLeftButtonPressed) { return; }
        _settle?.Invoke();
        handle.CapturePointer(e.Pointer);
        _drag = row;
        _from = _target = IndexOf(row);
        // This is measured against the canvas, not the handle, because the handle moves with the
        // row.
        _grabY = e.GetCurrentPoint(_rows).Position.Y;
        Lift(row, true);
    }

    private void Moved(Grid row, PointerRoutedEventArgs e)
    {
        if (_drag != row) { return; }
        double y = e.GetCurrentPoint(_rows).Position.Y - _grabY;
        // The dragged row stays within the list. With 5 rows and _from at 2, y runs from −104 to
        // 104.
        y = Math.Clamp(y, -_from * RowHeight, (_order.Count - 1 - _from) * RowHeight);
        ((CompositeTransform)row.RenderTransform).TranslateY = y;
        // The target changes once the row passes half a slot (26 px).
        int target = Math.Clamp(_from + (int)Math.Round(y / RowHeight), 0, _order.Count - 1);
        if (target == _target) { return; }
        _target = target;
        // Every row between the grab and the drop gives way by one slot.
        for (int i = 0; i < _order.Count; i++)
        {
            if (i == _from) { continue; }
            // A downward drag moves rows from _from+1 through target up by one row, and an upward
            // drag moves rows from target through _from−1 down by one. All other rows return to 0.
            double shift = _from < target && i > _from && i <= target ? -RowHeight
                         : _from > target && i < _from && i >= target ? RowHeight : 0;
            var t = (CompositeTransform)_order[i].Row.RenderTransform;
            if (Motion)
            {
                Animate(t, nameof(CompositeTransform.TranslateY), shift, SlideMs);
            }
            else
            {
                Stop(t, nameof(CompositeTransform.TranslateY));
                t.TranslateY = shift;
            }
        }
    }

    private void Released(Grid row, Button handle)
    {
        if (_drag != row) { return; }
        // This clears _drag before releasing capture, because the release raises
        // PointerCaptureLost, which calls back in here. The cleared _drag turns that second call
        // away.
        _drag = null;
        handle.ReleasePointerCaptures();
        var from = _from;
        var to = _target;
        var t = (CompositeTransform)row.RenderTransform;

        // The new order lands once the dragged row has settled into its slot.
        void Settle()
        {
            _settle = null;
            Lift(row, false);
            // A drop on its own slot sends nothing to core.
            if (to != from) { Move(from, to); }
            // By now the dragged row is drawn at its new slot, so placing without animation only
            // moves its offset into Canvas.Top. It also clears the shifts the other rows took
            // during the drag.
            Place(false);
            if (!Motion) { Fade(row); }
        }
        if (Motion)
        {
            // Settle runs when this run completes, or earlier when another drag or step
            // begins first.
            _settle = Settle;
            Animate(t, nameof(CompositeTransform.TranslateY), (to - from) * RowHeight, SettleMs, Settle);
        }
        else
        {
            Settle();
        }
    }

    private static void Lift(Grid row, bool up)
    {
        var t = (CompositeTransform)row.RenderTransform;
        // Raising the lifted row keeps it drawn above the neighbours that slide under it.
        Canvas.SetZIndex(row, up ? 10 : 0);
        row.Background = Theme.Brush(up ? Theme.SurfaceRaised : Theme.Surface);
        row.Shadow = up ? new ThemeShadow() : null;
        row.Translation = up ? new System.Numerics.Vector3(0, 0, 16) : System.Numerics.Vector3.Zero;
        if (Motion)
        {
            Animate(t, nameof(CompositeTransform.ScaleX), up ? LiftScale : 1, 150);
            Animate(t, nameof(CompositeTransform.ScaleY), up ? LiftScale : 1, 150);
        }
        else
        {
            // With motion off, the lift shows only through background, shadow and depth, and the
            // scale stays at 1.
            Stop(t, nameof(CompositeTransform.ScaleX));
            Stop(t, nameof(CompositeTransform.ScaleY));
            t.ScaleX = t.ScaleY = 1;
        }
    }

    /// <summary>A short fade-in marking a row that moved without motion.</summary>
    private static void Fade(UIElement row)
    {
        var fade = new DoubleAnimation
        {
            From = 0.3, To = 1, Duration = TimeSpan.FromMilliseconds(180)
        };
        Storyboard.SetTarget(fade, row);
        Storyboard.SetTargetProperty(fade, nameof(UIElement.Opacity));
        new Storyboard { Children = { fade } }.Begin();
    }

    /// <summary>Cut whatever is animating <paramref name="property"/> on this target, so
    /// the next run replaces it in a known state instead of contesting the value.</summary>
    private static void Stop(DependencyObject target, string property)
    {
        if (!Running.Remove((target, property), out var story)) { return; }
        story.Stop();
    }

    private static void Animate(DependencyObject target, string property, double to, int ms, System.Action? done = null)
    {
        Stop(target, property);
        var animation = new DoubleAnimation { To = to, Duration = TimeSpan.FromMilliseconds(ms) };
        // A slight overshoot for slides.
        animation.EasingFunction = ms == SlideMs
            ? new BackEase { Amplitude = 0.2, EasingMode = EasingMode.EaseOut }
            : new CubicEase { EasingMode = EasingMode.EaseOut };
        var story = new Storyboard { Children = { animation } };
        Storyboard.SetTarget(animation, target);
        Storyboard.SetTargetProperty(animation, property);
        Running[(target, property)] = story;
        story.Completed += (_, _) =>
        {
            // Only the run still registered settles; a replaced one leaves the value
            // alone. Stopping releases the animated value, so the final one is set here.
            if (!Running.TryGetValue((target, property), out var current) || current != story) { return; }
            Running.Remove((target, property));
            story.Stop();
            if (target is CompositeTransform transform)
            {
                switch (property)
                {
                    case nameof(CompositeTransform.TranslateY): transform.TranslateY = to; break;
                    case nameof(CompositeTransform.ScaleX): transform.ScaleX = to; break;
                    case nameof(CompositeTransform.ScaleY): transform.ScaleY = to; break;
                }
            }
            done?.Invoke();
        };
        story.Begin();
    }
}
