/*
 * Converts room view state and several small chat records to and from a big-endian byte stream,
 * with one converter class per record. Each converter handles its record positionally: Read, Write
 * and AllocationSize call a shared per-type converter for each field, in one fixed order. That
 * order must match the record's positional constructor. Nested values such as avatars, thread
 * items, chat lines and call rows are handed to their own converters, so encoding and decoding
 * recurse through them. The RowCall, Run, SasEmoji and ScrollTo records are declared here next to
 * their converters, while RoomState is only converted.
 */
using System.Text.Json;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Buffers;
using System.Linq;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;
namespace FenteLix.Core;

/// <summary>
/// Encodes a room's full view state as 28 fields in a fixed order. This class adds no field names
/// or separators of its own, so a reader can only find a field by first decoding every field before
/// it.
/// </summary>
internal class FfiConverterTypeRoomState: FfiConverterRustBuffer<RoomState> {
    /// <summary>
    /// Shared singleton; the converter keeps no per-call state, so one instance can serve every
    /// call.
    /// </summary>
    public static FfiConverterTypeRoomState INSTANCE = new FfiConverterTypeRoomState();

    public override RoomState Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, which makes each Read consume the stream in this
        // order. If these lines and the RoomState constructor parameters fall out of step, every
        // later field shifts. For example, swapping the 7th and 8th Boolean reads would give IsDm
        // the encrypted flag and Encrypted the DM flag, with no error raised.
        return new RoomState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBurnSetting.INSTANCE.Read(stream),
            FfiConverterSequenceTypeThreadItem.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypeComposer.INSTANCE.Read(stream),
            FfiConverterOptionalTypeInvite.INSTANCE.Read(stream),
            FfiConverterOptionalTypeIdentityWarning.INSTANCE.Read(stream),
            FfiConverterOptionalTypeScrollTo.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypePinBar.INSTANCE.Read(stream),
            FfiConverterOptionalTypeRoomCall.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeChatTab.INSTANCE.Read(stream),
            FfiConverterOptionalTypeChannelList.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMergeSuggestion.INSTANCE.Read(stream),
            FfiConverterSequenceTypeChatNetwork.INSTANCE.Read(stream),
            FfiConverterOptionalTypeLiveBar.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Returns the byte count that Write produces for this value, worked out field by field.
    /// </summary>
    public override int AllocationSize(RoomState value) {
        // Each term must use the same converter as the matching Write line. Otherwise the reported
        // size would differ from the bytes actually written.
        return
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.RabbitHoleRoot) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Subtitle) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.SubtitleIsTyping) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsDm) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Encrypted) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterOptionalTypeBurnSetting.INSTANCE.AllocationSize(value.Burn) +
            FfiConverterSequenceTypeThreadItem.INSTANCE.AllocationSize(value.Items) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanLoadOlder) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.LoadingOlder) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Typing) +
            FfiConverterTypeComposer.INSTANCE.AllocationSize(value.Composer) +
            FfiConverterOptionalTypeInvite.INSTANCE.AllocationSize(value.Invite) +
            FfiConverterOptionalTypeIdentityWarning.INSTANCE.AllocationSize(value.IdentityWarning) +
            FfiConverterOptionalTypeScrollTo.INSTANCE.AllocationSize(value.ScrollTo) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.JumpToLatest) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanLoadNewer) +
            FfiConverterOptionalTypePinBar.INSTANCE.AllocationSize(value.Pins) +
            FfiConverterOptionalTypeRoomCall.INSTANCE.AllocationSize(value.Call) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.RecentReactions) +
            FfiConverterSequenceTypeChatTab.INSTANCE.AllocationSize(value.Tabs) +
            FfiConverterOptionalTypeChannelList.INSTANCE.AllocationSize(value.Channels) +
            FfiConverterOptionalTypeMergeSuggestion.INSTANCE.AllocationSize(value.MergeSuggestion) +
            FfiConverterSequenceTypeChatNetwork.INSTANCE.AllocationSize(value.Networks) +
            FfiConverterOptionalTypeLiveBar.INSTANCE.AllocationSize(value.LiveBar)
        ;
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them. A new RoomState field needs a line at
    /// the same position in Read, AllocationSize and here.
    /// </summary>
    public override void Write(RoomState value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        // RabbitHoleRoot goes through the optional string converter while RoomId above uses the
        // plain one. Swapping converters would change the encoding and misalign every field after
        // it.
        FfiConverterOptionalString.INSTANCE.Write(value.RabbitHoleRoot, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Subtitle, stream);
        FfiConverterBoolean.INSTANCE.Write(value.SubtitleIsTyping, stream);
        // Avatar uses the non-optional avatar converter here, unlike Run, which encodes its sender
        // avatar as optional.
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsDm, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Encrypted, stream);
        FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
        FfiConverterOptionalTypeBurnSetting.INSTANCE.Write(value.Burn, stream);
        // The whole timeline is written as one sequence of thread items, each encoded by its own
        // converter. This field's size grows with the number of items.
        FfiConverterSequenceTypeThreadItem.INSTANCE.Write(value.Items, stream);
        // CanLoadOlder and LoadingOlder are adjacent Booleans, so their relative order matters
        // just as in Read.
        FfiConverterBoolean.INSTANCE.Write(value.CanLoadOlder, stream);
        FfiConverterBoolean.INSTANCE.Write(value.LoadingOlder, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Typing, stream);
        FfiConverterTypeComposer.INSTANCE.Write(value.Composer, stream);
        FfiConverterOptionalTypeInvite.INSTANCE.Write(value.Invite, stream);
        FfiConverterOptionalTypeIdentityWarning.INSTANCE.Write(value.IdentityWarning, stream);
        // When present, ScrollTo is encoded by the ScrollTo converter in this document: Id, then
        // ItemId, then Highlight.
        FfiConverterOptionalTypeScrollTo.INSTANCE.Write(value.ScrollTo, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.JumpToLatest, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanLoadNewer, stream);
        FfiConverterOptionalTypePinBar.INSTANCE.Write(value.Pins, stream);
        FfiConverterOptionalTypeRoomCall.INSTANCE.Write(value.Call, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.RecentReactions, stream);
        FfiConverterSequenceTypeChatTab.INSTANCE.Write(value.Tabs, stream);
        FfiConverterOptionalTypeChannelList.INSTANCE.Write(value.Channels, stream);
        FfiConverterOptionalTypeMergeSuggestion.INSTANCE.Write(value.MergeSuggestion, stream);
        FfiConverterSequenceTypeChatNetwork.INSTANCE.Write(value.Networks, stream);
        // LiveBar is the final field, and nothing further follows in this record's encoding.
        FfiConverterOptionalTypeLiveBar.INSTANCE.Write(value.LiveBar, stream);
    }
}
/// <summary>
/// Four-field record: two strings around two flags, encoded in this declaration order by the
/// converter below.
/// </summary>
internal record RowCall (
    string Text, 
    bool Ringing, 
    bool Mine, 
    string JoinLabel
) {
}

