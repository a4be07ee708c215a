using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using FenteLix.Core;
using static FenteLix.Core.Action;
using static FenteLix.Core.Topic;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// The whole window: the column where the chats live and beside it the detail
/// column. Both are dropped into their column as they are opened. Below 760
/// pixels they stop being neighbours and trade the one width between
/// themselves rather than squeeze into it all at once.
internal sealed class MainView : Grid, IDisposable
{
    /// <summary>
    /// Below this window width the list and the detail stop sharing the row and take turns at the
    /// full width.
    /// </summary>
    const double Narrow = 760;

    readonly AppCore _core;
    readonly Window _window;
    readonly ChatListPane _list;
    readonly Grid _detail = new() {
        Background = Theme.Brush(Theme.Ground),
    };
    RabbitPane? _rabbit;
    bool _rabbitWasOn;
    readonly Splitter _rule;
    /// <summary>
    /// Kept through narrow spells so the divider goes back to it once the window is wide again.
    /// </summary>
    double _listWidth = WindowLayout.ListWidth;
    /// <summary>
    /// The pane that covers the list on a narrow window; null lets the list show.
    /// </summary>
    UIElement? _open;
    /// <summary>
    /// The last open-room grant acted on, so a grant the shell repeats opens its room once.
    /// </summary>
    ulong? _openRoomId;
    bool _disposed;

    /// The thing to fly when this window comes to the front.
    public FrameworkElement? HeaderMark
    {
        get
        {
            if (_core.RabbitOn)
                // The rabbit's mark counts only while his pane is the one shown.
                return _rabbit is { } rabbit
                    && _detail.Visibility == Visibility.Visible
                    && _detail.Children.Contains(rabbit)
                        ? rabbit.Mark
                        : null;
            return _list.Visibility == Visibility.Visible
                ? _list.HeaderMark
                : null;
        }
    }

    public string? RoomId { get; private set; }

    public ChatListPane List => _list;

    public Window Window => _window;

    internal ConnectFlow? Flow { get; set; }

