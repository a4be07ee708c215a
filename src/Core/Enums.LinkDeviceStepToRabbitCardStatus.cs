/*
 * Converts a set of enums, one variant type and one error type to and from a BigEndianStream, with
 * one FfiConverterRustBuffer subclass per type. Each converter has a shared INSTANCE and three
 * overrides. Read decodes a 32-bit tag and returns the matching value. AllocationSize reports how
 * many bytes a value takes. Write emits the same tag that Read maps back to that value. Tags are
 * numbered from 1 in case order. Only LinkDeviceStep.CheckCode and the two NotifyException
 * variants carry data, a string written after the tag through FfiConverterString. Unknown tags on
 * read and unmatched values on write throw InternalException, and AllocationSize must agree byte
 * for byte with what Write emits.
 */
using System;
using System.Runtime;


#pragma warning disable 8019
#pragma warning restore 8019

namespace FenteLix.Core {
/// <summary>
/// Encodes LinkDeviceStep, whose variants are nested classes rather than enum members, so each case
/// matches on the runtime type. Six variants are tag-only, and CheckCode also carries a Code string
/// after its tag.
/// </summary>
class FfiConverterTypeLinkDeviceStep: FfiConverterRustBuffer<LinkDeviceStep> {
    /// <summary>
    /// Typed as the base converter rather than this class, so callers reach Read, AllocationSize
    /// and Write only through the base-class overrides. The class has no fields, so one shared
    /// instance can serve every call.
    /// </summary>
    public static FfiConverterRustBuffer<LinkDeviceStep> INSTANCE = new FfiConverterTypeLinkDeviceStep();

    /// <summary>
    /// Reads the 4-byte tag first, and only tag 3 reads further, consuming one string for
    /// CheckCode. The stream is left just past this value. The tag-only variants are created as new
    /// objects on every read rather than shared.
    /// </summary>
    public override LinkDeviceStep Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new LinkDeviceStep.Scan();
            case 2: return new LinkDeviceStep.Connecting();
            // The Code string sits directly after tag 3 in the stream, and Write emits it in the
            // same position, so these two places must change together.
            case 3: return new LinkDeviceStep.CheckCode(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 4: return new LinkDeviceStep.Approve();
            case 5: return new LinkDeviceStep.Syncing();
            case 6: return new LinkDeviceStep.Done();
            case 7: return new LinkDeviceStep.Failed();
            // Tag 0, negative tags and anything above 7 land here. For example, a stream holding 8
            // throws InternalException with "invalid enum value '8'".
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkDeviceStep.Read()");
        }
    }

    /// <summary>
    /// Must return exactly what Write emits for the same value: 4 bytes for the tag, plus the
    /// string's size for CheckCode only. A mismatch would misreport the space the value needs.
    /// </summary>
    public override int AllocationSize(LinkDeviceStep value) {
        switch(value) {
            case LinkDeviceStep.Scan: {
                return 4;
            }
            case LinkDeviceStep.Connecting: {
                return 4;
            }
            case LinkDeviceStep.CheckCode v1: {
                // For example, if FfiConverterString sizes the code at 10 bytes, this returns 4 +
                // 10 = 14.
                return
                    4
                    + FfiConverterString.INSTANCE.AllocationSize(v1.Code)
                ;
            }
            case LinkDeviceStep.Approve: {
                return 4;
            }
            case LinkDeviceStep.Syncing: {
                return 4;
            }
            case LinkDeviceStep.Done: {
                return 4;
            }
            case LinkDeviceStep.Failed: {
                return 4;
            }
            // A null value matches none of the type patterns and ends here. Its message shows ''
            // because interpolating null yields an empty string.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkDeviceStep.AllocationSize()");
        }
    }

    /// <summary>
    /// Each case writes the tag that Read maps back to the same variant. Reordering the case blocks
    /// changes nothing, but changing a number changes the bytes and must be mirrored in Read.
    /// </summary>
    public override void Write(LinkDeviceStep value, BigEndianStream stream) {
        switch(value) {
            case LinkDeviceStep.Scan: {
                stream.WriteInt(1);
                break;
            }
            case LinkDeviceStep.Connecting: {
                stream.WriteInt(2);
                break;
            }
            case LinkDeviceStep.CheckCode code: {
                stream.WriteInt(3);
                // Writes the code after the tag, the order Read follows for tag 3.
                FfiConverterString.INSTANCE.Write(code.Code, stream);
                break;
            }
            case LinkDeviceStep.Approve: {
                stream.WriteInt(4);
                break;
            }
            case LinkDeviceStep.Syncing: {
                stream.WriteInt(5);
                break;
            }
            case LinkDeviceStep.Done: {
                stream.WriteInt(6);
                break;
            }
            case LinkDeviceStep.Failed: {
                stream.WriteInt(7);
                break;
            }
            // Reached by null or by any LinkDeviceStep subtype not listed above, before any bytes
            // are written.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkDeviceStep.Write()");
        }
    }
}




