using Microsoft.UI.Dispatching;
using FenteLix.Core;
using FenteLix.Kit;

namespace FenteLix.Host;

/// <summary>
/// The one client of the core: it owns the core, stores its latest snapshots,
/// and raises Changed whether the message arrived from the core
/// or from the in-process demo, so the windows never know the difference.
/// </summary>
internal sealed class AppCore : CoreListener, IDisposable
{
    /// <summary>
    /// Store, Changed and every snapshot below are touched only on this queue, so windows read the
    /// snapshots on the UI thread without locking.
    /// </summary>
    private readonly DispatcherQueue _ui;
    private Core.Core? _core;

    // Latest snapshot of each topic.
    public ShellState? Shell { get; private set; }
    public ChatListState? ChatList { get; private set; }
    public SettingsState? Settings { get; private set; }
    public SearchState? Search { get; private set; }
    public CallState? Call { get; private set; }
    public CallHostState? CallHost { get; private set; }
    public PeopleState? People { get; private set; }
    public DirectoryState? Directory { get; private set; }
    public PushCheckState? PushCheck { get; private set; }
    public ConnectionsState? Connections { get; private set; }
    public ConnectState? Connect { get; private set; }
    public PlansState? Plans { get; private set; }
    public ArchivedState? Archived { get; private set; }
    public LicencesState? Licences { get; private set; }
    public RabbitState? Rabbit { get; private set; }
    public RabbitLeaveOutState? RabbitLeaveOut { get; private set; }
    public bool RabbitOn => Rabbit is { Enabled: true };
    public bool DemoRabbitMenu { get; private set; }
    public bool DemoRabbitFocus { get; private set; }

    public event System.Action? SaveDrafts;

    /// <summary>Closing asks every open conversation window to persist its draft now.</summary>
    public void SaveAllDrafts() => SaveDrafts?.Invoke();

    public Calls? Calls { get; set; }

    public Dictionary<string, RoomState> Rooms { get; } = [];
    public Dictionary<string, RoomInfoState> RoomInfos { get; } = [];
    public Dictionary<string, GalleryState> Galleries { get; } = [];
    public Dictionary<string, RabbitHolesState> RabbitHoles { get; } = [];
    public string? Demo { get; private set; }

    public event Action<State>? Changed;

    public AppCore(DispatcherQueue ui) => _ui = ui;

    public DispatcherQueue Ui => _ui;

    public void Dispose()
    {
        // The field is cleared before disposing, so a Send, Hold or CallFrame made during disposal
        // finds no core and does nothing.
        Core.Core? c = _core;
        _core = null;
        c?.Dispose();
    }

    public void Start()
    {
        Folders.Sweep();
        _core = new Core.Core(CoreSetup.Config(), this, new DpapiSecretStore());
        // These four holds give their topics a count of one from the start. A window's later
        // Release of one of them only brings it back to one and never unsubscribes it.
        Hold(new Topic.Shell());
        Hold(new Topic.Call());
        Hold(new Topic.CallHost());
        Hold(new Topic.Notices());
    }

    /// <summary>The call window reads its images through the core's store. Null before the core starts.</summary>
    public CallFrame? CallFrame(string identity, ulong afterSeq) => _core?.CallFrame(identity, afterSeq);

    /// <summary>The demo pictures of the source tree, found by walking up from the executable's folder.</summary>
    private static string? RepoDemoPictures()
    {
        // The walk ends at the drive root, whose Parent is null. The first ancestor holding
        // store/demo-pictures wins.
        for (DirectoryInfo? d = new(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, "store", "demo-pictures");
            if (System.IO.Directory.Exists(p))
                return p;
        }
        return null;
    }

