/*
 * Moves three plain records between managed code and the other side of a foreign-function
 * interface as a big-endian byte buffer: a plan offer, a per-network overage setting and a
 * purchase confirmation. Each record has a converter whose Read, AllocationSize and Write walk its
 * fields in one fixed order. Each field is handed to the shared INSTANCE of the converter for that
 * field's type, so nested values such as PlanTier, BridgeNetwork and LinkedAccount are encoded the
 * same way. The buffer holds only that sequence of field values, so both sides must agree on field
 * order and types exactly.
 */
namespace FenteLix.Core;

/// <summary>
/// PerMonthNote, Save and TrialLine are the only nullable properties here, and they are the only
/// ones passed through the optional-string converter.
/// </summary>
internal record PlanOption(PlanTier Tier, string Title, string Body, string[] Points, bool Current, bool Buyable, string ProductId, string Price, string Period, string Caption, BridgeNetwork[] Logos, string? PerMonthNote, string? Save, string? TrialLine, string Button) {
}

/// <summary>
/// The field order shared by Read, AllocationSize and Write is the wire format. A field moved or
/// added in one method but not in the others shifts every later field, and the rest of the stream
/// is misread.
/// </summary>
class FfiConverterTypePlanOption: FfiConverterRustBuffer<PlanOption> {
    /// <summary>
    /// Named arguments pick which property gets each value, but they are still evaluated top to
    /// bottom. The stream is therefore consumed in this written order, and that order, not the
    /// names, must match Write.
    /// </summary>
    public override PlanOption Read(BigEndianStream stream) {
        return new PlanOption(
            Tier: FfiConverterTypePlanTier.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Body: FfiConverterString.INSTANCE.Read(stream),
            Points: FfiConverterSequenceString.INSTANCE.Read(stream),
            Current: FfiConverterBoolean.INSTANCE.Read(stream),
            Buyable: FfiConverterBoolean.INSTANCE.Read(stream),
            ProductId: FfiConverterString.INSTANCE.Read(stream),
            Price: FfiConverterString.INSTANCE.Read(stream),
            Period: FfiConverterString.INSTANCE.Read(stream),
            Caption: FfiConverterString.INSTANCE.Read(stream),
            Logos: FfiConverterSequenceTypeBridgeNetwork.INSTANCE.Read(stream),
            PerMonthNote: FfiConverterOptionalString.INSTANCE.Read(stream),
            Save: FfiConverterOptionalString.INSTANCE.Read(stream),
            TrialLine: FfiConverterOptionalString.INSTANCE.Read(stream),
            Button: FfiConverterString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Adds up the encoded size of every field so a buffer of the right length can be reserved
    /// before Write runs. It must count exactly what Write emits, including the sequence and
    /// optional fields whose size depends on their contents.
    /// </summary>
    public override int AllocationSize(PlanOption value) {
        return (
            FfiConverterTypePlanTier.INSTANCE.AllocationSize(value.Tier) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Points) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Current) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Buyable) +
            FfiConverterString.INSTANCE.AllocationSize(value.ProductId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Price) +
            FfiConverterString.INSTANCE.AllocationSize(value.Period) +
            FfiConverterString.INSTANCE.AllocationSize(value.Caption) +
            FfiConverterSequenceTypeBridgeNetwork.INSTANCE.AllocationSize(value.Logos) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.PerMonthNote) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Save) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.TrialLine) +
            FfiConverterString.INSTANCE.AllocationSize(value.Button));
    }

    /// <summary>
    /// The stream position advances with each call, so fields must be written in exactly the order
    /// Read consumes them, and none may be left out.
    /// </summary>
    public override void Write(PlanOption value, BigEndianStream stream) {
        FfiConverterTypePlanTier.INSTANCE.Write(value.Tier, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Points, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Current, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Buyable, stream);
        FfiConverterString.INSTANCE.Write(value.ProductId, stream);
        FfiConverterString.INSTANCE.Write(value.Price, stream);
        FfiConverterString.INSTANCE.Write(value.Period, stream);
        FfiConverterString.INSTANCE.Write(value.Caption, stream);
        FfiConverterSequenceTypeBridgeNetwork.INSTANCE.Write(value.Logos, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.PerMonthNote, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Save, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.TrialLine, stream);
        FfiConverterString.INSTANCE.Write(value.Button, stream);
    }

    /// <summary>
    /// Shared instance through which this converter is reached, in the same way the field
    /// converters above are reached through theirs.
    /// </summary>
    public static FfiConverterTypePlanOption INSTANCE = new FfiConverterTypePlanOption();
}



