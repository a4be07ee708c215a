using System.Runtime.InteropServices;


namespace FenteLix.Core {
/// <summary>
/// Converts RoomInfoState to and from the byte layout shared with the native core. The layout
/// carries no field names or tags, only order. Read, AllocationSize and Write must therefore list
/// the same fields, with the same converters, in the same sequence. Inserting or moving one field
/// shifts every field after it.
/// </summary>
internal class FfiConverterTypeRoomInfoState: FfiConverterRustBuffer<RoomInfoState> {
    /// <summary>
    /// One shared instance serves every call; the converter keeps no per-call state in fields.
    /// </summary>
    public static FfiConverterTypeRoomInfoState INSTANCE = new FfiConverterTypeRoomInfoState();

    public override RoomInfoState Read(BigEndianStream stream) {
        // Arguments are positional. Each Read consumes the next field in the buffer, and its
        // result binds to the constructor parameter at the same position. The order here must
        // match Write and the native core's layout exactly. Runs of same-typed fields, such as the
        // four Can* flags or the three member lists, would still compile if swapped but would
        // silently land in the wrong properties.
        return new RoomInfoState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            FfiConverterSequenceTypeMember.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBurnSetting.INSTANCE.Read(stream),
            FfiConverterSequenceTypeBurnChoice.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeNotifyMode.INSTANCE.Read(stream),
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypeJoinRule.INSTANCE.Read(stream),
            FfiConverterSequenceTypeJoinRuleChoice.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeMember.INSTANCE.Read(stream),
            FfiConverterSequenceTypeMember.INSTANCE.Read(stream),
            FfiConverterOptionalTypePersonChats.INSTANCE.Read(stream),
            FfiConverterOptionalTypeFaceSetting.INSTANCE.Read(stream),
            FfiConverterOptionalTypeNameSetting.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Must cover exactly the fields Write writes, with the same converters, so that a buffer sized
    /// from this sum holds the encoded value. A field added to Write but not here leaves the buffer
    /// short.
    /// </summary>
    public override int AllocationSize(RoomInfoState value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Archived) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@Topic) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.@Avatar) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@Alias) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Encrypted) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@IsDm) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.@Bridge) +
            FfiConverterSequenceTypeMember.INSTANCE.AllocationSize(value.@Members) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@MemberCount) +
            FfiConverterString.INSTANCE.AllocationSize(value.@MembersLabel) +
            FfiConverterOptionalTypeBurnSetting.INSTANCE.AllocationSize(value.@Burn) +
            FfiConverterSequenceTypeBurnChoice.INSTANCE.AllocationSize(value.@BurnChoices) +
            FfiConverterString.INSTANCE.AllocationSize(value.@BurnExplainer) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@NotificationsMuted) +
            FfiConverterTypeNotifyMode.INSTANCE.AllocationSize(value.@NotifyMode) +
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.AllocationSize(value.@NotifyChoices) +
            FfiConverterString.INSTANCE.AllocationSize(value.@RabbitHolesLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.@GalleryLabel) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanEditName) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanEditTopic) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanEditPhoto) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanInvite) +
            FfiConverterOptionalTypeJoinRule.INSTANCE.AllocationSize(value.@JoinRule) +
            FfiConverterSequenceTypeJoinRuleChoice.INSTANCE.AllocationSize(value.@JoinRules) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanChangeJoinRule) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanEnableEncryption) +
            FfiConverterSequenceTypeMember.INSTANCE.AllocationSize(value.@Knocks) +
            FfiConverterSequenceTypeMember.INSTANCE.AllocationSize(value.@Banned) +
            FfiConverterOptionalTypePersonChats.INSTANCE.AllocationSize(value.@Person) +
            FfiConverterOptionalTypeFaceSetting.INSTANCE.AllocationSize(value.@Face) +
            FfiConverterOptionalTypeNameSetting.INSTANCE.AllocationSize(value.@Nickname)        );
    }

    /// <summary>
    /// Same field order as Read. The native side decodes by position, so this write order is the
    /// wire format.
    /// </summary>
    public override void Write(RoomInfoState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@Archived, stream);
            FfiConverterString.INSTANCE.Write(value.@Name, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@Topic, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.@Avatar, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@Alias, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@Encrypted, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@IsDm, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.@Bridge, stream);
            FfiConverterSequenceTypeMember.INSTANCE.Write(value.@Members, stream);
            // MemberCount travels as its own 32-bit field right after Members. Nothing here
            // derives it from the length of Members.
            FfiConverterUInt32.INSTANCE.Write(value.@MemberCount, stream);
            FfiConverterString.INSTANCE.Write(value.@MembersLabel, stream);
            FfiConverterOptionalTypeBurnSetting.INSTANCE.Write(value.@Burn, stream);
            FfiConverterSequenceTypeBurnChoice.INSTANCE.Write(value.@BurnChoices, stream);
            FfiConverterString.INSTANCE.Write(value.@BurnExplainer, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@NotificationsMuted, stream);
            FfiConverterTypeNotifyMode.INSTANCE.Write(value.@NotifyMode, stream);
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.Write(value.@NotifyChoices, stream);
            FfiConverterString.INSTANCE.Write(value.@RabbitHolesLabel, stream);
            FfiConverterString.INSTANCE.Write(value.@GalleryLabel, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanEditName, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanEditTopic, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanEditPhoto, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanInvite, stream);
            FfiConverterOptionalTypeJoinRule.INSTANCE.Write(value.@JoinRule, stream);
            FfiConverterSequenceTypeJoinRuleChoice.INSTANCE.Write(value.@JoinRules, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanChangeJoinRule, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanEnableEncryption, stream);
            // Knocks and Banned use the same member-list converter as Members, so only their
            // position tells them apart in the buffer.
            FfiConverterSequenceTypeMember.INSTANCE.Write(value.@Knocks, stream);
            FfiConverterSequenceTypeMember.INSTANCE.Write(value.@Banned, stream);
            FfiConverterOptionalTypePersonChats.INSTANCE.Write(value.@Person, stream);
            FfiConverterOptionalTypeFaceSetting.INSTANCE.Write(value.@Face, stream);
            FfiConverterOptionalTypeNameSetting.INSTANCE.Write(value.@Nickname, stream);
    }
}
/// <summary>
/// Record equality and `with` copies are shallow for the array properties (Items, RecentReactions,
/// Tabs, Networks). Two states with identical contents in different arrays compare unequal. A
/// `with` copy shares the same arrays as the original, so changing an element through one is
/// visible through the other.
/// </summary>
internal record RoomState {
    /// <summary>
    /// Room id — identifies which `RoomInfoState` this body is for.
    /// </summary>
    public string RoomId {
        get;
        init;
    }