internal class FfiConverterTypeRowCall: FfiConverterRustBuffer<RowCall> {
    public static FfiConverterTypeRowCall INSTANCE = new FfiConverterTypeRowCall();

    public override RowCall Read(BigEndianStream stream) {
        // The two Boolean reads in a row decide which value becomes Ringing and which Mine. Their
        // order must match the two Boolean writes in Write.
        return new RowCall(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(RowCall value) {
        // The total changes with the lengths of Text and JoinLabel, since the two flags are the
        // same kind of value every time.
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Ringing) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Mine) +
            FfiConverterString.INSTANCE.AllocationSize(value.JoinLabel);
    }

    /// <summary>
    /// Order here is Text, Ringing, Mine, JoinLabel, the same as the record and Read.
    /// </summary>
    public override void Write(RowCall value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Ringing, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Mine, stream);
            FfiConverterString.INSTANCE.Write(value.JoinLabel, stream);
    }
}
/// <summary>
/// A run of consecutive messages from one sender. What every UI toolkit renders.
/// </summary>
internal record Run (
    /// <summary>
    /// Anchors diff and scroll; pretext keys its measurement cache off the whole run.
    /// First event id, DOM-prefixed.
    /// </summary>
    string Id, 
    string SenderId, 
    string SenderName, 
    Avatar? SenderAvatar, 
    bool IsOwn, 
    string Time, 
    ChatLine[] Lines, 
    Seen? Seen
) {
}

/// <summary>
/// Encodes a sender's run of messages as eight fields: three strings, an optional avatar, the
/// own-message flag, the time string, the line array and optional seen data.
/// </summary>
internal class FfiConverterTypeRun: FfiConverterRustBuffer<Run> {
    public static FfiConverterTypeRun INSTANCE = new FfiConverterTypeRun();

