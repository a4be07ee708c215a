/*
 * Defines the room-list, invite, pin-reorder and Rabbit actions as nested records deriving from
 * Action, each carrying only ids, text or a flag.
 */
namespace FenteLix.Core;

internal partial record Action
{
    /// <summary>
    /// Both pin-reorder actions carry no data; the new order is not part of either action.
    /// </summary>
    public record ReorderPinsStart : Action;
    public record ReorderPinsDone : Action;

    public record LoadMoreRooms : Action;
    /// <summary>
    /// Records compare by value, so two StartDm actions with the same UserId are equal.
    /// </summary>
    public record StartDm(string UserId) : Action;
    public record JoinRoom(string IdOrAlias) : Action;
    public record CreateRoom(string Name) : Action;
    public record AcceptInvite(string RoomId) : Action;
    public record DeclineInvite(string RoomId) : Action;
    public record ArchiveChat(string RoomId) : Action;
    public record UnarchiveChat(string RoomId) : Action;
    public record LeaveRoom(string RoomId) : Action;

    /// <summary>
    /// Of the Rabbit actions, only RabbitOpen and RabbitLeaveOut name a room.
    /// </summary>
    public record RabbitOpen(string RoomId) : Action;
    public record RabbitClose : Action;
    public record RabbitSend(string Text) : Action;
    public record RabbitRetry : Action;
    public record RabbitSetSuggestions(bool On) : Action;
    public partial record RabbitLeaveOut(string RoomId, bool LeftOut) : Action;
}