/// <summary>
/// Limit is an unsigned 32-bit count and cannot be negative. LogoutOn and WillPause are the only
/// nullable fields.
/// </summary>
internal record PlanOverage(BridgeNetwork Network, string Label, uint Limit, string? LogoutOn, LinkedAccount[] Accounts, string Hint, string? WillPause, string SaveButton) {
}

/// <summary>
/// Encodes PlanOverage's eight fields in declaration order. Accounts is handed whole to the
/// sequence converter for LinkedAccount.
/// </summary>
class FfiConverterTypePlanOverage: FfiConverterRustBuffer<PlanOverage> {
    public override PlanOverage Read(BigEndianStream stream) {
        return new PlanOverage(
            Network: FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Limit: FfiConverterUInt32.INSTANCE.Read(stream),
            LogoutOn: FfiConverterOptionalString.INSTANCE.Read(stream),
            Accounts: FfiConverterSequenceTypeLinkedAccount.INSTANCE.Read(stream),
            Hint: FfiConverterString.INSTANCE.Read(stream),
            WillPause: FfiConverterOptionalString.INSTANCE.Read(stream),
            SaveButton: FfiConverterString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Must agree with Write field for field, or the reserved buffer will not match the bytes
    /// written.
    /// </summary>
    public override int AllocationSize(PlanOverage value) {
        return (
            FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(value.Network) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Limit) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.LogoutOn) +
            FfiConverterSequenceTypeLinkedAccount.INSTANCE.AllocationSize(value.Accounts) +
            FfiConverterString.INSTANCE.AllocationSize(value.Hint) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.WillPause) +
            FfiConverterString.INSTANCE.AllocationSize(value.SaveButton));
    }

    public override void Write(PlanOverage value, BigEndianStream stream) {
        FfiConverterTypeBridgeNetwork.INSTANCE.Write(value.Network, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        // Goes through the UInt32 converter, matching the uint that Read takes back out for Limit.
        FfiConverterUInt32.INSTANCE.Write(value.Limit, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.LogoutOn, stream);
        FfiConverterSequenceTypeLinkedAccount.INSTANCE.Write(value.Accounts, stream);
        FfiConverterString.INSTANCE.Write(value.Hint, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.WillPause, stream);
        FfiConverterString.INSTANCE.Write(value.SaveButton, stream);
    }

    public static FfiConverterTypePlanOverage INSTANCE = new FfiConverterTypePlanOverage();
}



/// <summary>
/// Has no nullable fields, so every string is passed through the plain string converter.
/// </summary>
internal record PlanPurchased(PlanTier Tier, string Title, string Body, string Connect, string Done) {
}

/// <summary>
/// Uses the same field-ordered scheme for PlanPurchased's five fields, with the tier first.
/// </summary>
class FfiConverterTypePlanPurchased: FfiConverterRustBuffer<PlanPurchased> {
    public override PlanPurchased Read(BigEndianStream stream) {
        return new PlanPurchased(
            Tier: FfiConverterTypePlanTier.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Body: FfiConverterString.INSTANCE.Read(stream),
            Connect: FfiConverterString.INSTANCE.Read(stream),
            Done: FfiConverterString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Covers the tier and the four strings that Write emits, in the same order.
    /// </summary>
    public override int AllocationSize(PlanPurchased value) {
        return (
            FfiConverterTypePlanTier.INSTANCE.AllocationSize(value.Tier) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.Connect) +
            FfiConverterString.INSTANCE.AllocationSize(value.Done));
    }

    /// <summary>
    /// Write order is tier, Title, Body, Connect, Done, matching Read above.
    /// </summary>
    public override void Write(PlanPurchased value, BigEndianStream stream) {
        FfiConverterTypePlanTier.INSTANCE.Write(value.Tier, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterString.INSTANCE.Write(value.Connect, stream);
        FfiConverterString.INSTANCE.Write(value.Done, stream);
    }

    /// <summary>
    /// Shared instance for PlanPurchased, reached in the same way as the other converters in this
    /// file.
    /// </summary>
    public static FfiConverterTypePlanPurchased INSTANCE = new FfiConverterTypePlanPurchased();
}
