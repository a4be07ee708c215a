/*
 * Holds a quoted message's line id, sender name, text, thumbnail, video flag and optional place
 * kind, and converts it to and from a byte buffer. All three converter methods walk the six fields
 * in the same order. The thumbnail and the place kind go through optional converters.
 */
namespace FenteLix.Core;


internal record Quote(
    string LineId,
    string SenderName,
    string Text,
    Media Thumbnail,
    bool ThumbnailIsVideo,
    PlaceKind? PlaceKind
);

internal class FfiConverterTypeQuote : FfiConverterRustBuffer<Quote> {
    /// <summary>
    /// C# evaluates arguments left to right, so the stream is read in field order; ThumbnailIsVideo
    /// is read right after the thumbnail it describes.
    /// </summary>
    public override Quote Read(BigEndianStream stream) {
        return new Quote(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMedia.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypePlaceKind.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(Quote value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.LineId) +
            FfiConverterString.INSTANCE.AllocationSize(value.SenderName) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Thumbnail) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ThumbnailIsVideo) +
            FfiConverterOptionalTypePlaceKind.INSTANCE.AllocationSize(value.PlaceKind)
        );
    }
    /// <summary>
    /// Must mirror Read exactly; a new field belongs at the same position here, in Read and in
    /// AllocationSize.
    /// </summary>
    public override void Write(Quote value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.LineId, stream);
        FfiConverterString.INSTANCE.Write(value.SenderName, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
        FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Thumbnail, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ThumbnailIsVideo, stream);
        FfiConverterOptionalTypePlaceKind.INSTANCE.Write(value.PlaceKind, stream);
    }

    public static FfiConverterTypeQuote INSTANCE = new FfiConverterTypeQuote();
}