/// <summary>
/// Maps LinkImageShape as Wide 1, Square 2, None 3. These numbers are written explicitly and are
/// never taken from the enum's underlying values, so the two can differ.
/// </summary>
class FfiConverterTypeLinkImageShape: FfiConverterRustBuffer<LinkImageShape> {
    public static FfiConverterTypeLinkImageShape INSTANCE = new FfiConverterTypeLinkImageShape();

    public override LinkImageShape Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            // For example, a stream holding 2 reads back as Square, and 0 or 4 falls to the
            // default and throws.
            case 1: return LinkImageShape.Wide;
            case 2: return LinkImageShape.Square;
            case 3: return LinkImageShape.None;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkImageShape.Read()");
        }
    }

    /// <summary>
    /// Every value is one int tag, so the size is fixed at 4 and the value is not inspected. An
    /// undefined enum value therefore passes here and is only rejected when Write reaches its
    /// default.
    /// </summary>
    public override int AllocationSize(LinkImageShape value) {
        return 4;
    }

    public override void Write(LinkImageShape value, BigEndianStream stream) {
        switch(value) {
            case LinkImageShape.Wide: {
                stream.WriteInt(1);
                break;
            }
            case LinkImageShape.Square: {
                stream.WriteInt(2);
                break;
            }
            case LinkImageShape.None: {
                stream.WriteInt(3);
                break;
            }
            // Reached only by a LinkImageShape value outside the three named members, such as one
            // produced by casting an arbitrary int.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkImageShape.Write()");
        }
    }
}




/// <summary>
/// LinkStatus travels as tags 1 to 4, in the order Connected, Syncing, NeedsAttention, LoggedOut.
/// Read and Write repeat that table and must be kept in step.
/// </summary>
class FfiConverterTypeLinkStatus: FfiConverterRustBuffer<LinkStatus> {
    public static FfiConverterTypeLinkStatus INSTANCE = new FfiConverterTypeLinkStatus();

    /// <summary>
    /// For example, a stream holding 3 reads back as NeedsAttention. Any tag outside 1 to 4 throws.
    /// </summary>
    public override LinkStatus Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return LinkStatus.Connected;
            case 2: return LinkStatus.Syncing;
            case 3: return LinkStatus.NeedsAttention;
            case 4: return LinkStatus.LoggedOut;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkStatus.Read()");
        }
    }

    public override int AllocationSize(LinkStatus value) {
        // Fixed at four bytes, the single int tag Write emits for every member.
        return 4;
    }

    /// <summary>
    /// Writes only the tag, so a value round-trips through Write and Read as long as both switches
    /// keep the same numbers.
    /// </summary>
    public override void Write(LinkStatus value, BigEndianStream stream) {
        switch(value) {
            case LinkStatus.Connected: {
                stream.WriteInt(1);
                break;
            }
            case LinkStatus.Syncing: {
                stream.WriteInt(2);
                break;
            }
            case LinkStatus.NeedsAttention: {
                stream.WriteInt(3);
                break;
            }
            case LinkStatus.LoggedOut: {
                stream.WriteInt(4);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLinkStatus.Write()");
        }
    }
}




/// <summary>
/// Maps LiveKind as None 1, Ours 2, Bridged 3. None is not tag 0, so a zero in the stream is
/// rejected rather than read as None.
/// </summary>
class FfiConverterTypeLiveKind: FfiConverterRustBuffer<LiveKind> {
    public static FfiConverterTypeLiveKind INSTANCE = new FfiConverterTypeLiveKind();

    public override LiveKind Read(BigEndianStream stream) {
        // The tag is the entire encoding; nothing follows it for any LiveKind member.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return LiveKind.None;
            case 2: return LiveKind.Ours;
            case 3: return LiveKind.Bridged;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLiveKind.Read()");
        }
    }

    public override int AllocationSize(LiveKind value) {
        // Same fixed size for every member, including values Write would reject.
        return 4;
    }

    /// <summary>
    /// Mirror of Read: Ours becomes 2 on the way out and 2 becomes Ours on the way in.
    /// </summary>
    public override void Write(LiveKind value, BigEndianStream stream) {
        switch(value) {
            case LiveKind.None: {
                stream.WriteInt(1);
                break;
            }
            case LiveKind.Ours: {
                stream.WriteInt(2);
                break;
            }
            case LiveKind.Bridged: {
                stream.WriteInt(3);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeLiveKind.Write()");
        }
    }
}