    /// <summary>Runs the core in-process on fixed data so every screen renders without a server or credentials.</summary>
    public void StartDemo(string name)
    {
        Demo = name;
        // Without a source tree, the pictures are taken from the application's own folder.
        FentelixCoreMethods.SetDemoPictures(RepoDemoPictures() ?? Path.Combine(CoreSetup.Folder, "demo-pictures"));
        DemoScreen[] screens = FentelixCoreMethods.DemoScreens(CoreSetup.UtcOffsetMinutes, CoreSetup.Languages);
        // Every topic is stored first so navigation within a demo finds its data; then the
        // requested screen is rendered.
        foreach (DemoScreen screen in screens)
            if (screen.State is State target)
                Store(target, demo: true);

        // The menu flag is read before the name is rewritten. Several rabbit demo names share the
        // "rabbit-conversation" screen and differ only by these flags.
        DemoRabbitMenu = name == "rabbit-menu";
        if (DemoRabbitMenu)
            name = "rabbit-conversation";
        if (name == "rabbit-editing")
            name = "rabbit-conversation";
        if (name is "rabbit-place" or "rabbit-live")
            name = "rabbit-conversation";
        // This is tested after the rewrites above, which never produce "rabbit-attentive".
        DemoRabbitFocus = name == "rabbit-attentive";
        if (DemoRabbitFocus)
            name = "rabbit-home";

        // An unknown name falls back to "chats". First throws if the demo has no "chats" screen.
        DemoScreen shown = screens.FirstOrDefault(s => s.Name == name) ?? screens.First(s => s.Name == "chats");
        // The loop above stored every screen's Rabbit state, so non-rabbit screens clear it again
        // and RabbitOn stays false.
        if (!shown.Name.StartsWith("rabbit-", StringComparison.Ordinal))
            Rabbit = null;
        // The shell is set here because Store ignores shells while demo is true.
        Shell = shown.Shell;
        Sounds.Apply(Shell.Feedback);
        if (shown.State is State s)
            Store(s, demo: true);
        DemoRoom = (shown.State as State.Room)?.V1;
        DemoInfo = (shown.State as State.RoomInfo)?.V1.RoomId;
        Call = (shown.State as State.Call)?.V1;
    }

    /// <summary>Replaces the demo's snapshot of a topic, for a demonstration of our own actions: marking a photograph as seen, hiding a line.</summary>
    public void DemoStore(FenteLix.Core.State state) => Store(state, demo: true);

    /// <summary>The conversation the demo is showing, so its own actions come back as declared.</summary>
    public RoomState? DemoRoom { get; private set; }

    /// <summary>The conversation whose details the demo is showing.</summary>
    public string? DemoInfo { get; private set; }

    /// <summary>A demonstration of hiding a line: marks it deleted in the demo's data and publishes it, as the core would.</summary>
    public void BurnDemoLine(string roomId, string root, string lineId)
    {
        RoomState? room = Room(roomId, root);
        if (room is null)
            return;
        ThreadItem[] items = room.Items.Select(item => item is ThreadItem.Run run
            ? new ThreadItem.Run(run.RunValue with
            {
                Lines = [.. run.RunValue.Lines.Select(l => l.Id == lineId
                    ? l with { Kind = new LineKind.Deleted("Message deleted", true), Reactions = [], Carrots = 0 }
                    : l)],
            })
            : item).ToArray();
        // Receive is used rather than Store, so Changed fires and windows redraw exactly as they
        // would for a message from the core.
        Receive(new State.Room(room with { Items = items }));
    }

    /// <summary>One word from the application's labels, empty before the first shell has arrived.</summary>
    public string Word(Func<Labels, string> pick)
    {
        ShellState? shell = Shell;
        return shell is null ? "" : pick(shell.Labels);
    }

    public void Send(FenteLix.Core.Action action)
    {
        // During the demo nothing reaches the core. The demo's own actions go through DemoStore
        // and BurnDemoLine instead.
        if (Demo != null)
            return;
        _core?.Action(action);
    }

