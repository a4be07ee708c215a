/*
 * Converts arrays of sixteen element types to and from a length-prefixed byte layout on a
 * BigEndianStream. Every class follows one pattern: Write puts a 4-byte item count and then each
 * item through that element type's own converter, Read takes the count and reads that many items
 * back into indices 0 upward, and AllocationSize adds the 4 count bytes to the sum of the element
 * sizes so a buffer can be sized before writing. Each class exposes one shared INSTANCE and
 * reaches its element converter through that converter's INSTANCE, so no converter object is
 * created per call. A null array and an empty array produce the same bytes.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace FenteLix.Core;

/// <summary>
/// Layout for LanguageChoice arrays: a 4-byte count, then the items back to back with no separators
/// or per-item lengths, so the element converter alone decides where each item ends.
/// </summary>
internal class FfiConverterSequenceTypeLanguageChoice: FfiConverterRustBuffer<LanguageChoice[]> {
    /// <summary>
    /// The converter keeps no per-call state, so this single instance is reused by every caller.
    /// </summary>
    public static FfiConverterSequenceTypeLanguageChoice INSTANCE = new FfiConverterSequenceTypeLanguageChoice();

    public override LanguageChoice[] Read(BigEndianStream stream) {
        // The count is read first because it is the only thing that says how many items follow; it
        // takes the same 4 bytes that AllocationSize reserves for it.
        var length = stream.ReadInt();
        // A count of zero returns the shared empty array, so every empty result is the same
        // instance and nothing is allocated.
        if (length == 0) {
            return Array.Empty<LanguageChoice>();
        }
        // A negative count makes this array creation throw OverflowException before any item is
        // read.
        var result = new LanguageChoice[length];
        for (int i = 0; i < length; i++) {
            // Each element read starts where the previous one stopped, so one item that consumes
            // too many or too few bytes misaligns every later item and whatever follows the array.
            result[i] = FfiConverterTypeLanguageChoice.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LanguageChoice[] value) {
        // Width of the item count that Write puts before the items and Read takes first.
        var sizeForLength = 4;

        // A null array still costs 4 bytes, because Write emits a zero count for it.
        if(value == null) {
            return sizeForLength;
        }

        // Enumerable.Sum over ints is checked, so element sizes totalling more than int.MaxValue
        // throw OverflowException here. Example: three items of 5 bytes each give 15, and the
        // method returns 4 + 15 = 19.
        var sizeForItems = value.Sum(item => FfiConverterTypeLanguageChoice.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LanguageChoice[] value, BigEndianStream stream) {
        if (value == null) {
            // Null is written as an empty sequence, so after a round trip the caller gets the
            // empty array from Read, never null.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        // Read fills indices 0 upward, so items have to be written in array order for each one to
        // land back at its own index.
        value.ForEach(item => FfiConverterTypeLanguageChoice.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Same count-then-items layout, for LicenceEntry arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeLicenceEntry: FfiConverterRustBuffer<LicenceEntry[]> {
    public static FfiConverterSequenceTypeLicenceEntry INSTANCE = new FfiConverterSequenceTypeLicenceEntry();

    public override LicenceEntry[] Read(BigEndianStream stream) {
        // The 4 count bytes are consumed here whether or not any items follow.
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<LicenceEntry>();
        }
        var result = new LicenceEntry[length];
        for (int i = 0; i < length; i++) {
            // Items are decoded one at a time straight from the stream; nothing is buffered ahead.
            result[i] = FfiConverterTypeLicenceEntry.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LicenceEntry[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Example: two entries sized 10 and 22 give 32 item bytes, so the buffer needs 36 bytes in
        // all.
        var sizeForItems = value.Sum(item => FfiConverterTypeLicenceEntry.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LicenceEntry[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count written here must equal the number of items that follow, or Read stops too
        // early or reads past them.
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeLicenceEntry.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for LinkedAccount arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeLinkedAccount: FfiConverterRustBuffer<LinkedAccount[]> {
    public static FfiConverterSequenceTypeLinkedAccount INSTANCE = new FfiConverterSequenceTypeLinkedAccount();

    public override LinkedAccount[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Zero items: the result is the shared empty array rather than a new zero-length one.
        if (length == 0) {
            return Array.Empty<LinkedAccount>();
        }
        var result = new LinkedAccount[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeLinkedAccount.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LinkedAccount[] value) {
        // Four bytes for the count, matching the single WriteInt in Write.
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeLinkedAccount.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LinkedAccount[] value, BigEndianStream stream) {
        if (value == null) {
            // The zero count keeps the 4 bytes that AllocationSize set aside for null, so the size
            // estimate and the written bytes agree.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeLinkedAccount.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for LiveDuration arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeLiveDuration: FfiConverterRustBuffer<LiveDuration[]> {
    public static FfiConverterSequenceTypeLiveDuration INSTANCE = new FfiConverterSequenceTypeLiveDuration();

    public override LiveDuration[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<LiveDuration>();
        }
        // The array is sized up front from the count, so a count larger than the items actually
        // present makes the element reads run past them.
        var result = new LiveDuration[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeLiveDuration.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LiveDuration[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Each item is sized by the element converter, so items of one type may take different
        // numbers of bytes.
        var sizeForItems = value.Sum(item => FfiConverterTypeLiveDuration.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LiveDuration[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count goes out before any item so that Read can size its array before decoding.
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeLiveDuration.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for LiveShareRoom arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeLiveShareRoom: FfiConverterRustBuffer<LiveShareRoom[]> {
    public static FfiConverterSequenceTypeLiveShareRoom INSTANCE = new FfiConverterSequenceTypeLiveShareRoom();

    public override LiveShareRoom[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<LiveShareRoom>();
        }
        var result = new LiveShareRoom[length];
        for (int i = 0; i < length; i++) {
            // An exception thrown by the element Read ends this method with the stream left
            // partway through the sequence.
            result[i] = FfiConverterTypeLiveShareRoom.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LiveShareRoom[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Example: an empty array sums to 0 and costs 4 bytes, the same as null.
        var sizeForItems = value.Sum(item => FfiConverterTypeLiveShareRoom.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LiveShareRoom[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        // Each room is written by the element converter immediately after the previous one.
        value.ForEach(item => FfiConverterTypeLiveShareRoom.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for LocalReminder arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeLocalReminder: FfiConverterRustBuffer<LocalReminder[]> {
    public static FfiConverterSequenceTypeLocalReminder INSTANCE = new FfiConverterSequenceTypeLocalReminder();

    public override LocalReminder[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<LocalReminder>();
        }
        var result = new LocalReminder[length];
        for (int i = 0; i < length; i++) {
            // Element i is read into index i, so order on the wire is order in the result.
            result[i] = FfiConverterTypeLocalReminder.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(LocalReminder[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // AllocationSize has to count exactly the bytes Write emits: 4 for the count plus what the
        // element converter reports for each item.
        var sizeForItems = value.Sum(item => FfiConverterTypeLocalReminder.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(LocalReminder[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeLocalReminder.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for Media arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeMedia: FfiConverterRustBuffer<Media[]> {
    public static FfiConverterSequenceTypeMedia INSTANCE = new FfiConverterSequenceTypeMedia();

    public override Media[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<Media>();
        }
        var result = new Media[length];
        for (int i = 0; i < length; i++) {
            // The element converter reads one item and leaves the stream at the start of the next.
            result[i] = FfiConverterTypeMedia.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(Media[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Example: one item sized 100 gives 104 bytes, 4 for the count and 100 for the item.
        var sizeForItems = value.Sum(item => FfiConverterTypeMedia.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Media[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeMedia.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for Member arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeMember: FfiConverterRustBuffer<Member[]> {
    public static FfiConverterSequenceTypeMember INSTANCE = new FfiConverterSequenceTypeMember();

    public override Member[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // The count decides which path is taken: zero takes the shared empty array, any positive
        // value reads that many members.
        if (length == 0) {
            return Array.Empty<Member>();
        }
        var result = new Member[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeMember.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(Member[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeMember.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Member[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        // Members follow the count in array order, with no gaps between them.
        value.ForEach(item => FfiConverterTypeMember.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for MentionPick arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeMentionPick: FfiConverterRustBuffer<MentionPick[]> {
    public static FfiConverterSequenceTypeMentionPick INSTANCE = new FfiConverterSequenceTypeMentionPick();

    public override MentionPick[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<MentionPick>();
        }
        var result = new MentionPick[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeMentionPick.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(MentionPick[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // The sum walks every item, so the cost of sizing grows with the length of the array.
        var sizeForItems = value.Sum(item => FfiConverterTypeMentionPick.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(MentionPick[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeMentionPick.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for MentionSuggestion arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeMentionSuggestion: FfiConverterRustBuffer<MentionSuggestion[]> {
    public static FfiConverterSequenceTypeMentionSuggestion INSTANCE = new FfiConverterSequenceTypeMentionSuggestion();

    public override MentionSuggestion[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<MentionSuggestion>();
        }
        var result = new MentionSuggestion[length];
        for (int i = 0; i < length; i++) {
            // No check is made between items; the loop depends only on the count read at the
            // start.
            result[i] = FfiConverterTypeMentionSuggestion.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(MentionSuggestion[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeMentionSuggestion.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    /// <summary>
    /// Null and empty arrays both give just the zero count, so Read cannot tell them apart.
    /// </summary>
    public override void Write(MentionSuggestion[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeMentionSuggestion.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for NetworkCard arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeNetworkCard: FfiConverterRustBuffer<NetworkCard[]> {
    public static FfiConverterSequenceTypeNetworkCard INSTANCE = new FfiConverterSequenceTypeNetworkCard();

    public override NetworkCard[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<NetworkCard>();
        }
        var result = new NetworkCard[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeNetworkCard.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(NetworkCard[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Example: four cards sized 8, 8, 12 and 20 give 48 item bytes plus the count, 52 in all.
        var sizeForItems = value.Sum(item => FfiConverterTypeNetworkCard.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(NetworkCard[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeNetworkCard.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for NoticeClear arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeNoticeClear: FfiConverterRustBuffer<NoticeClear[]> {
    public static FfiConverterSequenceTypeNoticeClear INSTANCE = new FfiConverterSequenceTypeNoticeClear();

    public override NoticeClear[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<NoticeClear>();
        }
        var result = new NoticeClear[length];
        for (int i = 0; i < length; i++) {
            // Each read advances the shared stream, so the order of these calls is the order of
            // the bytes.
            result[i] = FfiConverterTypeNoticeClear.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(NoticeClear[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeNoticeClear.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(NoticeClear[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeNoticeClear.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for NotifyChoice arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeNotifyChoice: FfiConverterRustBuffer<NotifyChoice[]> {
    public static FfiConverterSequenceTypeNotifyChoice INSTANCE = new FfiConverterSequenceTypeNotifyChoice();

    public override NotifyChoice[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<NotifyChoice>();
        }
        var result = new NotifyChoice[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeNotifyChoice.INSTANCE.Read(stream);
        }
        return result;
    }

    /// <summary>
    /// The same 4-byte count is used whether the array is null, empty or full.
    /// </summary>
    public override int AllocationSize(NotifyChoice[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeNotifyChoice.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(NotifyChoice[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeNotifyChoice.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for OrbitNetwork arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeOrbitNetwork: FfiConverterRustBuffer<OrbitNetwork[]> {
    public static FfiConverterSequenceTypeOrbitNetwork INSTANCE = new FfiConverterSequenceTypeOrbitNetwork();

    public override OrbitNetwork[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<OrbitNetwork>();
        }
        var result = new OrbitNetwork[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeOrbitNetwork.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(OrbitNetwork[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeOrbitNetwork.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(OrbitNetwork[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // Writing value.Length first means the count always matches the items written after it.
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeOrbitNetwork.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for OsNotice arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeOsNotice: FfiConverterRustBuffer<OsNotice[]> {
    public static FfiConverterSequenceTypeOsNotice INSTANCE = new FfiConverterSequenceTypeOsNotice();

    public override OsNotice[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<OsNotice>();
        }
        var result = new OsNotice[length];
        for (int i = 0; i < length; i++) {
            // Bytes after the last item are left unread for whatever follows this sequence in the
            // stream.
            result[i] = FfiConverterTypeOsNotice.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(OsNotice[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeOsNotice.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(OsNotice[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        value.ForEach(item => FfiConverterTypeOsNotice.INSTANCE.Write(item, stream));
            }
    }
    
    /// <summary>
    /// Count-then-items layout for OtherApp arrays.
    /// </summary>
    internal class FfiConverterSequenceTypeOtherApp: FfiConverterRustBuffer<OtherApp[]> {
    public static FfiConverterSequenceTypeOtherApp INSTANCE = new FfiConverterSequenceTypeOtherApp();

    public override OtherApp[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Zero items return the shared empty array, the same result a null array produces after
        // Write.
        if (length == 0) {
            return Array.Empty<OtherApp>();
        }
        var result = new OtherApp[length];
        for (int i = 0; i < length; i++) {
            result[i] = FfiConverterTypeOtherApp.INSTANCE.Read(stream);
        }
        return result;
    }

    public override int AllocationSize(OtherApp[] value) {
        var sizeForLength = 4;

        if(value == null) {
            return sizeForLength;
        }

        // Example: five items of 6 bytes each give 30, so the method returns 34.
        var sizeForItems = value.Sum(item => FfiConverterTypeOtherApp.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(OtherApp[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        // Item bytes come right after the count, in index order, matching the loop in Read.
        value.ForEach(item => FfiConverterTypeOtherApp.INSTANCE.Write(item, stream));
            }
    }
