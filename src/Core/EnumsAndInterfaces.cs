namespace FenteLix.Core;

/// <summary>
/// Every value here is written out, so moving a member never renumbers the others. A new member
/// needs an unused number.
/// </summary>
internal enum AskKind : int {
    SignOut = 0,
    ForgotPin = 1,
    Leave = 2,
    Kick = 3,
    Ban = 4,
    EnableEncryption = 5,
    ResetIdentity = 6,
    Unblock = 7,
    DeleteFilter = 8,
    ClearRabbitHistory = 9,
    OpenAtLogin = 10,
}

internal enum BannerKind : int {
    Unlock = 0,
    SetUpRecovery = 1,
    RecoveryOutOfSync = 2,
}

internal enum CallButtonKind : int {
    Join = 0,
    CallBack = 1,
}

/// <summary>
/// Live is 4, after Ended, Missed and Declined, so these numbers do not follow a call's course and
/// should not be compared by size.
/// </summary>
internal enum CallCardState : int {
    Ringing = 0,
    Ended = 1,
    Missed = 2,
    Declined = 3,
    Live = 4,
}

internal enum CallPhase : int {
    None = 0,
    Incoming = 1,
    Outgoing = 2,
    Connecting = 3,
    Live = 4,
    Ended = 5,
}

/// <summary>
/// Outgoing is 1 and Incoming is 2 here, the reverse of CallPhase and CallSystem, so casting
/// between these enums by number swaps direction.
/// </summary>
internal enum CallRing : int {
    None = 0,
    Outgoing = 1,
    Incoming = 2,
}

internal enum CallSystem : int {
    None = 0,
    Incoming = 1,
    Outgoing = 2,
    Connected = 3,
    Ended = 4,
}

internal enum CameraShape : int {
    Landscape = 0,
    Portrait = 1,
}

internal enum CheckStatus : int {
    Waiting = 0,
    Running = 1,
    Ok = 2,
    Failed = 3,
    Skipped = 4,
}

internal enum ConnectFieldKind : int {
    Text = 0,
    Phone = 1,
    Code = 2,
    Secret = 3,
    Select = 4,
    Url = 5,
    Email = 6,
}

internal enum FilterFocus : int {
    Emoji = 0,
    Name = 1,
    Chats = 2,
}

internal enum FilterKind : int {
    BuiltIn = 0,
    Custom = 1,
    Space = 2,
    Add = 3,
}

internal enum LinkImageShape : int {
    Wide = 0,
    Square = 1,
    None = 2,
}

internal enum LinkStatus : int {
    Connected = 0,
    Syncing = 1,
    NeedsAttention = 2,
    LoggedOut = 3,
}

internal enum LiveKind : int {
    None = 0,
    Ours = 1,
    Bridged = 2,
}

internal enum MusicService : int {
    Spotify = 0,
    AppleMusic = 1,
    YouTubeMusic = 2,
    SoundCloud = 3,
    Tidal = 4,
    Deezer = 5,
}

internal enum NoticeKind : int {
    Dm = 0,
    Group = 1,
    Invite = 2,
    CallStarted = 3,
    Ring = 4,
}

/// <summary>What a notification may say. Full names the sender and message.</summary>
internal enum NotificationPreview : int {
    Full = 0,
    NameOnly = 1,
    Nothing = 2,
}

/// <summary>
/// Default is 0, so default(NotifyMode) and any zeroed field mean Default rather than All.
/// </summary>
internal enum NotifyMode : int {
    Default = 0,
    All = 1,
    Mentions = 2,
    Mute = 3,
}

/// <summary>What a map pin represents, for its icon.</summary>
internal enum PlaceKind : int {
    Food = 0,
    Coffee = 1,
    Bar = 2,
    Shop = 3,
    Groceries = 4,
    Park = 5,
    Sport = 6,
    Hotel = 7,
    Transit = 8,
    Airport = 9,
    Health = 10,
    Pharmacy = 11,
    Education = 12,
    Culture = 13,
    Cinema = 14,
    Music = 15,
    Home = 16,
    Work = 17,
    Parking = 18,
    Fuel = 19,
    Beach = 20,
    Other = 21,
}

internal enum PlanPeriod : int {
    Monthly = 0,
    Yearly = 1,
}

/// <summary>Who holds a person's current plan.</summary>
internal enum PlanSource : int {
    None = 0,
    Apple = 1,
    Google = 2,
    Web = 3,
    Gift = 4,
}

internal enum PlanStatus : int {
    Active = 0,
    Grace = 1,
    Paused = 2,
    Lapsed = 3,
}

/// <summary>
/// Free is 0, so default(PlanTier) reads as the free tier.
/// </summary>
internal enum PlanTier : int {
    Free = 0,
    Tier2 = 1,
    Tier3 = 2,
}

/// <summary>
/// The device this installation runs on, as the shell names it.
/// </summary>
internal enum Platform : int {
    Ios = 0,
    Android = 1,
    Mac = 2,
    Windows = 3,
    Linux = 4,
    WatchOs = 5,
    WearOs = 6,
}

/// <summary>
/// A network a story can open on.
/// </summary>
internal enum PostNetwork : int {
    Instagram = 0,
    Facebook = 1,
    X = 2,
    Bluesky = 3,
    Threads = 4,
    TikTok = 5,
    YouTube = 6,
    Reddit = 7,
    Webpunk = 8,
}

