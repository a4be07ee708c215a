/*
 * Defines immutable records for conversation, editing, history and thread-row data, each paired
 * with a converter that turns it into or out of a BigEndianStream. Every converter handles its
 * record field by field in declaration order, passing each field to a per-type converter's shared
 * INSTANCE. Read, AllocationSize and Write in one converter must follow the same field order,
 * because the stream carries no field names and values are matched only by position. Nested
 * records and sequences reuse the other converters, so a row inside a group is encoded by that
 * row's own converter.
 */
namespace FenteLix.Core {
// Compatibility
#pragma warning disable 105
using System.Runtime;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;

#pragma warning restore 105

/// <summary>
/// RoomId is the only nullable field in the file, so it alone goes through the optional-string
/// converter rather than the plain string converter.
/// </summary>
record RabbitConversation(string? RoomId, ThreadItem[] Items, string[] Pending, bool Failed, bool Loading);

/// <summary>
/// Encodes the fields in the order RoomId, Items, Pending, Failed, Loading, and the three methods
/// must keep that order.
/// </summary>
class FfiConverterTypeRabbitConversation : FfiConverterRustBuffer<RabbitConversation> {
    /// <summary>
    /// Shared instance through which this converter is used; the class declares no fields of its
    /// own.
    /// </summary>
    public static FfiConverterTypeRabbitConversation INSTANCE = new FfiConverterTypeRabbitConversation();

    /// <summary>
    /// Argument expressions are evaluated left to right, so each converter consumes the next bytes
    /// in stream order. Failed and Loading are both booleans, so swapping those two reads would not
    /// fail but would silently exchange their values.
    /// </summary>
    public override RabbitConversation Read(BigEndianStream stream) {
        return new RabbitConversation(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeThreadItem.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the sizes from the same converters Write uses, so the total covers exactly the bytes
    /// Write emits for these five fields.
    /// </summary>
    public override int AllocationSize(RabbitConversation value) {
        return FfiConverterOptionalString.INSTANCE.AllocationSize(value.RoomId)
               + FfiConverterSequenceTypeThreadItem.INSTANCE.AllocationSize(value.Items)
               + FfiConverterSequenceString.INSTANCE.AllocationSize(value.Pending)
               + FfiConverterBoolean.INSTANCE.AllocationSize(value.Failed)
               + FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading);
    }

    /// <summary>
    /// Must mirror Read's order exactly; a value written out of order would be read back into the
    /// wrong field.
    /// </summary>
    public override void Write(RabbitConversation value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterSequenceTypeThreadItem.INSTANCE.Write(value.Items, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Pending, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Failed, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
    }
}


/// <summary>
/// All three fields are non-null strings, so none of them goes through the optional-string
/// converter.
/// </summary>
record RabbitEditing(string CardId, string Label, string Text);

/// <summary>
/// Because all three fields share one type, a reordering in Read or Write would still decode
/// without error but would move CardId, Label and Text into the wrong places.
/// </summary>
class FfiConverterTypeRabbitEditing : FfiConverterRustBuffer<RabbitEditing> {
    public static FfiConverterTypeRabbitEditing INSTANCE = new FfiConverterTypeRabbitEditing();

    /// <summary>
    /// Reads CardId, Label and Text in turn from consecutive positions in the stream.
    /// </summary>
    public override RabbitEditing Read(BigEndianStream stream) {
        return new RabbitEditing(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(RabbitEditing value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.CardId)
               + FfiConverterString.INSTANCE.AllocationSize(value.Label)
               + FfiConverterString.INSTANCE.AllocationSize(value.Text);
    }

    public override void Write(RabbitEditing value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.CardId, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
    }
}


/// <summary>
/// Rows nests RabbitHistoryRow records, which the sequence converter encodes one after another.
/// </summary>
record RabbitHistoryGroup(string Title, RabbitHistoryRow[] Rows);

/// <summary>
/// The title is encoded first, then the rows as one sequence through the sequence converter.
/// </summary>
class FfiConverterTypeRabbitHistoryGroup : FfiConverterRustBuffer<RabbitHistoryGroup> {
    public static FfiConverterTypeRabbitHistoryGroup INSTANCE = new FfiConverterTypeRabbitHistoryGroup();

    /// <summary>
    /// The title must be read before the sequence, matching the order used in Write.
    /// </summary>
    public override RabbitHistoryGroup Read(BigEndianStream stream) {
        return new RabbitHistoryGroup(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeRabbitHistoryRow.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(RabbitHistoryGroup value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.Title)
               + FfiConverterSequenceTypeRabbitHistoryRow.INSTANCE.AllocationSize(value.Rows);
    }

    public override void Write(RabbitHistoryGroup value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterSequenceTypeRabbitHistoryRow.INSTANCE.Write(value.Rows, stream);
    }
}


/// <summary>
/// Selected is the only non-string field, and it is encoded last.
/// </summary>
record RabbitHistoryRow(string RoomId, string Title, string Time, bool Selected);

class FfiConverterTypeRabbitHistoryRow : FfiConverterRustBuffer<RabbitHistoryRow> {
    public static FfiConverterTypeRabbitHistoryRow INSTANCE = new FfiConverterTypeRabbitHistoryRow();

    /// <summary>
    /// Reads RoomId, Title and Time as three consecutive strings, then the Selected flag.
    /// </summary>
    public override RabbitHistoryRow Read(BigEndianStream stream) {
        return new RabbitHistoryRow(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(RabbitHistoryRow value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.RoomId)
               + FfiConverterString.INSTANCE.AllocationSize(value.Title)
               + FfiConverterString.INSTANCE.AllocationSize(value.Time)
               + FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected);
    }

    public override void Write(RabbitHistoryRow value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Time, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
    }
}


/// <summary>
/// Avatar is a nested record, encoded by its own converter between SenderName and Text.
/// </summary>
record RabbitHoleRow(string RootEventId, string SenderName, Avatar Avatar, string Text, string Replies, string Time);

class FfiConverterTypeRabbitHoleRow : FfiConverterRustBuffer<RabbitHoleRow> {
    public static FfiConverterTypeRabbitHoleRow INSTANCE = new FfiConverterTypeRabbitHoleRow();

    /// <summary>
    /// Avatar sits in the third position, so the strings before it and after it must keep their
    /// places for the nested value to line up.
    /// </summary>
    public override RabbitHoleRow Read(BigEndianStream stream) {
        return new RabbitHoleRow(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Avatar's size comes from its own converter and is added like any other field.
    /// </summary>
    public override int AllocationSize(RabbitHoleRow value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.RootEventId)
               + FfiConverterString.INSTANCE.AllocationSize(value.SenderName)
               + FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar)
               + FfiConverterString.INSTANCE.AllocationSize(value.Text)
               + FfiConverterString.INSTANCE.AllocationSize(value.Replies)
               + FfiConverterString.INSTANCE.AllocationSize(value.Time);
    }

    /// <summary>
    /// Writes six fields in the same order Read consumes them, with the Avatar third.
    /// </summary>
    public override void Write(RabbitHoleRow value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RootEventId, stream);
            FfiConverterString.INSTANCE.Write(value.SenderName, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.Replies, stream);
            FfiConverterString.INSTANCE.Write(value.Time, stream);
    }
}
}
