/*
 * Encodes and decodes optional values for a byte stream by wrapping another converter with a
 * one-byte presence tag. Each class pairs a nullable type with the converter for its non-null
 * form, which it reaches through that converter's static INSTANCE. Write emits 0 for null, or 1
 * followed by the inner encoding. Read consumes the tag first and only then asks the inner
 * converter for the payload. AllocationSize reports the tag byte plus whatever the inner converter
 * reports, and the three methods must stay in step because bytes written by one side are read by
 * the other in the same order.
 */
using System.Buffers;
using System.Collections.Concurrent;


namespace FenteLix.Core;

/// <summary>
/// Wraps FfiConverterFloat. The class declares no instance fields, so the single INSTANCE can be
/// handed to every caller.
/// </summary>
internal class FfiConverterOptionalFloat: FfiConverterRustBuffer<float?> {
    public static FfiConverterOptionalFloat INSTANCE = new FfiConverterOptionalFloat();

    /// <summary>
    /// Any tag byte other than 0 counts as present, so a 1, or any other nonzero value, leads to
    /// reading a float payload from the bytes that follow.
    /// </summary>
    public override float? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterFloat.INSTANCE.Read(stream);
    }

    /// <summary>
    /// A null costs only its tag byte, so the result is 1. A present value adds the inner size, so
    /// an inner size of n gives n + 1.
    /// </summary>
    public override int AllocationSize(float? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterFloat.INSTANCE.AllocationSize((float)value);
        }
    }

    /// <summary>
    /// The tag must go first, because Read decides from that first byte whether any payload
    /// follows.
    /// </summary>
    public override void Write(float? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            // The cast unwraps the Nullable<float>. The null branch above means it cannot throw
            // here.
            FfiConverterFloat.INSTANCE.Write((float)value, stream);
        }
    }
}




/// <summary>
/// Same shape as the float converter, with FfiConverterDouble supplying the payload bytes.
/// </summary>
internal class FfiConverterOptionalDouble: FfiConverterRustBuffer<double?> {
    public static FfiConverterOptionalDouble INSTANCE = new FfiConverterOptionalDouble();

    /// <summary>
    /// On a 0 tag nothing further is consumed, so the stream is left at the first byte of whatever
    /// comes next.
    /// </summary>
    public override double? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterDouble.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Mirrors Write byte for byte: the 1 counts the tag and the rest is delegated. A caller sizing
    /// a buffer from this therefore gets room for what Write emits for the same value.
    /// </summary>
    public override int AllocationSize(double? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterDouble.INSTANCE.AllocationSize((double)value);
        }
    }

    public override void Write(double? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            // The explicit cast is needed because the inner converter takes the non-nullable
            // double.
            FfiConverterDouble.INSTANCE.Write((double)value, stream);
        }
    }
}




/// <summary>
/// Gives bool a third state. Null is tag 0 alone, while true and false are both tag 1 followed by
/// the inner boolean encoding.
/// </summary>
internal class FfiConverterOptionalBoolean: FfiConverterRustBuffer<bool?> {
    public static FfiConverterOptionalBoolean INSTANCE = new FfiConverterOptionalBoolean();

    /// <summary>
    /// A tag of 0 returns null without touching FfiConverterBoolean. Otherwise the boolean encoding
    /// after the tag decides between true and false.
    /// </summary>
    public override bool? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterBoolean.INSTANCE.Read(stream);
    }

    /// <summary>
    /// For a present bool the inner converter decides the payload width; this method only adds the
    /// tag byte.
    /// </summary>
    public override int AllocationSize(bool? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterBoolean.INSTANCE.AllocationSize((bool)value);
        }
    }

    /// <summary>
    /// Null is written as tag 0 alone, with no payload after it.
    /// </summary>
    public override void Write(bool? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterBoolean.INSTANCE.Write((bool)value, stream);
        }
    }
}




