using System;

namespace FenteLix.Core;

/// <summary>Immutable Navigator action descriptor.</summary>
internal partial record Action
{
    /// <summary>Show the item menu for one message line.</summary>
    public record Carrot(string RoomId, string RabbitHoleRoot, string LineId) : Action;
    /// <summary>Delete a message line.</summary>
    public record DeleteLine(string RoomId, string RabbitHoleRoot, string LineId) : Action;

    /// <summary>Retry a failed send.</summary>
    public record RetrySend(string RoomId, string RabbitHoleRoot, string LineId) : Action;
    /// <summary>Send the failed line's content anyway.</summary>
    public record SendAnyway(string RoomId, string RabbitHoleRoot, string LineId) : Action;

    /// <summary>Load older timeline events.</summary>
    public record LoadOlder(string RoomId, string RabbitHoleRoot) : Action;

    // `TypingValue` is the desired transition: true starts the typing notice, false stops it.
    /// <summary>Send or stop one typing notice.</summary>
    public record Typing(string RoomId, bool TypingValue) : Action;

    /// <summary>Mark the room as read.</summary>
    public record MarkRead(string RoomId) : Action;

    /// <summary>Open the media of a timeline line.</summary>
    public record OpenMedia(string RoomId, string RabbitHoleRoot, string LineId) : Action;
    /// <summary>Open one media item by its index.</summary>
    public partial record OpenMediaItem(string RoomId, string RabbitHoleRoot, string LineId, uint Index) : Action;
}