/// <summary>
/// Six music services are tagged 1 to 6, Spotify first and Deezer last. A new service needs a fresh
/// number in both switches.
/// </summary>
class FfiConverterTypeMusicService: FfiConverterRustBuffer<MusicService> {
    public static FfiConverterTypeMusicService INSTANCE = new FfiConverterTypeMusicService();

    public override MusicService Read(BigEndianStream stream) {
        // For example, 5 reads back as Tidal, and 7 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return MusicService.Spotify;
            case 2: return MusicService.AppleMusic;
            case 3: return MusicService.YouTubeMusic;
            case 4: return MusicService.SoundCloud;
            case 5: return MusicService.Tidal;
            case 6: return MusicService.Deezer;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeMusicService.Read()");
        }
    }

    public override int AllocationSize(MusicService value) {
        // Four bytes regardless of the service, matching the single WriteInt call in each Write
        // case.
        return 4;
    }

    /// <summary>
    /// Emits one tag per service. Nothing about the service beyond the tag is written.
    /// </summary>
    public override void Write(MusicService value, BigEndianStream stream) {
        switch(value) {
            case MusicService.Spotify: {
                stream.WriteInt(1);
                break;
            }
            case MusicService.AppleMusic: {
                stream.WriteInt(2);
                break;
            }
            case MusicService.YouTubeMusic: {
                stream.WriteInt(3);
                break;
            }
            case MusicService.SoundCloud: {
                stream.WriteInt(4);
                break;
            }
            case MusicService.Tidal: {
                stream.WriteInt(5);
                break;
            }
            case MusicService.Deezer: {
                stream.WriteInt(6);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeMusicService.Write()");
        }
    }
}




/// <summary>
/// NoticeKind is tagged Dm 1, Group 2, Invite 3, CallStarted 4, Ring 5, carrying no data beyond the
/// tag.
/// </summary>
class FfiConverterTypeNoticeKind: FfiConverterRustBuffer<NoticeKind> {
    public static FfiConverterTypeNoticeKind INSTANCE = new FfiConverterTypeNoticeKind();

    public override NoticeKind Read(BigEndianStream stream) {
        // A tag of 6 or more, or below 1, is treated as corrupt input and throws rather than being
        // mapped to a fallback kind.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return NoticeKind.Dm;
            case 2: return NoticeKind.Group;
            case 3: return NoticeKind.Invite;
            case 4: return NoticeKind.CallStarted;
            case 5: return NoticeKind.Ring;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNoticeKind.Read()");
        }
    }

    public override int AllocationSize(NoticeKind value) {
        // Constant size, since no NoticeKind member carries a payload.
        return 4;
    }

    /// <summary>
    /// The numbers here must match Read case for case; for example, Ring is written as 5 and 5
    /// reads back as Ring.
    /// </summary>
    public override void Write(NoticeKind value, BigEndianStream stream) {
        switch(value) {
            case NoticeKind.Dm: {
                stream.WriteInt(1);
                break;
            }
            case NoticeKind.Group: {
                stream.WriteInt(2);
                break;
            }
            case NoticeKind.Invite: {
                stream.WriteInt(3);
                break;
            }
            case NoticeKind.CallStarted: {
                stream.WriteInt(4);
                break;
            }
            case NoticeKind.Ring: {
                stream.WriteInt(5);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNoticeKind.Write()");
        }
    }
}




/// <summary>
/// NotificationPreview is tagged Full 1, NameOnly 2, Nothing 3. Nothing is an ordinary member with
/// its own tag, not a missing value.
/// </summary>
class FfiConverterTypeNotificationPreview: FfiConverterRustBuffer<NotificationPreview> {
    public static FfiConverterTypeNotificationPreview INSTANCE = new FfiConverterTypeNotificationPreview();

    public override NotificationPreview Read(BigEndianStream stream) {
        // Only the three tags above are accepted; anything else throws.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return NotificationPreview.Full;
            case 2: return NotificationPreview.NameOnly;
            case 3: return NotificationPreview.Nothing;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNotificationPreview.Read()");
        }
    }

    public override int AllocationSize(NotificationPreview value) {
        // Always four bytes, including for Nothing, because it is written as tag 3 like any other
        // member.
        return 4;
    }

    /// <summary>
    /// A round trip through Write and Read returns the same member for each of the three named
    /// values.
    /// </summary>
    public override void Write(NotificationPreview value, BigEndianStream stream) {
        switch(value) {
            case NotificationPreview.Full: {
                stream.WriteInt(1);
                break;
            }
            case NotificationPreview.NameOnly: {
                stream.WriteInt(2);
                break;
            }
            case NotificationPreview.Nothing: {
                stream.WriteInt(3);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNotificationPreview.Write()");
        }
    }
}




