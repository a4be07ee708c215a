/*
 * Converts notification and network-card records to and from a big-endian byte stream. Each record
 * has a converter whose Read, AllocationSize and Write visit the same fields in the same order,
 * handing every field to the matching shared converter INSTANCE. Sequence, optional and nested
 * record fields therefore compose with no local logic. AllocationSize gives the byte count a
 * caller can reserve before Write fills the buffer, and Read must consume exactly the bytes Write
 * produced. Reordering, adding or dropping a field in one of the three methods but not the others
 * shifts every later field on the other side.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;

namespace FenteLix.Core {
/// <summary>
/// Encodes a NetworkCard as eight consecutive fields: network, label, accounts, connect flag,
/// button text, optional hint, plan flag and disconnect confirmation.
/// </summary>
internal class FfiConverterTypeNetworkCard: FfiConverterRustBuffer<NetworkCard> {
    /// <summary>
    /// The converter has no instance fields, so this one shared object serves every call.
    /// </summary>
    public static FfiConverterTypeNetworkCard INSTANCE = new FfiConverterTypeNetworkCard();

    public override NetworkCard Read(BigEndianStream stream) {
        // C# evaluates named arguments in the order they are written, so the fields are read from
        // the stream in this listed order. Moving one argument would change what is read.
        return new NetworkCard(
            Network: FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Accounts: FfiConverterSequenceTypeLinkedAccount.INSTANCE.Read(stream),
            CanConnect: FfiConverterBoolean.INSTANCE.Read(stream),
            Button: FfiConverterString.INSTANCE.Read(stream),
            Hint: FfiConverterOptionalString.INSTANCE.Read(stream),
            NeedsPlan: FfiConverterBoolean.INSTANCE.Read(stream),
            DisconnectConfirm: FfiConverterTypeDisconnectConfirm.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up the size of each field. Because Write emits nothing but these fields, the total is
    /// the exact encoded length of the card.
    /// </summary>
    public override int AllocationSize(NetworkCard value) {
        return (
            FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(value.Network) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterSequenceTypeLinkedAccount.INSTANCE.AllocationSize(value.Accounts) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanConnect) +
            FfiConverterString.INSTANCE.AllocationSize(value.Button) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Hint) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.NeedsPlan) +
            FfiConverterTypeDisconnectConfirm.INSTANCE.AllocationSize(value.DisconnectConfirm)
        );
    }

    /// <summary>
    /// No tag or length is written for the record itself. The stream is just the eight fields back
    /// to back, which is why Read needs the same order.
    /// </summary>
    public override void Write(NetworkCard value, BigEndianStream stream) {
        FfiConverterTypeBridgeNetwork.INSTANCE.Write(value.Network, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterSequenceTypeLinkedAccount.INSTANCE.Write(value.Accounts, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanConnect, stream);
        FfiConverterString.INSTANCE.Write(value.Button, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Hint, stream);
        FfiConverterBoolean.INSTANCE.Write(value.NeedsPlan, stream);
        FfiConverterTypeDisconnectConfirm.INSTANCE.Write(value.DisconnectConfirm, stream);
    }
}

/// <summary>
/// Positional record that pairs a room ID with an event ID. The compiler supplies value equality
/// over both strings.
/// </summary>
internal record NoticeClear (
    string RoomId, 
    string EventId
) : System.IEquatable<NoticeClear>;
internal class FfiConverterTypeNoticeClear: FfiConverterRustBuffer<NoticeClear> {
    public static FfiConverterTypeNoticeClear INSTANCE = new FfiConverterTypeNoticeClear();

    /// <summary>
    /// RoomId is read first and EventId second, matching Write.
    /// </summary>
    public override NoticeClear Read(BigEndianStream stream) {
        return new NoticeClear(
            RoomId: FfiConverterString.INSTANCE.Read(stream),
            EventId: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the sum of the two strings' encoded sizes.
    /// </summary>
    public override int AllocationSize(NoticeClear value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.EventId)
        );
    }

    public override void Write(NoticeClear value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        FfiConverterString.INSTANCE.Write(value.EventId, stream);
    }
}

/// <summary>
/// Record equality compares the array members by reference. Two states read from identical bytes
/// are therefore unequal unless they share the same array instances.
/// </summary>
internal record NoticesState (
    OsNotice[] Notices, 
    NoticeClear[] Clear, 
    uint UnreadChats, 
    string[] OpenRooms, 
    string[] ReadChats
) : System.IEquatable<NoticesState>;
internal class FfiConverterTypeNoticesState: FfiConverterRustBuffer<NoticesState> {
    public static FfiConverterTypeNoticesState INSTANCE = new FfiConverterTypeNoticesState();

    /// <summary>
    /// Reads two record sequences, then an unsigned 32-bit count, then two string sequences.
    /// </summary>
    public override NoticesState Read(BigEndianStream stream) {
        return new NoticesState(
            Notices: FfiConverterSequenceTypeOsNotice.INSTANCE.Read(stream),
            Clear: FfiConverterSequenceTypeNoticeClear.INSTANCE.Read(stream),
            UnreadChats: FfiConverterUInt32.INSTANCE.Read(stream),
            OpenRooms: FfiConverterSequenceString.INSTANCE.Read(stream),
            ReadChats: FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds the field sizes in the same order as Write, so the total covers every byte Write emits.
    /// </summary>
    public override int AllocationSize(NoticesState value) {
        return (
            FfiConverterSequenceTypeOsNotice.INSTANCE.AllocationSize(value.Notices) +
            FfiConverterSequenceTypeNoticeClear.INSTANCE.AllocationSize(value.Clear) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.UnreadChats) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.OpenRooms) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.ReadChats)
        );
    }

    public override void Write(NoticesState value, BigEndianStream stream) {
        FfiConverterSequenceTypeOsNotice.INSTANCE.Write(value.Notices, stream);
        FfiConverterSequenceTypeNoticeClear.INSTANCE.Write(value.Clear, stream);
        // UnreadChats sits third, between the sequences, and must keep that position in Read,
        // AllocationSize and Write alike.
        FfiConverterUInt32.INSTANCE.Write(value.UnreadChats, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.OpenRooms, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.ReadChats, stream);
    }
}

/// <summary>
/// Positional record with a caller string followed by a flag and an unsigned 64-bit value.
/// </summary>
internal record NotificationCall (
    string Caller, 
    bool Video, 
    ulong UntilMs
) : System.IEquatable<NotificationCall>;
internal class FfiConverterTypeNotificationCall: FfiConverterRustBuffer<NotificationCall> {
    public static FfiConverterTypeNotificationCall INSTANCE = new FfiConverterTypeNotificationCall();

    /// <summary>
    /// Reads the string first, then the flag, then the 64-bit value, in the same order that Write
    /// emits them.
    /// </summary>
    public override NotificationCall Read(BigEndianStream stream) {
        return new NotificationCall(
            Caller: FfiConverterString.INSTANCE.Read(stream),
            Video: FfiConverterBoolean.INSTANCE.Read(stream),
            UntilMs: FfiConverterUInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(NotificationCall value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Caller) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Video) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.UntilMs)
        );
    }

    /// <summary>
    /// The order here is caller, video, UntilMs, and it must stay in step with Read and
    /// AllocationSize.
    /// </summary>
    public override void Write(NotificationCall value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Caller, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Video, stream);
        FfiConverterUInt64.INSTANCE.Write(value.UntilMs, stream);
    }
}
#pragma warning restore 219, 8625
}
