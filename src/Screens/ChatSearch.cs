/*
 * Shows an inline search field and results panel over the chat list, driven by the core's search
 * state. Open holds the search topic, shows the field and results, and tells the list pane it is
 * searching. Close sends an empty query, releases the topic and reverses those steps. Typing
 * restarts a 250 ms timer whose tick sends the trimmed text as a search action, so a burst of
 * keystrokes produces one request. While open, each core change carrying search state rebuilds
 * every row: chat matches come from the list pane's row view and message hits are built here, and
 * opening or tapping either closes search.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using static FenteLix.Kit.Pieces;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// Inline search consuming the core's search model.
sealed class ChatSearch : IDisposable
{
    readonly AppCore _core;
    readonly MainView _main;
    readonly ChatListPane _list;
    /// <summary>
    /// Emptied and refilled on every Render; nothing here is updated in place.
    /// </summary>
    readonly StackPanel _rows = new() { Padding = new Thickness(0, 0, 0, 16) };
    /// Presented over the feed from `Open` until `Close`, so opening search never discards the feed and closing
    /// search never rebuilds it.
    public ScrollViewer Results { get; }
    readonly TextBox _box;
    public Grid Field { get; } = new() { Visibility = Visibility.Collapsed };
    /// <summary>
    /// Debounce for typing. Each keystroke restarts this timer, so a query is sent only after 250
    /// ms without a change; typing "abc" quickly sends one Search("abc"), not three.
    /// </summary>
    readonly DispatcherTimer _wait = new() { Interval = TimeSpan.FromMilliseconds(250) };
    /// <summary>
    /// Guards Open and Close so setup and teardown each run once per open/close pair, and gates
    /// Render on core changes.
    /// </summary>
    bool _open;

    public ChatSearch(AppCore core, MainView main, ChatListPane list)
    {
        _core = core;
        _main = main;
        _list = list;
        _box = new TextBox
        {
            PlaceholderText = core.Word(l => l.Search), FontSize = 15, FontFamily = Theme.Inter, BorderThickness = new Thickness(0),
            Background = Theme.Brush(Microsoft.UI.Colors.Transparent), Padding = new Thickness(8, 7, 8, 5),
            VerticalAlignment = VerticalAlignment.Center,
            IsSpellCheckEnabled = false,
        };
        // Override the text box's theme resources so it stays transparent and borderless when
        // focused or hovered, letting the glass border behind it show through.
        _box.Resources["TextControlBackgroundFocused"] = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _box.Resources["TextControlBackgroundPointerOver"] = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _box.Resources["TextControlBorderThemeThicknessFocused"] = new Thickness(0);
        // Three columns: the magnifier at its own width, the text box taking the remaining space,
        // and the close button at its own width.
        var field = new Grid { ColumnSpacing = 4 };
        field.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        field.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        field.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var magnifier = Glyph(Glyphs.Search, 14, Theme.TextSecondary);
        magnifier.Margin = new Thickness(12, 0, 0, 0);
        magnifier.VerticalAlignment = VerticalAlignment.Center;
        field.Children.Add(magnifier);

        Grid.SetColumn(_box, 1);
        field.Children.Add(_box);

        // `x` closes search, exactly like Escape.
        var close = GlassClose(core.Word(l => l.Close), Close, 28);
        close.Margin = new Thickness(0, 0, 4, 0);
        close.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(close, 2);
        field.Children.Add(close);
        Field.Children.Add(new Border
        {
            Height = 38, CornerRadius = new CornerRadius(19),
            Background = Theme.Glass(), BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
            Child = field,
        });

        // ScrollViewer, NOT ListView: ListView's implicit item containers clamp the space a row is offered to
        // the viewport, clipping anything taller.
        Results = new ScrollViewer { Content = _rows, Background = Theme.Brush(Theme.Ground), VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Visibility = Visibility.Collapsed };

        // Stopping first makes the timer fire once per pause. Trimming means leading or trailing
        // spaces alone don't change what is searched.
        _wait.Tick += (_, _) => { _wait.Stop(); _core.Send(new Action.Search(_box.Text.Trim())); };
        // Stop followed by Start resets the full interval, pushing the send back on every
        // keystroke.
        _box.TextChanged += (_, _) => { _wait.Stop(); _wait.Start(); };
        // Marking Escape handled keeps it from reaching other key handlers once search has closed.
        _box.KeyDown += (_, e) => { if (e.Key is VirtualKey.Escape) { e.Handled = true; Close(); } };
        // Paired with the unsubscribe in Dispose.
        core.Changed += OnChanged;
    }

    void OnChanged(State state)
    {
        // Ignores changes while closed and any state other than search, so unrelated updates don't
        // rebuild the rows.
        if (_open && state is State.Search) { Render(); }
    }

    public void Dispose()
    {
        // Close runs first so the empty query and topic release happen before unsubscribing; it
        // does nothing if search is already closed.
        Close();
        _wait.Stop();
        _core.Changed -= OnChanged;
    }

    public void Open()
    {
        // A second Open only refocuses the box, keeping the current query and results.
        if (_open) { _box.Focus(FocusState.Programmatic); return; }
        _open = true;
        // Paired with the Release in Close.
        _core.Hold(new Topic.Search());
        Field.Visibility = Visibility.Visible;
        Results.Visibility = Visibility.Visible;
        _list.Searching(true);
        // Each opening starts from an empty box rather than the previous query.
        _box.Text = "";
        // Render at once from whatever search state the core already holds instead of waiting for
        // the next change.
        Render();
        _box.Focus(FocusState.Programmatic);
    }

    public void Close()
    {
        if (!_open) { return; }
        _open = false;
        // Stopping the timer keeps a pending keystroke from sending a query after search has
        // closed.
        _wait.Stop();
        // The empty query is sent while the topic is still held, before it is released.
        _core.Send(new Action.Search(""));
        _core.Release(new Topic.Search());
        Field.Visibility = Visibility.Collapsed;
        Results.Visibility = Visibility.Collapsed;
        _list.Searching(false);
    }

    void Render()
    {
        // Old row views are dropped along with the Close handlers attached to them.
        _rows.Children.Clear();
        var state = _core.Search;
        // With no search state yet, the panel stays empty.
        if (state is null) { return; }
        // The busy indicator goes above any earlier results, which stay listed below it.
        if (state.Busy) { _rows.Children.Add(FenteLix.Kit.Pieces.Busy()); }

        if (state.Chats.Length > 0)
        {
            _rows.Children.Add(Heading(state.ChatsLabel));
            foreach (var row in state.Chats)
            {
                // Chat matches reuse the list pane's own row view.
                var view = _list.Row(row, 0);
                // Search rows get no context menu; opening one closes search.
                view.ContextFlyout = null;
                view.Opened += Close;
                _rows.Children.Add(view);
            }
        }

        if (state.Results.Length > 0)
        {
            _rows.Children.Add(Heading(state.MessagesLabel));
            foreach (var result in state.Results) { _rows.Children.Add(Hit(result)); }
        }

        // The empty message appears only when nothing matched, nothing is pending and the core
        // supplied non-empty text; otherwise the panel is simply blank.
        if (state.Chats.Length == 0 && state.Results.Length == 0 && !state.Busy && state.EmptyText.Length > 0)
        {
            var none = FenteLix.Kit.Pieces.Words(state.EmptyText, 15, Theme.TextSecondary);
            none.TextAlignment = TextAlignment.Center;
            none.Margin = new Thickness(24, 32, 24, 0);
            _rows.Children.Add(none);
        }
    }

    static TextBlock Heading(string text)
    {
        var heading = FenteLix.Kit.Pieces.Heading(text);
        heading.Margin = new Thickness(16, 14, 16, 4);
        return heading;
    }

    /// <summary>
    /// One message hit: avatar with bridge badge on the left; room name and time on a header line;
    /// then a preview of at most two lines.
    /// </summary>
    Grid Hit(SearchResult hit)
    {
        var row = new Grid { Padding = new Thickness(16, 10, 16, 10), ColumnSpacing = 12, Background = Theme.Brush(Theme.Ground) };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        var avatar = FenteLix.Kit.Pieces.BadgedFace(hit.Avatar, 54, hit.Bridge, 22, hit.Avatar.Rounded);
        avatar.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(avatar);

        var stack = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        var header = new Grid { ColumnSpacing = 8 };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        header.Children.Add(FenteLix.Kit.Pieces.Words(hit.RoomName, 17, Theme.Text, 600, null, false));
        var time = FenteLix.Kit.Pieces.Words(hit.Time, 14, Theme.TextSecondary, 400, null, false);
        time.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(time, 1);
        header.Children.Add(time);
        stack.Children.Add(header);

        // Two lines; only the matched span is set in the primary text colour, so it is findable by eye.
        var preview = FenteLix.Kit.Pieces.Words("", 15, Theme.TextSecondary);
        // Null text leaves the preview made only of the runs added below.
        preview.Text = null;
        preview.MaxLines = 2;
        preview.TextTrimming = Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis;
        // Without a matched span the whole text is shown plainly. With one, Before, Matched and
        // After are joined in order; Before "see ", Matched "you", After " soon" reads "see you
        // soon" with "you" highlighted.
        var hasMatch = hit.Matched.Length > 0;
        preview.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run { Text = hasMatch ? hit.Before : hit.Text });
        if (hasMatch)
        {
            preview.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run { Text = hit.Matched, Foreground = Theme.Brush(Theme.Text) });
            preview.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run { Text = hit.After });
        }
        stack.Children.Add(preview);
        Grid.SetColumn(stack, 1);
        row.Children.Add(stack);

        // Copied to locals so the tap closure captures just the room and event ids. Close runs
        // before the room opens and the jump is sent.
        var room = hit.RoomId;
        var eventId = hit.EventId;
        // The hit is both the room and the message: open it and jump to the event.
        Tappable(row, () => { Close(); _main.OpenRoom(room); _core.Send(new Action.JumpTo(room, null, eventId)); });

        return row;
    }
}
