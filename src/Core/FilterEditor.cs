/*
 * Carries the state of a filter editor as one immutable record and moves it across a
 * foreign-function boundary through a big-endian byte stream. The converter reads and writes the
 * fourteen fields in one fixed order, and that order is the wire layout the other side must share.
 * AllocationSize is meant to tell the caller how many bytes Write will produce, so the buffer can
 * be sized before writing.
 */
namespace FenteLix.Core {


/// <summary>
/// Positional record, so equality compares field values. Id, TooLong and Focus may be null and
/// travel as optional values.
/// </summary>
internal record FilterEditor(
    string? Id, 
    bool IsSpace, 
    string Title, 
    string Emoji, 
    string Name, 
    uint NameLen, 
    uint NameMax, 
    string NameCount, 
    string? TooLong, 
    FilterChat[] Chats, 
    bool CanSave, 
    string SaveLabel, 
    FilterFocus? Focus, 
    HiddenSpace[] HiddenSpaces) {
}

internal class FfiConverterTypeFilterEditor: FfiConverterRustBuffer<FilterEditor> {
    /// <summary>
    /// One shared converter; it keeps no per-value state, so a single static instance serves every
    /// call.
    /// </summary>
    public static FfiConverterTypeFilterEditor INSTANCE = new FfiConverterTypeFilterEditor();

    /// <summary>
    /// Each inner converter advances the stream past what it reads, so the argument order here is
    /// the field order on the wire. Swapping two reads would shift every later field onto the wrong
    /// bytes.
    /// </summary>
    public override FilterEditor Read(BigEndianStream stream) {
        return new FilterEditor(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeFilterChat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeFilterFocus.INSTANCE.Read(stream),
            FfiConverterSequenceTypeHiddenSpace.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds the byte size of each field, delegating to the same converter that Write uses for it,
    /// so the total matches what Write emits only while both list the same fields.
    /// </summary>
    public override int AllocationSize(FilterEditor value) {
        return 
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsSpace) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Emoji) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.NameLen) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.NameMax) +
            FfiConverterString.INSTANCE.AllocationSize(value.NameCount) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.TooLong) +
            FfiConverterSequenceTypeFilterChat.INSTANCE.AllocationSize(value.Chats) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanSave) +
            FfiConverterString.INSTANCE.AllocationSize(value.SaveLabel) +
            FfiConverterOptionalTypeFilterFocus.INSTANCE.AllocationSize(value.Focus) +
            FfiConverterSequenceTypeHiddenSpace.INSTANCE.AllocationSize(value.HiddenSpaces);
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them; any field added or moved here must
    /// change in Read and AllocationSize too.
    /// </summary>
    public override void Write(FilterEditor value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.Id, stream);
            FfiConverterBoolean.INSTANCE.Write(value.IsSpace, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Emoji, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterUInt32.INSTANCE.Write(value.NameLen, stream);
            FfiConverterUInt32.INSTANCE.Write(value.NameMax, stream);
            FfiConverterString.INSTANCE.Write(value.NameCount, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.TooLong, stream);
            // Sequence fields are handed to their own converters, which read and write each
            // element with the matching element converter.
            FfiConverterSequenceTypeFilterChat.INSTANCE.Write(value.Chats, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanSave, stream);
            FfiConverterString.INSTANCE.Write(value.SaveLabel, stream);
            FfiConverterOptionalTypeFilterFocus.INSTANCE.Write(value.Focus, stream);
            FfiConverterSequenceTypeHiddenSpace.INSTANCE.Write(value.HiddenSpaces, stream);
    }
}
}
