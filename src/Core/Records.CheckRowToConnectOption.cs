/*
 * Declares plain data records and, for CheckRow, Composer, ConnectField and ConnectFlow, a
 * converter that moves each record through a BigEndianStream. Each converter reads, sizes and
 * writes a record's fields one after another. It hands each field to the converter for that
 * field's type, so nested records, optional values and arrays are handled by those other
 * converters. The stream carries no field names, so a converter's three methods must visit fields
 * in the same order, and that order must match the peer that produces or consumes the bytes. Each
 * converter is reached through its static INSTANCE field.
 */
namespace FenteLix.Core;

/// <summary>
/// Status is a CheckStatus encoded by its own converter, and Detail may be null.
/// </summary>
record CheckRow(
    string Label,
    CheckStatus Status,
    string? Detail
    );

class FfiConverterTypeCheckRow: FfiConverterRustBuffer<CheckRow>
{
    /// <summary>
    /// Shared instance reached through this static field, like the INSTANCE fields of the other
    /// converters in this file.
    /// </summary>
    public static FfiConverterTypeCheckRow INSTANCE = new FfiConverterTypeCheckRow();

    /// <summary>
    /// C# evaluates arguments left to right, so the order of the named arguments here is the order
    /// bytes are consumed: Label, then Status, then Detail.
    /// </summary>
    public override CheckRow Read(BigEndianStream stream)
    {
        return new CheckRow(
            Label: FfiConverterString.INSTANCE.Read(stream),
            Status: FfiConverterTypeCheckStatus.INSTANCE.Read(stream),
            Detail: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the encoded size of each field, so it has to equal the number of bytes Write produces
    /// for the same value. A field added to Write must be added here too.
    /// </summary>
    public override int AllocationSize(CheckRow value)
    {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterTypeCheckStatus.INSTANCE.AllocationSize(value.Status) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Detail);
    }

    /// <summary>
    /// Writes in the same order Read consumes. Swapping two of these lines would make Read assign
    /// bytes to the wrong fields.
    /// </summary>
    public override void Write(CheckRow value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterTypeCheckStatus.INSTANCE.Write(value.Status, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Detail, stream);
    }
}





/// <summary>
/// Suggestions is a non-nullable array, while the other reference-typed members are nullable and go
/// through optional converters.
/// </summary>
record Composer(
    string Placeholder,
    Quote? ReplyTo,
    string? Editing,
    string? EditText,
    bool CanSend,
    string? ReadOnly,
    string? ModeLabel,
    Draft? Draft,
    MentionSuggestion[] Suggestions,
    SendOn? SendOn,
    LocationSheet? Location
    );

class FfiConverterTypeComposer: FfiConverterRustBuffer<Composer>
{
    public static FfiConverterTypeComposer INSTANCE = new FfiConverterTypeComposer();

