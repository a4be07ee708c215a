/*
 * Models the application's current state as a record hierarchy: the base State record holds
 * nothing itself, and each nested record derives from it and wraps exactly one payload, V1, of its
 * own state type. Code holding a State can switch on the nested type to reach the matching
 * payload.
 */
namespace FenteLix.Core;

// Current state of the application.
internal record State
{
    /// <summary>
    /// Record equality compares the runtime type as well as V1, so two different cases never
    /// compare equal even when their payloads would.
    /// </summary>
    public record Shell(ShellState V1) : State;

    public record ChatList(ChatListState V1) : State;

    public record Room(RoomState V1) : State;

    public record RoomInfo(RoomInfoState V1) : State;

    public record People(PeopleState V1) : State;

    public record Directory(DirectoryState V1) : State;

    public record Gallery(GalleryState V1) : State;

    public record RabbitHoles(RabbitHolesState V1) : State;

    public record PushCheck(PushCheckState V1) : State;

    public record Settings(SettingsState V1) : State;

    public record Search(SearchState V1) : State;

    public record LinkDevice(LinkDeviceState V1) : State;

    public record Call(CallState V1) : State;

    public record CallHost(CallHostState V1) : State;

    public record Notices(NoticesState V1) : State;

    public record WatchLink(WatchLinkState V1) : State;

    public record Connections(ConnectionsState V1) : State;

    public record Connect(ConnectState V1) : State;

    public record Plans(PlansState V1) : State;

    public record MergePicker(MergePickerState V1) : State;

    public record Archived(ArchivedState V1) : State;

    public record Licences(LicencesState V1) : State;

    public record Rabbit(RabbitState V1) : State;

    public record RabbitLeaveOut(RabbitLeaveOutState V1) : State;
}