    /// <summary>
    /// A window announces that it cares about a topic only while it is open. Several
    /// windows may care about the same topic, so the core is subscribed when the topic goes
    /// from zero holders to one and unsubscribed when it goes back to zero.
    /// </summary>
    public void Hold(Topic topic)
    {
        // A missing key reads as zero.
        _holds.TryGetValue(topic, out int had);
        _holds[topic] = had + 1;
        // Before Start the count still rises but the core hears nothing. Topics must therefore be
        // first held after Start.
        if (had == 0)
            _core?.Subscribe(topic);
    }

    public void Release(Topic topic)
    {
        // A Release without a matching Hold is ignored, so a count never goes below zero.
        if (!_holds.TryGetValue(topic, out int had) || had == 0)
            return;
        if (had == 1)
        {
            _ = _holds.Remove(topic);
            _core?.Unsubscribe(topic);
        }
        else
        {
            _holds[topic] = had - 1;
        }
    }

    private readonly Dictionary<Topic, int> _holds = [];

    /// <summary>Rooms are stored by identity and thread root: the same conversation in two windows is two topics.</summary>
    public static string RoomKey(string roomId, string? root) => root is null ? roomId : roomId + "\u001f" + root;

    public RoomState? Room(string roomId, string? root = null) =>
        Rooms.TryGetValue(RoomKey(roomId, root), out RoomState? s) ? s : null;

    /// <summary>
    /// TryEnqueue returns false once the queue has shut down, and the state is then dropped.
    /// </summary>
    public void OnState(State state) =>
        _ = _ui.TryEnqueue(() => Receive(state));

    private void Receive(State state)
    {
        Store(state, demo: false);
        Changed?.Invoke(state);
    }

    /// <summary>Latest snapshot per topic. During the demo the persisted shell does not move.</summary>
    private void Store(State state, bool demo)
    {
        switch (state)
        {
            case State.Shell shell when !demo:
                // Signing out forgets the folders and notices the session left behind.
                if (shell.V1.Phase is ShellPhase.SignedOut && Shell?.Phase is not ShellPhase.SignedOut)
                {
                    Folders.Forget();
                    Notices.Forget();
                }
                Shell = shell.V1;
                Sounds.Apply(shell.V1.Feedback);
                break;
            // A shell arriving during the demo is dropped, so the demo's shell stays in place.
            case State.Shell:
                break;
            case State.ChatList cl:
                ChatList = cl.V1;
                break;
            case State.Room room:
                // This uses the same key as Room, so a thread and its conversation are kept apart.
                Rooms[RoomKey(room.V1.RoomId, room.V1.RabbitHoleRoot)] = room.V1;
                break;
            case State.RoomInfo info:
                RoomInfos[info.V1.RoomId] = info.V1;
                break;
            case State.Settings settings:
                Settings = settings.V1;
                break;
            case State.Search search:
                Search = search.V1;
                break;
            case State.Call call:
                Call = call.V1;
                break;
            case State.CallHost host:
                CallHost = host.V1;
                break;
            case State.People people:
                People = people.V1;
                break;
            case State.Directory directory:
                Directory = directory.V1;
                break;
            case State.Gallery gallery:
                Galleries[gallery.V1.RoomId] = gallery.V1;
                break;
            case State.RabbitHoles holes:
                RabbitHoles[holes.V1.RoomId] = holes.V1;
                break;
            case State.PushCheck push:
                PushCheck = push.V1;
                break;
            case State.Connections connections:
                Connections = connections.V1;
                break;
            case State.Connect connect:
                Connect = connect.V1;
                break;
            case State.Plans plans:
                Plans = plans.V1;
                break;
            case State.Archived archived:
                Archived = archived.V1;
                break;
            case State.Licences licences:
                Licences = licences.V1;
                break;
            case State.Rabbit rabbit:
                Rabbit = rabbit.V1;
                break;
            case State.RabbitLeaveOut leave:
                RabbitLeaveOut = leave.V1;
                break;
            case State.Notices notices:
                // Notices are handed on rather than kept in a property here.
                Notices.Apply(notices.V1);
                break;
        }
    }
}
