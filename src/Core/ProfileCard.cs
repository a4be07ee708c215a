/*
 * Holds a profile card as a plain record and converts it to and from a byte buffer passed across
 * the foreign-function boundary. Read rebuilds the record by reading the ten fields in declaration
 * order. AllocationSize adds up the encoded size of each field. Write emits the fields in that
 * same order. The three methods must stay aligned field by field, because the stream carries no
 * field names.
 */
namespace FenteLix.Core;


/// <summary>
/// Name and Photo are the only nullable members, and each goes through an optional converter; every
/// other string uses the plain string converter.
/// </summary>
internal record ProfileCard(
    PostNetwork Network,
    string NetworkName,
    string? Name,
    string Handle,
    Media? Photo,
    bool CanMessage,
    string MessageLabel,
    string Url,
    string OpenLabel,
    string OpenA11y
);

internal class FfiConverterTypeProfileCard : FfiConverterRustBuffer<ProfileCard> {
    public override ProfileCard Read(BigEndianStream stream) {
        // C# evaluates constructor arguments left to right, so each Read call takes the next field
        // from the stream; reordering these calls would shift every later field.
        return new ProfileCard(
            FfiConverterTypePostNetwork.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMedia.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }
    /// <summary>
    /// Sizes the buffer before Write fills it; each term must match what the corresponding Write
    /// call emits, or the buffer size would not fit the bytes written.
    /// </summary>
    public override int AllocationSize(ProfileCard value) {
        return (
            FfiConverterTypePostNetwork.INSTANCE.AllocationSize(value.Network) +
            FfiConverterString.INSTANCE.AllocationSize(value.NetworkName) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Handle) +
            FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Photo) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanMessage) +
            FfiConverterString.INSTANCE.AllocationSize(value.MessageLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenA11y)
        );
    }
    /// <summary>
    /// Uses the same field order as Read; a new record member has to be added at the same position
    /// in all three methods.
    /// </summary>
    public override void Write(ProfileCard value, BigEndianStream stream) {
        FfiConverterTypePostNetwork.INSTANCE.Write(value.Network, stream);
        FfiConverterString.INSTANCE.Write(value.NetworkName, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Name, stream);
        FfiConverterString.INSTANCE.Write(value.Handle, stream);
        FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Photo, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanMessage, stream);
        FfiConverterString.INSTANCE.Write(value.MessageLabel, stream);
        FfiConverterString.INSTANCE.Write(value.Url, stream);
        FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
        FfiConverterString.INSTANCE.Write(value.OpenA11y, stream);
    }

    /// <summary>
    /// Single shared instance; the converter keeps no per-call state, so one object can serve every
    /// read and write.
    /// </summary>
    public static FfiConverterTypeProfileCard INSTANCE = new FfiConverterTypeProfileCard();
}