/// <summary>
/// Where a purchase may be made from.
/// </summary>
internal enum PurchaseChannel : int {
    Store = 0,
    Web = 1,
    Nothing = 2,
}

internal enum RabbitCardKind : int {
    Send = 0,
    Schedule = 1,
    Reminder = 2,
    Which = 3,
    CatchUp = 4,
    Source = 5,
    Download = 6,
    Place = 7,
    Live = 8,
}

internal enum RabbitCardStatus : int {
    Asking = 0,
    Editing = 1,
    Sent = 2,
    Scheduled = 3,
    Set = 4,
    Cancelled = 5,
    Failed = 6,
    Info = 7,
}

/// <summary>
/// The Rabbit's attitude. The shell gives each one an expression.
/// </summary>
internal enum RabbitMood : int {
    Idle = 0,
    Attentive = 1,
    Listening = 2,
    Thinking = 3,
    Answering = 4,
    Waiting = 5,
    Sent = 6,
    Cancelled = 7,
    Failed = 8,
    Offline = 9,
}

/// <summary>What the signed-in user sees of Element Recovery.</summary>
internal enum RecoveryStatus : int {
    Unknown = 0,
    On = 1,
    Off = 2,
    Incomplete = 3,
}

/// <summary>
/// Sent is 0, so a defaulted or zeroed status reads as already sent, not as sending.
/// </summary>
internal enum SendStatus : int {
    Sent = 0,
    Sending = 1,
    Failed = 2,
}

/// <summary>What the sign-in sheet is waiting on.</summary>
internal enum SignInStep : int {
    Server = 0,
    Password = 1,
    Browser = 2,
    Phone = 3,
    PhoneApproving = 4,
    NeedsLock = 5,
}

/// <summary>Why a story exists.</summary>
internal enum StoryKind : int {
    Reply = 0,
    Reaction = 1,
    Mention = 2,
}

/// <summary>How the connection to Matrix is doing.</summary>
internal enum SyncStatus : int {
    Idle = 0,
    Connecting = 1,
    Live = 2,
    Offline = 3,
}

/// <summary>Which path brought this installation its current version.</summary>
internal enum UpdateSource : int {
    AppStore = 0,
    Play = 1,
    MicrosoftStore = 2,
    Download = 3,
    Updater = 4,
}

/// <summary>Where the device check has got to. The shells show the matching wording.</summary>
internal enum VerificationStep : int {
    Incoming = 0,
    Requesting = 1,
    Waiting = 2,
    Compare = 3,
    Confirming = 4,
    Done = 5,
    Cancelled = 6,
    Failed = 7,
}

/// <summary>How adopting the watch from the phone is getting on.</summary>
internal enum WatchLinkStep : int {
    /// <summary>
    /// Watch is 6, above Done and Failed, so comparing steps by size treats it as past both.
    /// </summary>
    Idle = 0,
    Waiting = 1,
    Approve = 2,
    Verifying = 3,
    Done = 4,
    Failed = 5,
    Watch = 6,
}

/// <summary>
/// Structs lay out sequentially by default, so the int-then-pointer order is the layout native code
/// reads. Do not reorder these fields or add new ones.
/// </summary>
internal struct ForeignBytes {
    public int length;
    public IntPtr data;
}

/// <summary>
/// E must derive from Exception. Lift builds it from a RustBuffer holding the error.
/// </summary>
internal interface CallStatusErrorHandler<E> where E : System.Exception {
    E Lift(RustBuffer error_buf);
}

internal interface IRabbitModelCompletion {
    void Fail(string error);
    bool IsCancelled();
    void Text(string text);
    void ToolCall(string name, Dictionary<string, string> arguments);
}

internal interface CoreListener {
    void OnState(State state);
}

internal interface ICore {
    void Action(Action action);

    /// <summary>
    /// What a client renders of a call, wholly.
    /// </summary>
    CallFrame? CallFrame(string identity, ulong afterSeq);

    /// <summary>
    /// Give the Rabbit the language model the device provides, or none. The core keeps it for
    /// every request after this one.
    /// </summary>
    void SetRabbitModel(RabbitLanguageModel? model);

    void Subscribe(Topic topic);

    void Unsubscribe(Topic topic);
}

/// <summary>What the OS notification service calls to turn one pushed notice into a banner.</summary>
internal interface INotificationCore {
    NotificationContent? Fetch(string roomId, string eventId);
}

/// <summary>
/// Where the Rabbit gets its words from. The shell implements it where the device
/// has an answerer at all, and hands an instance to the core with `SetRabbitModel`.
/// </summary>
internal interface RabbitLanguageModel {
    /// <summary>
    /// Start one completion.
    /// </summary>
    void Generate(RabbitModelRequest request, RabbitModelCompletion done);

    RabbitModelInfo Info();
}

/// <summary>The device's secure system storage. The shells name the concrete service.</summary>
internal interface SecretStore {
    void Delete(string key);
    /// <summary>
    /// Get may return null, so callers must treat a key with nothing stored as absent.
    /// </summary>
    string? Get(string key);
    void Set(string key, string value);
}