/// <summary>
/// Error type whose variants are nested subclasses that only pass a message up to the base. The
/// constructor is private, so only types nested inside NotifyException can derive from it directly.
/// </summary>
class NotifyException : UniffiException {
    private NotifyException(String message) : base(message) {
    }

    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class SignedOut(String message) : NotifyException(message) {
        
    }
    /// <summary>
    /// Failed carries only its message, like SignedOut, so the converter tells the two apart solely
    /// by their tags.
    /// </summary>
    public class Failed(String message) : NotifyException(message) {
        
    }
}




/// <summary>
/// Converter for NotifyException, also declared as CallStatusErrorHandler&lt;NotifyException&gt; so
/// the same INSTANCE can be used where that handler type is expected. Both variants use the same
/// layout: a tag, then the message string.
/// </summary>
class FfiConverterTypeNotifyError : FfiConverterRustBuffer<NotifyException>, CallStatusErrorHandler<NotifyException> {
    public static FfiConverterTypeNotifyError INSTANCE = new FfiConverterTypeNotifyError();

    /// <summary>
    /// Both tags read a message string after the tag. The exception is constructed and returned,
    /// not thrown, and throwing it is left to the caller.
    /// </summary>
    public override NotifyException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new NotifyException.SignedOut(FfiConverterString.INSTANCE.Read(stream));
            case 2: return new NotifyException.Failed(FfiConverterString.INSTANCE.Read(stream));
            // Unknown tags throw InternalException rather than producing a NotifyException, so a
            // corrupt error tag surfaces as a different exception type.
            default: throw new InternalException($"invalid error value '{value}' in FfiConverterTypeNotifyError.Read()");
        }
    }

    public override int AllocationSize(NotifyException value) {
        // The size does not depend on the variant: 4 tag bytes plus the message. For example, a
        // message FfiConverterString sizes at 20 bytes gives 24.
        return 4 + FfiConverterString.INSTANCE.AllocationSize(value.Message);
    }

    /// <summary>
    /// The switch writes only the tag, and the message is written once after it for whichever
    /// variant matched.
    /// </summary>
    public override void Write(NotifyException value, BigEndianStream stream) {
        switch(value) {
            case NotifyException.SignedOut: {
                stream.WriteInt(1);
                break;
            }
            case NotifyException.Failed: {
                stream.WriteInt(2);
                break;
            }
            // An unmatched value, including null, throws here before the tag or message is
            // written, so the stream is left untouched.
            default: throw new InternalException($"invalid error value '{value}' in FfiConverterTypeNotifyError.Write()");    }
        // Runs after either case's break, so the message always follows the tag, the order Read
        // expects.
        FfiConverterString.INSTANCE.Write(value.Message, stream);
    }
}



/// <summary>
/// NotifyMode is tagged Default 1, All 2, Mentions 3, Mute 4. The member named Default is an
/// ordinary tagged value here.
/// </summary>
class FfiConverterTypeNotifyMode: FfiConverterRustBuffer<NotifyMode> {
    public static FfiConverterTypeNotifyMode INSTANCE = new FfiConverterTypeNotifyMode();

    public override NotifyMode Read(BigEndianStream stream) {
        // For example, 4 reads back as Mute, and 0 is rejected rather than read as Default.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return NotifyMode.Default;
            case 2: return NotifyMode.All;
            case 3: return NotifyMode.Mentions;
            case 4: return NotifyMode.Mute;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNotifyMode.Read()");
        }
    }

    public override int AllocationSize(NotifyMode value) {
        // Four bytes for every mode, since no mode carries data.
        return 4;
    }

    /// <summary>
    /// Each mode writes its own tag, so the mapping to 1 to 4 must stay identical to Read's.
    /// </summary>
    public override void Write(NotifyMode value, BigEndianStream stream) {
        switch(value) {
            case NotifyMode.Default: {
                stream.WriteInt(1);
                break;
            }
            case NotifyMode.All: {
                stream.WriteInt(2);
                break;
            }
            case NotifyMode.Mentions: {
                stream.WriteInt(3);
                break;
            }
            case NotifyMode.Mute: {
                stream.WriteInt(4);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeNotifyMode.Write()");
        }
    }
}




