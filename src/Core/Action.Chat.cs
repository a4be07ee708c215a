/*
 * Declares chat-related Action variants as nested records, mostly positional, so each can be
 * matched by type and deconstructed into its fields.
 */
using System;

namespace FenteLix.Core;

internal partial record Action
{
    public partial record OpenMediaItem : Action
    {
        /// <summary>
        /// Lets OpenMediaItem be used in deconstruction or positional patterns, giving RoomId,
        /// RabbitHoleRoot, LineId, Index in that order.
        /// </summary>
        public void Deconstruct(out string RoomId, out string RabbitHoleRoot, out string LineId, out uint Index)
        {
            RoomId = this.RoomId;
            RabbitHoleRoot = this.RabbitHoleRoot;
            LineId = this.LineId;
            Index = this.Index;
        }
    }

    public record JoinInvite(
        string RoomId,
        string RabbitHoleRoot,
        string LineId
    ) : Action;

    public record AddContact(
        string RoomId,
        string RabbitHoleRoot,
        string LineId
    ) : Action;

    public record MessagePerson(
        string RoomId,
        string RabbitHoleRoot,
        string LineId
    ) : Action;

    /// <summary>
    /// Carries no data, so matching on the type alone is enough.
    /// </summary>
    public record CloseViewer : Action;

    public record SetBurn(
        string RoomId,
        ulong Seconds
    ) : Action;

    public record SetMuted(
        string RoomId,
        bool Muted
    ) : Action;

    public record IgnoreUser(
        string UserId
    ) : Action;

    public record ReportLine(
        string RoomId,
        string LineId,
        string Reason,
        bool Block
    ) : Action;

    public record Search(
        string Query
    ) : Action;

    /// <summary>
    /// Record equality compares this array by reference, so two scans with identical bytes are not
    /// equal.
    /// </summary>
    public record LinkDeviceScanned(
        byte[] Data
    ) : Action;

    public record LinkDeviceCancel : Action;

    public partial record RefreshConnections : Action;
}