/// <summary>
/// A present string, even one with no characters, is written as tag 1 plus its inner encoding, so
/// it stays distinguishable from null on the stream.
/// </summary>
internal class FfiConverterOptionalString: FfiConverterRustBuffer<string?> {
    public static FfiConverterOptionalString INSTANCE = new FfiConverterOptionalString();

    public override string? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // The payload format, including any length prefix it may have, belongs to
        // FfiConverterString; this class reads only the tag.
        return FfiConverterString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(string? value) {
        if (value == null) {
            return 1;
        } else {
            // The ! only silences the nullable-reference warning and performs no runtime check.
            // The null branch above already rules null out.
            return 1 + FfiConverterString.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Write and AllocationSize share the same null test, so their branches produce matching byte
    /// counts.
    /// </summary>
    public override void Write(string? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterString.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Distinguishes a missing array from a zero-length one. The first writes tag 0 only; the second
/// writes tag 1 and then FfiConverterByteArray's encoding of an empty array.
/// </summary>
internal class FfiConverterOptionalByteArray: FfiConverterRustBuffer<byte[]?> {
    public static FfiConverterOptionalByteArray INSTANCE = new FfiConverterOptionalByteArray();

    public override byte[]? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // The payload ends wherever FfiConverterByteArray stops reading, and the stream continues
        // from that point for the next field.
        return FfiConverterByteArray.INSTANCE.Read(stream);
    }

    public override int AllocationSize(byte[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Example: if the inner converter reports 8 for a given array, this returns 9; a null
            // array gives 1.
            return 1 + FfiConverterByteArray.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Writing the tag and the payload back to back into the same stream keeps them adjacent, which
    /// Read relies on.
    /// </summary>
    public override void Write(byte[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterByteArray.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Nests FfiConverterTypeRabbitLanguageModel inside the same tag-then-payload layout used for the
/// primitive optionals above.
/// </summary>
internal class FfiConverterOptionalTypeRabbitLanguageModel: FfiConverterRustBuffer<RabbitLanguageModel?> {
    public static FfiConverterOptionalTypeRabbitLanguageModel INSTANCE = new FfiConverterOptionalTypeRabbitLanguageModel();

    /// <summary>
    /// Consumes exactly one byte when the value is absent. When it is present, the inner converter
    /// decides how many more bytes are taken.
    /// </summary>
    public override RabbitLanguageModel? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeRabbitLanguageModel.INSTANCE.Read(stream);
    }

    public override int AllocationSize(RabbitLanguageModel? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeRabbitLanguageModel.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Tag 1 is the only nonzero tag this method writes, though Read accepts any nonzero tag as
    /// present.
    /// </summary>
    public override void Write(RabbitLanguageModel? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeRabbitLanguageModel.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional wrapper for AppUpdate. The inner encoding is left entirely to
/// FfiConverterTypeAppUpdate.
/// </summary>
internal class FfiConverterOptionalTypeAppUpdate: FfiConverterRustBuffer<AppUpdate?> {
    public static FfiConverterOptionalTypeAppUpdate INSTANCE = new FfiConverterOptionalTypeAppUpdate();

    public override AppUpdate? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeAppUpdate.INSTANCE.Read(stream);
    }

    /// <summary>
    /// A null AppUpdate needs 1 byte. If the inner converter reports 20 for a value, the present
    /// case needs 21.
    /// </summary>
    public override int AllocationSize(AppUpdate? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeAppUpdate.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// The tag is written before the inner Write runs, so if that call throws, the byte 1 is
    /// already in the stream.
    /// </summary>
    public override void Write(AppUpdate? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeAppUpdate.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Lets an Ask be absent on the wire, at the cost of one extra byte when it is present.
/// </summary>
internal class FfiConverterOptionalTypeAsk: FfiConverterRustBuffer<Ask?> {
    public static FfiConverterOptionalTypeAsk INSTANCE = new FfiConverterOptionalTypeAsk();

    /// <summary>
    /// Must be called at the position where the writer put this field. Reading from any other
    /// offset would treat a payload byte as the tag.
    /// </summary>
    public override Ask? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeAsk.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Ask? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeAsk.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Swapping the tag and the payload here would put Read out of step for every value of this
    /// type.
    /// </summary>
    public override void Write(Ask? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeAsk.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional converter for Avatar, following the same 0-or-1 tag scheme.
/// </summary>
internal class FfiConverterOptionalTypeAvatar: FfiConverterRustBuffer<Avatar?> {
    public static FfiConverterOptionalTypeAvatar INSTANCE = new FfiConverterOptionalTypeAvatar();

    /// <summary>
    /// Returns null rather than throwing for tag 0, so callers must check the result before using
    /// it.
    /// </summary>
    public override Avatar? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeAvatar.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Takes the value itself rather than a stream, so it can be called before any buffer exists.
    /// </summary>
    public override int AllocationSize(Avatar? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeAvatar.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(Avatar? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeAvatar.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Presence tag plus the FfiConverterTypeBanner payload. A null Banner occupies one byte.
/// </summary>
internal class FfiConverterOptionalTypeBanner: FfiConverterRustBuffer<Banner?> {
    public static FfiConverterOptionalTypeBanner INSTANCE = new FfiConverterOptionalTypeBanner();

    public override Banner? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // Reached only after a nonzero tag has been consumed, so FfiConverterTypeBanner never sees
        // the tag byte.
        return FfiConverterTypeBanner.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Banner? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeBanner.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(Banner? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeBanner.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Tags a Bridge as present or absent before handing it to FfiConverterTypeBridge.
/// </summary>
internal class FfiConverterOptionalTypeBridge: FfiConverterRustBuffer<Bridge?> {
    public static FfiConverterOptionalTypeBridge INSTANCE = new FfiConverterOptionalTypeBridge();

    public override Bridge? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeBridge.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Bridge? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeBridge.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// In the else branch below, value is known to be non-null; the ! there changes nothing at run
    /// time.
    /// </summary>
    public override void Write(Bridge? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeBridge.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Lets a BrowserRequest field be left out, with the tag byte as the only overhead.
/// </summary>
internal class FfiConverterOptionalTypeBrowserRequest: FfiConverterRustBuffer<BrowserRequest?> {
    public static FfiConverterOptionalTypeBrowserRequest INSTANCE = new FfiConverterOptionalTypeBrowserRequest();

    public override BrowserRequest? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeBrowserRequest.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Counting the tag in both branches keeps this equal to the byte count Write produces for the
    /// same value.
    /// </summary>
    public override int AllocationSize(BrowserRequest? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeBrowserRequest.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(BrowserRequest? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeBrowserRequest.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// BurnSetting optional. The inner converter is fetched through its static INSTANCE on every call
/// rather than kept in a field here.
/// </summary>
internal class FfiConverterOptionalTypeBurnSetting: FfiConverterRustBuffer<BurnSetting?> {
    public static FfiConverterOptionalTypeBurnSetting INSTANCE = new FfiConverterOptionalTypeBurnSetting();

    /// <summary>
    /// A stream holding tag 0 yields null and leaves the following byte unread.
    /// </summary>
    public override BurnSetting? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeBurnSetting.INSTANCE.Read(stream);
    }

    public override int AllocationSize(BurnSetting? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeBurnSetting.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(BurnSetting? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeBurnSetting.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional CallButton converter. An absent value and a present one differ in the tag and in
/// whether a payload follows.
/// </summary>
internal class FfiConverterOptionalTypeCallButton: FfiConverterRustBuffer<CallButton?> {
    public static FfiConverterOptionalTypeCallButton INSTANCE = new FfiConverterOptionalTypeCallButton();

    public override CallButton? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeCallButton.INSTANCE.Read(stream);
    }

    public override int AllocationSize(CallButton? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeCallButton.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Emits tag 1, then defers to FfiConverterTypeCallButton for the rest of the bytes.
    /// </summary>
    public override void Write(CallButton? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeCallButton.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Wraps the CallFrame encoding in a one-byte presence marker.
/// </summary>
internal class FfiConverterOptionalTypeCallFrame: FfiConverterRustBuffer<CallFrame?> {
    public static FfiConverterOptionalTypeCallFrame INSTANCE = new FfiConverterOptionalTypeCallFrame();

    public override CallFrame? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeCallFrame.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Example: an inner size of 12 gives 13 bytes, and null gives 1 byte.
    /// </summary>
    public override int AllocationSize(CallFrame? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeCallFrame.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(CallFrame? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeCallFrame.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional ChannelList. All handling of the list's contents is left to
/// FfiConverterTypeChannelList; this class adds only the tag.
/// </summary>
internal class FfiConverterOptionalTypeChannelList: FfiConverterRustBuffer<ChannelList?> {
    public static FfiConverterOptionalTypeChannelList INSTANCE = new FfiConverterOptionalTypeChannelList();

    public override ChannelList? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeChannelList.INSTANCE.Read(stream);
    }

    public override int AllocationSize(ChannelList? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeChannelList.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(ChannelList? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeChannelList.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Draft optional, where tag 0 means no Draft is carried.
/// </summary>
internal class FfiConverterOptionalTypeDraft: FfiConverterRustBuffer<Draft?> {
    public static FfiConverterOptionalTypeDraft INSTANCE = new FfiConverterOptionalTypeDraft();

    public override Draft? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeDraft.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Draft? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeDraft.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Never emits a tag other than 0 or 1.
    /// </summary>
    public override void Write(Draft? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeDraft.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// FaceSetting optional converter with the shared tag-then-payload layout.
/// </summary>
internal class FfiConverterOptionalTypeFaceSetting: FfiConverterRustBuffer<FaceSetting?> {
    public static FfiConverterOptionalTypeFaceSetting INSTANCE = new FfiConverterOptionalTypeFaceSetting();

    public override FaceSetting? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeFaceSetting.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Both branches add 1, so a present value is sized at 1 only if the inner converter reports 0.
    /// </summary>
    public override int AllocationSize(FaceSetting? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeFaceSetting.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(FaceSetting? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeFaceSetting.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional FilterEditor. Read, Write and AllocationSize branch on the same presence question.
/// </summary>
internal class FfiConverterOptionalTypeFilterEditor: FfiConverterRustBuffer<FilterEditor?> {
    public static FfiConverterOptionalTypeFilterEditor INSTANCE = new FfiConverterOptionalTypeFilterEditor();

    /// <summary>
    /// Null is decided only by the tag byte, never by inspecting the payload.
    /// </summary>
    public override FilterEditor? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeFilterEditor.INSTANCE.Read(stream);
    }

    public override int AllocationSize(FilterEditor? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeFilterEditor.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(FilterEditor? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeFilterEditor.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Adds the presence byte around GiftSheet's own encoding.
/// </summary>
internal class FfiConverterOptionalTypeGiftSheet: FfiConverterRustBuffer<GiftSheet?> {
    public static FfiConverterOptionalTypeGiftSheet INSTANCE = new FfiConverterOptionalTypeGiftSheet();

    public override GiftSheet? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeGiftSheet.INSTANCE.Read(stream);
    }

    public override int AllocationSize(GiftSheet? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeGiftSheet.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// The tag goes through WriteByte directly, while the payload goes through the inner converter
    /// into the same stream.
    /// </summary>
    public override void Write(GiftSheet? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeGiftSheet.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional IdentityWarning: absent is a single 0 byte, present is tag 1 followed by the inner
/// encoding.
/// </summary>
internal class FfiConverterOptionalTypeIdentityWarning: FfiConverterRustBuffer<IdentityWarning?> {
    public static FfiConverterOptionalTypeIdentityWarning INSTANCE = new FfiConverterOptionalTypeIdentityWarning();

    public override IdentityWarning? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeIdentityWarning.INSTANCE.Read(stream);
    }

    /// <summary>
    /// A result of 1 means null unless the inner converter reports a zero-byte encoding for some
    /// value.
    /// </summary>
    public override int AllocationSize(IdentityWarning? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeIdentityWarning.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(IdentityWarning? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeIdentityWarning.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Invite optional converter using the presence-tag scheme.
/// </summary>
internal class FfiConverterOptionalTypeInvite: FfiConverterRustBuffer<Invite?> {
    public static FfiConverterOptionalTypeInvite INSTANCE = new FfiConverterOptionalTypeInvite();

    /// <summary>
    /// Reading a null Invite advances the stream by exactly one byte.
    /// </summary>
    public override Invite? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInvite.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Invite? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInvite.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(Invite? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInvite.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// JoinCard wrapped with a presence tag.
/// </summary>
internal class FfiConverterOptionalTypeJoinCard: FfiConverterRustBuffer<JoinCard?> {
    public static FfiConverterOptionalTypeJoinCard INSTANCE = new FfiConverterOptionalTypeJoinCard();

    public override JoinCard? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeJoinCard.INSTANCE.Read(stream);
    }

    public override int AllocationSize(JoinCard? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeJoinCard.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Paired with Read above: the 1 written here makes Read call FfiConverterTypeJoinCard for the
    /// next bytes.
    /// </summary>
    public override void Write(JoinCard? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeJoinCard.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// LiveBar optional converter using the same scheme.
/// </summary>
internal class FfiConverterOptionalTypeLiveBar: FfiConverterRustBuffer<LiveBar?> {
    public static FfiConverterOptionalTypeLiveBar INSTANCE = new FfiConverterOptionalTypeLiveBar();

    public override LiveBar? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLiveBar.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The inner AllocationSize runs only for a non-null LiveBar.
    /// </summary>
    public override int AllocationSize(LiveBar? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLiveBar.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(LiveBar? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLiveBar.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// LiveRow optional converter.
/// </summary>
internal class FfiConverterOptionalTypeLiveRow: FfiConverterRustBuffer<LiveRow?> {
    public static FfiConverterOptionalTypeLiveRow INSTANCE = new FfiConverterOptionalTypeLiveRow();

    /// <summary>
    /// When the tag is 0 the inner converter is not consulted at all.
    /// </summary>
    public override LiveRow? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLiveRow.INSTANCE.Read(stream);
    }

    public override int AllocationSize(LiveRow? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLiveRow.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(LiveRow? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLiveRow.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// LiveShare optional converter, one tag byte ahead of the inner payload.
/// </summary>
internal class FfiConverterOptionalTypeLiveShare: FfiConverterRustBuffer<LiveShare?> {
    public static FfiConverterOptionalTypeLiveShare INSTANCE = new FfiConverterOptionalTypeLiveShare();

    public override LiveShare? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLiveShare.INSTANCE.Read(stream);
    }

    public override int AllocationSize(LiveShare? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLiveShare.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Null and non-null values take different paths but both begin with exactly one tag byte.
    /// </summary>
    public override void Write(LiveShare? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLiveShare.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// LocationSheet optional converter.
/// </summary>
internal class FfiConverterOptionalTypeLocationSheet: FfiConverterRustBuffer<LocationSheet?> {
    public static FfiConverterOptionalTypeLocationSheet INSTANCE = new FfiConverterOptionalTypeLocationSheet();

    public override LocationSheet? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLocationSheet.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Example: an inner size of 30 gives 31, and null gives 1.
    /// </summary>
    public override int AllocationSize(LocationSheet? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLocationSheet.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(LocationSheet? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLocationSheet.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// LockScreen optional converter.
/// </summary>
internal class FfiConverterOptionalTypeLockScreen: FfiConverterRustBuffer<LockScreen?> {
    public static FfiConverterOptionalTypeLockScreen INSTANCE = new FfiConverterOptionalTypeLockScreen();

    /// <summary>
    /// Whatever FfiConverterTypeLockScreen returns after a nonzero tag is passed straight back to
    /// the caller.
    /// </summary>
    public override LockScreen? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLockScreen.INSTANCE.Read(stream);
    }

    public override int AllocationSize(LockScreen? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLockScreen.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(LockScreen? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLockScreen.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Optional converter for Me values; only the tag handling is done here.
/// </summary>
internal class FfiConverterOptionalTypeMe: FfiConverterRustBuffer<Me?> {
    public static FfiConverterOptionalTypeMe INSTANCE = new FfiConverterOptionalTypeMe();

    public override Me? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeMe.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Me? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeMe.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// A null here writes one byte and returns, leaving the inner converter unused.
    /// </summary>
    public override void Write(Me? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeMe.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// Media optional converter with the presence tag ahead of the payload.
/// </summary>
internal class FfiConverterOptionalTypeMedia: FfiConverterRustBuffer<Media?> {
    public static FfiConverterOptionalTypeMedia INSTANCE = new FfiConverterOptionalTypeMedia();

    public override Media? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeMedia.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Adds the single tag byte to the inner size for a present value.
    /// </summary>
    public override int AllocationSize(Media? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeMedia.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(Media? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeMedia.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// MergeSuggestion optional converter.
/// </summary>
internal class FfiConverterOptionalTypeMergeSuggestion: FfiConverterRustBuffer<MergeSuggestion?> {
    public static FfiConverterOptionalTypeMergeSuggestion INSTANCE = new FfiConverterOptionalTypeMergeSuggestion();

    /// <summary>
    /// Tag 0 yields null. Any other tag means a MergeSuggestion payload follows immediately.
    /// </summary>
    public override MergeSuggestion? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeMergeSuggestion.INSTANCE.Read(stream);
    }

    public override int AllocationSize(MergeSuggestion? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeMergeSuggestion.INSTANCE.AllocationSize(value!);
        }
    }

    public override void Write(MergeSuggestion? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeMergeSuggestion.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// NameSetting optional converter.
/// </summary>
internal class FfiConverterOptionalTypeNameSetting: FfiConverterRustBuffer<NameSetting?> {
    public static FfiConverterOptionalTypeNameSetting INSTANCE = new FfiConverterOptionalTypeNameSetting();

    public override NameSetting? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeNameSetting.INSTANCE.Read(stream);
    }

    public override int AllocationSize(NameSetting? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeNameSetting.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Tag and payload are written back to back, matching the order Read consumes them.
    /// </summary>
    public override void Write(NameSetting? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeNameSetting.INSTANCE.Write(value!, stream);
        }
    }
}




/// <summary>
/// NotificationCall optional converter, built the same way as the others in this file.
/// </summary>
internal class FfiConverterOptionalTypeNotificationCall: FfiConverterRustBuffer<NotificationCall?> {
    public static FfiConverterOptionalTypeNotificationCall INSTANCE = new FfiConverterOptionalTypeNotificationCall();

    public override NotificationCall? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeNotificationCall.INSTANCE.Read(stream);
    }

    /// <summary>
    /// One byte for null, or one byte plus the inner size for a present NotificationCall.
    /// </summary>
    public override int AllocationSize(NotificationCall? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeNotificationCall.INSTANCE.AllocationSize(value!);
        }
    }

    /// <summary>
    /// Writes tag 0 for null, or tag 1 followed by FfiConverterTypeNotificationCall's encoding.
    /// </summary>
    public override void Write(NotificationCall? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeNotificationCall.INSTANCE.Write(value!, stream);
        }
    }
}