    /// <summary>
    /// Root room id used to build rabbit-hole names such as `root-network`.
    /// </summary>
    public string RabbitHoleRoot {
        get;
        init;
    }

    /// <summary>
    /// Editable room name, falling back to a computed name.
    /// </summary>
    public string Title {
        get;
        init;
    }

    /// <summary>
    /// Secondary pane subtitle.
    /// </summary>
    public string Subtitle {
        get;
        init;
    }

    /// <summary>
    /// Whether `subtitle` is rendered italic because it is a live typing indicator.
    /// </summary>
    public bool SubtitleIsTyping {
        get;
        init;
    }

    /// <summary>
    /// Header avatar.
    /// </summary>
    public Avatar Avatar {
        get;
        init;
    }

    /// <summary>
    /// Whether this is a DM, used by the native shell for message row layout.
    /// </summary>
    public bool IsDm {
        get;
        init;
    }

    /// <summary>
    /// Whether end-to-end encryption is (or became) enabled on this room. Drives the
    /// header's locked lock; gates E2EE invites when the user can't enable it.
    /// </summary>
    public bool Encrypted {
        get;
        init;
    }

    /// <summary>
    /// Optional bridge badge for bridged portal rooms.
    /// </summary>
    public Bridge? Bridge {
        get;
        init;
    }

    public BurnSetting? Burn {
        get;
        init;
    }

    /// <summary>
    /// Loaded timeline rows for the active chat.
    /// </summary>
    public ThreadItem[] Items {
        get;
        init;
    }

    /// <summary>
    /// Whether native may request the next older page.
    /// </summary>
    public bool CanLoadOlder {
        get;
        init;
    }

    /// <summary>
    /// Whether an older-page request is currently active.
    /// </summary>
    public bool LoadingOlder {
        get;
        init;
    }

    /// <summary>
    /// Compact typing copy or empty.
    /// </summary>
    public string Typing {
        get;
        init;
    }

    /// <summary>
    /// Composer state; `None` for spaces.
    /// </summary>
    public Composer? Composer {
        get;
        init;
    }

    /// <summary>
    /// Pending invite, when the user has one.
    /// </summary>
    public Invite? Invite {
        get;
        init;
    }

    /// <summary>
    /// Unverified-device identity-changed affordance, when active.
    /// </summary>
    public IdentityWarning? IdentityWarning {
        get;
        init;
    }

    /// <summary>
    /// One-shot scroll request after a core-owned timeline transition.
    /// </summary>
    public ScrollTo? ScrollTo {
        get;
        init;
    }

    /// <summary>
    /// Label for the latest button.
    /// </summary>
    public string JumpToLatest {
        get;
        init;
    }

    /// <summary>
    /// Whether native may request the next newer live-mode page.
    /// </summary>
    public bool CanLoadNewer {
        get;
        init;
    }

    /// <summary>
    /// Pinned-messages warning bar, when the room has pins.
    /// </summary>
    public PinBar? Pins {
        get;
        init;
    }

    /// <summary>
    /// Active call bound to this room, when any.
    /// </summary>
    public RoomCall? Call {
        get;
        init;
    }

    /// <summary>
    /// Quick-reaction emoji.
    /// </summary>
    public string[] RecentReactions {
        get;
        init;
    }

    /// <summary>
    /// Full shell tab strip: the parent thread (when threaded in) followed by composed
    /// channel tabs. A single `ViewMode::Chat` entry when unthreaded with nothing bound.
    /// </summary>
    public ChatTab[] Tabs {
        get;
        init;
    }