/// <summary>
/// PlaceKind has 22 members tagged 1 to 22 in the order listed, with Other last at 22. Each number
/// is fixed per case, so a new kind needs its own unused number in both Read and Write, and reusing
/// 22 would collide with Other.
/// </summary>
class FfiConverterTypePlaceKind: FfiConverterRustBuffer<PlaceKind> {
    public static FfiConverterTypePlaceKind INSTANCE = new FfiConverterTypePlaceKind();

    public override PlaceKind Read(BigEndianStream stream) {
        // With this many members, Read and Write are easiest to keep aligned by checking that each
        // number pairs with the same name in both switches.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PlaceKind.Food;
            case 2: return PlaceKind.Coffee;
            case 3: return PlaceKind.Bar;
            case 4: return PlaceKind.Shop;
            case 5: return PlaceKind.Groceries;
            case 6: return PlaceKind.Park;
            case 7: return PlaceKind.Sport;
            case 8: return PlaceKind.Hotel;
            case 9: return PlaceKind.Transit;
            case 10: return PlaceKind.Airport;
            case 11: return PlaceKind.Health;
            case 12: return PlaceKind.Pharmacy;
            case 13: return PlaceKind.Education;
            case 14: return PlaceKind.Culture;
            case 15: return PlaceKind.Cinema;
            case 16: return PlaceKind.Music;
            case 17: return PlaceKind.Home;
            case 18: return PlaceKind.Work;
            case 19: return PlaceKind.Parking;
            case 20: return PlaceKind.Fuel;
            case 21: return PlaceKind.Beach;
            case 22: return PlaceKind.Other;
            // For example, tag 23 or 0 throws; Other is not used as a fallback for unknown tags.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlaceKind.Read()");
        }
    }

    public override int AllocationSize(PlaceKind value) {
        // Fixed four-byte size for every place kind.
        return 4;
    }

    /// <summary>
    /// Writes one tag per kind. For example, Parking becomes 19, which Read maps back to Parking.
    /// </summary>
    public override void Write(PlaceKind value, BigEndianStream stream) {
        switch(value) {
            case PlaceKind.Food: {
                stream.WriteInt(1);
                break;
            }
            case PlaceKind.Coffee: {
                stream.WriteInt(2);
                break;
            }
            case PlaceKind.Bar: {
                stream.WriteInt(3);
                break;
            }
            case PlaceKind.Shop: {
                stream.WriteInt(4);
                break;
            }
            case PlaceKind.Groceries: {
                stream.WriteInt(5);
                break;
            }
            case PlaceKind.Park: {
                stream.WriteInt(6);
                break;
            }
            case PlaceKind.Sport: {
                stream.WriteInt(7);
                break;
            }
            case PlaceKind.Hotel: {
                stream.WriteInt(8);
                break;
            }
            case PlaceKind.Transit: {
                stream.WriteInt(9);
                break;
            }
            case PlaceKind.Airport: {
                stream.WriteInt(10);
                break;
            }
            case PlaceKind.Health: {
                stream.WriteInt(11);
                break;
            }
            case PlaceKind.Pharmacy: {
                stream.WriteInt(12);
                break;
            }
            case PlaceKind.Education: {
                stream.WriteInt(13);
                break;
            }
            case PlaceKind.Culture: {
                stream.WriteInt(14);
                break;
            }
            case PlaceKind.Cinema: {
                stream.WriteInt(15);
                break;
            }
            case PlaceKind.Music: {
                stream.WriteInt(16);
                break;
            }
            case PlaceKind.Home: {
                stream.WriteInt(17);
                break;
            }
            case PlaceKind.Work: {
                stream.WriteInt(18);
                break;
            }
            case PlaceKind.Parking: {
                stream.WriteInt(19);
                break;
            }
            case PlaceKind.Fuel: {
                stream.WriteInt(20);
                break;
            }
            case PlaceKind.Beach: {
                stream.WriteInt(21);
                break;
            }
            case PlaceKind.Other: {
                stream.WriteInt(22);
                break;
            }
            // Reached only by a PlaceKind value outside the 22 named members.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlaceKind.Write()");
        }
    }
}




/// <summary>
/// PlanPeriod has only two tags, Monthly 1 and Yearly 2; every other tag read from the stream
/// throws.
/// </summary>
class FfiConverterTypePlanPeriod: FfiConverterRustBuffer<PlanPeriod> {
    public static FfiConverterTypePlanPeriod INSTANCE = new FfiConverterTypePlanPeriod();

