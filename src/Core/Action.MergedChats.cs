/*
 * Extends the partial Action record with sealed, data-only records for call media and chat
 * merging, each deriving from Action.
 */
namespace FenteLix.Core;

internal partial record Action
{
    /// <summary>
    /// Record equality compares the People array by reference, so two states with equal contents in
    /// separate arrays are not equal.
    /// </summary>
    public sealed record CallMediaState(string CallId, bool Connected, bool Reconnecting, CallMediaPerson[] People) : Action;
    public sealed record CallTrackShape(string CallId, string Identity, bool Landscape) : Action;
    public sealed record CallMediaFailed(string CallId) : Action;
    public sealed record CallPermissionDenied(string CallId, bool Camera) : Action;
    public sealed record CallCapable(bool Capable) : Action;
    public sealed record SetSendOn(string RoomId, string TargetRoomId) : Action;
    public sealed record SetDefaultSendOn(string RoomId, string TargetRoomId) : Action;
    /// <summary>
    /// RoomIds has the same reference-based equality.
    /// </summary>
    public sealed record MergeChats(string Into, string[] RoomIds) : Action;
    public sealed record SplitChat(string RoomId) : Action;
    public sealed record SetChatFace(string RoomId, string FromRoom) : Action;
    public sealed record UploadChatFace(string RoomId, string Path, string Mime) : Action;
}
