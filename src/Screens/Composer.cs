/*
 * Draws the chat composer: a mention suggestion card, a dock with the text field, attach menu,
 * network pill, photo tray and send/mic button, and a read-only banner that replaces the dock.
 * Core state comes in through Update, which applies a Core.Composer snapshot to every part.
 * Everything the person does leaves through _core.Send as an Action record: text, photo albums,
 * files, voice clips, polls, typing notices, mention queries and drafts. The field's text drives
 * the send/mic swap, typing notices and a debounced mention query. Holding the mic runs a recorder
 * started asynchronously, and Dispose unhooks from the core, saves the draft and ends any typing
 * notice.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.ApplicationModel.DataTransfer;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;
using FenteLix.Core;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

// The message box: a dock that grows into 'reply to' / 'edit' strips, and the recorder --
// hold to record, slide away or Esc to scrap, a tap only shows the hint.
internal sealed class Composer : StackPanel, IDisposable
{
    /// <summary>
    /// Every outgoing action goes through _core.Send, and _core.Word picks each display string by a
    /// selector.
    /// </summary>
    Host.AppCore _core;
    Window _window;
    /// <summary>
    /// Passed with every action this class sends, so the core knows which room and which root the
    /// message belongs to.
    /// </summary>
    string _roomId, _root;

    /// <summary>
    /// The one text box; its Text feeds ShowEnd, typing notices, mention lookup and the saved
    /// draft.
    /// </summary>
    readonly TextBox _field = new();

    // Photos queued for the next message. They go as one album, so there's no
    // caption UI -- the text typed alongside them becomes their caption.
    readonly List<PickedPhoto> _photos = [];

    /// <summary>
    /// Used both as the photo picker's filter and by IsPhoto to sort dropped and pasted files.
    /// IsPhoto compares ignoring case, so ".JPG" counts.
    /// </summary>
    static readonly string[] PhotoTypes =
        [".jpg", ".jpeg", ".png", ".gif", ".webp", ".heic", ".heif", ".bmp"];


    /// <summary>
    /// _send and _mic share column 3 of the dock; ShowEnd keeps one of them visible and the other
    /// collapsed.
    /// </summary>
    readonly Button _send;
    readonly Border _mic;
    /// <summary>
    /// The reply/edit strip in row 0, rebuilt by Update whenever there's a quote or an edit.
    /// </summary>
    readonly Border _strip = new() { Visibility = Visibility.Collapsed };
    /// <summary>
    /// Row 1 of the dock; Tray makes it visible only while _photos has entries.
    /// </summary>
    readonly Border _tray = new() { Visibility = Visibility.Collapsed };
    readonly StackPanel _trayRow = new() { Orientation = Orientation.Horizontal, Spacing = Theme.TrayGap };
    /// <summary>
    /// Takes the field's cell while the mic is held; MicPressed shows it and Reset hides it again.
    /// </summary>
    readonly StackPanel _recording = new()
    {
        Orientation = Orientation.Horizontal, Spacing = 10,
        Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(16, 0, 0, 0),
    };
    readonly TextBlock _clock;
    /// <summary>
    /// At a half-second interval the whole-second clock is never more than half a second behind.
    /// </summary>
    readonly DispatcherTimer _ticker = new() { Interval = TimeSpan.FromMilliseconds(500) };

    // Picked mentions, as text and user id pairs.
    readonly List<MentionPick> _picks = [];

    /// <summary>
    /// Set only once the start task finishes on the UI thread; Esc and the ticker act only while it
    /// is set.
    /// </summary>
    VoiceRecorder? _recorder;
    /// <summary>
    /// The pending start. Release and cancel null it, and the continuation compares against it to
    /// tell whether its recorder is still wanted.
    /// </summary>
    Task<VoiceRecorder?>? _starting;
    /// <summary>
    /// Pointer X at press time, in this panel's coordinates; MicMoved measures the leftward slide
    /// from here.
    /// </summary>
    double _pressX;
    /// <summary>
    /// Set by a slide or Esc so later moves and the release do nothing; the next press clears it.
    /// </summary>
    bool _cancelled;
    /// <summary>
    /// Mirrors composer.CanSend so Send also refuses when it is reached through Enter rather than
    /// the disabled button.
    /// </summary>
    bool _canSend;
    /// <summary>
    /// The core's placeholder, kept so the two-second record hint can be taken back out of the
    /// field.
    /// </summary>
    string? _placeholder;
    /// <summary>
    /// Non-null while a message is being edited; Update compares against it to catch a change, and
    /// SaveDraft skips saving while it is set.
    /// </summary>
    string? _editing;

    // Typing notices: one on the first keystroke, then silence, then a fresh one every
    // few seconds while the sentence is still going. Clearing rides on the send itself.
    bool _typing;
    /// <summary>
    /// When the last typing notice went, for the four-second window in Typed.
    /// </summary>
    DateTime _typingSent;

    // The draft just put back, so restoring it doesn't count as the person typing.
    string? _restored;

    // Which draft last reached the field -- one of theirs can arrive while another is
    // up, and must not take the field from it.
    ulong? _draftId;

    /// <summary>
    /// Pixels the pointer must slide left of the press point to scrap a recording.
    /// </summary>
    const double CancelAt = 120;
    /// <summary>
    /// Seconds, in the same units as the recorder's Elapsed; a hold shorter than this counts as a
    /// tap.
    /// </summary>
    const double Tap = 0.35;

    /// <summary>
    /// First child of this panel, so the card sits above the dock.
    /// </summary>
    readonly Border _suggestions;
    /// <summary>
    /// The last query sent to the core. Null means no mention is being typed, and Suggestions then
    /// ignores any results.
    /// </summary>
    string? _mentionAsked;
    /// <summary>
    /// Stops a debounce tick that fires after disposal from querying, and makes Dispose run once.
    /// </summary>
    bool _disposed;
    readonly StackPanel _suggestionRows = new();
    /// <summary>
    /// Each keystroke or caret move restarts this 150 ms wait, so the core gets one query per
    /// pause.
    /// </summary>
    readonly DispatcherTimer _mentionWait = new() { Interval = TimeSpan.FromMilliseconds(150) };

    /// <summary>
    /// The network pill in column 1, hidden until SendOnPill gets a value.
    /// </summary>
    readonly Button _sendOn = new() { Height = 32, Padding = new Thickness(8, 0, 6, 0),
        CornerRadius = new CornerRadius(16), Background = Theme.Brush(Theme.Hairline),
        BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1), VerticalAlignment = VerticalAlignment.Bottom,
        Margin = new Thickness(6, 0, 0, 5), Visibility = Visibility.Collapsed };
    /// <summary>
    /// The last SendOn drawn; SendOnPill rebuilds the pill's content and menu only when the new
    /// value is not == to this.
    /// </summary>
    SendOn? _sendOnShown;

    /// <summary>
    /// Passed to PlaceSheet when the location sheet opens.
    /// </summary>
    readonly MainView _main;
    /// <summary>
    /// Hidden unless the snapshot carries a Location; Update also sets its title.
    /// </summary>
    readonly MenuFlyoutItem _locationItem = new() { Visibility = Visibility.Collapsed };
    // Shown instead of the dock where the room can't be written to.
    readonly Border _readOnly;
    /// <summary>
    /// Filled from composer.ReadOnly; an empty string when there is none.
    /// </summary>
    readonly TextBlock _readOnlyWords = Pieces.Words("", 17, Theme.TextSecondary, weight: 500);
    LocationSheet? _location;
    /// <summary>
    /// Makes the demo-mode location sheet open at most once per composer.
    /// </summary>
    bool _demoSheetShown;
    /// <summary>
    /// The bordered dock, kept so Update can hide it when the room is read-only.
    /// </summary>
    Border? _dock;

    // The top suggestion when the list went up -- Return takes it without a reach.
    MentionSuggestion? _firstSuggestion;

    // One being pulled aside, how far it's followed the pointer, where it'll land.
    int _trayDrag = -1;
    /// <summary>
    /// Pointer X in _trayRow coordinates when a thumbnail was pressed; the drag offset is measured
    /// from it.
    /// </summary>
    double _trayGrab;
    /// <summary>
    /// The slot the dragged photo will move to on release, updated as the pointer moves.
    /// </summary>
    int _trayTarget;

    /// <summary>
    /// Builds the tree in order: suggestion card, dock, read-only banner. It wires every handler
    /// and subscribes to core.SaveDrafts, which Dispose removes again.
    /// </summary>
    public Composer(Host.AppCore core, Window window, MainView main, string roomId, string? root)
    {
        _core = core;
        _window = window;
        _main = main;
        _roomId = roomId;
        _root = root;
        Spacing = 6;

        // Suggestions scroll inside a glass card once they pass 240 pixels tall.
        _suggestions = Pieces.GlassCard(new ScrollViewer
        {
            Content = _suggestionRows, MaxHeight = 240,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        }, new Thickness(0, 6, 0, 6));
        _suggestions.Visibility = Visibility.Collapsed;
        _suggestions.Margin = new Thickness(0);
        Children.Add(_suggestions);
        // The timer stops itself first, so one pause produces exactly one AskMentions call.
        _mentionWait.Tick += (_, _) => { _mentionWait.Stop(); AskMentions(); };
        // Lets the core ask for the current text to be saved as a draft at any time.
        core.SaveDrafts += SaveDraft;
        Pieces.GlassStates(_sendOn);

        // Photos, a file, a place and a poll.
        var attach = new Button { Width = Theme.AttachSize, Height = Theme.AttachSize, Padding = new Thickness(0),
            CornerRadius = new CornerRadius(16), Background = Theme.PlasticDark(),
            BorderThickness = new Thickness(0), VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(5, 0, 0, 5),
            Content = new FontIcon { Glyph = Glyphs.Add, FontFamily = Theme.Icons, FontSize = 14,
                Foreground = Theme.Brush(Theme.Text) } };
        // The HUD's hover, on a plastic surface.
        attach.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.PlasticDarkHover);
        attach.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.DarkControlPressed);
        ToolTipService.SetToolTip(attach, core.Word(l => l.Attach));
        AutomationProperties.SetName(attach, core.Word(l => l.Attach));
        attach.Click += (_, _) => Sounds.Tap();
        // The menu opens above the attach button, aligned to its left edge.
        var menu = new MenuFlyout { Placement = FlyoutPlacementMode.TopEdgeAlignedLeft };
        var photos = new MenuFlyoutItem
        {
            Text = core.Word(l => l.AddPhotos),
            Icon = new FontIcon { Glyph = Glyphs.Gallery, FontFamily = Theme.Icons },
        };
        photos.Click += (_, _) => PickPhotos();
        menu.Items.Add(photos);
        var file = new MenuFlyoutItem
        {
            Text = core.Word(l => l.Attach),
            Icon = new FontIcon { Glyph = Glyphs.Attach, FontFamily = Theme.Icons },
        };
        file.Click += (_, _) => Attach();
        menu.Items.Add(file);
        _locationItem.Icon = PlaceIcons.MenuIcon();
        _locationItem.Click += (_, _) => OpenLocation();
        menu.Items.Add(_locationItem);
        var poll = new MenuFlyoutItem
        {
            Text = core.Word(l => l.Poll),
            Icon = new FontIcon { Glyph = Glyphs.Poll, FontFamily = Theme.Icons },
        };
        poll.Click += (_, _) => NewPoll();
        menu.Items.Add(poll);
        attach.Flyout = menu;

        // The field's a plain box with its border off -- its own hover and focus are too --
        // and the dock is the one border it sits inside.
        _field.PlaceholderText = "";
        // Returns are accepted so Shift+Enter can break a line; a plain Enter is taken by
        // PreviewKeyDown before the box sees it.
        _field.AcceptsReturn = true;
        _field.TextWrapping = TextWrapping.Wrap;
        // The field grows with wrapped text up to 170 pixels, then stops growing.
        _field.MaxHeight = 170;
        _field.FontSize = Theme.ComposerText;
        _field.FontFamily = Theme.Inter;
        _field.BorderThickness = new Thickness(0);
        _field.Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _field.Padding = new Thickness(8, 9, 6, 7);
        _field.VerticalAlignment = VerticalAlignment.Center;

        // The theme's hover and focus paint grey rects clear out to the border,
        // and there's no shape or width that escapes that; the brush keeps a radius.
        _field.Resources["TextControlBackgroundFocused"] = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _field.Resources["TextControlBackgroundPointerOver"] = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _field.Resources["TextControlBorderThemeThicknessFocused"] = new Thickness(0);
        // PreviewKeyDown runs before the TextBox handles the key, so marking it handled keeps a
        // plain Enter from inserting a newline.
        _field.PreviewKeyDown += (_, e) =>
        {
            if (e.Key != Windows.System.VirtualKey.Enter) return;
            // With Shift held the key is left unhandled, so the box inserts the line break itself.
            if (Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift)
                .HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down)) return;
            e.Handled = true;
            Send();
        };
        _field.TextChanged += (_, _) =>
        {
            // Text equal to the draft Update just restored is that restore echoing back: only the
            // send/mic swap runs, with no typing notice and no mention query. _restored is cleared
            // either way, so the next real edit counts.
            if (_restored is not null && _field.Text == _restored) { _restored = null; ShowEnd(); return; }
            _restored = null;
            Typed();
            WaitForMention();
        };
        // Moving the caret can enter or leave an @word without changing text, so it restarts the
        // mention wait too.
        _field.SelectionChanged += (_, _) => WaitForMention();

        // A picture on the clipboard becomes a file of its own before it lands as text.
        _field.Paste += (_, e) =>
        {
            var clip = Clipboard.GetContent();
            if (clip.Contains(StandardDataFormats.StorageItems)) { e.Handled = true; PasteFiles(clip); }
            else if (clip.Contains(StandardDataFormats.Bitmap)
                     && !clip.Contains(StandardDataFormats.Text))
            { e.Handled = true; PasteBitmap(clip); }
        };

        // Collapsed until ShowEnd finds something to send.
        _send = new Button { Width = Theme.SendSize, Height = Theme.SendSize, Padding = new Thickness(0),
            CornerRadius = new CornerRadius(16), Background = Theme.PlasticWhite(),
            BorderThickness = new Thickness(0), VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 5, 5),
            Content = new FontIcon { Glyph = "\uE74A", FontFamily = Theme.Icons, FontSize = 14,
                FontWeight = Microsoft.UI.Text.FontWeights.Bold,
                Foreground = Theme.Brush(Theme.OnLight) },
            Visibility = Visibility.Collapsed };
        _send.Resources["ButtonBackgroundPointerOver"] = Theme.PlasticWhite();
        _send.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.PlasticWhitePressed);
        _send.Resources["ButtonBackgroundDisabled"] = Theme.Brush(Theme.C(0x33FBFAF6));
        ToolTipService.SetToolTip(_send, core.Word(l => l.Send));
        _send.Click += (_, _) => Send();

        // A Border with raw pointer handlers rather than a Click, so press, slide and release can
        // each be acted on.
        _mic = new Border
        {
            Width = 32, Height = 32, CornerRadius = new CornerRadius(16),
            Background = Theme.PlasticDark(), VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 5, 5),
            Child = new FontIcon { Glyph = "\uE720", FontFamily = Theme.Icons, FontSize = 15,
                Foreground = Theme.Brush(Theme.Text) },
        };
        ToolTipService.SetToolTip(_mic, core.Word(l => l.RecordHint));
        AutomationProperties.SetName(_mic, core.Word(l => l.RecordHint));
        _mic.PointerPressed += MicPressed;
        _mic.PointerMoved += MicMoved;
        _mic.PointerReleased += MicReleased;
        // Losing capture runs the same path as letting go, so a recording that is long enough is
        // still sent.
        _mic.PointerCaptureLost += MicReleased;

        // Red dot, the clock, and the way to let go.
        _recording.Children.Add(new TextBlock
            { Text = "●", FontSize = 11, Foreground = Theme.Brush(Theme.Orange), VerticalAlignment = VerticalAlignment.Center });
        _clock = Pieces.Words("0:00", 15, Theme.Text, weight: 500);
        _clock.VerticalAlignment = VerticalAlignment.Center;
        _recording.Children.Add(_clock);
        var slide = Pieces.Words("‹ " + core.Word(l => l.SlideToCancel), 13,
            Theme.TextSecondary, weight: 400);
        slide.VerticalAlignment = VerticalAlignment.Center;
        _recording.Children.Add(slide);

        // The clock reads the live recorder and shows nothing new while there isn't one.
        _ticker.Tick += (_, _) =>
        {
            if (_recorder is not { } r) return;
            var s = (int)r.Elapsed;
            // Elapsed 75.6 truncates to 75 seconds and shows as "1:15".
            _clock.Text = $"{s / 60}:{s % 60:00}";
        };
        // Esc acts only once the recorder is up; while the start is still pending it does nothing.
        KeyDown += (_, e) =>
        {
            if (e.Key != Windows.System.VirtualKey.Escape || _recorder is null) return;
            e.Handled = true;
            CancelRecording();
        };

        // Tray over the text: the quote's bar and face, then any pictures queued to go up.
        // The field and send/mic keep their rows, pinned to the dock's bottom.
        var grid = new Grid();
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The strip and the tray span all four columns above the input row.
        Grid.SetColumnSpan(_strip, 4);
        grid.Children.Add(_strip);
        // Reorderable by dragging -- the quote bar, then these.
        _tray.Child = new ScrollViewer
        {
            Content = _trayRow,
            HorizontalScrollMode = ScrollMode.Enabled,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
            VerticalScrollMode = ScrollMode.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
        };
        _tray.Margin = new Thickness(10, 0, 10, 0);
        _tray.Padding = new Thickness(0, 10, 0, 10);
        _tray.BorderBrush = Theme.Brush(Theme.Hairline);
        _tray.BorderThickness = new Thickness(0, 0, 0, 1);
        Grid.SetRow(_tray, 1);
        Grid.SetColumnSpan(_tray, 4);
        grid.Children.Add(_tray);
        Grid.SetRow(attach, 2);
        grid.Children.Add(attach);
        Grid.SetRow(_sendOn, 2); Grid.SetColumn(_sendOn, 1);
        grid.Children.Add(_sendOn);
        Grid.SetRow(_field, 2); Grid.SetColumn(_field, 2);
        grid.Children.Add(_field);
        // Shares the field's cell; only one of the two is visible at a time.
        Grid.SetRow(_recording, 2); Grid.SetColumn(_recording, 2);
        grid.Children.Add(_recording);
        Grid.SetRow(_send, 2); Grid.SetColumn(_send, 3);
        grid.Children.Add(_send);
        Grid.SetRow(_mic, 2); Grid.SetColumn(_mic, 3);
        grid.Children.Add(_mic);

        // The rounded glass border that is the dock's only visible frame.
        var border = new Border
        {
            Child = grid, MinHeight = 44, CornerRadius = new CornerRadius(22),
            Background = Theme.Glass(), BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
        };
        Children.Add(border);
        // Kept so Update can swap it out for the read-only banner.
        _dock = border;

        // What stands in for the composer in a channel you only watch.

        _readOnlyWords.HorizontalAlignment = HorizontalAlignment.Center;
        _readOnlyWords.VerticalAlignment = VerticalAlignment.Center;
        // Same height and shape as the dock, collapsed until Update gets a read-only message.
        _readOnly = new Border
        {
            Child = _readOnlyWords, Height = 44, CornerRadius = new CornerRadius(22),
            Background = Theme.Glass(), BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
            Visibility = Visibility.Collapsed,
        };
        Children.Add(_readOnly);

        // Dropped files, only while there's a composer; a watch-only channel turns drops off.
        AllowDrop = true;
        // Only storage items are accepted; with any other data no operation is set, so the drop is
        // refused.
        DragOver += (_, e) =>
        {
            if (!e.DataView.Contains(StandardDataFormats.StorageItems)) return;
            e.AcceptedOperation = DataPackageOperation.Copy;
        };
        // The deferral keeps the drop alive while the items are read. A failed read is swallowed
        // and nothing is added.
        Drop += async (_, e) =>
        {
            if (!e.DataView.Contains(StandardDataFormats.StorageItems)) return;
            var deferral = e.GetDeferral();
            try
            {
                var items = await e.DataView.GetStorageItemsAsync();
                AddFiles(items);
            }
            catch { }
            finally { deferral.Complete(); }
        };

        // Ready to type the moment the conversation opens.
        Loaded += (_, _) => _field.Focus(FocusState.Programmatic);
    }

    // The network the room sends on here, with why people can't change it.
    void SendOnPill(SendOn? sendOn)
    {
        // Visibility follows every call; the content below is rebuilt only for a new value.
        _sendOn.Visibility = sendOn is null ? Visibility.Collapsed : Visibility.Visible;
        if (sendOn is null || sendOn == _sendOnShown) return;
        _sendOnShown = sendOn;

        // The bridge's mark, teeth and all -- that's the whole point of the pill.
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        // A bridged option shows its network's logo; otherwise the app's own glyph is used.
        FrameworkElement glyph = sendOn.Picked.Bridge is { } b
            ? ChatListPane.Logo(b.Network, 18, Theme.Text)
            : Pieces.RabbitGlyph(18, Theme.Text);
        glyph.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(glyph);
        row.Children.Add(new FontIcon { Glyph = "\uE70D", FontFamily = Theme.Icons, FontSize = 10,
            Foreground = Theme.Brush(Theme.TextSecondary), VerticalAlignment = VerticalAlignment.Center });
        _sendOn.Content = row;
        ToolTipService.SetToolTip(_sendOn, sendOn.Label);
        AutomationProperties.SetName(_sendOn, sendOn.Label);

        // A non-empty reason heads the menu with a null entry after it, and every option is built
        // with !locked, so it gets false like the reason row.
        var locked = sendOn.LockedReason is { Length: > 0 };
        var items = sendOn.LockedReason is { Length: > 0 } reason
            ? new List<Pieces.LogoChoice?> { new Pieces.LogoChoice(null, reason, false, false, null), null }
            : new List<Pieces.LogoChoice?>();
        // Options that don't follow last come first, in order; each FollowsLast option is appended
        // after a null entry. With A(follows), B, C(follows) the menu is B, null, A, null, C.
        foreach (var option in sendOn.Options.Where(o => !o.FollowsLast)
                    .Concat(sendOn.Options.Where(o => o.FollowsLast)))
        {
            if (option.FollowsLast) items.Add(null);
            // Copied per iteration so each option's action sends its own room id.
            var target = option.RoomId;
            items.Add(new Pieces.LogoChoice(Pieces.SendOptionMark(option, 16), option.Label,
                option.Selected, !locked, () => _core.Send(new Action.SetSendOn(_roomId, target))));
        }
        _sendOn.Flyout = Pieces.LogoMenu(items);
        _sendOn.Flyout.Placement = FlyoutPlacementMode.TopEdgeAlignedLeft;
    }


    // `Blocked`, held by the shell: a tombstone, a browsed past room, no account.
    public bool Blocked { set => _field.IsEnabled = !value; }

    /// <summary>
    /// Called with each new snapshot. Order matters: a draft is restored before edit text is
    /// filled, so edit text wins; ShowEnd follows both; the strip comes last because it may return
    /// early.
    /// </summary>
    public void Update(Core.Composer composer)
    {
        _placeholder = composer.Placeholder;
        _field.PlaceholderText = composer.Placeholder;
        // The button is disabled, and _canSend lets Send refuse an Enter as well.
        _send.IsEnabled = composer.CanSend;
        _canSend = composer.CanSend;

        // Read-only: the banner shows, the dock hides and drops are refused. Any other snapshot
        // reverses all three.
        _readOnlyWords.Text = composer.ReadOnly ?? "";
        _readOnly.Visibility = composer.ReadOnly is null ? Visibility.Collapsed : Visibility.Visible;
        if (_dock is not null) _dock.Visibility = composer.ReadOnly is null ? Visibility.Visible : Visibility.Collapsed;
        AllowDrop = composer.ReadOnly is null;
        _location = composer.Location;
        _locationItem.Visibility = _location is null ? Visibility.Collapsed : Visibility.Visible;
        if (_location is not null) _locationItem.Text = _location.Title;
        // Only in the three location demo modes, and only once, the sheet opens itself, queued at
        // low priority rather than opened inside this update.
        if (_location is not null && !_demoSheetShown
            && _core.Demo is "room-location" or "room-location-link" or "room-location-ours")
        {
            _demoSheetShown = true;
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low,
                OpenLocation);
        }

        // What went up is put back exactly as it was -- but not over what the person's
        // typing, and once is enough for a draft id. `_draftId` is what stops a draft of
        // theirs resetting one of ours mid-flight.
        if (composer.Draft is { } draft && draft.Id != _draftId)
        {
            // The id is recorded even when the text isn't applied, so the same draft is never
            // reapplied later.
            _draftId = draft.Id;
            if (_field.Text != draft.Text && composer.Editing is null)
            {
                // Set before Text so the TextChanged handler recognises the restore.
                _restored = draft.Text;
                _field.Text = draft.Text;
                // The caret lands after the restored text.
                _field.SelectionStart = draft.Text.Length;
            }
        }

        Suggestions(composer.Suggestions);
        SendOnPill(composer.SendOn);

        // Editing fills the field and puts the cursor at the end.
        if (composer.Editing != _editing)
        {
            // Runs on entering, leaving or switching an edit. EditText fills the field, and focus
            // returns to the field in every case.
            _editing = composer.Editing;
            if (composer.EditText is { } edit)
            {
                _field.Text = edit;
                _field.SelectionStart = edit.Length;
            }

            _field.Focus(FocusState.Programmatic);
        }
        // Needed after the draft and edit changes, since editing shows the send button even with
        // an empty field.
        ShowEnd();

        var mode = composer.ModeLabel;

        // With neither a quote nor an edit the strip collapses and nothing below runs.
        var quote = composer.ReplyTo;
        if (quote is null && composer.Editing is null)
        {
            _strip.Visibility = Visibility.Collapsed;
            return;
        }

        var grid = new Grid { ColumnSpacing = 10 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The three-pixel bar in the first column, beside the strip's text.
        grid.Children.Add(new Border { Width = 3, CornerRadius = new CornerRadius(1.5), Background = Theme.Brush(Theme.Text) });

        var words = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
        // The title is the mode label, else the quoted sender, else the word for editing. The line
        // under it is the quote's text, else the edit text.
        words.Children.Add(Pieces.Words(mode ?? quote?.SenderName ?? _core.Word(l => l.Editing),
            13, Theme.Text, weight: 600));
        words.Children.Add(Pieces.Words(quote?.Text ?? composer.EditText ?? "", 13, Theme.TextSecondary));

        // A media thumbnail wins, then a place disc, and otherwise the text stands alone in column
        // 1.
        FrameworkElement? thumb = quote?.Thumbnail is { } media
            ? PostCardView.QuoteThumb(media, 32, quote.ThumbnailIsVideo)
            : quote?.PlaceKind is { } place ? PlaceIcons.Disc(place, 32, Theme.Text, Theme.SurfaceRaised) : null;
        if (thumb is not null)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            row.Children.Add(thumb);
            row.Children.Add(words);
            Grid.SetColumn(row, 1);
            grid.Children.Add(row);
        }
        else
        {
            Grid.SetColumn(words, 1);
            grid.Children.Add(words);
        }

        var dismiss = new Button { Width = 32, Height = 32, Padding = new Thickness(0),
            CornerRadius = new CornerRadius(16), Background = Theme.Brush(Theme.SurfaceRaised),
            BorderThickness = new Thickness(0), VerticalAlignment = VerticalAlignment.Center,
            Content = new FontIcon { Glyph = Glyphs.Cancel, FontFamily = Theme.Icons, FontSize = 14,
                Foreground = Theme.Brush(Theme.TextSecondary) } };
        Pieces.GlassStates(dismiss);
        ToolTipService.SetToolTip(dismiss, _core.Word(l => l.Cancel));
        // This closure keeps the snapshot it was built from; if that one was an edit, the field is
        // emptied as well as the core being told to cancel.
        dismiss.Click += (_, _) =>
        {
            _core.Send(new Action.CancelComposer(_roomId, _root));
            if (composer.Editing is not null) _field.Text = "";
        };
        Grid.SetColumn(dismiss, 2);
        grid.Children.Add(dismiss);

        _strip.Child = grid;
        // The strip keeps a fixed 48-pixel height with a hairline underneath.
        _strip.Height = 48;
        _strip.Margin = new Thickness(14, 0, 5, 0);
        _strip.Padding = new Thickness(0, 8, 0, 8);
        _strip.Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
        _strip.BorderBrush = Theme.Brush(Theme.Hairline);
        _strip.BorderThickness = new Thickness(0, 0, 0, 1);
        _strip.Visibility = Visibility.Visible;
    }

    // Return takes the highlighted suggestion -- the top one, when the list went up.
    void Send()
    {
        // While the list is up, Return takes the suggestion.
        if (_suggestions.Visibility == Visibility.Visible && _firstSuggestion is { } suggestion)
        {
            // Enter and the send button both land here, so either one inserts the top suggestion
            // while the list is up.
            Pick(suggestion);
            return;
        }
        // Nothing goes out while the core says the room can't send.
        if (!_canSend) return;
        var body = _field.Text.Trim();
        // Queued photos go even with an empty field. The trimmed text rides along as the album's
        // caption, or null when empty.
        if (_photos.Count > 0)
        {
            Sounds.Tap();
            // ToArray copies the queue before it is cleared.
            _core.Send(new Action.SendPhotos(_roomId, _root, _photos.ToArray(),
                body.Length > 0 ? body : null));
            _photos.Clear();
            // Redraws the now-empty tray and swaps the send button back to the mic.
            Tray();
            _field.Text = "";
            // Ends a running typing notice; a stop that is already in place isn't sent again.
            SetTyping(false);
            return;
        }
        // Whitespace-only text sends nothing.
        if (body.Length == 0) return;
        Sounds.Tap();
        // Only picks whose text is still in the body go with it, and Distinct drops repeats as
        // MentionPick's equality judges them.
        var picks = _picks.Where(p => body.Contains(p.Text, StringComparison.Ordinal))
                        .Distinct().ToArray();
        _core.Send(new Action.SendText(_roomId, _root, body, picks));
        _picks.Clear();
        _field.Text = "";
        SetTyping(false);
    }

    void SaveDraft()
    {
        // Text being edited is never saved as a draft.
        if (_editing is not null) return;
        _core.Send(new Action.SaveDraft(_roomId, _root, _field.Text));
    }

    // The '@...' being typed just before the caret, and where it starts.
    (int Start, string Text)? MentionWord()
    {
        // Returns null when there's a selection, when the walk back finds whitespace or the start
        // before an '@', or when the '@' follows a non-space. For "hi @an" with the caret at 6,
        // the walk stops at index 3, and the space before it lets it through as (3, "an").
        var text = _field.Text;
        // Clamped so a caret past the end can't index outside the text.
        var caretAt = Math.Min(_field.SelectionStart, text.Length);
        if (_field.SelectionLength > 0) return null;
        var start = caretAt - 1;
        while (start >= 0 && text[start] is not '@' && !char.IsWhiteSpace(text[start])) start--;
        if (start < 0 || text[start] != '@') return null;
        if (start > 0 && !char.IsWhiteSpace(text[start - 1])) return null;
        // A caret right after a bare "@" gives an empty query, which is still an open mention.
        return (start, text[(start + 1)..caretAt]);
    }

    void WaitForMention()
    {
        // Debounced.
        _mentionWait.Stop();
        _mentionWait.Start();
    }

    void AskMentions()
    {
        // A debounce tick after disposal does nothing.
        if (_disposed) return;
        // Null when the caret isn't inside an @word.
        var query = MentionWord() is (_, var text) ? text : null;
        // The same query is never sent twice in a row.
        if (query == _mentionAsked) return;
        _mentionAsked = query;
        _core.Send(new Action.MentionQuery(_roomId, _root, query));
        // A closed query also hides the card at once, without waiting for the core's answer.
        if (query is null) _suggestions.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Rebuilt on every Update. It shows only when a query is open and the core returned at least
    /// one person, and the first of them becomes Return's pick.
    /// </summary>
    void Suggestions(MentionSuggestion[] people)
    {
        _suggestionRows.Children.Clear();
        _firstSuggestion = _mentionAsked is not null && people.Length > 0 ? people[0] : null;
        if (_firstSuggestion is null) { _suggestions.Visibility = Visibility.Collapsed; return; }
        foreach (var person in people)
        {
            // The user id goes to the row only when it starts with '@' and contains ':'; otherwise
            // null is passed.
            var taken = person.UserId.StartsWith('@') && person.UserId.Contains(':') ? person.UserId : null;
            _suggestionRows.Children.Add(Pieces.PersonRow(person.Avatar, person.Name, taken,
                () => Pick(person)));
        }
        _suggestions.Visibility = Visibility.Visible;
    }

    void Pick(MentionSuggestion person)
    {
        // Does nothing when the caret has already left the @word.
        if (MentionWord() is not (var start, var word)) return;
        var text = _field.Text;
        var end = start + 1 + word.Length;
        var insert = person.Text + " ";
        _field.Text = text[..start] + insert + text[end..];
        _field.SelectionStart = start + insert.Length;
        // Recorded so Send can attach the user id if this text is still in the message.
        _picks.Add(new MentionPick(person.Text, person.UserId));
        _suggestions.Visibility = Visibility.Collapsed;
        _mentionAsked = null;
        // Tells the core the query is closed, just as typing past the word would.
        _core.Send(new Action.MentionQuery(_roomId, _root, null));
        _field.Focus(FocusState.Programmatic);
    }

    void OpenLocation()
    {
        if (_location is not { } loc) return;
        PlaceSheet.Open(_core, _main, _roomId, _root, loc);
    }

    // A question, some answers, and whether more than one can be picked.
    async void NewPoll()
    {
        // The dialog needs a XamlRoot; without one nothing opens.
        if (XamlRoot is not { } root) return;
        var question = Pieces.Field(_core.Word(l => l.PollQuestion), "", false);
        var answers = new StackPanel { Spacing = 8 };

        void AddAnswer()
        {
            // Capped at 20 answer boxes; each new one is labelled with its number.
            if (answers.Children.Count >= 20) return;
            answers.Children.Add(Pieces.Field((answers.Children.Count + 1).ToString(
                System.Globalization.CultureInfo.CurrentCulture) ?? "", "", false));
        }

        // Two boxes to start, the fewest a poll can go out with.
        AddAnswer();
        AddAnswer();
        var add = Pieces.Plastic(_core.Word(l => l.AddAnswer), false, AddAnswer,
            40, true);
        var multiple = Pieces.Switch(false, _core.Word(l => l.PollMultiple));

        var body = new StackPanel { Spacing = 10, MinWidth = 340 };
        body.Children.Add(question);
        body.Children.Add(answers);
        body.Children.Add(add);
        body.Children.Add(Pieces.ControlRow(_core.Word(l => l.PollMultiple), multiple));

        var dialog = Pieces.Dialog(root, _core.Word(l => l.Poll),
            new ScrollViewer { Content = body, MaxHeight = 480 },
            _core.Word(l => l.Create), _core.Word(l => l.Cancel));
        if (await Pieces.Show(dialog) != ContentDialogResult.Primary) return;

        // Blank answers are dropped, so two filled boxes out of five still make a valid poll.
        var texts = answers.Children.OfType<TextBox>()
            .Select(t => t.Text.Trim()).Where(t => t.Length > 0).ToArray();
        // Without a question or with fewer than two answers the dialog closes and nothing is sent.
        if (question.Text.Trim().Length == 0 || texts.Length < 2) return;
        _core.Send(new Action.CreatePoll(_roomId, _root, question.Text.Trim(),
            texts, multiple.IsOn));
    }

    // Send button once there's anything to send; mic while empty, idle.
    void ShowEnd()
    {
        // Any text, an edit in progress, or a queued photo shows send; otherwise the mic shows.
        var sending = _field.Text.Length > 0 || _editing is not null || _photos.Count > 0;
        _send.Visibility = sending ? Visibility.Visible : Visibility.Collapsed;
        _mic.Visibility = sending ? Visibility.Collapsed : Visibility.Visible;
    }
    void MicPressed(object sender, PointerRoutedEventArgs e)
    {
        // Capturing keeps moves and the release coming to the mic after the pointer leaves it.
        _mic.CapturePointer(e.Pointer);
        _pressX = e.GetCurrentPoint(this).Position.X;
        _cancelled = false;

        // The stop square and the zero clock show at once, before the recorder has actually
        // started.
        StopSquare(true);
        _field.Visibility = Visibility.Collapsed;
        _recording.Visibility = Visibility.Visible;
        _clock.Text = "0:00";

        // Starting is asynchronous; the continuation is queued onto the UI thread before it
        // touches any state.
        _starting = VoiceRecorder.Start();
        _starting.ContinueWith(t => DispatcherQueue.TryEnqueue(() =>
        {
            // Released before the capture began to come up.
            if (_starting != t) { t.Result?.Cancel(); return; }
            // Still the current start: keep the recorder and run the clock. A null result means
            // capture couldn't start, so the field comes back.
            _recorder = t.Result;
            if (_recorder is null) { Reset(); return; }
            _ticker.Start();
        }));
        e.Handled = true;
    }

    void MicMoved(object sender, PointerRoutedEventArgs e)
    {
        // Only while a start is pending or running and not already scrapped.
        if (_starting is null || _cancelled) return;
        // Pressed at x=300 and moved to x=170 is a 130-pixel slide, past the 120 limit, so the
        // recording is scrapped.
        if (e.GetCurrentPoint(this).Position.X - _pressX < -CancelAt)
            CancelRecording();
    }

    async void MicReleased(object sender, PointerRoutedEventArgs e)
    {
        // Captures are released first, whatever happens next.
        _mic.ReleasePointerCaptures();
        var starting = _starting;
        // With no pending start, or one already scrapped, there's nothing to finish.
        if (starting is null || _cancelled) return;
        // Cleared before awaiting, so the start's continuation sees that its recorder is no longer
        // current.
        _starting = null;

        var recorder = await starting;
        _recorder = null;
        Reset();
        if (recorder is null) return;
        // Shorter than Tap counts as a tap: the recording is discarded and the hint replaces the
        // placeholder for two seconds.
        if (recorder.Elapsed < Tap)
        {
            recorder.Cancel();
            _field.PlaceholderText = _core.Word(l => l.RecordHint);
            await Task.Delay(2000);
            // Restores whichever placeholder Update last brought, which may have changed during
            // the wait.
            _field.PlaceholderText = _placeholder ?? "";
            return;
        }

        // A null clip from Finish sends nothing.
        var clip = await recorder.Finish();
        if (clip is null) return;
        Sounds.Tap();
        // Sent as WAV with its duration in milliseconds and the waveform samples.
        _core.Send(new Action.SendVoice(_roomId, _root, clip.Path, "audio/wav",
            clip.DurationMs, clip.Waveform.ToArray()));
    }

    async void CancelRecording()
    {
        // The UI resets at once; the recorder, if one comes up, is cancelled once the start
        // completes.
        _cancelled = true;
        var starting = _starting;
        _starting = null;
        _recorder = null;
        Reset();
        if (starting is not null && (await starting) is { } recorder)
            recorder.Cancel();
    }

    void Reset()
    {
        // Puts back everything MicPressed changed: ticker, mic glyph and field.
        _ticker.Stop();
        StopSquare(false);
        _recording.Visibility = Visibility.Collapsed;
        _field.Visibility = Visibility.Visible;
    }

    void Typed()
    {
        // The send/mic swap follows every edit.
        ShowEnd();
        var now = DateTime.UtcNow;
        var has = _field.Text.Length > 0;

        // A deletion is the same notice as before, so don't count it, and let it go the
        // moment there's nothing left to be typing.
        if (has && _typing && now - _typingSent < TimeSpan.FromSeconds(4)) return;
        // Keystrokes at 0 s and 4.2 s send notices, while those at 1 s and 3 s fall inside the
        // four-second window and are skipped. An empty field sends the stop at once.
        SetTyping(has);
    }

    void SetTyping(bool typing)
    {
        // Only a repeated stop is skipped; a repeated start goes through as the refresh Typed asks
        // for.
        if (typing == _typing && !typing) return;
        _typing = typing;
        _typingSent = DateTime.UtcNow;
        _core.Send(new Action.Typing(_roomId, typing));
    }

    // Stop and Record share the mic's square; Stop also swaps its glyph, both ways.
    void StopSquare(bool on)
    {
        // A new child is built on each call: a white stop square while recording, the mic glyph
        // otherwise, with the tooltip and name to match.
        _mic.Background = on ? Theme.PlasticWhite() : Theme.PlasticDark();
        _mic.Child = on
            ? new Microsoft.UI.Xaml.Shapes.Rectangle
                { Width = 12, Height = 12, RadiusX = 3, RadiusY = 3, Fill = Theme.Brush(Theme.OnLight) }
            : new FontIcon { Glyph = "\uE720", FontFamily = Theme.Icons, FontSize = 15,
                Foreground = Theme.Brush(Theme.Text) };
        var name = _core.Word(on ? l => l.StopRecording : l => l.RecordHint);
        ToolTipService.SetToolTip(_mic, name);
        AutomationProperties.SetName(_mic, name);
    }

    // ---- media: the picker, dropped files, and what's been pasted --------------

    async void Attach()
    {
        // Any file type can be picked, and it goes out straight away rather than into the tray.
        var picker = new FileOpenPicker { FileTypeFilter = { "*" } };
        // A desktop WinUI picker has to be tied to the window's handle before it can show.
        InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(_window));
        var file = await picker.PickSingleFileAsync();
        if (file is not null) SendFile(file);
    }

    async void PickPhotos()
    {
        var picker = new FileOpenPicker { ViewMode = PickerViewMode.Thumbnail,
            SuggestedStartLocation = PickerLocationId.PicturesLibrary };
        foreach (var type in PhotoTypes) picker.FileTypeFilter.Add(type);
        InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(_window));
        var files = await picker.PickMultipleFilesAsync();
        // A cancelled pick adds nothing.
        if (files is null || files.Count == 0) return;
        AddPhotos(files.ToList());
    }

    /// <summary>
    /// Decided by extension alone, against PhotoTypes.
    /// </summary>
    static bool IsPhoto(StorageFile file) =>
        PhotoTypes.Contains(Path.GetExtension(file.Path), StringComparer.OrdinalIgnoreCase);

    // Added to the tray; the text typed alongside goes with them as their caption.

    void AddPhotos(List<StorageFile> files)
    {
        // Only as many as the tray has room for are queued: with room for 2 and 5 offered, the
        // first 2 go in and the limit message shows. Math.Max keeps a negative room from reaching
        // Take.
        if (files.Count == 0) return;
        var room = Theme.PhotoMax - _photos.Count;
        foreach (var file in files.Take(Math.Max(0, room)))
        {
            // The file may come back blank about what it is; a picture is the only thing
            // that gets here, so that's what it is.
            var type = string.IsNullOrEmpty(file.ContentType) ? "image/jpeg" : file.ContentType;
            // A missing content type falls back to "image/jpeg".
            _photos.Add(new PickedPhoto(file.Path, type));
        }

        // Comparing against the room counted before adding is what triggers the limit message.
        if (files.Count > room) Screens.ShellView.Say(_core.Word(l => l.PhotosLimit));
        Tray();
        // Focus goes back to the field so a caption can be typed straight away.
        _field.Focus(FocusState.Programmatic);
    }

    // Files on the clipboard, sorted the same way as a drop.
    async void PasteFiles(DataPackageView clip)
    {
        // A failed read is swallowed and nothing is added.
        try
        {
            var items = await clip.GetStorageItemsAsync();
            AddFiles(items);
        }
        catch { }
    }

    // Pictures go to the tray; anything that isn't a picture goes up as a file instead, straight away.
    void AddFiles(IReadOnlyList<IStorageItem> items)
    {
        // Only files are kept; folders in the drop or paste are skipped.
        var files = items.OfType<StorageFile>().ToList();
        AddPhotos(files.Where(IsPhoto).ToList());
        // Files that aren't pictures are sent one by one, each as soon as it is sorted.
        foreach (var file in files.Where(f => !IsPhoto(f))) SendFile(file);
    }

    /// <summary>
    /// Side of a tray thumbnail in pixels; with Theme.TrayGap it also sets one slot's step when
    /// dragging.
    /// </summary>
    const int TrayCell = 56;

    // A pasted picture with no text alongside: saved as a file and queued like a photo.
    async void PasteBitmap(DataPackageView clip)
    {
        try
        {
            // The clipboard bitmap is decoded to premultiplied BGRA so it can be re-encoded.
            using var stream = await (await clip.GetBitmapAsync()).OpenReadAsync();
            var decoder = await BitmapDecoder.CreateAsync(stream);
            using var bitmap = await decoder.GetSoftwareBitmapAsync(
                BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);

            // The photos go up from files, so it's written to the cache first.
            var pasted = Host.Folders.Pasted;
            Host.Folders.Sweep();
            Directory.CreateDirectory(pasted);
            var folder = await StorageFolder.GetFolderFromPathAsync(pasted);
            // A fresh GUID name, with GenerateUniqueName as well, so no earlier paste is
            // overwritten.
            var file = await folder.CreateFileAsync($"pasted-{Guid.NewGuid():N}.png",
                CreationCollisionOption.GenerateUniqueName);
            using (var output = await file.OpenAsync(FileAccessMode.ReadWrite))
            {
                // Encoded as PNG and flushed before the using block closes the stream, so the file
                // is complete when it is queued.
                var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, output);
                encoder.SetSoftwareBitmap(bitmap);
                await encoder.FlushAsync();
            }
            // Goes through the same limit and tray path as picked photos.
            AddPhotos([file]);
        }
        catch { }
    }

    // The tray over the dock: one thumbnail a photo, with the ✕ out of the corner.

    void Tray()
    {
        // Every cell is rebuilt from _photos on each call, which also clears any drag offsets.
        _trayRow.Children.Clear();
        _tray.Visibility = _photos.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        ShowEnd();
        for (var i = 0; i < _photos.Count; i++)
        {
            // Each cell's handlers capture its index at build time, which stays right because any
            // change rebuilds the tray.
            var at = i;
            var photo = _photos[at];
            var cell = new Grid { Width = TrayCell, Height = TrayCell,
                RenderTransform = new Microsoft.UI.Xaml.Media.TranslateTransform() };
            cell.Children.Add(new Border
            {
                CornerRadius = new CornerRadius(Theme.TrayRadius),
                Background = new ImageBrush { ImageSource = new BitmapImage(new Uri(photo.Path)) { DecodePixelWidth = 112 }, Stretch = Stretch.UniformToFill },
            });
            var remove = new Button { Width = 20, Height = 20, Padding = new Thickness(0),
                CornerRadius = new CornerRadius(10), HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 3, 3, 0),
                Background = Theme.Glass(), BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
                Content = new FontIcon { Glyph = Glyphs.Cancel, FontFamily = Theme.Icons, FontSize = 9,
                    Foreground = Theme.Brush(Theme.Text) } };
            Pieces.GlassStates(remove);
            ToolTipService.SetToolTip(remove, _core.Word(l => l.RemovePhoto));
            AutomationProperties.SetName(remove, _core.Word(l => l.RemovePhoto));
            // The index is checked before removal, and the tray is redrawn either way.
            remove.Click += (_, _) => { if (at < _photos.Count) _photos.RemoveAt(at); Tray(); };
            cell.Children.Add(remove);

            // Dragged sideways, a photo follows the pointer and lands in the slot it's nearest.
            cell.PointerPressed += (_, e) =>
            {
                // Only a left-button press starts a drag.
                if (!e.GetCurrentPoint(cell).Properties.IsLeftButtonPressed) return;
                cell.CapturePointer(e.Pointer);
                _trayDrag = at;
                _trayTarget = at;
                _trayGrab = e.GetCurrentPoint(_trayRow).Position.X;
                // Raised above its neighbours so it passes over them while moving.
                Canvas.SetZIndex(cell, 10);
            };
            cell.PointerMoved += (_, e) =>
            {
                if (_trayDrag != at) return;
                var offset = e.GetCurrentPoint(_trayRow).Position.X - _trayGrab;
                // With a gap of 8 the step is 64. For the third of four photos (at=2) the offset
                // stays within [-128, 64]. An offset of -100 rounds -1.5625 to -2, targeting slot
                // 0.
                offset = Math.Clamp(offset, -at * (TrayCell + Theme.TrayGap), (_photos.Count - 1 - at) * (TrayCell + Theme.TrayGap));
                ((Microsoft.UI.Xaml.Media.TranslateTransform)cell.RenderTransform).X = offset;
                _trayTarget = Math.Clamp(at + (int)Math.Round(offset / (TrayCell + Theme.TrayGap)), 0, _photos.Count - 1);
            };
            void TrayLet()
            {
                // Release and capture loss both land here; the check makes the second call do
                // nothing.
                if (_trayDrag != at) return;
                _trayDrag = -1;
                cell.ReleasePointerCaptures();
                // Moves the photo only when it landed on a different slot and is still in the
                // list.
                if (_trayTarget != at && at < _photos.Count)
                {
                    var picked = _photos[at];
                    _photos.RemoveAt(at);
                    _photos.Insert(_trayTarget, picked);
                }
                Tray();
            }
            cell.PointerReleased += (_, _) => TrayLet();
            cell.PointerCaptureLost += (_, _) => TrayLet();

            _trayRow.Children.Add(cell);
        }
    }

    void SendFile(StorageFile file)
    {
        // A missing content type goes out as "application/octet-stream".
        var type = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType;
        _core.Send(new Action.SendFile(_roomId, _root, file.Path, type));
    }

    public void Dispose()
    {
        // Runs once; later calls return at once.
        if (_disposed) return;
        _disposed = true;
        _mentionWait.Stop();
        // A recording still starting or running is scrapped, not sent.
        if (_starting is not null) CancelRecording();
        // Unhooked before the final save, so the core can't call back into a disposed composer.
        _core.SaveDrafts -= SaveDraft;
        SaveDraft();
        // Tells the room this person stopped typing, if a notice was still running.
        if (_typing) _core.Send(new Action.Typing(_roomId, false));
    }

}
