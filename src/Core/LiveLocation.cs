/*
 * Defines records for live-location durations, rows, shares, per-room expiries and local
 * reminders, plus a converter for each that moves the record across the native boundary as a
 * big-endian byte stream. Each converter reads fields in declaration order, sizes a value by
 * summing its per-field sizes, and writes fields back in that same order. Every field is handed to
 * a shared string, integer, boolean, double or sequence converter. LiveRow nests LiveDuration
 * arrays and LiveShare nests LiveShareRoom arrays, so those two converters pass through sequence
 * converters.
 */
using System.Runtime.CompilerServices;

#pragma warning disable 8625, 8794

#pragma warning restore 8625
namespace FenteLix.Core {
    // Shared presentation copy for one bundled live-duration option.
    internal record LiveDuration(
        string Label, 
        ulong DurationMs, 
        bool Default
        ) {
    }

    /// <summary>
    /// Encodes a LiveDuration as a label string, a UInt64 duration and a boolean flag, one after
    /// another with no separators.
    /// </summary>
    internal class FfiConverterTypeLiveDuration: FfiConverterRustBuffer<LiveDuration> {
        /// <summary>
        /// Callers reach this converter only through this shared instance, in the same way the
        /// methods below reach the field converters.
        /// </summary>
        public static FfiConverterTypeLiveDuration INSTANCE = new FfiConverterTypeLiveDuration();

        /// <summary>
        /// Arguments are evaluated left to right, so the string is consumed from the stream before
        /// the integer and the boolean; reordering them would misread every later byte.
        /// </summary>
        public override LiveDuration Read(BigEndianStream stream) {
            return new LiveDuration(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// The total is the sum of the three field sizes, so a value with a longer Label needs a
        /// larger buffer while the other two terms stay the same.
        /// </summary>
        public override int AllocationSize(LiveDuration value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.DurationMs) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Default);
        }

        /// <summary>
        /// The write order must match Read exactly, because the record carries no field tags and
        /// the reader depends only on position.
        /// </summary>
        public override void Write(LiveDuration value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterUInt64.INSTANCE.Write(value.DurationMs, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Default, stream);
        }
    }

    // Row view of the bundled registry. Most fields are plain presentation copy for
    // the native UI.
    internal record LiveRow(
        string Title, 
        string Explanation, 
        LiveDuration[] Durations, 
        bool Sharing, 
        string Stop
        ) {
    }

    /// <summary>
    /// Encodes a LiveRow as two strings, a nested array of durations, a boolean and a final string,
    /// in that order.
    /// </summary>
    internal class FfiConverterTypeLiveRow: FfiConverterRustBuffer<LiveRow> {
        public static FfiConverterTypeLiveRow INSTANCE = new FfiConverterTypeLiveRow();

        /// <summary>
        /// The nested durations are decoded by the sequence converter, which takes each element's
        /// bytes from the same stream before Sharing is read.
        /// </summary>
        public override LiveRow Read(BigEndianStream stream) {
            return new LiveRow(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeLiveDuration.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// The Durations term grows with the array, so a row with three options counts three
        /// LiveDuration sizes inside that term.
        /// </summary>
        public override int AllocationSize(LiveRow value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterString.INSTANCE.AllocationSize(value.Explanation) +
                FfiConverterSequenceTypeLiveDuration.INSTANCE.AllocationSize(value.Durations) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Sharing) +
                FfiConverterString.INSTANCE.AllocationSize(value.Stop);
        }

        /// <summary>
        /// Title must come before Explanation; both are strings, so swapping them would still
        /// decode without error but would put each text in the other's place.
        /// </summary>
        public override void Write(LiveRow value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Explanation, stream);
            FfiConverterSequenceTypeLiveDuration.INSTANCE.Write(value.Durations, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Sharing, stream);
            FfiConverterString.INSTANCE.Write(value.Stop, stream);
        }
    }

    // Everything native needs for one live-sharing session.
    internal record LiveShare(
        LiveShareRoom[] Rooms, 
        ulong UntilMs, 
        string NotificationTitle, 
        string Stop, 
        string PermissionReason, 
        double DistanceFilterM
        ) {
    }

