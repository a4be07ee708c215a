/*
 * Defines three records (a viewer post, a Watch Link message and a Watch Link screen state), each
 * paired with a converter that reads it from and writes it to a BigEndianStream. Each converter's
 * Read, AllocationSize and Write visit the record's fields in one fixed order. Every field is
 * handed to the converter for its own type, so nested values such as caption blocks or outbox
 * messages are handled by their own converters. The bytes carry positions, not field names, so the
 * three methods of a converter must stay in step with each other and with whatever reads or writes
 * the same bytes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace FenteLix.Core {
/// <summary>
/// The display model for one network post in the viewer.
/// </summary>
internal record ViewerPost (
    PostNetwork Network,
    string NetworkName,
    string Label,
    TextBlock[] Caption,
    string CaptionPlain,
    string Url,
    string OpenLabel,
    string OpenA11y,
    string MoreLabel,
    string RoomId,
    string? RabbitHoleRoot,
    string LineId,
    uint Index,
    uint Count,
    string CountLabel,
    string PreviousLabel,
    string NextLabel
) {
}

/// <summary>
/// Converts a ViewerPost field by field; INSTANCE is the one shared converter, and the class keeps
/// no other state.
/// </summary>
internal class FfiConverterTypeViewerPost: FfiConverterRustBuffer<ViewerPost> {
    public static FfiConverterTypeViewerPost INSTANCE = new FfiConverterTypeViewerPost();

    public override ViewerPost Read(BigEndianStream stream) {
            // C# evaluates arguments left to right, so each Read takes the next field from the
            // stream in declaration order; Index and Count are both uint32, so swapping them would
            // not fail but would silently exchange the values, as would reordering the runs of
            // adjacent strings.
            return new ViewerPost(
                FfiConverterTypePostNetwork.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeTextBlock.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// Sums the size each field's converter reports over the same seventeen fields that Write
    /// emits; a field added to the record must be added here, in Read and in Write.
    /// </summary>
    public override int AllocationSize(ViewerPost value) {
        return 
            FfiConverterTypePostNetwork.INSTANCE.AllocationSize(value.Network) +
            FfiConverterString.INSTANCE.AllocationSize(value.NetworkName) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterSequenceTypeTextBlock.INSTANCE.AllocationSize(value.Caption) +
            FfiConverterString.INSTANCE.AllocationSize(value.CaptionPlain) +
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenA11y) +
            FfiConverterString.INSTANCE.AllocationSize(value.MoreLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.RabbitHoleRoot) +
            FfiConverterString.INSTANCE.AllocationSize(value.LineId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Index) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Count) +
            FfiConverterString.INSTANCE.AllocationSize(value.CountLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.PreviousLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.NextLabel);
    }

    public override void Write(ViewerPost value, BigEndianStream stream) {
            FfiConverterTypePostNetwork.INSTANCE.Write(value.Network, stream);
            FfiConverterString.INSTANCE.Write(value.NetworkName, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            // Caption, a TextBlock array, is passed whole to the sequence converter, which decides
            // how the array and its elements are laid out.
            FfiConverterSequenceTypeTextBlock.INSTANCE.Write(value.Caption, stream);
            FfiConverterString.INSTANCE.Write(value.CaptionPlain, stream);
            FfiConverterString.INSTANCE.Write(value.Url, stream);
            FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
            FfiConverterString.INSTANCE.Write(value.OpenA11y, stream);
            FfiConverterString.INSTANCE.Write(value.MoreLabel, stream);
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            // RabbitHoleRoot is the only nullable field, so it goes through the optional-string
            // converter; Read must use that same converter at this position.
            FfiConverterOptionalString.INSTANCE.Write(value.RabbitHoleRoot, stream);
            FfiConverterString.INSTANCE.Write(value.LineId, stream);
            // Index is written before Count, the same order Read uses.
            FfiConverterUInt32.INSTANCE.Write(value.Index, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Count, stream);
            FfiConverterString.INSTANCE.Write(value.CountLabel, stream);
            FfiConverterString.INSTANCE.Write(value.PreviousLabel, stream);
            FfiConverterString.INSTANCE.Write(value.NextLabel, stream);
    }
}



/// <summary>
/// One Watch Link message: an id plus its raw bytes.
/// </summary>
internal record WatchLinkMessage (
    ulong Id,
    byte[] Data
) {
}

/// <summary>
/// Converter for an id plus raw bytes; the sequence converter behind WatchLinkState.Outbox relies
/// on it for each message.
/// </summary>
internal class FfiConverterTypeWatchLinkMessage: FfiConverterRustBuffer<WatchLinkMessage> {
    public static FfiConverterTypeWatchLinkMessage INSTANCE = new FfiConverterTypeWatchLinkMessage();

    public override WatchLinkMessage Read(BigEndianStream stream) {
            // Id is read first, then Data, mirroring Write below.
            return new WatchLinkMessage(
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterByteArray.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// The result is the UInt64 converter's size for Id plus whatever the byte-array converter
    /// reports for Data.
    /// </summary>
    public override int AllocationSize(WatchLinkMessage value) {
        return 
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Data);
    }

    public override void Write(WatchLinkMessage value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
            FfiConverterByteArray.INSTANCE.Write(value.Data, stream);
    }
}



/// <summary>
/// Where the Watch Link connect screen is right now.
/// </summary>
internal record WatchLinkState (
    WatchLinkStep Step,
    string Title,
    string Body,
    string Button,
    WatchLinkMessage[] Outbox
) {
}

/// <summary>
/// Converter for the connect-screen state, whose last field nests a whole list of WatchLinkMessage
/// values.
/// </summary>
internal class FfiConverterTypeWatchLinkState: FfiConverterRustBuffer<WatchLinkState> {
    public static FfiConverterTypeWatchLinkState INSTANCE = new FfiConverterTypeWatchLinkState();

    public override WatchLinkState Read(BigEndianStream stream) {
            // Step is decoded through its own converter, then Title, Body and Button in that
            // order, then the outbox.
            return new WatchLinkState(
                FfiConverterTypeWatchLinkStep.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeWatchLinkMessage.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// Includes the size of every outbox message through the sequence converter, so the total
    /// depends on how many messages are queued and how large they are.
    /// </summary>
    public override int AllocationSize(WatchLinkState value) {
        return 
            FfiConverterTypeWatchLinkStep.INSTANCE.AllocationSize(value.Step) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.Button) +
            FfiConverterSequenceTypeWatchLinkMessage.INSTANCE.AllocationSize(value.Outbox);
    }

    public override void Write(WatchLinkState value, BigEndianStream stream) {
            FfiConverterTypeWatchLinkStep.INSTANCE.Write(value.Step, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterString.INSTANCE.Write(value.Button, stream);
            // Outbox is written last and Read decodes it last, so a field added after it must take
            // the same position in all three methods.
            FfiConverterSequenceTypeWatchLinkMessage.INSTANCE.Write(value.Outbox, stream);
    }
}



} // namespace FenteLix.Core
