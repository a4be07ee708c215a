/*
 * Converts records to and from a big-endian byte stream, one field at a time, by handing each
 * field to the converter for its type. Each converter class has one shared instance and three
 * methods that must stay in step. AllocationSize adds up the size of every field so a buffer can
 * be sized before Write fills it. Write emits the fields in a fixed order, and Read rebuilds the
 * record by consuming them in that same order. The stream holds no field names, so reordering,
 * adding or dropping a field in any one method shifts every later field and corrupts the rest of
 * the decode.
 */
using System.Runtime.CompilerServices;
using System.Buffers.Binary;

namespace FenteLix.Core {
/// <summary>
/// Encodes a MergeSuggestion as four consecutive strings: OtherRoomId, Text, MergeLabel and
/// DismissLabel.
/// </summary>
internal class FfiConverterTypeMergeSuggestion: FfiConverterRustBuffer<MergeSuggestion> {
    /// <summary>
    /// The class holds no per-call state, so this one instance serves every conversion.
    /// </summary>
    public static FfiConverterTypeMergeSuggestion INSTANCE = new FfiConverterTypeMergeSuggestion();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so these reads consume the stream in
    /// Write's order. The results bind positionally, so the record's parameter order must match
    /// that sequence.
    /// </summary>
    public override MergeSuggestion Read(BigEndianStream stream) {
        return new MergeSuggestion(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The result is just the sum of the four string sizes, with no extra header, so it must agree
    /// byte for byte with what Write emits.
    /// </summary>
    public override int AllocationSize(MergeSuggestion value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.OtherRoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterString.INSTANCE.AllocationSize(value.MergeLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.DismissLabel);
    }

    /// <summary>
    /// Any change to this order needs the same change in Read and AllocationSize.
    /// </summary>
    public override void Write(MergeSuggestion value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.OtherRoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.MergeLabel, stream);
            FfiConverterString.INSTANCE.Write(value.DismissLabel, stream);
    }
}



/// <summary>
/// Cover and Artist are the only nullable members. Text is an array of blocks, and TextPlain sits
/// beside it as a separate string.
/// </summary>
internal record MusicCard(
    MusicService Service, 
    string ServiceName, 
    Media? Cover, 
    string Title, 
    string? Artist, 
    string Url, 
    TextBlock[] Text, 
    string TextPlain, 
    string OpenLabel, 
    string OpenA11y, 
    string CopyLink
) {
}

/// <summary>
/// Handles eleven fields that mix four kinds of converter: enum, string, optional and sequence.
/// </summary>
internal class FfiConverterTypeMusicCard: FfiConverterRustBuffer<MusicCard> {
    public static FfiConverterTypeMusicCard INSTANCE = new FfiConverterTypeMusicCard();

    /// <summary>
    /// Cover and Artist go through the optional converters, so a null written by Write comes back
    /// as null. Text is decoded by the sequence converter in one call.
    /// </summary>
    public override MusicCard Read(BigEndianStream stream) {
        return new MusicCard(
            FfiConverterTypeMusicService.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMedia.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeTextBlock.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Nullable fields add whatever size the optional converters report, and Text adds the size of
    /// the whole array. The total therefore changes with content, not only with shape.
    /// </summary>
    public override int AllocationSize(MusicCard value) {
        return 
            FfiConverterTypeMusicService.INSTANCE.AllocationSize(value.Service) +
            FfiConverterString.INSTANCE.AllocationSize(value.ServiceName) +
            FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Cover) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Artist) +
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterSequenceTypeTextBlock.INSTANCE.AllocationSize(value.Text) +
            FfiConverterString.INSTANCE.AllocationSize(value.TextPlain) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenA11y) +
            FfiConverterString.INSTANCE.AllocationSize(value.CopyLink);
    }

    /// <summary>
    /// Service is written first, so a decoder has to read the enum before anything else.
    /// </summary>
    public override void Write(MusicCard value, BigEndianStream stream) {
            FfiConverterTypeMusicService.INSTANCE.Write(value.Service, stream);
            FfiConverterString.INSTANCE.Write(value.ServiceName, stream);
            FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Cover, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Artist, stream);
            FfiConverterString.INSTANCE.Write(value.Url, stream);
            FfiConverterSequenceTypeTextBlock.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.TextPlain, stream);
            FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
            FfiConverterString.INSTANCE.Write(value.OpenA11y, stream);
            FfiConverterString.INSTANCE.Write(value.CopyLink, stream);
    }
}



/// <summary>
/// Value is the only nullable member. MaxLen is an unsigned 32-bit limit carried along with the
/// labels.
/// </summary>
internal record NameSetting(
    string Title, 
    string Label, 
    string? Value, 
    string Placeholder, 
    string ResetLabel, 
    bool OwnName, 
    string Note, 
    string SaveLabel, 
    uint MaxLen
) {
}

internal class FfiConverterTypeNameSetting: FfiConverterRustBuffer<NameSetting> {
    public static FfiConverterTypeNameSetting INSTANCE = new FfiConverterTypeNameSetting();

    /// <summary>
    /// The boolean sits sixth and the 32-bit integer last. A converter mix-up at either position
    /// misreads all the bytes that follow.
    /// </summary>
    public override NameSetting Read(BigEndianStream stream) {
        return new NameSetting(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums string, optional-string, boolean and uint sizes in the same order as Read.
    /// </summary>
    public override int AllocationSize(NameSetting value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Value) +
            FfiConverterString.INSTANCE.AllocationSize(value.Placeholder) +
            FfiConverterString.INSTANCE.AllocationSize(value.ResetLabel) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.OwnName) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note) +
            FfiConverterString.INSTANCE.AllocationSize(value.SaveLabel) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.MaxLen);
    }

    /// <summary>
    /// Writes the nine fields in declaration order, ending with MaxLen.
    /// </summary>
    public override void Write(NameSetting value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Value, stream);
            FfiConverterString.INSTANCE.Write(value.Placeholder, stream);
            FfiConverterString.INSTANCE.Write(value.ResetLabel, stream);
            FfiConverterBoolean.INSTANCE.Write(value.OwnName, stream);
            FfiConverterString.INSTANCE.Write(value.Note, stream);
            FfiConverterString.INSTANCE.Write(value.SaveLabel, stream);
            FfiConverterUInt32.INSTANCE.Write(value.MaxLen, stream);
    }
}



/// <summary>
/// Groups a network with its linked accounts and its labels. DisconnectConfirm is nullable, so a
/// card may carry no confirmation data.
/// </summary>
internal record NetworkCard(
    BridgeNetwork Network, 
    string Label, 
    LinkedAccount[] Accounts, 
    bool CanConnect, 
    string Button, 
    string Hint, 
    bool NeedsPlan, 
    DisconnectConfirm? DisconnectConfirm
) {
}

}
