/*
 * Holds a push check state (a title, rows, a running flag and an optional note) and moves it
 * across the foreign boundary through a byte buffer. Read, AllocationSize and Write all handle the
 * four fields in one fixed order.
 */
namespace FenteLix.Core;


internal record PushCheckState(
    string Title,
    CheckRow[] Rows,
    bool Running,
    string? Note
);

internal class FfiConverterTypePushCheckState : FfiConverterRustBuffer<PushCheckState> {
    public override PushCheckState Read(BigEndianStream stream) {
        return new PushCheckState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeCheckRow.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(PushCheckState value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterSequenceTypeCheckRow.INSTANCE.AllocationSize(value.Rows) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Running) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Note)
        );
    }
    public override void Write(PushCheckState value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        // Rows go through the sequence converter, which encodes the whole CheckRow array as one
        // field; Note uses the optional-string converter because it may be null.
        FfiConverterSequenceTypeCheckRow.INSTANCE.Write(value.Rows, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Running, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Note, stream);
    }

    public static FfiConverterTypePushCheckState INSTANCE = new FfiConverterTypePushCheckState();
}
