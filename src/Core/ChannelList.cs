/*
 * Converts a ChannelList record to and from a big-endian byte stream, handling the search
 * placeholder, query, channel array and optional empty text in that fixed order.
 */
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
internal class FfiConverterTypeChannelList: FfiConverterRustBuffer<ChannelList> {
    public static FfiConverterTypeChannelList INSTANCE = new FfiConverterTypeChannelList();

    public override ChannelList Read(BigEndianStream stream) {
        // Channels goes through the sequence converter for ChannelEntry arrays, and Empty through
        // the optional-string converter, so a null Empty is a valid value.
        return new ChannelList(
            SearchPlaceholder: FfiConverterString.INSTANCE.Read(stream),
            Query: FfiConverterString.INSTANCE.Read(stream),
            Channels: FfiConverterSequenceTypeChannelEntry.INSTANCE.Read(stream),
            Empty: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ChannelList value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.SearchPlaceholder) +
            FfiConverterString.INSTANCE.AllocationSize(value.Query) +
            FfiConverterSequenceTypeChannelEntry.INSTANCE.AllocationSize(value.Channels) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Empty)
        );
    }

    /// <summary>
    /// Field order here must match Read and AllocationSize exactly, because Read takes values back
    /// by position alone.
    /// </summary>
    public override void Write(ChannelList value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.SearchPlaceholder, stream);
            FfiConverterString.INSTANCE.Write(value.Query, stream);
            FfiConverterSequenceTypeChannelEntry.INSTANCE.Write(value.Channels, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Empty, stream);
    }
}

/// <summary>
/// Empty is the only nullable member; the other three must always be present.
/// </summary>
internal record ChannelList (
    string SearchPlaceholder,
    string Query,
    ChannelEntry[] Channels,
    string? Empty
) {
}
} // namespace FenteLix.Core
