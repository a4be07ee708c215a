/*
 * Defines records for a gift card, a gift length option and a gift sheet, with converters that
 * move the first two to and from a BigEndianStream. Each converter's Read, AllocationSize and
 * Write walk the record's fields in declaration order and hand each field to that field type's
 * shared converter instance. The encoded record is therefore the field encodings placed one after
 * another. Optional strings use their own converter, separate from plain strings.
 */
using System.Runtime.CompilerServices;

namespace FenteLix.Core;

internal record GiftCard (
    string Title,
    string Line,
    string? Button,
    GiftCardOpens Opens
);

internal class FfiConverterTypeGiftCard: FfiConverterRustBuffer<GiftCard> {
    /// <summary>
    /// Other code reaches this converter through this shared instance, the same way this class
    /// reaches its field converters.
    /// </summary>
    public static FfiConverterTypeGiftCard INSTANCE = new FfiConverterTypeGiftCard();

    /// <summary>
    /// Fields are read in the exact order Write emits them; changing the order on one side only
    /// would misread every field after the change.
    /// </summary>
    public override GiftCard Read(BigEndianStream stream) {
        return new GiftCard(
            Title: FfiConverterString.INSTANCE.Read(stream),
            Line: FfiConverterString.INSTANCE.Read(stream),
            Button: FfiConverterOptionalString.INSTANCE.Read(stream),
            Opens: FfiConverterTypeGiftCardOpens.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of the per-field sizes, so it must cover the same four fields that
    /// Write emits.
    /// </summary>
    public override int AllocationSize(GiftCard value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Line) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Button) +
            FfiConverterTypeGiftCardOpens.INSTANCE.AllocationSize(value.Opens)
        );
    }

    /// <summary>
    /// The order Title, Line, Button, Opens must stay identical to Read.
    /// </summary>
    public override void Write(GiftCard value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Line, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Button, stream);
        FfiConverterTypeGiftCardOpens.INSTANCE.Write(value.Opens, stream);
    }
}

internal record GiftLength (
    uint Months,
    string Label,
    string Price,
    string? Save,
    bool Chosen,
    string ProductId
);

internal class FfiConverterTypeGiftLength: FfiConverterRustBuffer<GiftLength> {
    public static FfiConverterTypeGiftLength INSTANCE = new FfiConverterTypeGiftLength();

    /// <summary>
    /// Months is read first as an unsigned 32-bit value, then three strings around the optional
    /// Save, a boolean Chosen and ProductId last.
    /// </summary>
    public override GiftLength Read(BigEndianStream stream) {
        return new GiftLength(
            Months: FfiConverterUInt32.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Price: FfiConverterString.INSTANCE.Read(stream),
            Save: FfiConverterOptionalString.INSTANCE.Read(stream),
            Chosen: FfiConverterBoolean.INSTANCE.Read(stream),
            ProductId: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The sum must list the same six fields that Write emits.
    /// </summary>
    public override int AllocationSize(GiftLength value) {
        return (
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Months) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Price) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Save) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Chosen) +
            FfiConverterString.INSTANCE.AllocationSize(value.ProductId)
        );
    }

    /// <summary>
    /// This mirrors Read field for field.
    /// </summary>
    public override void Write(GiftLength value, BigEndianStream stream) {
        FfiConverterUInt32.INSTANCE.Write(value.Months, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterString.INSTANCE.Write(value.Price, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Save, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Chosen, stream);
        FfiConverterString.INSTANCE.Write(value.ProductId, stream);
    }
}

/// <summary>
/// Holds everything one gift sheet shows: its step, the search query and results, the recipient,
/// tier and length choices, and optional texts for the button, error and sent screen.
/// </summary>
internal record GiftSheet (
    GiftStep Step,
    string Title,
    string SearchPlaceholder,
    string Query,
    Person[] People,
    bool Searching,
    Person? Recipient,
    GiftTierChoice[] Tiers,
    GiftLength[] Lengths,
    string Note,
    string? Button,
    bool Busy,
    string? Error,
    string? BuyProduct,
    string? SentTitle,
    string? SentBody,
    string? OpenChat,
    string? Done,
    string? RoomId
);