    /// <summary>
    /// Pinned-channel sidebar listing, when the shell is in channel mode.
    /// </summary>
    public ChannelList? Channels {
        get;
        init;
    }

    /// <summary>
    /// Cluster-mergeable suggestion banner, when one is visible for this room.
    /// </summary>
    public MergeSuggestion? MergeSuggestion {
        get;
        init;
    }

    /// <summary>
    /// App-level network groupings above the room list.
    /// </summary>
    public ChatNetwork[] Networks {
        get;
        init;
    }

    /// <summary>
    /// Call-control state bar (+ + app-rendered banner in shell presentation).
    /// </summary>
    public LiveBar LiveBar {
        get;
        init;
    }
    /// <summary>
    /// Parameters share the property names, so `this.` is what makes each line assign the property.
    /// Without it the parameter would be assigned to itself and the property left at its default.
    /// No argument is checked, and non-nullable annotations are compile-time only, so a null passed
    /// from unannotated code is stored as is.
    /// </summary>
    public RoomState(string RoomId, string RabbitHoleRoot, string Title, string Subtitle, bool SubtitleIsTyping, Avatar Avatar, bool IsDm, bool Encrypted, Bridge? Bridge, BurnSetting? Burn, ThreadItem[] Items, bool CanLoadOlder, bool LoadingOlder, string Typing, Composer? Composer, Invite? Invite, IdentityWarning? IdentityWarning, ScrollTo? ScrollTo, string JumpToLatest, bool CanLoadNewer, PinBar? Pins, RoomCall? Call, string[] RecentReactions, ChatTab[] Tabs, ChannelList? Channels, MergeSuggestion? MergeSuggestion, ChatNetwork[] Networks, LiveBar LiveBar) {
        this.RoomId = RoomId;
        this.RabbitHoleRoot = RabbitHoleRoot;
        this.Title = Title;
        this.Subtitle = Subtitle;
        this.SubtitleIsTyping = SubtitleIsTyping;
        this.Avatar = Avatar;
        this.IsDm = IsDm;
        this.Encrypted = Encrypted;
        this.Bridge = Bridge;
        this.Burn = Burn;
        this.Items = Items;
        this.CanLoadOlder = CanLoadOlder;
        this.LoadingOlder = LoadingOlder;
        this.Typing = Typing;
        this.Composer = Composer;
        this.Invite = Invite;
        this.IdentityWarning = IdentityWarning;
        this.ScrollTo = ScrollTo;
        this.JumpToLatest = JumpToLatest;
        this.CanLoadNewer = CanLoadNewer;
        this.Pins = Pins;
        this.Call = Call;
        this.RecentReactions = RecentReactions;
        this.Tabs = Tabs;
        this.Channels = Channels;
        this.MergeSuggestion = MergeSuggestion;
        this.Networks = Networks;
        this.LiveBar = LiveBar;
    }
    /// <summary>
    /// Outputs follow the constructor's parameter order, so `var (...) = state` and `new
    /// RoomState(...)` line up. A new property has to be added at the same position in both.
    /// </summary>
    public void Deconstruct(out string RoomId, out string RabbitHoleRoot, out string Title, out string Subtitle, out bool SubtitleIsTyping, out Avatar Avatar, out bool IsDm, out bool Encrypted, out Bridge? Bridge, out BurnSetting? Burn, out ThreadItem[] Items, out bool CanLoadOlder, out bool LoadingOlder, out string Typing, out Composer? Composer, out Invite? Invite, out IdentityWarning? IdentityWarning, out ScrollTo? ScrollTo, out string JumpToLatest, out bool CanLoadNewer, out PinBar? Pins, out RoomCall? Call, out string[] RecentReactions, out ChatTab[] Tabs, out ChannelList? Channels, out MergeSuggestion? MergeSuggestion, out ChatNetwork[] Networks, out LiveBar LiveBar) {
        RoomId = this.RoomId;
        RabbitHoleRoot = this.RabbitHoleRoot;
        Title = this.Title;
        Subtitle = this.Subtitle;
        SubtitleIsTyping = this.SubtitleIsTyping;
        Avatar = this.Avatar;
        IsDm = this.IsDm;
        Encrypted = this.Encrypted;
        Bridge = this.Bridge;
        Burn = this.Burn;
        Items = this.Items;
        CanLoadOlder = this.CanLoadOlder;
        LoadingOlder = this.LoadingOlder;
        Typing = this.Typing;
        Composer = this.Composer;
        Invite = this.Invite;
        IdentityWarning = this.IdentityWarning;
        ScrollTo = this.ScrollTo;
        JumpToLatest = this.JumpToLatest;
        CanLoadNewer = this.CanLoadNewer;
        Pins = this.Pins;
        Call = this.Call;
        RecentReactions = this.RecentReactions;
        Tabs = this.Tabs;
        Channels = this.Channels;
        MergeSuggestion = this.MergeSuggestion;
        Networks = this.Networks;
        LiveBar = this.LiveBar;
    }
}


} // namespace FenteLix.Core
