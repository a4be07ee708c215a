using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using Microsoft.Windows.BadgeNotifications;
using FenteLix.Core;
using FenteLix.Screens;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// <summary>
/// The core's notices as Windows app notifications: each new one is shown once with a reply box
/// and its buttons, cleared and read ones are taken away, and the badge carries the unread count.
/// Clicks arrive here, from a running process (NotificationInvoked, or an activation handed on by
/// a second launch) or as the launch that started this one. A browser sign-in's answer arrives the
/// same two ways, as a protocol activation.
/// </summary>
static class Notices
{
    /// <summary>The toast argument Activation.Quiet reads: open, reply, carrot or read.</summary>
    const string Notice = "notice";
    const string Room = "room", Event = "event", Root = "root";
    /// <summary>The reply box's input id.</summary>
    const string Reply = "reply";

    static AppCore? _core;
    static MainWindow? _window;
    static Calls? _calls;
    static bool _foreground;
    /// <summary>The notices already shown, so a repeated state shows none twice.</summary>
    static HashSet<ulong> _shown = [];
    /// <summary>A room a click asked for before the shell was ready.</summary>
    static (string Room, string? Root)? _opening;
    /// <summary>A browser sign-in's answer that started this process, before the core asked for it.</summary>
    static Uri? _answer;

    /// <summary>
    /// Listens for clicks before Calls registers with Windows, so clicks reach this process
    /// rather than starting another.
    /// </summary>
    public static void Start(AppCore core, MainWindow window, Calls calls)
    {
        _core = core;
        _window = window;
        _calls = calls;
        window.Activated += (_, e) => _foreground = e.WindowActivationState != WindowActivationState.Deactivated;
        core.Changed += state =>
        {
            if (state is State.Shell { V1.Phase: ShellPhase.Ready } && _opening is var (room, root))
            {
                _opening = null;
                ShellView.OpenChat(room, root!);
            }
            if (state is State.Shell { V1.Browser: { } request } && _answer is { } address)
            {
                _answer = null;
                if (Activation.Callback(address, request) is { } callback)
                    core.Send(callback);
            }
        };
        // Both arrive off the UI thread.
        AppNotificationManager.Default.NotificationInvoked += (_, args) =>
            window.DispatcherQueue.TryEnqueue(() => Invoked(args.Arguments, args.UserInput, cold: false));
        Activation.Listen(args => window.DispatcherQueue.TryEnqueue(() => Arrived(args)));
    }

    /// <summary>A later launch handed on to this process.</summary>
    static void Arrived(AppActivationArguments args)
    {
        // The login entry firing while this instance already runs changes nothing.
        if (Activation.Background(args))
            return;
        if (Activation.Protocol(args) is { } address && Activation.Callback(address, _core?.Shell?.Browser) is { } callback)
            _core?.Send(callback);
        if (Activation.Toast(args) is { } toast)
            Invoked(toast.Arguments, toast.UserInput, cold: false);
        else
            Show();
    }

    /// <summary>
    /// The toast that started this process, once the core runs. A quiet one does its action and
    /// the process leaves again; a declined call first waits for the core to report it.
    /// </summary>
    public static void Launched(AppCore core)
    {
        // The core's first states are still to come; the browser request it answers brings it in.
        _answer = Activation.Protocol(Activation.Launch);
        if (Activation.Toast(Activation.Launch) is not { } toast)
            return;
        Invoked(toast.Arguments, toast.UserInput, cold: true);
        if (!Activation.Quiet || _window is not { } window)
            return;
        if (!toast.Arguments.ContainsKey("call"))
        {
            window.Leave();
            return;
        }
        // Calls declines on the first incoming state (its handler runs before this one); with
        // none within the minute it waits, there is nothing left to decline.
        core.Changed += state =>
        {
            if (state is State.Call { V1.Phase: CallPhase.Incoming })
                window.Leave();
        };
        var late = window.DispatcherQueue.CreateTimer();
        late.Interval = TimeSpan.FromMinutes(1);
        late.IsRepeating = false;
        late.Tick += (_, _) => window.Leave();
        late.Start();
    }

    static void Invoked(IDictionary<string, string> arguments, IDictionary<string, string> input, bool cold)
    {
        if (_core is not { } core)
            return;
        if (arguments.ContainsKey("call"))
        {
            _calls?.Invoked(arguments, cold);
            return;
        }
        string room = arguments.TryGetValue(Room, out var r) ? r : "";
        string eventId = arguments.TryGetValue(Event, out var e) ? e : "";
        string? root = arguments.TryGetValue(Root, out var t) ? t : null;
        switch (arguments.TryGetValue(Notice, out var kind) ? kind : null)
        {
            case "reply":
                // An empty reply sends nothing.
                if (input.TryGetValue(Reply, out var body) && body.Trim().Length > 0)
                    core.Send(new Action.NotificationReply(room, eventId, root!, body));
                break;
            case "carrot":
                core.Send(new Action.NotificationCarrot(room, eventId));
                break;
            case "read":
                core.Send(new Action.NotificationMarkRead(room, eventId));
                break;
            default:
                Show();
                if (room.Length == 0)
                    break;
                // Before the shell is ready there is no chat list to open the room in.
                if (core.Shell?.Phase is ShellPhase.Ready)
                    ShellView.OpenChat(room, root!);
                else
                    _opening = (room, root);
                break;
        }
    }

    /// <summary>Brings the main window back from hidden.</summary>
    public static void Show()
    {
        if (_window is not { } window)
            return;
        window.AppWindow.Show();
        window.Activate();
    }