    public override PlanPeriod Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PlanPeriod.Monthly;
            case 2: return PlanPeriod.Yearly;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanPeriod.Read()");
        }
    }

    public override int AllocationSize(PlanPeriod value) {
        // Fixed at four bytes like every other flat enum here.
        return 4;
    }

    /// <summary>
    /// Monthly is written as 1 and Yearly as 2, matching Read.
    /// </summary>
    public override void Write(PlanPeriod value, BigEndianStream stream) {
        switch(value) {
            case PlanPeriod.Monthly: {
                stream.WriteInt(1);
                break;
            }
            case PlanPeriod.Yearly: {
                stream.WriteInt(2);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanPeriod.Write()");
        }
    }
}




/// <summary>
/// PlanSource is tagged None 1, Apple 2, Google 3, Web 4, Gift 5. None has its own tag rather than
/// being represented by zero or by absence.
/// </summary>
class FfiConverterTypePlanSource: FfiConverterRustBuffer<PlanSource> {
    public static FfiConverterTypePlanSource INSTANCE = new FfiConverterTypePlanSource();

    public override PlanSource Read(BigEndianStream stream) {
        // For example, 5 reads back as Gift, and 6 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PlanSource.None;
            case 2: return PlanSource.Apple;
            case 3: return PlanSource.Google;
            case 4: return PlanSource.Web;
            case 5: return PlanSource.Gift;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanSource.Read()");
        }
    }

    public override int AllocationSize(PlanSource value) {
        // Four bytes, since the source is encoded by its tag alone.
        return 4;
    }

    /// <summary>
    /// The tag for each source must match Read's table exactly, or a value would read back as a
    /// different source.
    /// </summary>
    public override void Write(PlanSource value, BigEndianStream stream) {
        switch(value) {
            case PlanSource.None: {
                stream.WriteInt(1);
                break;
            }
            case PlanSource.Apple: {
                stream.WriteInt(2);
                break;
            }
            case PlanSource.Google: {
                stream.WriteInt(3);
                break;
            }
            case PlanSource.Web: {
                stream.WriteInt(4);
                break;
            }
            case PlanSource.Gift: {
                stream.WriteInt(5);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanSource.Write()");
        }
    }
}




/// <summary>
/// PlanStatus is tagged Active 1, Grace 2, Paused 3, Lapsed 4.
/// </summary>
class FfiConverterTypePlanStatus: FfiConverterRustBuffer<PlanStatus> {
    public static FfiConverterTypePlanStatus INSTANCE = new FfiConverterTypePlanStatus();

    public override PlanStatus Read(BigEndianStream stream) {
        // Only tags 1 to 4 are valid; anything else throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PlanStatus.Active;
            case 2: return PlanStatus.Grace;
            case 3: return PlanStatus.Paused;
            case 4: return PlanStatus.Lapsed;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanStatus.Read()");
        }
    }

    public override int AllocationSize(PlanStatus value) {
        // Constant four-byte size for every status.
        return 4;
    }

    /// <summary>
    /// For example, Paused is written as 3, and 3 reads back as Paused.
    /// </summary>
    public override void Write(PlanStatus value, BigEndianStream stream) {
        switch(value) {
            case PlanStatus.Active: {
                stream.WriteInt(1);
                break;
            }
            case PlanStatus.Grace: {
                stream.WriteInt(2);
                break;
            }
            case PlanStatus.Paused: {
                stream.WriteInt(3);
                break;
            }
            case PlanStatus.Lapsed: {
                stream.WriteInt(4);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanStatus.Write()");
        }
    }
}




/// <summary>
/// PlanTier is tagged Free 1, Tier2 2, Tier3 3. Here the tag numbers happen to line up with the
/// numerals in the member names.
/// </summary>
class FfiConverterTypePlanTier: FfiConverterRustBuffer<PlanTier> {
    public static FfiConverterTypePlanTier INSTANCE = new FfiConverterTypePlanTier();

    public override PlanTier Read(BigEndianStream stream) {
        // A tag of 4 or more has no tier and throws rather than clamping to the highest tier.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PlanTier.Free;
            case 2: return PlanTier.Tier2;
            case 3: return PlanTier.Tier3;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanTier.Read()");
        }
    }

    public override int AllocationSize(PlanTier value) {
        // Four bytes for every tier.
        return 4;
    }

    /// <summary>
    /// Writes the tier's tag, mirroring Read case for case.
    /// </summary>
    public override void Write(PlanTier value, BigEndianStream stream) {
        switch(value) {
            case PlanTier.Free: {
                stream.WriteInt(1);
                break;
            }
            case PlanTier.Tier2: {
                stream.WriteInt(2);
                break;
            }
            case PlanTier.Tier3: {
                stream.WriteInt(3);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlanTier.Write()");
        }
    }
}




/// <summary>
/// Platform is tagged 1 to 7, from Ios through WearOs, in the order listed.
/// </summary>
class FfiConverterTypePlatform: FfiConverterRustBuffer<Platform> {
    public static FfiConverterTypePlatform INSTANCE = new FfiConverterTypePlatform();