    public override Composer Read(BigEndianStream stream)
    {
        // Reads eleven fields in declaration order. Nested Quote, Draft, SendOn and LocationSheet
        // values come from their own optional converters, and Suggestions comes from a sequence
        // converter over MentionSuggestion.
        return new Composer(
            Placeholder: FfiConverterString.INSTANCE.Read(stream),
            ReplyTo: FfiConverterOptionalTypeQuote.INSTANCE.Read(stream),
            Editing: FfiConverterOptionalString.INSTANCE.Read(stream),
            EditText: FfiConverterOptionalString.INSTANCE.Read(stream),
            CanSend: FfiConverterBoolean.INSTANCE.Read(stream),
            ReadOnly: FfiConverterOptionalString.INSTANCE.Read(stream),
            ModeLabel: FfiConverterOptionalString.INSTANCE.Read(stream),
            Draft: FfiConverterOptionalTypeDraft.INSTANCE.Read(stream),
            Suggestions: FfiConverterSequenceTypeMentionSuggestion.INSTANCE.Read(stream),
            SendOn: FfiConverterOptionalTypeSendOn.INSTANCE.Read(stream),
            Location: FfiConverterOptionalTypeLocationSheet.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Composer value)
    {
        // Every field adds a term. For example, a Composer with a null Draft still adds whatever
        // size the optional Draft converter reports for null.
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Placeholder) +
            FfiConverterOptionalTypeQuote.INSTANCE.AllocationSize(value.ReplyTo) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Editing) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.EditText) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanSend) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ReadOnly) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ModeLabel) +
            FfiConverterOptionalTypeDraft.INSTANCE.AllocationSize(value.Draft) +
            FfiConverterSequenceTypeMentionSuggestion.INSTANCE.AllocationSize(value.Suggestions) +
            FfiConverterOptionalTypeSendOn.INSTANCE.AllocationSize(value.SendOn) +
            FfiConverterOptionalTypeLocationSheet.INSTANCE.AllocationSize(value.Location);
    }

    public override void Write(Composer value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Placeholder, stream);
        FfiConverterOptionalTypeQuote.INSTANCE.Write(value.ReplyTo, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Editing, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.EditText, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanSend, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ReadOnly, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ModeLabel, stream);
        FfiConverterOptionalTypeDraft.INSTANCE.Write(value.Draft, stream);
        // On the wire, Suggestions sits between Draft and SendOn, and this position must match
        // both Read and AllocationSize.
        FfiConverterSequenceTypeMentionSuggestion.INSTANCE.Write(value.Suggestions, stream);
        FfiConverterOptionalTypeSendOn.INSTANCE.Write(value.SendOn, stream);
        FfiConverterOptionalTypeLocationSheet.INSTANCE.Write(value.Location, stream);
    }
}





/**
 * One prompt inside a connection flow.
 */
record ConnectField(
    string Id,
    string Label,
    string? Hint,
    ConnectFieldKind Kind,
    string? Value,
    ConnectOption[] Options
    );

class FfiConverterTypeConnectField: FfiConverterRustBuffer<ConnectField>
{
    public static FfiConverterTypeConnectField INSTANCE = new FfiConverterTypeConnectField();

    public override ConnectField Read(BigEndianStream stream)
    {
        // Options comes last and is decoded by the sequence converter for ConnectOption, so a
        // field's option set travels inside the field's own bytes.
        return new ConnectField(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Hint: FfiConverterString.INSTANCE.Read(stream),
            Kind: FfiConverterTypeConnectFieldKind.INSTANCE.Read(stream),
            Value: FfiConverterString.INSTANCE.Read(stream),
            Options: FfiConverterSequenceTypeConnectOption.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Six terms, one per field, in the same order as Read and Write.
    /// </summary>
    public override int AllocationSize(ConnectField value)
    {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Hint) +
            FfiConverterTypeConnectFieldKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.Value) +
            FfiConverterSequenceTypeConnectOption.INSTANCE.AllocationSize(value.Options);
    }

    public override void Write(ConnectField value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterString.INSTANCE.Write(value.Hint, stream);
        FfiConverterTypeConnectFieldKind.INSTANCE.Write(value.Kind, stream);
        FfiConverterString.INSTANCE.Write(value.Value, stream);
        FfiConverterSequenceTypeConnectOption.INSTANCE.Write(value.Options, stream);
    }
}





/**
 * One connection flow: a human label and the id passed to `connect_start`.
 */
record ConnectFlow(
    string Id,
    string Label
    );

/// <summary>
/// Carries a flow's Id and Label as two strings back to back, with Id first.
/// </summary>
class FfiConverterTypeConnectFlow: FfiConverterRustBuffer<ConnectFlow>
{
    public static FfiConverterTypeConnectFlow INSTANCE = new FfiConverterTypeConnectFlow();

    public override ConnectFlow Read(BigEndianStream stream)
    {
        return new ConnectFlow(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ConnectFlow value)
    {
        // The size is the two string sizes added together, and neither field goes through an
        // optional converter.
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label);
    }

    public override void Write(ConnectFlow value, BigEndianStream stream)
    {
        // Id is written before Label, the same order Read expects.
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
    }
}





/**
 * One entry of a [`ConnectField`] option set.
 */
record ConnectOption(
    string Id,
    string Label
    );
