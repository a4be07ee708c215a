
/*
 * Declares the Action record subtypes for renaming or splitting a room, answering or querying room
 * merges, and pressing toast buttons.
 */
namespace FenteLix.Core;

internal partial record Action
{

    public record SetChatName(string RoomId, string Name) : Action;

    public record SplitAll(string RoomId) : Action;

    public record AnswerMergeSuggestion(string RoomId, string OtherRoomId, bool Merge) : Action;

    public record MergePickerQuery(string RoomId, string Query) : Action;

    public record ToastAction(ulong Id) : Action;
}