    public override Platform Read(BigEndianStream stream) {
        // For example, 6 reads back as WatchOs, and 8 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return Platform.Ios;
            case 2: return Platform.Android;
            case 3: return Platform.Mac;
            case 4: return Platform.Windows;
            case 5: return Platform.Linux;
            case 6: return Platform.WatchOs;
            case 7: return Platform.WearOs;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlatform.Read()");
        }
    }

    public override int AllocationSize(Platform value) {
        // Fixed four-byte size, whatever the platform.
        return 4;
    }

    /// <summary>
    /// Each platform writes only its tag. Changing a number here without changing Read would make
    /// values read back as another platform.
    /// </summary>
    public override void Write(Platform value, BigEndianStream stream) {
        switch(value) {
            case Platform.Ios: {
                stream.WriteInt(1);
                break;
            }
            case Platform.Android: {
                stream.WriteInt(2);
                break;
            }
            case Platform.Mac: {
                stream.WriteInt(3);
                break;
            }
            case Platform.Windows: {
                stream.WriteInt(4);
                break;
            }
            case Platform.Linux: {
                stream.WriteInt(5);
                break;
            }
            case Platform.WatchOs: {
                stream.WriteInt(6);
                break;
            }
            case Platform.WearOs: {
                stream.WriteInt(7);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePlatform.Write()");
        }
    }
}




/// <summary>
/// PostNetwork is tagged 1 to 9, from Instagram through Webpunk, in the order listed.
/// </summary>
class FfiConverterTypePostNetwork: FfiConverterRustBuffer<PostNetwork> {
    public static FfiConverterTypePostNetwork INSTANCE = new FfiConverterTypePostNetwork();

    public override PostNetwork Read(BigEndianStream stream) {
        // For example, 3 reads back as X, and 10 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PostNetwork.Instagram;
            case 2: return PostNetwork.Facebook;
            case 3: return PostNetwork.X;
            case 4: return PostNetwork.Bluesky;
            case 5: return PostNetwork.Threads;
            case 6: return PostNetwork.TikTok;
            case 7: return PostNetwork.YouTube;
            case 8: return PostNetwork.Reddit;
            case 9: return PostNetwork.Webpunk;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePostNetwork.Read()");
        }
    }

    public override int AllocationSize(PostNetwork value) {
        // Four bytes per network, since no network carries a payload.
        return 4;
    }

    /// <summary>
    /// Mirror of Read's mapping; Reddit is written as 8 and read back from 8.
    /// </summary>
    public override void Write(PostNetwork value, BigEndianStream stream) {
        switch(value) {
            case PostNetwork.Instagram: {
                stream.WriteInt(1);
                break;
            }
            case PostNetwork.Facebook: {
                stream.WriteInt(2);
                break;
            }
            case PostNetwork.X: {
                stream.WriteInt(3);
                break;
            }
            case PostNetwork.Bluesky: {
                stream.WriteInt(4);
                break;
            }
            case PostNetwork.Threads: {
                stream.WriteInt(5);
                break;
            }
            case PostNetwork.TikTok: {
                stream.WriteInt(6);
                break;
            }
            case PostNetwork.YouTube: {
                stream.WriteInt(7);
                break;
            }
            case PostNetwork.Reddit: {
                stream.WriteInt(8);
                break;
            }
            case PostNetwork.Webpunk: {
                stream.WriteInt(9);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePostNetwork.Write()");
        }
    }
}




/// <summary>
/// PurchaseChannel is tagged Store 1, Web 2, Nothing 3. Nothing is a real member with its own tag.
/// </summary>
class FfiConverterTypePurchaseChannel: FfiConverterRustBuffer<PurchaseChannel> {
    public static FfiConverterTypePurchaseChannel INSTANCE = new FfiConverterTypePurchaseChannel();

    public override PurchaseChannel Read(BigEndianStream stream) {
        // Only tags 1 to 3 are accepted.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PurchaseChannel.Store;
            case 2: return PurchaseChannel.Web;
            case 3: return PurchaseChannel.Nothing;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePurchaseChannel.Read()");
        }
    }

    public override int AllocationSize(PurchaseChannel value) {
        // Fixed four-byte size, including for Nothing.
        return 4;
    }

    /// <summary>
    /// Each channel writes its tag, matching Read's three cases.
    /// </summary>
    public override void Write(PurchaseChannel value, BigEndianStream stream) {
        switch(value) {
            case PurchaseChannel.Store: {
                stream.WriteInt(1);
                break;
            }
            case PurchaseChannel.Web: {
                stream.WriteInt(2);
                break;
            }
            case PurchaseChannel.Nothing: {
                stream.WriteInt(3);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypePurchaseChannel.Write()");
        }
    }
}




