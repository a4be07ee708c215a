/*
 * Converts the chat list's row and tab records to and from a big-endian byte stream, one field
 * after another, through per-type converters. For each record, Read, AllocationSize and Write walk
 * the same fields in the same order, and that order is the record's positional order. A change to
 * a record must be made in all three at once, or every field after the change is read from the
 * wrong bytes. Nested values such as the avatar, bridges and call go through their own converters.
 */
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FenteLix.Core;

/// <summary>
/// A tab in the chat list; its five positional fields are the exact sequence
/// FfiConverterTypeChatTab reads and writes.
/// </summary>
internal record ChatTab(
    string Id,
    string Name,
    bool Selected,
    uint Unread,
    bool SeparateRoom
);

/// <summary>
/// One row in the chat list.
/// </summary>
internal record ChatRow(
    string RoomId,
    string Name,
    Avatar Avatar,
    string Preview,
    string Time,
    uint Unread,
    uint Mentions,
    bool IsDm,
    string? DmUserId,
    bool IsInvite,
    bool Encrypted,
    Bridge? Bridge,
    bool Carrot,
    string? Burn,
    bool FailedSend,
    string? Typing,
    RowCall? Call,
    bool Pinned,
    bool MarkedUnread,
    bool Muted,
    Bridge[] Bridges,
    string? PersonId,
    string? LiveLocation
);

/// <summary>
/// Moves a ChatRow across the stream as 23 fields in declaration order, with no header or length
/// for the row itself, so reader and writer must agree on that order field for field.
/// </summary>
internal class FfiConverterTypeChatRow : FfiConverterRustBuffer<ChatRow>
{
    /// <summary>
    /// Shared instance used wherever a ChatRow is converted; the class holds no instance fields, so
    /// one object serves every call.
    /// </summary>
    public static FfiConverterTypeChatRow INSTANCE = new();

    public override ChatRow Read(BigEndianStream stream)
    {
        // C# evaluates constructor arguments left to right, so each Read call takes the next field
        // from the stream in positional order. For example, the two UInt32 reads fill Unread and
        // then Mentions, and swapping them would silently exchange the two counts.
        return new ChatRow(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeRowCall.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeBridge.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ChatRow value)
    {
        // Sums the encoded size of every field, each term matching one Write call below, so the
        // total follows the bytes Write emits for this row; a field added to Write but not here
        // would make the two disagree.
        return FfiConverterString.INSTANCE.AllocationSize(value.RoomId)
            + FfiConverterString.INSTANCE.AllocationSize(value.Name)
            + FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar)
            + FfiConverterString.INSTANCE.AllocationSize(value.Preview)
            + FfiConverterString.INSTANCE.AllocationSize(value.Time)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.Unread)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.Mentions)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.IsDm)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.DmUserId)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.IsInvite)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Encrypted)
            + FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Carrot)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Burn)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.FailedSend)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Typing)
            + FfiConverterOptionalTypeRowCall.INSTANCE.AllocationSize(value.Call)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Pinned)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.MarkedUnread)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Muted)
            + FfiConverterSequenceTypeBridge.INSTANCE.AllocationSize(value.Bridges)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.PersonId)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.LiveLocation);
    }

    /// <summary>
    /// Writes fields in the same order Read consumes them. Nullable fields such as DmUserId,
    /// Bridge, Call and the other optional strings go through optional converters, and Bridges goes
    /// through a sequence converter.
    /// </summary>
    public override void Write(ChatRow value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
        FfiConverterString.INSTANCE.Write(value.Preview, stream);
        FfiConverterString.INSTANCE.Write(value.Time, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Unread, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Mentions, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsDm, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.DmUserId, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsInvite, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Encrypted, stream);
        FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Carrot, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Burn, stream);
        FfiConverterBoolean.INSTANCE.Write(value.FailedSend, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Typing, stream);
        FfiConverterOptionalTypeRowCall.INSTANCE.Write(value.Call, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Pinned, stream);
        FfiConverterBoolean.INSTANCE.Write(value.MarkedUnread, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Muted, stream);
        // Bridges is written as a whole sequence, separate from the single optional Bridge written
        // earlier; both are part of the row's layout.
        FfiConverterSequenceTypeBridge.INSTANCE.Write(value.Bridges, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.PersonId, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.LiveLocation, stream);
    }
}

/// <summary>
/// Follows the same pattern as the row converter, with five fields: two strings, a flag, the unread
/// count and a second flag.
/// </summary>
internal class FfiConverterTypeChatTab : FfiConverterRustBuffer<ChatTab>
{
    public static FfiConverterTypeChatTab INSTANCE = new();

    /// <summary>
    /// Reads Id, Name, Selected, Unread and SeparateRoom in that order, relying on left-to-right
    /// argument evaluation as the row converter does.
    /// </summary>
    public override ChatTab Read(BigEndianStream stream)
    {
        return new ChatTab(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Has the same five terms as Write, in the same order, so the size follows the bytes written.
    /// </summary>
    public override int AllocationSize(ChatTab value)
    {
        return FfiConverterString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.Name)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.Unread)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.SeparateRoom);
    }

    /// <summary>
    /// The order here must stay identical to Read. Writing Unread before Selected, for instance,
    /// would shift the bytes so that Selected is read from part of the count.
    /// </summary>
    public override void Write(ChatTab value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Unread, stream);
        FfiConverterBoolean.INSTANCE.Write(value.SeparateRoom, stream);
    }
}
