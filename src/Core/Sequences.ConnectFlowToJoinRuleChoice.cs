/*
 * Converts arrays of sixteen element types to and from a BigEndianStream. Each array is encoded as
 * a 4-byte element count followed by each element's own encoding, in array order. Every sequence
 * converter hands per-element work to the matching FfiConverterType…INSTANCE, so the bytes for
 * each element follow whatever that converter reads and writes. AllocationSize mirrors Write, so a
 * caller can size a buffer before writing into it. A null array is written as count zero and read
 * back as an empty array, never as null.
 */
using System.Runtime.CompilerServices;
using System.Linq;
using System.Buffers.Binary;
using System.Net.Http;



#pragma warning disable 105
using System.Linq;
using System.Runtime.CompilerServices;

using System.Web;
using System.IO.Compression;
#pragma warning restore 105


namespace FenteLix.Core;


/// <summary>
/// Sequence converter for ConnectFlow arrays; every class below uses this same layout, and only the
/// element converter differs.
/// </summary>
internal class FfiConverterSequenceTypeConnectFlow: FfiConverterRustBuffer<ConnectFlow[]>
{
    /// <summary>
    /// Reads the count, then exactly that many ConnectFlow values in order, leaving the stream just
    /// past the last element so an enclosing decoder can continue from there.
    /// </summary>
    public override ConnectFlow[] Read(BigEndianStream stream)
    {
        // The count has to come first because nothing else in the encoding marks where the
        // sequence ends.
        var length = stream.ReadInt();
        // A zero count returns without touching the element converter, so an empty sequence
        // consumes only the 4 prefix bytes.
        if (length == 0) {
            return [];
        }
        // A negative count, as from corrupt input, makes this array allocation throw before any
        // element is read.
        var array = new ConnectFlow[length];
        // The method group becomes a delegate once here, outside the loop, rather than once per
        // element.
        var readerFn = FfiConverterTypeConnectFlow.INSTANCE.Read;
        // Elements are read in the order Write emitted them, since each read starts where the
        // previous one stopped.
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    /// <summary>
    /// Returns the prefix plus the sum of element sizes; for example, elements of 10, 12 and 8
    /// bytes give 4 + 30 = 34.
    /// </summary>
    public override int AllocationSize(ConnectFlow[] value)
    {
        // Null still costs the 4-byte prefix, matching Write, which emits a zero count for null.
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeConnectFlow.INSTANCE.AllocationSize;
        // Enumerable.Sum over int is checked, so a total beyond int range throws OverflowException
        // instead of wrapping.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    /// <summary>
    /// Writes the count, then each element; Read reverses this, so order and length survive a round
    /// trip, except that null comes back as an empty array.
    /// </summary>
    public override void Write(ConnectFlow[] value, BigEndianStream stream)
    {
        // Encoding null as zero elements means Read cannot tell null apart from an empty array.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The prefix is the array's Length, which must equal the number of element writes that
        // follow for Read to stay aligned.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeConnectFlow.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    /// <summary>
    /// Shared instance reached by callers; this class declares no instance fields, so one object
    /// can serve every call.
    /// </summary>
    public static FfiConverterSequenceTypeConnectFlow INSTANCE = new FfiConverterSequenceTypeConnectFlow();
}


/// <summary>
/// Same count-then-elements layout as the ConnectFlow converter, applied to ConnectOption through
/// FfiConverterTypeConnectOption.
/// </summary>
internal class FfiConverterSequenceTypeConnectOption: FfiConverterRustBuffer<ConnectOption[]>
{
    /// <summary>
    /// With a count of 2, this makes two element-reader calls and returns a two-element array,
    /// leaving the stream just after the second option.
    /// </summary>
    public override ConnectOption[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new ConnectOption[length];
        var readerFn = FfiConverterTypeConnectOption.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(ConnectOption[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeConnectOption.INSTANCE.AllocationSize;
        // A non-null empty array also sizes to 4, the same as null, because the sum over no items
        // is zero.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(ConnectOption[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeConnectOption.INSTANCE.Write;
        // Each option goes through the element converter in index order, after the count.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeConnectOption INSTANCE = new FfiConverterSequenceTypeConnectOption();
}


/// <summary>
/// Converts ConnectServer arrays; each element's bytes come entirely from
/// FfiConverterTypeConnectServer.
/// </summary>
internal class FfiConverterSequenceTypeConnectServer: FfiConverterRustBuffer<ConnectServer[]>
{
    public override ConnectServer[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        // Zero elements skip both the array allocation and the element reader lookup.
        if (length == 0) {
            return [];
        }
        var array = new ConnectServer[length];
        var readerFn = FfiConverterTypeConnectServer.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(ConnectServer[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeConnectServer.INSTANCE.AllocationSize;
        // One server whose encoding takes 20 bytes gives 4 + 20 = 24.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(ConnectServer[] value, BigEndianStream stream)
    {
        // A null array writes only the 4-byte zero count and no element bytes.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeConnectServer.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeConnectServer INSTANCE = new FfiConverterSequenceTypeConnectServer();
}


/// <summary>
/// ConnectValue arrays use the same prefix-plus-elements encoding, with element work done by
/// FfiConverterTypeConnectValue.
/// </summary>
internal class FfiConverterSequenceTypeConnectValue: FfiConverterRustBuffer<ConnectValue[]>
{
    public override ConnectValue[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new ConnectValue[length];
        var readerFn = FfiConverterTypeConnectValue.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each call advances the stream by the size of that element, so slot i is only correct
            // if every earlier read succeeded.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(ConnectValue[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeConnectValue.INSTANCE.AllocationSize;
        // This delegates to the element converter's AllocationSize, so a change to the element
        // encoding there changes this total with it.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(ConnectValue[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count goes out before any element so Read can allocate the whole array up front.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeConnectValue.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeConnectValue INSTANCE = new FfiConverterSequenceTypeConnectValue();
}


/// <summary>
/// DemoScreen arrays, encoded as a 4-byte count followed by each DemoScreen as
/// FfiConverterTypeDemoScreen writes it.
/// </summary>
internal class FfiConverterSequenceTypeDemoScreen: FfiConverterRustBuffer<DemoScreen[]>
{
    public override DemoScreen[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            // An empty sequence decodes to a zero-length array, so callers never receive null from
            // Read.
            return [];
        }
        var array = new DemoScreen[length];
        var readerFn = FfiConverterTypeDemoScreen.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(DemoScreen[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeDemoScreen.INSTANCE.AllocationSize;
        // For four screens of 6 bytes each this yields 4 + 24 = 28.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(DemoScreen[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeDemoScreen.INSTANCE.Write;
        // Screens are written in array order, which Read preserves when it fills index 0 upward.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeDemoScreen INSTANCE = new FfiConverterSequenceTypeDemoScreen();
}


/// <summary>
/// Device arrays, following the shared count-then-elements layout through FfiConverterTypeDevice.
/// </summary>
internal class FfiConverterSequenceTypeDevice: FfiConverterRustBuffer<Device[]>
{
    public override Device[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // The array is sized from the prefix alone, so a wrong count misaligns every read that
        // follows.
        var array = new Device[length];
        var readerFn = FfiConverterTypeDevice.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(Device[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeDevice.INSTANCE.AllocationSize;
        // The total counts the prefix once, not per element.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(Device[] value, BigEndianStream stream)
    {
        if (value == null) {
            // Zero count for null keeps the byte total equal to the 4 that AllocationSize
            // reported.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeDevice.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeDevice INSTANCE = new FfiConverterSequenceTypeDevice();
}


/// <summary>
/// DirectoryRoom arrays, read and written element by element through FfiConverterTypeDirectoryRoom.
/// </summary>
internal class FfiConverterSequenceTypeDirectoryRoom: FfiConverterRustBuffer<DirectoryRoom[]>
{
    public override DirectoryRoom[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new DirectoryRoom[length];
        // Reading relies on the element converter consuming exactly the bytes its Write produced.
        var readerFn = FfiConverterTypeDirectoryRoom.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(DirectoryRoom[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeDirectoryRoom.INSTANCE.AllocationSize;
        // Two rooms of 15 and 25 bytes give 4 + 40 = 44.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(DirectoryRoom[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeDirectoryRoom.INSTANCE.Write;
        // If an element write throws partway through, the count already written no longer matches
        // the bytes that follow.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeDirectoryRoom INSTANCE = new FfiConverterSequenceTypeDirectoryRoom();
}


/// <summary>
/// EmojiGroup arrays, using FfiConverterTypeEmojiGroup for each group.
/// </summary>
internal class FfiConverterSequenceTypeEmojiGroup: FfiConverterRustBuffer<EmojiGroup[]>
{
    public override EmojiGroup[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new EmojiGroup[length];
        var readerFn = FfiConverterTypeEmojiGroup.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Any exception from the element reader propagates, and the partly filled array is
            // discarded.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(EmojiGroup[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeEmojiGroup.INSTANCE.AllocationSize;
        // The result matches what Write will emit for the same array, element by element.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(EmojiGroup[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count written here is what Read uses as its loop bound.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeEmojiGroup.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeEmojiGroup INSTANCE = new FfiConverterSequenceTypeEmojiGroup();
}


/// <summary>
/// FaceOption arrays, encoded as count then each option via FfiConverterTypeFaceOption.
/// </summary>
internal class FfiConverterSequenceTypeFaceOption: FfiConverterRustBuffer<FaceOption[]>
{
    public override FaceOption[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        // A zero count yields an empty array after reading just the prefix.
        if (length == 0) {
            return [];
        }
        var array = new FaceOption[length];
        var readerFn = FfiConverterTypeFaceOption.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(FaceOption[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeFaceOption.INSTANCE.AllocationSize;
        // With no options the lambda never runs and the result is exactly 4.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(FaceOption[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeFaceOption.INSTANCE.Write;
        // Options are appended to the stream one after another with no separators, in array order.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeFaceOption INSTANCE = new FfiConverterSequenceTypeFaceOption();
}


/// <summary>
/// FilterChat arrays; the sequence layout matches every other converter here.
/// </summary>
internal class FfiConverterSequenceTypeFilterChat: FfiConverterRustBuffer<FilterChat[]>
{
    public override FilterChat[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new FilterChat[length];
        var readerFn = FfiConverterTypeFilterChat.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Slots are filled strictly from index 0 to length - 1.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(FilterChat[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeFilterChat.INSTANCE.AllocationSize;
        // Three chats of 9 bytes each give 4 + 27 = 31.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(FilterChat[] value, BigEndianStream stream)
    {
        // Null and empty produce identical bytes: a single zero count.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeFilterChat.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeFilterChat INSTANCE = new FfiConverterSequenceTypeFilterChat();
}


/// <summary>
/// FilterPill arrays, with per-pill encoding delegated to FfiConverterTypeFilterPill.
/// </summary>
internal class FfiConverterSequenceTypeFilterPill: FfiConverterRustBuffer<FilterPill[]>
{
    public override FilterPill[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new FilterPill[length];
        // The reader delegate is captured once and reused for every pill.
        var readerFn = FfiConverterTypeFilterPill.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(FilterPill[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeFilterPill.INSTANCE.AllocationSize;
        // Each pill is sized by its own converter, so pills of different sizes are summed
        // correctly.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(FilterPill[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeFilterPill.INSTANCE.Write;
        // Each pill is written right after the previous one, which is the order Read expects.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeFilterPill INSTANCE = new FfiConverterSequenceTypeFilterPill();
}


/// <summary>
/// FoundPlace arrays, converted through FfiConverterTypeFoundPlace for each place.
/// </summary>
internal class FfiConverterSequenceTypeFoundPlace: FfiConverterRustBuffer<FoundPlace[]>
{
    public override FoundPlace[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // A count of 5 allocates five slots, and the loop below fills each one.
        var array = new FoundPlace[length];
        var readerFn = FfiConverterTypeFoundPlace.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(FoundPlace[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeFoundPlace.INSTANCE.AllocationSize;
        // The sum covers every place, so one 12-byte place gives 4 + 12 = 16.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(FoundPlace[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The length prefix precedes all place bytes.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeFoundPlace.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeFoundPlace INSTANCE = new FfiConverterSequenceTypeFoundPlace();
}


/// <summary>
/// GiftLength arrays, using the same 4-byte count followed by the elements.
/// </summary>
internal class FfiConverterSequenceTypeGiftLength: FfiConverterRustBuffer<GiftLength[]>
{
    public override GiftLength[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        // Reading a zero count leaves the stream positioned directly after the prefix.
        if (length == 0) {
            return [];
        }
        var array = new GiftLength[length];
        var readerFn = FfiConverterTypeGiftLength.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(GiftLength[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeGiftLength.INSTANCE.AllocationSize;
        // The size includes the count prefix even when every element is small.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(GiftLength[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeGiftLength.INSTANCE.Write;
        // Element writes follow the count with nothing in between.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeGiftLength INSTANCE = new FfiConverterSequenceTypeGiftLength();
}


/// <summary>
/// GiftTierChoice arrays, read and written in order through FfiConverterTypeGiftTierChoice.
/// </summary>
internal class FfiConverterSequenceTypeGiftTierChoice: FfiConverterRustBuffer<GiftTierChoice[]>
{
    public override GiftTierChoice[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new GiftTierChoice[length];
        var readerFn = FfiConverterTypeGiftTierChoice.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each choice is decoded in sequence, and a failure stops the whole read.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(GiftTierChoice[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeGiftTierChoice.INSTANCE.AllocationSize;
        // Two choices of 8 bytes each give 4 + 16 = 20.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(GiftTierChoice[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // Writing Length first lets Read know in advance how many choices follow.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeGiftTierChoice.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeGiftTierChoice INSTANCE = new FfiConverterSequenceTypeGiftTierChoice();
}


/// <summary>
/// HiddenSpace arrays, with the shared layout and FfiConverterTypeHiddenSpace handling each
/// element.
/// </summary>
internal class FfiConverterSequenceTypeHiddenSpace: FfiConverterRustBuffer<HiddenSpace[]>
{
    public override HiddenSpace[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new HiddenSpace[length];
        var readerFn = FfiConverterTypeHiddenSpace.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // The loop count comes only from the prefix, never from the remaining stream size.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(HiddenSpace[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeHiddenSpace.INSTANCE.AllocationSize;
        // The result is the byte count Write will produce for this same array.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(HiddenSpace[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeHiddenSpace.INSTANCE.Write;
        // Spaces are written from index 0 upward.
        value.ForEach(item => writerFn(item, stream));
    }

    public static FfiConverterSequenceTypeHiddenSpace INSTANCE = new FfiConverterSequenceTypeHiddenSpace();
}


/// <summary>
/// JoinRuleChoice arrays, using FfiConverterTypeJoinRuleChoice for each element, in the same layout
/// as every converter above.
/// </summary>
internal class FfiConverterSequenceTypeJoinRuleChoice: FfiConverterRustBuffer<JoinRuleChoice[]>
{
    public override JoinRuleChoice[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var array = new JoinRuleChoice[length];
        var readerFn = FfiConverterTypeJoinRuleChoice.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each choice consumes its bytes before the next read begins.
            array[i] = readerFn(stream);
        }
        return array;
    }

    public override int AllocationSize(JoinRuleChoice[] value)
    {
        if (value == null) {
            return 4;
        }
        var allocationSizeFn = FfiConverterTypeJoinRuleChoice.INSTANCE.AllocationSize;
        // Three choices of 4 bytes each give 4 + 12 = 16.
        return 4 + value.Sum(item => allocationSizeFn(item));
    }

    public override void Write(JoinRuleChoice[] value, BigEndianStream stream)
    {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeJoinRuleChoice.INSTANCE.Write;
        // Choices follow the count in array order, which lets Read rebuild the same sequence.
        value.ForEach(item => writerFn(item, stream));
    }

    /// <summary>
    /// Single shared instance through which JoinRuleChoice arrays are converted.
    /// </summary>
    public static FfiConverterSequenceTypeJoinRuleChoice INSTANCE = new FfiConverterSequenceTypeJoinRuleChoice();
}