/// <summary>
/// RabbitCardKind is tagged 1 to 9, from Send through Live, in the order listed.
/// </summary>
class FfiConverterTypeRabbitCardKind: FfiConverterRustBuffer<RabbitCardKind> {
    public static FfiConverterTypeRabbitCardKind INSTANCE = new FfiConverterTypeRabbitCardKind();

    public override RabbitCardKind Read(BigEndianStream stream) {
        // For example, 4 reads back as Which, and 0 or 10 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return RabbitCardKind.Send;
            case 2: return RabbitCardKind.Schedule;
            case 3: return RabbitCardKind.Reminder;
            case 4: return RabbitCardKind.Which;
            case 5: return RabbitCardKind.CatchUp;
            case 6: return RabbitCardKind.Source;
            case 7: return RabbitCardKind.Download;
            case 8: return RabbitCardKind.Place;
            case 9: return RabbitCardKind.Live;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeRabbitCardKind.Read()");
        }
    }

    public override int AllocationSize(RabbitCardKind value) {
        // Four bytes for every card kind.
        return 4;
    }

    /// <summary>
    /// Writes each kind's tag, mirroring Read; Live is written as 9.
    /// </summary>
    public override void Write(RabbitCardKind value, BigEndianStream stream) {
        switch(value) {
            case RabbitCardKind.Send: {
                stream.WriteInt(1);
                break;
            }
            case RabbitCardKind.Schedule: {
                stream.WriteInt(2);
                break;
            }
            case RabbitCardKind.Reminder: {
                stream.WriteInt(3);
                break;
            }
            case RabbitCardKind.Which: {
                stream.WriteInt(4);
                break;
            }
            case RabbitCardKind.CatchUp: {
                stream.WriteInt(5);
                break;
            }
            case RabbitCardKind.Source: {
                stream.WriteInt(6);
                break;
            }
            case RabbitCardKind.Download: {
                stream.WriteInt(7);
                break;
            }
            case RabbitCardKind.Place: {
                stream.WriteInt(8);
                break;
            }
            case RabbitCardKind.Live: {
                stream.WriteInt(9);
                break;
            }
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeRabbitCardKind.Write()");
        }
    }
}




/// <summary>
/// RabbitCardStatus is tagged 1 to 8, from Asking through Info, in the order listed.
/// </summary>
class FfiConverterTypeRabbitCardStatus: FfiConverterRustBuffer<RabbitCardStatus> {
    public static FfiConverterTypeRabbitCardStatus INSTANCE = new FfiConverterTypeRabbitCardStatus();

    public override RabbitCardStatus Read(BigEndianStream stream) {
        // For example, 6 reads back as Cancelled, and 9 throws InternalException.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return RabbitCardStatus.Asking;
            case 2: return RabbitCardStatus.Editing;
            case 3: return RabbitCardStatus.Sent;
            case 4: return RabbitCardStatus.Scheduled;
            case 5: return RabbitCardStatus.Set;
            case 6: return RabbitCardStatus.Cancelled;
            case 7: return RabbitCardStatus.Failed;
            case 8: return RabbitCardStatus.Info;
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeRabbitCardStatus.Read()");
        }
    }

    public override int AllocationSize(RabbitCardStatus value) {
        // Fixed four-byte size, whatever the status.
        return 4;
    }

    /// <summary>
    /// Writes each status's tag using the same numbers Read accepts.
    /// </summary>
    public override void Write(RabbitCardStatus value, BigEndianStream stream) {
        switch(value) {
            case RabbitCardStatus.Asking: {
                stream.WriteInt(1);
                break;
            }
            case RabbitCardStatus.Editing: {
                stream.WriteInt(2);
                break;
            }
            case RabbitCardStatus.Sent: {
                stream.WriteInt(3);
                break;
            }
            case RabbitCardStatus.Scheduled: {
                stream.WriteInt(4);
                break;
            }
            case RabbitCardStatus.Set: {
                stream.WriteInt(5);
                break;
            }
            case RabbitCardStatus.Cancelled: {
                stream.WriteInt(6);
                break;
            }
            case RabbitCardStatus.Failed: {
                stream.WriteInt(7);
                break;
            }
            case RabbitCardStatus.Info: {
                stream.WriteInt(8);
                break;
            }
            // Reached only by a RabbitCardStatus value outside the eight named members, before any
            // bytes are written.
            default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeRabbitCardStatus.Write()");
        }
    }
}
}
