/*
 * Converts arrays to and from a BigEndianStream, with one converter class per element type, each
 * reached through its static INSTANCE field. Every converter writes an int count followed by the
 * items, and hands each item to the matching element converter's Read, Write or AllocationSize.
 * AllocationSize has to agree with what Write emits: 4 bytes for the count plus the sum of the
 * element sizes. A null array is written as count 0 and read back as an empty array, so Read never
 * returns null and null does not survive a round trip.
 */
using System.Linq;

namespace FenteLix.Core;

/// <summary>
/// Converts ushort arrays. The per-item byte layout is whatever FfiConverterUInt16 reads and
/// writes; this class only adds the count prefix and the loop.
/// </summary>
internal class FfiConverterSequenceUInt16 : FfiConverterRustBuffer<ushort[]>
{
    /// <summary>
    /// A single shared object. The class has no instance fields, so one instance can serve every
    /// call.
    /// </summary>
    public static FfiConverterSequenceUInt16 INSTANCE = new FfiConverterSequenceUInt16();
    public override ushort[] Read(BigEndianStream stream)
    {
        // The count prefix comes first and decides how many element reads follow. If the stream is
        // not positioned at a count, every later item is misread.
        var length = stream.ReadInt();
        // A zero count returns at once without reading further. A null written by Write also lands
        // here. A negative count is not caught, so the array creation below throws
        // OverflowException.
        if (length == 0)
        {
            return [];
        }
        var result = new ushort[length];
        // The element reader is bound to a delegate once and then reused for every slot in the
        // loop.
        System.Func<BigEndianStream, ushort> readerFn = FfiConverterUInt16.INSTANCE.Read;
        // Items are read strictly in order, and each read advances the shared stream past the one
        // before it.
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ushort[] value)
    {
        // Reserves room for the int count that Write always puts first, even for an empty or null
        // array.
        var sizeForLength = 4;
        // A null array still costs the count bytes, because Write emits a 0 for it.
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ushort, int> allocationSizeFn = FfiConverterUInt16.INSTANCE.AllocationSize;
        // Enumerable.Sum over int is checked, so a total beyond int.MaxValue throws
        // OverflowException instead of wrapping. Example: if each item reports 2 bytes, three
        // items give 6, and the method returns 4 + 6 = 10.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ushort[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Writing 0 matches the 4 bytes AllocationSize reserves for null, and it makes Read
            // return an empty array.
            stream.WriteInt(0);
            return;
        }
        // The count goes before the items so that Read knows how many to take. The order here must
        // mirror Read exactly.
        stream.WriteInt(value.Length);
        System.Action<ushort, BigEndianStream> writerFn = FfiConverterUInt16.INSTANCE.Write;
        // Every item is written to the same stream, so the items follow the count back to back
        // with nothing between them.
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Uses the same count-then-items layout for string arrays. Any per-string length data is whatever
/// FfiConverterString itself writes.
/// </summary>
internal class FfiConverterSequenceString : FfiConverterRustBuffer<string[]>
{
    public static FfiConverterSequenceString INSTANCE = new FfiConverterSequenceString();
    public override string[] Read(BigEndianStream stream)
    {
        // This count must match the number of strings that follow. One too many or too few shifts
        // every later value in the stream.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // A count of 2 allocates two slots, which the loop fills with two calls to the string
        // reader.
        var result = new string[length];
        System.Func<BigEndianStream, string> readerFn = FfiConverterString.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(string[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<string, int> allocationSizeFn = FfiConverterString.INSTANCE.AllocationSize;
        // Example: strings reporting sizes 7 and 9 make this 16, so the method returns 4 + 16 =
        // 20.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(string[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // A null array and an empty array produce the same bytes here, so the reader cannot
            // tell them apart.
            stream.WriteInt(0);
            return;
        }
        // value.Length is exactly the count Read will see, and it is written before any string.
        stream.WriteInt(value.Length);
        System.Action<string, BigEndianStream> writerFn = FfiConverterString.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts Avatar arrays. Each element is delegated to FfiConverterTypeAvatar.
/// </summary>
internal class FfiConverterSequenceTypeAvatar : FfiConverterRustBuffer<Avatar[]>
{
    public static FfiConverterSequenceTypeAvatar INSTANCE = new FfiConverterSequenceTypeAvatar();
    public override Avatar[] Read(BigEndianStream stream)
    {
        // Read takes one count and then one Avatar per slot, leaving the stream just after the
        // last Avatar.
        var length = stream.ReadInt();
        if (length == 0)
        {
            // Returns a fresh empty array, never null.
            return [];
        }
        var result = new Avatar[length];
        System.Func<BigEndianStream, Avatar> readerFn = FfiConverterTypeAvatar.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(Avatar[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<Avatar, int> allocationSizeFn = FfiConverterTypeAvatar.INSTANCE.AllocationSize;
        // The sum uses each Avatar's own reported size, so items of different sizes are counted
        // correctly.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Avatar[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // Mirrors Read: the count first, then each Avatar through the element converter.
        stream.WriteInt(value.Length);
        System.Action<Avatar, BigEndianStream> writerFn = FfiConverterTypeAvatar.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts BlockedUser arrays with the same layout, using FfiConverterTypeBlockedUser per element.
/// </summary>
internal class FfiConverterSequenceTypeBlockedUser : FfiConverterRustBuffer<BlockedUser[]>
{
    public static FfiConverterSequenceTypeBlockedUser INSTANCE = new FfiConverterSequenceTypeBlockedUser();
    public override BlockedUser[] Read(BigEndianStream stream)
    {
        // The count is read before any element, and it fixes the array length for the whole read.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new BlockedUser[length];
        System.Func<BigEndianStream, BlockedUser> readerFn = FfiConverterTypeBlockedUser.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(BlockedUser[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<BlockedUser, int> allocationSizeFn = FfiConverterTypeBlockedUser.INSTANCE.AllocationSize;
        // Example: an empty array sums to 0, so only the 4 count bytes remain.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(BlockedUser[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Null is encoded as a plain zero count with no items after it.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<BlockedUser, BigEndianStream> writerFn = FfiConverterTypeBlockedUser.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts Bridge arrays. The element layout comes from FfiConverterTypeBridge.
/// </summary>
internal class FfiConverterSequenceTypeBridge : FfiConverterRustBuffer<Bridge[]>
{
    public static FfiConverterSequenceTypeBridge INSTANCE = new FfiConverterSequenceTypeBridge();
    public override Bridge[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new Bridge[length];
        System.Func<BigEndianStream, Bridge> readerFn = FfiConverterTypeBridge.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            // Each call advances the stream, so slot i holds the i-th Bridge that was written.
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(Bridge[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<Bridge, int> allocationSizeFn = FfiConverterTypeBridge.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Bridge[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // For null, only the zero count is written, which is the 4 bytes AllocationSize
            // predicts.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<Bridge, BigEndianStream> writerFn = FfiConverterTypeBridge.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts BurnChoice arrays through FfiConverterTypeBurnChoice.
/// </summary>
internal class FfiConverterSequenceTypeBurnChoice : FfiConverterRustBuffer<BurnChoice[]>
{
    public static FfiConverterSequenceTypeBurnChoice INSTANCE = new FfiConverterSequenceTypeBurnChoice();
    public override BurnChoice[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // A count of 3 gives a three-slot array, and all three slots are filled before the method
        // returns.
        var result = new BurnChoice[length];
        System.Func<BigEndianStream, BurnChoice> readerFn = FfiConverterTypeBurnChoice.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(BurnChoice[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<BurnChoice, int> allocationSizeFn = FfiConverterTypeBurnChoice.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // Example: two BurnChoice items reporting 5 bytes each give 4 + 10 = 14.
        return sizeForLength + sizeForItems;
    }

    public override void Write(BurnChoice[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count and the items must be written in this order, because Read consumes them in the
        // same order.
        stream.WriteInt(value.Length);
        System.Action<BurnChoice, BigEndianStream> writerFn = FfiConverterTypeBurnChoice.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts CallKey arrays through FfiConverterTypeCallKey.
/// </summary>
internal class FfiConverterSequenceTypeCallKey : FfiConverterRustBuffer<CallKey[]>
{
    public static FfiConverterSequenceTypeCallKey INSTANCE = new FfiConverterSequenceTypeCallKey();
    public override CallKey[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // The array is sized from the count before any element is read, so a large count allocates
        // the whole array up front.
        var result = new CallKey[length];
        System.Func<BigEndianStream, CallKey> readerFn = FfiConverterTypeCallKey.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(CallKey[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<CallKey, int> allocationSizeFn = FfiConverterTypeCallKey.INSTANCE.AllocationSize;
        // The total grows with both the number and the size of CallKey items, and it throws rather
        // than wraps on int overflow.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(CallKey[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // Write the length first so the reader can size its array.
        stream.WriteInt(value.Length);
        System.Action<CallKey, BigEndianStream> writerFn = FfiConverterTypeCallKey.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts CallLeg arrays through FfiConverterTypeCallLeg.
/// </summary>
internal class FfiConverterSequenceTypeCallLeg : FfiConverterRustBuffer<CallLeg[]>
{
    public static FfiConverterSequenceTypeCallLeg INSTANCE = new FfiConverterSequenceTypeCallLeg();
    public override CallLeg[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // Slots are filled in index order from the stream.
        var result = new CallLeg[length];
        System.Func<BigEndianStream, CallLeg> readerFn = FfiConverterTypeCallLeg.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(CallLeg[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<CallLeg, int> allocationSizeFn = FfiConverterTypeCallLeg.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // Whatever FfiConverterTypeCallLeg reports per item adds directly to the 4-byte count
        // prefix.
        return sizeForLength + sizeForItems;
    }

    public override void Write(CallLeg[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count is written as value.Length, and the loop then writes exactly that many CallLeg
        // items.
        stream.WriteInt(value.Length);
        System.Action<CallLeg, BigEndianStream> writerFn = FfiConverterTypeCallLeg.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts CallMediaPerson arrays through FfiConverterTypeCallMediaPerson.
/// </summary>
internal class FfiConverterSequenceTypeCallMediaPerson : FfiConverterRustBuffer<CallMediaPerson[]>
{
    public static FfiConverterSequenceTypeCallMediaPerson INSTANCE = new FfiConverterSequenceTypeCallMediaPerson();
    public override CallMediaPerson[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new CallMediaPerson[length];
        // The reader delegate points at the element converter's shared instance.
        System.Func<BigEndianStream, CallMediaPerson> readerFn = FfiConverterTypeCallMediaPerson.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(CallMediaPerson[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<CallMediaPerson, int> allocationSizeFn = FfiConverterTypeCallMediaPerson.INSTANCE.AllocationSize;
        // Example: one item reporting 12 bytes makes the method return 16.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(CallMediaPerson[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<CallMediaPerson, BigEndianStream> writerFn = FfiConverterTypeCallMediaPerson.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts CallTile arrays through FfiConverterTypeCallTile.
/// </summary>
internal class FfiConverterSequenceTypeCallTile : FfiConverterRustBuffer<CallTile[]>
{
    public static FfiConverterSequenceTypeCallTile INSTANCE = new FfiConverterSequenceTypeCallTile();
    public override CallTile[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // Allocated at the exact count, so the returned array never has unused slots.
        var result = new CallTile[length];
        System.Func<BigEndianStream, CallTile> readerFn = FfiConverterTypeCallTile.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(CallTile[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<CallTile, int> allocationSizeFn = FfiConverterTypeCallTile.INSTANCE.AllocationSize;
        // Must stay in step with Write: count bytes plus each CallTile as the element converter
        // sizes it.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(CallTile[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<CallTile, BigEndianStream> writerFn = FfiConverterTypeCallTile.INSTANCE.Write;
        value.ForEach(item =>
        {
            // Each tile goes to the element writer together with the shared stream.
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ChannelEntry arrays through FfiConverterTypeChannelEntry.
/// </summary>
internal class FfiConverterSequenceTypeChannelEntry : FfiConverterRustBuffer<ChannelEntry[]>
{
    public static FfiConverterSequenceTypeChannelEntry INSTANCE = new FfiConverterSequenceTypeChannelEntry();
    public override ChannelEntry[] Read(BigEndianStream stream)
    {
        // A zero count covers both an empty array and a null one on the writing side.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new ChannelEntry[length];
        System.Func<BigEndianStream, ChannelEntry> readerFn = FfiConverterTypeChannelEntry.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ChannelEntry[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ChannelEntry, int> allocationSizeFn = FfiConverterTypeChannelEntry.INSTANCE.AllocationSize;
        // Example: ChannelEntry sizes 3, 4 and 5 sum to 12, giving a result of 16.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ChannelEntry[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // With no entries to write, null costs only the count.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<ChannelEntry, BigEndianStream> writerFn = FfiConverterTypeChannelEntry.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ChatLine arrays through FfiConverterTypeChatLine.
/// </summary>
internal class FfiConverterSequenceTypeChatLine : FfiConverterRustBuffer<ChatLine[]>
{
    public static FfiConverterSequenceTypeChatLine INSTANCE = new FfiConverterSequenceTypeChatLine();
    public override ChatLine[] Read(BigEndianStream stream)
    {
        // The int count read here is the same one Write put first.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new ChatLine[length];
        System.Func<BigEndianStream, ChatLine> readerFn = FfiConverterTypeChatLine.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ChatLine[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ChatLine, int> allocationSizeFn = FfiConverterTypeChatLine.INSTANCE.AllocationSize;
        // Summing per item handles ChatLine values of differing sizes.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ChatLine[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // Emit the count before any ChatLine so that Read can size its array.
        stream.WriteInt(value.Length);
        System.Action<ChatLine, BigEndianStream> writerFn = FfiConverterTypeChatLine.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ChatNetwork arrays through FfiConverterTypeChatNetwork.
/// </summary>
internal class FfiConverterSequenceTypeChatNetwork : FfiConverterRustBuffer<ChatNetwork[]>
{
    public static FfiConverterSequenceTypeChatNetwork INSTANCE = new FfiConverterSequenceTypeChatNetwork();
    public override ChatNetwork[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // Sized from the count. A negative count throws at this allocation.
        var result = new ChatNetwork[length];
        System.Func<BigEndianStream, ChatNetwork> readerFn = FfiConverterTypeChatNetwork.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ChatNetwork[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ChatNetwork, int> allocationSizeFn = FfiConverterTypeChatNetwork.INSTANCE.AllocationSize;
        // Each ChatNetwork reports its own size, and the sum is checked for int overflow.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ChatNetwork[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Writing 0 here reads back as an empty ChatNetwork array, not null.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<ChatNetwork, BigEndianStream> writerFn = FfiConverterTypeChatNetwork.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ChatRow arrays through FfiConverterTypeChatRow.
/// </summary>
internal class FfiConverterSequenceTypeChatRow : FfiConverterRustBuffer<ChatRow[]>
{
    public static FfiConverterSequenceTypeChatRow INSTANCE = new FfiConverterSequenceTypeChatRow();
    public override ChatRow[] Read(BigEndianStream stream)
    {
        // The stream must be positioned at this array's count, and the items are read right after
        // it.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new ChatRow[length];
        System.Func<BigEndianStream, ChatRow> readerFn = FfiConverterTypeChatRow.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ChatRow[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ChatRow, int> allocationSizeFn = FfiConverterTypeChatRow.INSTANCE.AllocationSize;
        // Example: four rows reporting 6 bytes each give 24, and the result is 28.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ChatRow[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count written here tells Read how many ChatRow items follow.
        stream.WriteInt(value.Length);
        System.Action<ChatRow, BigEndianStream> writerFn = FfiConverterTypeChatRow.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ChatTab arrays through FfiConverterTypeChatTab.
/// </summary>
internal class FfiConverterSequenceTypeChatTab : FfiConverterRustBuffer<ChatTab[]>
{
    public static FfiConverterSequenceTypeChatTab INSTANCE = new FfiConverterSequenceTypeChatTab();
    public override ChatTab[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        // The slots are filled one at a time by the loop below.
        var result = new ChatTab[length];
        System.Func<BigEndianStream, ChatTab> readerFn = FfiConverterTypeChatTab.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ChatTab[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ChatTab, int> allocationSizeFn = FfiConverterTypeChatTab.INSTANCE.AllocationSize;
        // The element sizes are added to the 4 bytes reserved for the count.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ChatTab[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Null is written as an empty sequence.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<ChatTab, BigEndianStream> writerFn = FfiConverterTypeChatTab.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts CheckRow arrays through FfiConverterTypeCheckRow.
/// </summary>
internal class FfiConverterSequenceTypeCheckRow : FfiConverterRustBuffer<CheckRow[]>
{
    public static FfiConverterSequenceTypeCheckRow INSTANCE = new FfiConverterSequenceTypeCheckRow();
    public override CheckRow[] Read(BigEndianStream stream)
    {
        // This count governs how many CheckRow reads follow.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new CheckRow[length];
        System.Func<BigEndianStream, CheckRow> readerFn = FfiConverterTypeCheckRow.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(CheckRow[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<CheckRow, int> allocationSizeFn = FfiConverterTypeCheckRow.INSTANCE.AllocationSize;
        // Example: an empty CheckRow array yields 0 here, and the method returns 4.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(CheckRow[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // Count first, mirroring Read, then each row in turn.
        stream.WriteInt(value.Length);
        System.Action<CheckRow, BigEndianStream> writerFn = FfiConverterTypeCheckRow.INSTANCE.Write;
        value.ForEach(item =>
        {
            writerFn(item, stream);
        });
    }
}
/// <summary>
/// Converts ConnectField arrays through FfiConverterTypeConnectField, with the same
/// count-then-items layout as the converters above.
/// </summary>
internal class FfiConverterSequenceTypeConnectField : FfiConverterRustBuffer<ConnectField[]>
{
    public static FfiConverterSequenceTypeConnectField INSTANCE = new FfiConverterSequenceTypeConnectField();
    public override ConnectField[] Read(BigEndianStream stream)
    {
        // Reads the count that prefixes the ConnectField items.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return [];
        }
        var result = new ConnectField[length];
        System.Func<BigEndianStream, ConnectField> readerFn = FfiConverterTypeConnectField.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(ConnectField[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        System.Func<ConnectField, int> allocationSizeFn = FfiConverterTypeConnectField.INSTANCE.AllocationSize;
        // The sum of the ConnectField sizes plus the count must equal the bytes Write produces, or
        // the buffer is mis-sized.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ConnectField[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // A zero count with no items is what Read turns back into an empty array.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        System.Action<ConnectField, BigEndianStream> writerFn = FfiConverterTypeConnectField.INSTANCE.Write;
        value.ForEach(item =>
        {
            // Each ConnectField is written right after the previous one, in the form the element
            // converter defines.
            writerFn(item, stream);
        });
    }
}
