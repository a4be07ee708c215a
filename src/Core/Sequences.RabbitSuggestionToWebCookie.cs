/*
 * Converts arrays of each element type to and from a length-prefixed binary layout on a
 * BigEndianStream. Every element is handed to that type's own FfiConverterType converter through
 * its shared INSTANCE. Each class follows the same pattern: Read decodes a 4-byte count and then
 * that many elements, AllocationSize predicts how many bytes Write will emit, and Write emits the
 * count followed by the elements. The layout has no null marker, so a null array is written as a
 * count of zero and reads back as an empty array.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
/// <summary>
/// Sequence converter for RabbitSuggestion arrays. The byte layout is a count from WriteInt
/// followed by each element in FfiConverterTypeRabbitSuggestion's encoding, with nothing between
/// elements.
/// </summary>
internal class FfiConverterSequenceTypeRabbitSuggestion: FfiConverterRustBuffer<RabbitSuggestion[]> {
    /// <summary>
    /// Single shared converter. The class declares no instance fields, so every caller can use this
    /// one object.
    /// </summary>
    public new static FfiConverterSequenceTypeRabbitSuggestion INSTANCE = new FfiConverterSequenceTypeRabbitSuggestion();

    /// <summary>
    /// Elements are read in stream order into indexes 0 through len - 1, so the stream must be
    /// positioned at the count that Write emitted.
    /// </summary>
    public override RabbitSuggestion[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // An empty sequence returns the shared Array.Empty instance instead of allocating. A null
        // that was written also lands here, because Write stored it as a count of 0.
        if (len == 0) {
            return Array.Empty<RabbitSuggestion>();
        }
        // A negative count read from the stream makes this array creation throw OverflowException
        // before any element is read.
        var result = new RabbitSuggestion[len];
        // The element reader is bound to a delegate once per call, not once per element.
        var reader = FfiConverterTypeRabbitSuggestion.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    /// <summary>
    /// Returns 4 bytes for the count plus the sum of each element's own size. For example, three
    /// elements sized 10, 12 and 8 give 4 + 30 = 34.
    /// </summary>
    public override int AllocationSize(RabbitSuggestion[] value) {
        var sizeForLength = 4;

        // Null costs only the count, which matches Write, since it emits just a zero count for
        // null.
        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeRabbitSuggestion.INSTANCE.AllocationSize;
        // Enumerable.Sum over int values throws OverflowException if the element sizes add up past
        // int.MaxValue.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    /// <summary>
    /// The count goes out before any element, so Read knows how many elements to decode.
    /// </summary>
    public override void Write(RabbitSuggestion[] value, BigEndianStream stream) {
        // Null is stored exactly like an empty array, and Read cannot tell the two apart.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeRabbitSuggestion.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Same layout for RabbitTool arrays: a 4-byte count, then each RabbitTool in
/// FfiConverterTypeRabbitTool's encoding.
/// </summary>
internal class FfiConverterSequenceTypeRabbitTool: FfiConverterRustBuffer<RabbitTool[]> {
    public new static FfiConverterSequenceTypeRabbitTool INSTANCE = new FfiConverterSequenceTypeRabbitTool();

    public override RabbitTool[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // A zero count consumes only the 4 count bytes and leaves the stream at whatever follows
        // the sequence.
        if (len == 0) {
            return Array.Empty<RabbitTool>();
        }
        var result = new RabbitTool[len];
        var reader = FfiConverterTypeRabbitTool.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(RabbitTool[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeRabbitTool.INSTANCE.AllocationSize;
        // An empty but non-null array sums to 0, so its size is 4, the same as for null.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(RabbitTool[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // value.Length becomes the count, so an array of 2 tools yields the count 2 followed by
        // both tool encodings.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeRabbitTool.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for RabbitToolParameter arrays, using FfiConverterTypeRabbitToolParameter for
/// each element.
/// </summary>
internal class FfiConverterSequenceTypeRabbitToolParameter: FfiConverterRustBuffer<RabbitToolParameter[]> {
    public new static FfiConverterSequenceTypeRabbitToolParameter INSTANCE = new FfiConverterSequenceTypeRabbitToolParameter();

    public override RabbitToolParameter[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<RabbitToolParameter>();
        }
        var result = new RabbitToolParameter[len];
        var reader = FfiConverterTypeRabbitToolParameter.INSTANCE.Read;
        // The loop relies on each reader call leaving the stream just past the element it
        // consumed, so the next iteration starts at the next element.
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(RabbitToolParameter[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeRabbitToolParameter.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // The length prefix is counted even with no elements, so the smallest possible result is
        // 4.
        return sizeForLength + sizeForItems;
    }

    public override void Write(RabbitToolParameter[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count must agree with the number of elements written after it, or Read would consume
        // too few or too many elements.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeRabbitToolParameter.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for ReactionChip arrays, delegating each element to
/// FfiConverterTypeReactionChip.
/// </summary>
internal class FfiConverterSequenceTypeReactionChip: FfiConverterRustBuffer<ReactionChip[]> {
    public new static FfiConverterSequenceTypeReactionChip INSTANCE = new FfiConverterSequenceTypeReactionChip();

    public override ReactionChip[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<ReactionChip>();
        }
        // The array size comes straight from the stream: a count of 3 allocates three slots, which
        // three reader calls then fill.
        var result = new ReactionChip[len];
        var reader = FfiConverterTypeReactionChip.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(ReactionChip[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeReactionChip.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // For example, one chip whose element size is 6 gives 4 + 6 = 10 bytes.
        return sizeForLength + sizeForItems;
    }

    public override void Write(ReactionChip[] value, BigEndianStream stream) {
        if (value == null) {
            // Writing 0 here means a null ReactionChip array reads back as an empty array, not as
            // null.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeReactionChip.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for SasEmoji arrays, with each element encoded by FfiConverterTypeSasEmoji.
/// </summary>
internal class FfiConverterSequenceTypeSasEmoji: FfiConverterRustBuffer<SasEmoji[]> {
    public new static FfiConverterSequenceTypeSasEmoji INSTANCE = new FfiConverterSequenceTypeSasEmoji();

    public override SasEmoji[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // No element bytes follow a zero count, so returning here keeps the stream aligned with
        // what Write produced.
        if (len == 0) {
            return Array.Empty<SasEmoji>();
        }
        var result = new SasEmoji[len];
        var reader = FfiConverterTypeSasEmoji.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(SasEmoji[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeSasEmoji.INSTANCE.AllocationSize;
        // Each element's size comes from the element converter, so elements of different encoded
        // sizes are each counted at their own size.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(SasEmoji[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The 4-byte count is written first, matching the 4 bytes AllocationSize reserves for it.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeSasEmoji.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for SearchResult arrays, using FfiConverterTypeSearchResult for each element.
/// </summary>
internal class FfiConverterSequenceTypeSearchResult: FfiConverterRustBuffer<SearchResult[]> {
    public new static FfiConverterSequenceTypeSearchResult INSTANCE = new FfiConverterSequenceTypeSearchResult();

    public override SearchResult[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<SearchResult>();
        }
        var result = new SearchResult[len];
        // Binding Read once keeps the loop to plain delegate calls on the same converter instance.
        var reader = FfiConverterTypeSearchResult.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(SearchResult[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeSearchResult.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // With two results sized 20 and 25, the total is 4 + 45 = 49.
        return sizeForLength + sizeForItems;
    }

    public override void Write(SearchResult[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // After this count, the elements follow with no separators, so the reader finds each
        // element boundary only through the element converter.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeSearchResult.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for SendOption arrays, delegating to FfiConverterTypeSendOption.
/// </summary>
internal class FfiConverterSequenceTypeSendOption: FfiConverterRustBuffer<SendOption[]> {
    public new static FfiConverterSequenceTypeSendOption INSTANCE = new FfiConverterSequenceTypeSendOption();

    public override SendOption[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<SendOption>();
        }
        // Slots are filled by index in the loop below, so the returned array holds elements in the
        // order they appear in the stream.
        var result = new SendOption[len];
        var reader = FfiConverterTypeSendOption.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(SendOption[] value) {
        var sizeForLength = 4;

        if (value == null) {
            // Returning 4 for null keeps this size equal to what Write emits for null, which is a
            // single zero count.
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeSendOption.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(SendOption[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // A three-element array is written as the count 3, then three SendOption encodings back to
        // back.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeSendOption.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for SendPlace arrays, delegating to FfiConverterTypeSendPlace.
/// </summary>
internal class FfiConverterSequenceTypeSendPlace: FfiConverterRustBuffer<SendPlace[]> {
    public new static FfiConverterSequenceTypeSendPlace INSTANCE = new FfiConverterSequenceTypeSendPlace();

    public override SendPlace[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // The empty-array result is shared, so callers receive the same instance for every empty
        // read of this type.
        if (len == 0) {
            return Array.Empty<SendPlace>();
        }
        var result = new SendPlace[len];
        var reader = FfiConverterTypeSendPlace.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(SendPlace[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeSendPlace.INSTANCE.AllocationSize;
        // The per-element sizes are added in a checked LINQ sum, so a huge total throws rather
        // than wrapping.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(SendPlace[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // Read expects this count immediately before the elements, so nothing may be written
        // between them.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeSendPlace.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for StorePrice arrays, delegating to FfiConverterTypeStorePrice.
/// </summary>
internal class FfiConverterSequenceTypeStorePrice: FfiConverterRustBuffer<StorePrice[]> {
    public new static FfiConverterSequenceTypeStorePrice INSTANCE = new FfiConverterSequenceTypeStorePrice();

    public override StorePrice[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<StorePrice>();
        }
        var result = new StorePrice[len];
        var reader = FfiConverterTypeStorePrice.INSTANCE.Read;
        // The count of 2 reads two consecutive StorePrice encodings and stops, leaving any later
        // bytes for the caller.
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(StorePrice[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeStorePrice.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // The prefix of 4 is added once, not per element. For example, four prices of 5 bytes each
        // give 4 + 20 = 24.
        return sizeForLength + sizeForItems;
    }

    public override void Write(StorePrice[] value, BigEndianStream stream) {
        if (value == null) {
            // A null StorePrice array is encoded as four bytes holding zero.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeStorePrice.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for TextBlock arrays, delegating to FfiConverterTypeTextBlock.
/// </summary>
internal class FfiConverterSequenceTypeTextBlock: FfiConverterRustBuffer<TextBlock[]> {
    public new static FfiConverterSequenceTypeTextBlock INSTANCE = new FfiConverterSequenceTypeTextBlock();

    public override TextBlock[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // Returning here also skips fetching the element reader, since no element needs decoding.
        if (len == 0) {
            return Array.Empty<TextBlock>();
        }
        var result = new TextBlock[len];
        var reader = FfiConverterTypeTextBlock.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(TextBlock[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeTextBlock.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // The result counts the count prefix plus the element payloads and nothing more, because
        // the layout has no per-element headers.
        return sizeForLength + sizeForItems;
    }

    public override void Write(TextBlock[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The stored count is value.Length, which includes any null entries in the array, since
        // each slot is handed to the element writer.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTextBlock.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for TextSpan arrays, delegating to FfiConverterTypeTextSpan.
/// </summary>
internal class FfiConverterSequenceTypeTextSpan: FfiConverterRustBuffer<TextSpan[]> {
    public new static FfiConverterSequenceTypeTextSpan INSTANCE = new FfiConverterSequenceTypeTextSpan();

    public override TextSpan[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<TextSpan>();
        }
        // The result array is sized once from the count and never resized.
        var result = new TextSpan[len];
        var reader = FfiConverterTypeTextSpan.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(TextSpan[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeTextSpan.INSTANCE.AllocationSize;
        // A single span of size 9 gives 4 + 9 = 13 bytes.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(TextSpan[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // Write does not check the array against any size limit; the only cap is int range for the
        // count.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTextSpan.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for WatchLinkMessage arrays, delegating to FfiConverterTypeWatchLinkMessage.
/// </summary>
internal class FfiConverterSequenceTypeWatchLinkMessage: FfiConverterRustBuffer<WatchLinkMessage[]> {
    public new static FfiConverterSequenceTypeWatchLinkMessage INSTANCE = new FfiConverterSequenceTypeWatchLinkMessage();

    public override WatchLinkMessage[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<WatchLinkMessage>();
        }
        var result = new WatchLinkMessage[len];
        var reader = FfiConverterTypeWatchLinkMessage.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            // Each decoded message goes into its slot at the index matching its stream position.
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(WatchLinkMessage[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeWatchLinkMessage.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // Empty and null arrays both come to 4 here, just as both write a zero count.
        return sizeForLength + sizeForItems;
    }

    public override void Write(WatchLinkMessage[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The message count is written in the stream's int encoding, the same one Read decodes
        // with ReadInt.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeWatchLinkMessage.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for WebCookie arrays, delegating to FfiConverterTypeWebCookie.
/// </summary>
internal class FfiConverterSequenceTypeWebCookie: FfiConverterRustBuffer<WebCookie[]> {
    public new static FfiConverterSequenceTypeWebCookie INSTANCE = new FfiConverterSequenceTypeWebCookie();

    public override WebCookie[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            // A stored count of zero yields an empty, non-null array, so callers do not need a
            // null check after reading.
            return Array.Empty<WebCookie>();
        }
        var result = new WebCookie[len];
        var reader = FfiConverterTypeWebCookie.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(WebCookie[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeWebCookie.INSTANCE.AllocationSize;
        // For example, cookies sized 30 and 40 give 4 + 70 = 74.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(WebCookie[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count precedes the cookies so that Read allocates the exact array size before
        // decoding any cookie.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeWebCookie.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for BridgeNetwork arrays, delegating to FfiConverterTypeBridgeNetwork.
/// </summary>
internal class FfiConverterSequenceTypeBridgeNetwork: FfiConverterRustBuffer<BridgeNetwork[]> {
    public new static FfiConverterSequenceTypeBridgeNetwork INSTANCE = new FfiConverterSequenceTypeBridgeNetwork();

    public override BridgeNetwork[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<BridgeNetwork>();
        }
        var result = new BridgeNetwork[len];
        var reader = FfiConverterTypeBridgeNetwork.INSTANCE.Read;
        // The loop runs exactly len times and consumes exactly len element encodings, no more.
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(BridgeNetwork[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // The sum adds the 4-byte prefix to the element total, so a single network sized 12 gives
        // 16.
        return sizeForLength + sizeForItems;
    }

    public override void Write(BridgeNetwork[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // Written count and element writes come from the same array, so they agree as long as the
        // array is not changed during Write.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeBridgeNetwork.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for GalleryItem arrays, delegating to FfiConverterTypeGalleryItem.
/// </summary>
internal class FfiConverterSequenceTypeGalleryItem: FfiConverterRustBuffer<GalleryItem[]> {
    public new static FfiConverterSequenceTypeGalleryItem INSTANCE = new FfiConverterSequenceTypeGalleryItem();

    public override GalleryItem[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        if (len == 0) {
            return Array.Empty<GalleryItem>();
        }
        // A count of 5 allocates five slots, each filled by one element read.
        var result = new GalleryItem[len];
        var reader = FfiConverterTypeGalleryItem.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(GalleryItem[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeGalleryItem.INSTANCE.AllocationSize;
        // Each item's size is asked of the element converter individually, so items may differ in
        // size.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(GalleryItem[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The item count goes first, then every item in FfiConverterTypeGalleryItem's encoding.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeGalleryItem.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}

/// <summary>
/// Sequence converter for ThreadItem arrays, delegating to FfiConverterTypeThreadItem.
/// </summary>
internal class FfiConverterSequenceTypeThreadItem: FfiConverterRustBuffer<ThreadItem[]> {
    public new static FfiConverterSequenceTypeThreadItem INSTANCE = new FfiConverterSequenceTypeThreadItem();

    public override ThreadItem[] Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        // Zero means either an empty or a null array was written, and both come back as an empty
        // array here.
        if (len == 0) {
            return Array.Empty<ThreadItem>();
        }
        var result = new ThreadItem[len];
        var reader = FfiConverterTypeThreadItem.INSTANCE.Read;
        for (int i = 0; i < len; i++) {
            result[i] = reader(stream);
        }
        return result;
    }

    public override int AllocationSize(ThreadItem[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeThreadItem.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // For example, thread items sized 7, 7 and 16 give 4 + 30 = 34.
        return sizeForLength + sizeForItems;
    }

    public override void Write(ThreadItem[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count written here is the value Read later passes to its loop, so it must equal the
        // number of items that follow.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeThreadItem.INSTANCE.Write;

        value.ForEach(item => {
            writerFn(item, stream);
        });
    }
}
}