    public override Run Read(BigEndianStream stream) {
        // SenderAvatar and Seen use optional converters, so either may be null in the decoded Run.
        // Lines comes from the sequence converter as the ChatLine array passed to the record.
        return new Run(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeAvatar.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeChatLine.INSTANCE.Read(stream),
            FfiConverterOptionalTypeSeen.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Run value) {
        // Each term mirrors one Write line below. Lines and the strings are the variable-length
        // parts.
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.SenderId) +
            FfiConverterString.INSTANCE.AllocationSize(value.SenderName) +
            FfiConverterOptionalTypeAvatar.INSTANCE.AllocationSize(value.SenderAvatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsOwn) +
            FfiConverterString.INSTANCE.AllocationSize(value.Time) +
            FfiConverterSequenceTypeChatLine.INSTANCE.AllocationSize(value.Lines) +
            FfiConverterOptionalTypeSeen.INSTANCE.AllocationSize(value.Seen);
    }

    public override void Write(Run value, BigEndianStream stream) {
            // Id is written first, matching its place as the record's first parameter and first
            // Read.
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.SenderId, stream);
            FfiConverterString.INSTANCE.Write(value.SenderName, stream);
            FfiConverterOptionalTypeAvatar.INSTANCE.Write(value.SenderAvatar, stream);
            FfiConverterBoolean.INSTANCE.Write(value.IsOwn, stream);
            FfiConverterString.INSTANCE.Write(value.Time, stream);
            // Every chat line in the run is written here, one after another, through the sequence
            // converter.
            FfiConverterSequenceTypeChatLine.INSTANCE.Write(value.Lines, stream);
            FfiConverterOptionalTypeSeen.INSTANCE.Write(value.Seen, stream);
    }
}
/// <summary>
/// Two-string record; its converter writes Symbol before Description.
/// </summary>
internal record SasEmoji (
    /// <summary>
    /// One of the 64 symbols in the Matrix spec appendix.
    /// </summary>
    string Symbol, 
    /// <summary>
    /// Spec-defined word — identical to CosmosImpl's English map, so no crate translations.
    /// </summary>
    string Description
) {
}

internal class FfiConverterTypeSasEmoji: FfiConverterRustBuffer<SasEmoji> {
    public static FfiConverterTypeSasEmoji INSTANCE = new FfiConverterTypeSasEmoji();

    public override SasEmoji Read(BigEndianStream stream) {
        // Both fields are strings, so swapping their order in Read or Write would raise no error.
        // It would only swap the symbol and the word.
        return new SasEmoji(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SasEmoji value) {
        // Sum of the two string sizes, in the same order as Write.
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Symbol) +
            FfiConverterString.INSTANCE.AllocationSize(value.Description);
    }

    public override void Write(SasEmoji value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Symbol, stream);
            FfiConverterString.INSTANCE.Write(value.Description, stream);
    }
}
/// <summary>
/// The three fields are encoded in this order by the converter below: integer Id, string ItemId,
/// then the Highlight flag.
/// </summary>
internal record ScrollTo (
    /// <summary>
    /// Bumps on repeat; keys the Area's intent so re-asking after a Header anchor fires anyway.
    /// </summary>
    ulong Id, 
    /// <summary>
    /// May be a folded Header's number key — the crate resolves.
    /// </summary>
    string ItemId, 
    bool Highlight
) {
}

internal class FfiConverterTypeScrollTo: FfiConverterRustBuffer<ScrollTo> {
    public static FfiConverterTypeScrollTo INSTANCE = new FfiConverterTypeScrollTo();

    public override ScrollTo Read(BigEndianStream stream) {
        // Id is read as an unsigned 64-bit value first. Because records compare by value, two
        // ScrollTo requests for the same ItemId are still unequal when their Id differs.
        return new ScrollTo(
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sum of the integer, string and flag sizes, matching the three Write calls.
    /// </summary>
    public override int AllocationSize(ScrollTo value) {
        return 
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.ItemId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Highlight);
    }

    public override void Write(ScrollTo value, BigEndianStream stream) {
            // Id is written first to match Read. Only ItemId varies in length.
            FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.ItemId, stream);
            // Highlight is last; a reader that stops early would see a truncated record.
            FfiConverterBoolean.INSTANCE.Write(value.Highlight, stream);
    }
}