    public MainView(AppCore core, Window window)
    {
        _core = core;
        _window = window;

        ColumnDefinitions.Add(new ColumnDefinition {
            Width = new GridLength(_listWidth),
        });
        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        ColumnDefinitions.Add(new ColumnDefinition {
            Width = new GridLength(1, GridUnitType.Star),
        });

        _list = new ChatListPane(core, this);
        Children.Add(_list);
        Grid.SetColumn(_detail, 2);
        Children.Add(_detail);

        // Reads the width, follows a drag, stores the width when the drag ends, and resets to 360
        // and stores that.
        _rule = new Splitter(
            () => _listWidth,
            w => SetListWidth(w),
            () => WindowLayout.ListWidth = _listWidth,
            () => {
                SetListWidth(WindowLayout.DefaultList);
                WindowLayout.ListWidth = _listWidth;
            });
        Grid.SetColumn(_rule, 1);
        Children.Add(_rule);

        // Held for as long as this window is here.
        core.Hold(new Rabbit());
        core.Changed += RabbitChanged;
        Unloaded += (_, _) => Dispose();
        // The starting state, so RabbitChanged reacts only to a real switch.
        _rabbitWasOn = core.RabbitOn;

        // Runs before any size is known, so Arrange lays this out as wide until SizeChanged.
        ShowEmpty();
        SizeChanged += (_, _) => Arrange();

        // A headless look at one screen, for the screenshots.
        if (core.DemoRoom is { } demo) {
            OpenRoom(demo.RoomId, root: demo.RabbitHoleRoot);
        } else if (core.DemoInfo is { } info) {
            OpenRoomInfo(info);
        } else if (core.Demo is "settings" or "store-settings" or "settings-accounts-full" or "settings-no-accounts") {
            OpenSettings();
        } else if (core.Demo == "archived") {
            OpenArchived();
        } else if (core.Demo == "licences") {
            OpenLicences();
        } else if (core.DemoRabbitMenu) {
            Loaded += (_, _) => _rabbit?.OpenMenu(true);
        } else if (core.DemoRabbitFocus) {
            Loaded += (_, _) => _rabbit?.DemoFocus();
        } else if (core.Demo == "viewer" && core.Rooms.Count > 0) {
            // The viewer is laid over a room, so this opens the first room
            // that is neither a thread nor a direct chat and then puts the
            // viewer over it once the view has loaded.
            OpenRoom(core.Rooms.Values
                .First(r => r.RabbitHoleRoot is null && !r.IsDm).RoomId);
            Loaded += (_, _) => PhotoViewer.Current?.Begin(
                null, System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Square150x150Logo.png"), 1.0);
        }
    }

    public void Dispose()
    {
        // Unloaded and direct callers can both get here; only the first call does the work.
        if (_disposed)
            return;
        _disposed = true;
        _core.Changed -= RabbitChanged;
        _core.Release(new Rabbit());
        // Dispose the old detail explicitly.
        foreach (var child in _detail.Children)
            (child as IDisposable)?.Dispose();
        _detail.Children.Clear();
        Flow?.Dispose();
        _list.Dispose();
    }

    /// The shell has changed: a room it asks to open is opened once, and the
    /// list hears of the change too.
    public void ShellChanged()
    {
        if (_core.Shell?.OpenRoom is { } grant
            && grant.Id != _openRoomId) {
            _openRoomId = grant.Id;
            OpenRoom(grant.RoomId);
            _core.Send(new RoomOpened(grant.Id));
        }
        _list.ShellChanged();
    }

    /// Open a room in the detail column.
    public void OpenRoom(string roomId, string? root = null)
    {
        RoomId = roomId;
        Show(new RoomPane(_core, _window, this, roomId, root));
        _list.Select(roomId);
    }

    /// A room's own details.
    public void OpenRoomInfo(string roomId)
    {
        RoomId = roomId;
        Show(new RoomInfoPane(_core, _window, this, roomId));
        _list.Select(roomId);
    }

    /// Ask for somebody by name and invite them to the room it opened on.
    public void OpenPeople(string inviteTo)
    {
        RoomId = inviteTo;
        Show(new PeoplePane(_core, this, inviteTo));
        _list.Select(inviteTo);
    }

    /// The directory, not tied to any one room.
    public void OpenDirectory()
    {
        RoomId = null;
        Show(new DirectoryPane(_core, this));
        _list.Select(null);
    }

    public void OpenGallery(string roomId)
    {
        RoomId = roomId;
        Show(new GalleryPane(_core, this, roomId));
        _list.Select(roomId);
    }

    public void OpenRabbitHoles(string roomId)
    {
        RoomId = roomId;
        Show(new RabbitHolesPane(_core, this, roomId));
        _list.Select(roomId);
    }

    public void OpenPushCheck()
    {
        RoomId = null;
        Show(new PushCheckPane(_core, this));
        _list.Select(null);
    }

    public void OpenAccount()
    {
        RoomId = null;
        Show(new AccountPane(_core, this));
        _list.Select(null);
    }

    public void OpenArchived()
    {
        RoomId = null;
        Show(new ArchivedPane(_core, this));
        _list.Select(null);
    }

    public void OpenLicences()
    {
        RoomId = null;
        Show(new LicencesPane(_core, this));
        _list.Select(null);
    }

    public void OpenConnections()
    {
        RoomId = null;
        Show(new ConnectionsPane(_core, this));
        _list.Select(null);
    }

    public void OpenPlans()
    {
        RoomId = null;
        Show(new PlansPane(_core, this));
        _list.Select(null);
    }

    /// Where the detail column is, measured relative to the given element;
    /// null while it is hidden.
    public Rect? Detail(UIElement relativeTo)
    {
        // Hidden or not yet measured gives null rather than an empty rectangle.
        if (_detail.Visibility != Visibility.Visible
            || _detail.ActualWidth <= 0) {
            return null;
        }
        try {
            return _detail.TransformToVisual(relativeTo)
                .TransformBounds(new Rect(0, 0,
                    _detail.ActualWidth, _detail.ActualHeight));
        } catch (ArgumentException) {
            // The visual was not in the same tree; refuse the overlay rather
            // than take the app down.
            return null;
        }
    }

    /// A piece of chrome over the whole view, both columns and the bar between
    /// them. Children are taken in the order they are added.
    public void ShowModal(FrameworkElement modal)
    {
        // Spans list, splitter and detail columns, and sits above them because it is added last.
        Grid.SetColumnSpan(modal, 3);
        Children.Add(modal);
    }

    /// Undo ShowModal.
    public void HideModal(UIElement modal) => Children.Remove(modal);

    public void OpenSettings()
    {
        RoomId = null;
        Show(new SettingsPane(_core, this));
        _list.Select(null);
    }

    public void Close()
    {
        RoomId = null;
        ShowEmpty();
        _list.Select(null);
    }

    void ShowEmpty()
    {
        // When the rabbit is on the empty detail shows him; otherwise it shows
        // the carrot.
        if (_core.RabbitOn) {
            _rabbit = new(_core, this);
            // The rabbit's pane counts as empty until he has a conversation, so on a narrow window
            // the list stays in front of it.
            Show(_rabbit, empty: _core.Rabbit?.Conversation == null);
        } else {
            Show(new CarrotMark(104) {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            }, empty: true);
        }
    }

    void Show(UIElement view, bool empty = false)
    {
        // If we are replacing the currently shown pane, it must be disposed.
        foreach (var child in _detail.Children)
            (child as IDisposable)?.Dispose();
        _detail.Children.Clear();
        // A rabbit pane that is not the one shown now is forgotten.
        if (view != _rabbit)
            _rabbit = null;
        _detail.Children.Add(view);
        // Empty things are not opening a door, so the list stays in front of
        // them on a narrow window rather than being covered.
        _open = empty ? null : view;
        Arrange();
    }

    /// Acted on only when the rabbit's state changes.
    void RabbitChanged(State who)
    {
        if (who is not State.Rabbit)
            return;
        bool on = _core.RabbitOn;
        // A real switch on or off: the list is told, and the detail is replaced only if nothing
        // was opened or the open thing was his pane.
        if (on != _rabbitWasOn) {
            _rabbitWasOn = on;
            _list.RabbitChanged();
            if (_open == null || _open == _rabbit)
                ShowEmpty();
        } else if (_rabbit is { } mine
            && _detail.Children.Contains(mine)) {
            // His pane counts as open only while he has a conversation.
            bool wants = _core.Rabbit?.Conversation != null;
            if (wants)
                _openForRabbit = false;
            // Same on/off state with his pane shown: only whether it counts as open changes; the
            // pane itself is kept.
            if (wants != (_open == mine)) {
                _open = wants ? mine : null;
                Arrange();
            }
        } else if (on && _core.Rabbit?.Conversation != null
            && _openForRabbit) {
            // The conversation asked for by OpenRabbit has arrived, so his
            // pane replaces whatever was shown.
            _openForRabbit = false;
            Close();
        }
    }

    /// Open the rabbit's conversation.
    public void OpenRabbit()
    {
        // Cleared by RabbitChanged once the conversation arrives.
        _openForRabbit = true;
        _core.Send(new RabbitOpen(null));
    }

    bool _openForRabbit;

    void SetListWidth(double width)
    {
        // Never so wide that the room is what gets squeezed to nothing.
        var limit = ActualWidth > 0
            ? Math.Min(WindowLayout.MaxList, Math.Max(WindowLayout.MinList, ActualWidth - WindowLayout.MinDetail))
            : WindowLayout.MaxList;
        _listWidth = Math.Clamp(width, WindowLayout.MinList, limit);
        // On a narrow window the first column is Arrange's to set, so only the stored width
        // changes and it is applied on the way back up.
        if (ActualWidth >= Narrow) {
            ColumnDefinitions[0].Width = new GridLength(_listWidth);
        }
    }

    void Arrange()
    {
        // A width of 0 means not yet measured, and that counts as wide.
        bool narrow = ActualWidth > 0 && ActualWidth < Narrow;
        _list.Wide(!narrow);
        if (!narrow) {
            // On the way up from a narrow window the width the divider had
            // may be one that no longer fits a window this size.
            SetListWidth(_listWidth);
            ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
            _list.Visibility = _rule.Visibility = _detail.Visibility = Visibility.Visible;
            return;
        }
        bool open = _open != null;
        // On a narrow window the list takes every pixel while nothing is open and gets zero width
        // once something is, with the detail collapsed or shown to match.
        ColumnDefinitions[0].Width =
            open ? new GridLength(0) : new GridLength(1, GridUnitType.Star);
        ColumnDefinitions[2].Width =
            open ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        _list.Visibility = open ? Visibility.Collapsed : Visibility.Visible;
        _rule.Visibility = Visibility.Collapsed;
        _detail.Visibility = open ? Visibility.Visible : Visibility.Collapsed;
    }
}