    /// <summary>Signing out takes every notice and the badge away.</summary>
    public static async void Forget()
    {
        _shown = [];
        _opening = null;
        if (_core is null)
            return;
        Badge(0);
        try
        {
            await AppNotificationManager.Default.RemoveAllAsync();
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Notifications are off, or none are left.
        }
    }

    /// <summary>What one notices state asks of Windows.</summary>
    internal sealed record Plan(
        OsNotice[] Fresh, OsNotice[] Toast, OsNotice[] Say, NoticeClear[] Remove, string[] RemoveRooms, HashSet<ulong> Kept);

    /// <summary>
    /// Each notice is handled once. With the window in front it is said in the window, unless its
    /// room is open there; otherwise it is a toast. Cleared notices and every notice of a chat
    /// read elsewhere go. The ids kept are those the state still holds, so the set never grows
    /// past it.
    /// </summary>
    internal static Plan Decide(NoticesState state, IReadOnlySet<ulong> shown, bool foreground)
    {
        var kept = new HashSet<ulong>();
        var fresh = new List<OsNotice>();
        foreach (var notice in state.Notices)
            if (kept.Add(notice.Id) && !shown.Contains(notice.Id))
                fresh.Add(notice);
        OsNotice[] toast = foreground ? [] : [.. fresh];
        OsNotice[] say = foreground ? [.. fresh.Where(n => !state.OpenRooms.Contains(n.RoomId))] : [];
        return new Plan([.. fresh], toast, say, state.Clear, state.ReadChats, kept);
    }

    public static void Apply(NoticesState state)
    {
        // Before Start (and in the demo) nothing is shown.
        if (_core is not { } core)
            return;
        var plan = Decide(state, _shown, _foreground);
        _shown = plan.Kept;
        foreach (var notice in plan.Say)
            ShellView.Say(notice.Title + ": " + notice.Body);
        foreach (var notice in plan.Toast)
            Toast(core, notice);
        foreach (var notice in plan.Fresh)
            core.Send(new Action.NoticeShown(notice.Id));
        foreach (var clear in plan.Remove)
            Remove(Tag(clear.EventId), Tag(clear.RoomId));
        foreach (string room in plan.RemoveRooms)
            Remove(null, Tag(room));
        Badge(state.UnreadChats);
    }

    /// <summary>A toast's tag and group hold at most 64 characters.</summary>
    static string Tag(string id) => id.Length > 64 ? id[..64] : id;

    static void Toast(AppCore core, OsNotice notice)
    {
        var builder = new AppNotificationBuilder()
            .SetTag(Tag(notice.EventId))
            .SetGroup(Tag(notice.RoomId))
            .AddArgument(Notice, "open");
        Place(builder, notice);
        builder.AddText(notice.Title).AddText(notice.Body);
        if (!notice.Sound)
            builder.MuteAudio();
        // Messages can be answered from the toast; invitations and calls only open.
        if (notice.Kind is NoticeKind.Dm or NoticeKind.Group)
        {
            builder.AddTextBox(Reply, core.Word(static l => l.ReplyHint), "")
                .AddButton(Place(new AppNotificationButton(core.Word(static l => l.NotifyReply)).AddArgument(Notice, "reply"), notice).SetInputId(Reply))
                .AddButton(Place(new AppNotificationButton(core.Word(static l => l.NotifyCarrot)).AddArgument(Notice, "carrot"), notice))
                .AddButton(Place(new AppNotificationButton(core.Word(static l => l.NotifyMarkRead)).AddArgument(Notice, "read"), notice));
        }
        // The face is used only when its file exists. Otherwise the app's logo stays.
        if ((notice.SenderAvatar ?? notice.ChatAvatar) is { Length: > 0 } path && File.Exists(path))
            builder.SetAppLogoOverride(new Uri(path), AppNotificationImageCrop.Circle);
        try
        {
            AppNotificationManager.Default.Show(builder.BuildNotification());
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Notifications are off; the chat list still shows the message.
        }
    }

    /// <summary>Which message a click is about; a button carries it too, as its click brings only its own arguments.</summary>
    static AppNotificationBuilder Place(AppNotificationBuilder builder, OsNotice notice)
    {
        builder.AddArgument(Room, notice.RoomId).AddArgument(Event, notice.EventId);
        if (notice.ThreadRoot is { } root)
            builder.AddArgument(Root, root);
        return builder;
    }

    static AppNotificationButton Place(AppNotificationButton button, OsNotice notice)
    {
        button.AddArgument(Room, notice.RoomId).AddArgument(Event, notice.EventId);
        if (notice.ThreadRoot is { } root)
            button.AddArgument(Root, root);
        return button;
    }

    /// <summary>One notice by tag, or with a null tag every notice of the room.</summary>
    static async void Remove(string? tag, string group)
    {
        try
        {
            if (tag is null)
                await AppNotificationManager.Default.RemoveByGroupAsync(group);
            else
                await AppNotificationManager.Default.RemoveByTagAndGroupAsync(tag, group);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Already gone, or notifications are off.
        }
    }

    static void Badge(uint unread)
    {
        try
        {
            if (unread == 0)
                BadgeNotificationManager.Current.ClearBadge();
            else
                BadgeNotificationManager.Current.SetBadgeAsCount(unread);
        }
        catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException
            or InvalidOperationException or UnauthorizedAccessException)
        {
            // A copy without a taskbar identity has no badge.
        }
    }
}
