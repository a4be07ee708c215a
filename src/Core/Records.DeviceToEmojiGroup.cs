/*
 * Defines the Device, DirectoryRoom, DirectoryState, DisconnectConfirm, Draft and EmojiGroup
 * records' binary layout, pairing each data record with a converter that reads it from and writes
 * it to a BigEndianStream. Each converter has three methods that walk the same fields in the same
 * order, delegating every field to the shared converter for its type. Nested types compose the
 * same way: DirectoryState hands its Rooms array to a sequence converter, and DirectoryRoom hands
 * its Avatar to the Avatar converter. Changing a record's fields means changing Read,
 * AllocationSize and Write together, or later fields are read from the wrong offset.
 */
namespace FenteLix.Core;

using System.Diagnostics.CodeAnalysis;

#pragma warning disable 8625

/// <summary>
/// Device's fields appear only through this converter. The wire order is id, name, optional
/// last-seen text, the IsThis and Verified flags, then the optional sign-out URL.
/// </summary>
internal class FfiConverterTypeDevice : FfiConverterRustBuffer<Device> {
    /// <summary>
    /// Arguments are evaluated left to right, so the positional order here is the order bytes are
    /// consumed from the stream and must match the constructor's parameter order.
    /// </summary>
    public override Device Read(BigEndianStream stream) {
        return new Device(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up each field's size as reported by its own converter, using the same fields as Write,
    /// so a string's size depends on its content.
    /// </summary>
    public override int AllocationSize(Device value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.DeviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.LastSeen) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsThis) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Verified) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.SignOutUrl)
        );
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them; swapping the two boolean writes would
    /// silently swap IsThis and Verified on the reading side.
    /// </summary>
    public override void Write(Device value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.DeviceId, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.LastSeen, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsThis, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Verified, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.SignOutUrl, stream);
    }

    /// <summary>
    /// Shared converter instance, reached through INSTANCE in the same way this file reaches the
    /// string, boolean and other field converters.
    /// </summary>
    public static FfiConverterTypeDevice INSTANCE = new FfiConverterTypeDevice();
}




/// <summary>
/// Alias and Topic are declared as plain strings, but their converter treats them as optional, so
/// either can hold null after Read. Members is carried as text, not as a count.
/// </summary>
record DirectoryRoom(
    string RoomId, 
    string Alias, 
    string Name, 
    string Topic, 
    string Members, 
    Avatar Avatar
) {}



internal class FfiConverterTypeDirectoryRoom : FfiConverterRustBuffer<DirectoryRoom> {
    /// <summary>
    /// Required and optional strings alternate here, so the string and optional-string converters
    /// must not be swapped at these positions, or the remaining fields will be decoded from the
    /// wrong place.
    /// </summary>
    public override DirectoryRoom Read(BigEndianStream stream) {
        return new DirectoryRoom(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Avatar size comes from the Avatar converter, so any change to Avatar's layout also
    /// changes this total.
    /// </summary>
    public override int AllocationSize(DirectoryRoom value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Alias) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Topic) +
            FfiConverterString.INSTANCE.AllocationSize(value.Members) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar)
        );
    }

    /// <summary>
    /// Write follows the field order RoomId, Alias, Name, Topic, Members, Avatar, matching Read
    /// position by position.
    /// </summary>
    public override void Write(DirectoryRoom value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Alias, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Topic, stream);
        FfiConverterString.INSTANCE.Write(value.Members, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
    }

    public static FfiConverterTypeDirectoryRoom INSTANCE = new FfiConverterTypeDirectoryRoom();
}




/// <summary>
/// Holds the directory search query, a busy flag, the room list and the text shown when there are
/// no results.
/// </summary>
record DirectoryState(
    string Query, 
    bool Busy, 
    DirectoryRoom[] Rooms, 
    string EmptyText
) {}



