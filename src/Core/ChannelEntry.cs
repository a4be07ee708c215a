/*
 * Converts a ChannelEntry record to and from a big-endian byte stream by passing each of its four
 * fields to the matching converter in one fixed order: room id, name, unread count, current flag.
 */
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
internal class FfiConverterTypeChannelEntry: FfiConverterRustBuffer<ChannelEntry> {
    public static FfiConverterTypeChannelEntry INSTANCE = new FfiConverterTypeChannelEntry();

    /// <summary>
    /// Reads fields in the order Write emits them; reordering either side alone makes every later
    /// field decode from the wrong bytes.
    /// </summary>
    public override ChannelEntry Read(BigEndianStream stream) {
        return new ChannelEntry(
            RoomId: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            Unread: FfiConverterUInt32.INSTANCE.Read(stream),
            Current: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes so a buffer can be sized before Write, and must cover the same
    /// fields Write does.
    /// </summary>
    public override int AllocationSize(ChannelEntry value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Unread) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Current)
        );
    }

    public override void Write(ChannelEntry value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Unread, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Current, stream);
    }
}

internal record ChannelEntry (
    string RoomId,
    string Name,
    uint Unread,
    bool Current
) {
}
} // namespace FenteLix.Core