    /// <summary>
    /// Encodes a LiveShare with its room array first, then the overall end time, three strings and
    /// the distance filter.
    /// </summary>
    internal class FfiConverterTypeLiveShare: FfiConverterRustBuffer<LiveShare> {
        public static FfiConverterTypeLiveShare INSTANCE = new FfiConverterTypeLiveShare();

        /// <summary>
        /// Rooms is read first because it is written first; the UInt64 that follows is the share's
        /// own UntilMs, which is separate from each room's UntilMs.
        /// </summary>
        public override LiveShare Read(BigEndianStream stream) {
            return new LiveShare(
                FfiConverterSequenceTypeLiveShareRoom.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Each field adds its own term, so an empty Rooms array still contributes whatever size
        /// its sequence converter reports for zero elements.
        /// </summary>
        public override int AllocationSize(LiveShare value) {
            return 
                FfiConverterSequenceTypeLiveShareRoom.INSTANCE.AllocationSize(value.Rooms) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.UntilMs) +
                FfiConverterString.INSTANCE.AllocationSize(value.NotificationTitle) +
                FfiConverterString.INSTANCE.AllocationSize(value.Stop) +
                FfiConverterString.INSTANCE.AllocationSize(value.PermissionReason) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.DistanceFilterM);
        }

        /// <summary>
        /// The three strings are positional, so NotificationTitle, Stop and PermissionReason must
        /// keep this order on both sides.
        /// </summary>
        public override void Write(LiveShare value, BigEndianStream stream) {
            FfiConverterSequenceTypeLiveShareRoom.INSTANCE.Write(value.Rooms, stream);
            FfiConverterUInt64.INSTANCE.Write(value.UntilMs, stream);
            FfiConverterString.INSTANCE.Write(value.NotificationTitle, stream);
            FfiConverterString.INSTANCE.Write(value.Stop, stream);
            FfiConverterString.INSTANCE.Write(value.PermissionReason, stream);
            FfiConverterDouble.INSTANCE.Write(value.DistanceFilterM, stream);
        }
    }

    // Per-room live-share expiry timestamp.
    internal record LiveShareRoom(
        string RoomId, 
        ulong UntilMs
        ) {
    }

    /// <summary>
    /// Encodes one room entry as its id string followed by its UInt64 expiry.
    /// </summary>
    internal class FfiConverterTypeLiveShareRoom: FfiConverterRustBuffer<LiveShareRoom> {
        public static FfiConverterTypeLiveShareRoom INSTANCE = new FfiConverterTypeLiveShareRoom();

        /// <summary>
        /// Read consumes exactly one string and then one UInt64, leaving the stream at the next
        /// room entry when called from a sequence.
        /// </summary>
        public override LiveShareRoom Read(BigEndianStream stream) {
            return new LiveShareRoom(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// The size is the id's string size plus the size of one UInt64.
        /// </summary>
        public override int AllocationSize(LiveShareRoom value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.UntilMs);
        }

        public override void Write(LiveShareRoom value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterUInt64.INSTANCE.Write(value.UntilMs, stream);
        }
    }

    // A local notification payload for reminders.
    // Local reminder payload: id, when, title, body, and room.
    internal record LocalReminder(
        string Id, 
        ulong AtMs, 
        string Title, 
        string Body, 
        string RoomId
        ) {
    }

    /// <summary>
    /// Encodes a LocalReminder as the id, the UInt64 time, then title, body and room id strings.
    /// </summary>
    internal class FfiConverterTypeLocalReminder: FfiConverterRustBuffer<LocalReminder> {
        public static FfiConverterTypeLocalReminder INSTANCE = new FfiConverterTypeLocalReminder();

        /// <summary>
        /// The time is read second, between Id and Title, matching the record's parameter order.
        /// </summary>
        public override LocalReminder Read(BigEndianStream stream) {
            return new LocalReminder(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Four strings and one UInt64 are summed here, so a change in any text length changes the
        /// buffer size.
        /// </summary>
        public override int AllocationSize(LocalReminder value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.AtMs) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterString.INSTANCE.AllocationSize(value.Body) +
                FfiConverterString.INSTANCE.AllocationSize(value.RoomId);
        }
        /// <summary>
        /// Write follows the same five-field order as Read and AllocationSize; adding a field
        /// requires changing all three in the same position.
        /// </summary>
        public override void Write(LocalReminder value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterUInt64.INSTANCE.Write(value.AtMs, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        }
    }
}
