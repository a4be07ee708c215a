/*
 * Defines nested record cases of Action for room settings, membership changes, searches and
 * declining an invite, each carrying its room or user identifiers and values as positional
 * properties with record value equality.
 */
namespace FenteLix.Core;

internal partial record Action
{
    public partial record JoinAnswer : Action;

    /// <summary>
    /// Report is a separate flag, so this one case covers declining with or without a report.
    /// </summary>
    public record DeclineAndBlock(string RoomId, bool Report) : Action;

    public record SearchPeople(string Query) : Action;

    public record SearchDirectory(string Query) : Action;

    public record SetRoomName(string RoomId, string Name) : Action;

    public record SetRoomTopic(string RoomId, string Topic) : Action;

    public record SetRoomPhoto(string RoomId, string Path, string Mime) : Action;

    public record SetJoinRule(string RoomId, JoinRule Rule) : Action;

    public record EnableEncryption(string RoomId) : Action;

    public record InviteUser(string RoomId, string UserId) : Action;

    public record Kick(string RoomId, string UserId) : Action;

    public record Ban(string RoomId, string UserId) : Action;

    public record Unban(string RoomId, string UserId) : Action;
}