/// <summary>
/// Rooms is handed whole to the DirectoryRoom sequence converter, which in turn calls the
/// DirectoryRoom converter, so room layout is defined in one place.
/// </summary>
internal class FfiConverterTypeDirectoryState : FfiConverterRustBuffer<DirectoryState> {
    public override DirectoryState Read(BigEndianStream stream) {
        return new DirectoryState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeDirectoryRoom.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Rooms term grows with the number of rooms and with each room's string lengths; an empty
    /// array still contributes whatever the sequence converter reports for it.
    /// </summary>
    public override int AllocationSize(DirectoryState value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Query) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
            FfiConverterSequenceTypeDirectoryRoom.INSTANCE.AllocationSize(value.Rooms) +
            FfiConverterString.INSTANCE.AllocationSize(value.EmptyText)
        );
    }

    public override void Write(DirectoryState value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Query, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
        FfiConverterSequenceTypeDirectoryRoom.INSTANCE.Write(value.Rooms, stream);
        FfiConverterString.INSTANCE.Write(value.EmptyText, stream);
    }

    public static FfiConverterTypeDirectoryState INSTANCE = new FfiConverterTypeDirectoryState();
}




/// <summary>
/// Holds the four texts for a disconnect confirmation: title, body, and the confirm and cancel
/// labels.
/// </summary>
record DisconnectConfirm(
    string Title, 
    string Body, 
    string Confirm, 
    string Cancel
) {}



/// <summary>
/// All four fields are required strings written in declaration order; Title, Body, Confirm and
/// Cancel share a type, so a reorder would decode without error but place the texts in the wrong
/// fields.
/// </summary>
internal class FfiConverterTypeDisconnectConfirm : FfiConverterRustBuffer<DisconnectConfirm> {
    public override DisconnectConfirm Read(BigEndianStream stream) {
        return new DisconnectConfirm(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(DisconnectConfirm value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.Confirm) +
            FfiConverterString.INSTANCE.AllocationSize(value.Cancel)
        );
    }

    public override void Write(DisconnectConfirm value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterString.INSTANCE.Write(value.Confirm, stream);
        FfiConverterString.INSTANCE.Write(value.Cancel, stream);
    }

    public static FfiConverterTypeDisconnectConfirm INSTANCE = new FfiConverterTypeDisconnectConfirm();
}




record Draft(
    ulong Id, 
    string Text
) {}



/// <summary>
/// Id is an unsigned 64-bit value and goes through the UInt64 converter, so the full ulong range is
/// carried without sign conversion.
/// </summary>
internal class FfiConverterTypeDraft : FfiConverterRustBuffer<Draft> {
    public override Draft Read(BigEndianStream stream) {
        return new Draft(
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Draft value) {
        return (
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text)
        );
    }

    public override void Write(Draft value, BigEndianStream stream) {
        FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
    }

    public static FfiConverterTypeDraft INSTANCE = new FfiConverterTypeDraft();
}




/// <summary>
/// Holds one emoji group: its id, display name, icon, and the emoji strings it contains.
/// </summary>
record EmojiGroup(
    string Id, 
    string Name, 
    string Icon, 
    string[] Emoji
) {}



/// <summary>
/// Emoji is a string array handled by the string-sequence converter. The three single strings
/// before it must be consumed first, because the array starts where Icon ends.
/// </summary>
internal class FfiConverterTypeEmojiGroup : FfiConverterRustBuffer<EmojiGroup> {
    public override EmojiGroup Read(BigEndianStream stream) {
        return new EmojiGroup(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(EmojiGroup value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Icon) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Emoji)
        );
    }

    /// <summary>
    /// Id, Name and Icon are all strings, so swapping two of these writes goes undetected when
    /// reading and only shows up as mixed-up values.
    /// </summary>
    public override void Write(EmojiGroup value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterString.INSTANCE.Write(value.Icon, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Emoji, stream);
    }

    public static FfiConverterTypeEmojiGroup INSTANCE = new FfiConverterTypeEmojiGroup();
}

#pragma warning restore 8625
