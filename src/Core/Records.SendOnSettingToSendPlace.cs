/*
 * Defines three records and, for each one, a converter that reads it from and writes it to a
 * BigEndianStream. Each converter handles the record's fields one after another in a fixed order,
 * and that order is the layout on the wire. AllocationSize adds up the per-field sizes in the same
 * order, so a caller can size a buffer before calling Write. SendOnSetting holds an array of
 * SendOption values, which it passes whole to a sequence converter. The converters are reached
 * through static INSTANCE fields and keep no other state.
 */
namespace FenteLix.Core {
// A send-on setting: its label, its value and the options to choose from.
internal record SendOnSetting (
    string Label, 
    string Value, 
    SendOption[] Options, 
    string? Note
);

// FfiConverterType handles serialization and deserialization over the FFI
// boundary.
class FfiConverterTypeSendOnSetting: FfiConverterRustBuffer<SendOnSetting> {
    /// <summary>
    /// The class has no instance fields, so this single shared instance can serve every call.
    /// </summary>
    public static FfiConverterTypeSendOnSetting INSTANCE = new FfiConverterTypeSendOnSetting();

    

    public override SendOnSetting Read(BigEndianStream stream) {
        // Named arguments are evaluated in the order they are written, not in the constructor's
        // parameter order. This list is therefore the read order: Label, Value, Options, Note.
        // Moving a line here changes which bytes go into which field.
        return new SendOnSetting(
            Label: FfiConverterString.INSTANCE.Read(stream),
            Value: FfiConverterString.INSTANCE.Read(stream),
            Options: FfiConverterSequenceTypeSendOption.INSTANCE.Read(stream),
            Note: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SendOnSetting value) {
        // The result must equal the number of bytes Write emits for the same value, with one term
        // per Write call. If a field is added to Write but not here, the buffer will be too small.
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Value) +
            FfiConverterSequenceTypeSendOption.INSTANCE.AllocationSize(value.Options) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Note)
        );
    }

    /// <summary>
    /// Write must use the same field order that Read consumes, so Read, AllocationSize and Write
    /// have to change together.
    /// </summary>
    public override void Write(SendOnSetting value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterString.INSTANCE.Write(value.Value, stream);
        // The Options array is handled entirely by the sequence converter rather than being
        // encoded field by field here.
        FfiConverterSequenceTypeSendOption.INSTANCE.Write(value.Options, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Note, stream);
    }
}


// One selectable option within a send-on setting.
internal record SendOption (
    string RoomId, 
    Bridge? Bridge, 
    string Label, 
    bool Selected, 
    bool FollowsLast
);

// A place that can be sent.
internal record SendPlace (
    double Latitude, 
    double Longitude, 
    double? AccuracyM, 
    string? Title, 
    string? Address, 
    PlaceKind? Kind, 
    bool IsCurrent
);

// FfiConverterType handles serialization and deserialization over the FFI
// boundary.
class FfiConverterTypeSendOption: FfiConverterRustBuffer<SendOption> {
    public static FfiConverterTypeSendOption INSTANCE = new FfiConverterTypeSendOption();

    

    public override SendOption Read(BigEndianStream stream) {
        // Reads RoomId, the optional Bridge, Label, Selected and then FollowsLast, the same order
        // that Write uses below.
        return new SendOption(
            RoomId: FfiConverterString.INSTANCE.Read(stream),
            Bridge: FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Selected: FfiConverterBoolean.INSTANCE.Read(stream),
            FollowsLast: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total depends on the value, because RoomId and Label vary in length and Bridge may be
    /// absent.
    /// </summary>
    public override int AllocationSize(SendOption value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.FollowsLast)
        );
    }

    public override void Write(SendOption value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        // Bridge is nullable, so it is written through the Optional converter rather than a plain
        // type converter.
        FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
        FfiConverterBoolean.INSTANCE.Write(value.FollowsLast, stream);
    }
}


// FfiConverterType handles serialization and deserialization over the FFI
// boundary.
class FfiConverterTypeSendPlace: FfiConverterRustBuffer<SendPlace> {
    public static FfiConverterTypeSendPlace INSTANCE = new FfiConverterTypeSendPlace();

    

    public override SendPlace Read(BigEndianStream stream) {
        // Latitude and Longitude are read as plain doubles with no optional wrapper. The four
        // nullable fields, AccuracyM, Title, Address and Kind, each go through their Optional
        // converter.
        return new SendPlace(
            Latitude: FfiConverterDouble.INSTANCE.Read(stream),
            Longitude: FfiConverterDouble.INSTANCE.Read(stream),
            AccuracyM: FfiConverterOptionalDouble.INSTANCE.Read(stream),
            Title: FfiConverterOptionalString.INSTANCE.Read(stream),
            Address: FfiConverterOptionalString.INSTANCE.Read(stream),
            Kind: FfiConverterOptionalTypePlaceKind.INSTANCE.Read(stream),
            IsCurrent: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// There are seven terms, one for each Write call below, listed in the same order.
    /// </summary>
    public override int AllocationSize(SendPlace value) {
        return (
            FfiConverterDouble.INSTANCE.AllocationSize(value.Latitude) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.Longitude) +
            FfiConverterOptionalDouble.INSTANCE.AllocationSize(value.AccuracyM) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Address) +
            FfiConverterOptionalTypePlaceKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsCurrent)
        );
    }

    public override void Write(SendPlace value, BigEndianStream stream) {
        FfiConverterDouble.INSTANCE.Write(value.Latitude, stream);
        FfiConverterDouble.INSTANCE.Write(value.Longitude, stream);
        FfiConverterOptionalDouble.INSTANCE.Write(value.AccuracyM, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Address, stream);
        // Kind is written before IsCurrent, so a reader must expect the boolean last, after Kind.
        FfiConverterOptionalTypePlaceKind.INSTANCE.Write(value.Kind, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsCurrent, stream);
    }
}


}
