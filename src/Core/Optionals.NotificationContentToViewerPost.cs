/*
 * Translates optional values to and from a big-endian byte stream by putting one tag byte in front
 * of the payload. Write emits 0 for null, or 1 followed by the bytes produced by the matching
 * FfiConverterType… converter. Read mirrors this by consuming the tag first and handing the rest
 * of the stream to that same inner converter. AllocationSize reports the same layout, 1 byte for
 * null and 1 plus the inner size otherwise, so a buffer sized from it matches what Write produces.
 * No converter keeps state of its own; each is reached through its static INSTANCE field and
 * passes all payload work to the inner converter's INSTANCE.
 */
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeNotificationContent: FfiConverterRustBuffer<NotificationContent?> {
        /// <summary>
        /// Shared singleton for optional NotificationContent values; the class declares no instance
        /// fields, so one object can serve every call.
        /// </summary>
        public static FfiConverterOptionalTypeNotificationContent INSTANCE = new FfiConverterOptionalTypeNotificationContent();

        /// <summary>
        /// Consumes exactly one tag byte before deciding, which leaves the stream positioned at the
        /// payload when one follows. For example, a leading 00 yields null after one byte, while a
        /// leading 01 hands the stream to the inner converter.
        /// </summary>
        public override NotificationContent? Read(BigEndianStream stream) {
            // Only 0 means absent; any other tag byte, not just 1, is taken as present and leads
            // to reading a NotificationContent payload.
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeNotificationContent.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Must agree byte for byte with Write below: if an inner NotificationContent takes 20
        /// bytes this returns 21, and null returns 1 for the lone tag.
        /// </summary>
        public override int AllocationSize(NotificationContent? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeNotificationContent.INSTANCE.AllocationSize((NotificationContent)value);
            }
        }

        /// <summary>
        /// The tag is written before the payload because Read inspects the tag first; reversing the
        /// order would make Read take the first payload byte as the tag.
        /// </summary>
        public override void Write(NotificationContent? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeNotificationContent.INSTANCE.Write((NotificationContent)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeOpenLink: FfiConverterRustBuffer<OpenLink?> {
        public static FfiConverterOptionalTypeOpenLink INSTANCE = new FfiConverterOptionalTypeOpenLink();

        /// <summary>
        /// Returns null after reading one byte; otherwise FfiConverterTypeOpenLink reads the rest,
        /// so the bytes consumed are 1 plus whatever that reader takes.
        /// </summary>
        public override OpenLink? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeOpenLink.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Sizing follows the tag layout: 1 for null, and for a present OpenLink the inner size
        /// plus 1, so an inner size of 8 becomes 9.
        /// </summary>
        public override int AllocationSize(OpenLink? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeOpenLink.INSTANCE.AllocationSize((OpenLink)value);
            }
        }

        public override void Write(OpenLink? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeOpenLink.INSTANCE.Write((OpenLink)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeOpenRoom: FfiConverterRustBuffer<OpenRoom?> {
        public static FfiConverterOptionalTypeOpenRoom INSTANCE = new FfiConverterOptionalTypeOpenRoom();

        /// <summary>
        /// Decodes the presence flag, then either stops or reads an OpenRoom from the same stream,
        /// leaving the position after the payload for whatever value the caller reads next.
        /// </summary>
        public override OpenRoom? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeOpenRoom.INSTANCE.Read(stream);
        }

        public override int AllocationSize(OpenRoom? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeOpenRoom.INSTANCE.AllocationSize((OpenRoom)value);
            }
        }

        public override void Write(OpenRoom? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                // This converter adds no length prefix of its own: the tag is followed directly by
                // whatever FfiConverterTypeOpenRoom writes.
                stream.WriteByte(1);
                FfiConverterTypeOpenRoom.INSTANCE.Write((OpenRoom)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePerson: FfiConverterRustBuffer<Person?> {
        public static FfiConverterOptionalTypePerson INSTANCE = new FfiConverterOptionalTypePerson();

        public override Person? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePerson.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Example: null gives 1, and a Person whose inner size is 40 gives 41. Changing the tag
        /// width here without changing Read and Write would put the three out of step.
        /// </summary>
        public override int AllocationSize(Person? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePerson.INSTANCE.AllocationSize((Person)value);
            }
        }

        /// <summary>
        /// Null produces a single 0 byte and nothing more, which is exactly the 1 byte
        /// AllocationSize reports for null.
        /// </summary>
        public override void Write(Person? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePerson.INSTANCE.Write((Person)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePersonChats: FfiConverterRustBuffer<PersonChats?> {
        public static FfiConverterOptionalTypePersonChats INSTANCE = new FfiConverterOptionalTypePersonChats();

        /// <summary>
        /// A 0 tag decodes to null without touching any further bytes; a nonzero tag means a
        /// PersonChats payload starts at the very next byte.
        /// </summary>
        public override PersonChats? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePersonChats.INSTANCE.Read(stream);
        }

        public override int AllocationSize(PersonChats? value) {
            if (value == null) {
                return 1;
            } else {
                // The cast is reached only after the null check, so the inner converter never
                // receives null.
                return 1 + FfiConverterTypePersonChats.INSTANCE.AllocationSize((PersonChats)value);
            }
        }

        public override void Write(PersonChats? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePersonChats.INSTANCE.Write((PersonChats)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePhoneCountry: FfiConverterRustBuffer<PhoneCountry?> {
        /// <summary>
        /// Shared converter for optional PhoneCountry values; it keeps no per-call data, so one
        /// INSTANCE serves every caller.
        /// </summary>
        public static FfiConverterOptionalTypePhoneCountry INSTANCE = new FfiConverterOptionalTypePhoneCountry();

        public override PhoneCountry? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePhoneCountry.INSTANCE.Read(stream);
        }

        public override int AllocationSize(PhoneCountry? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePhoneCountry.INSTANCE.AllocationSize((PhoneCountry)value);
            }
        }

        /// <summary>
        /// Writing 1 and then the payload is the inverse of Read, so a PhoneCountry written here
        /// reads back as present with the same inner bytes.
        /// </summary>
        public override void Write(PhoneCountry? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePhoneCountry.INSTANCE.Write((PhoneCountry)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePinBar: FfiConverterRustBuffer<PinBar?> {
        public static FfiConverterOptionalTypePinBar INSTANCE = new FfiConverterOptionalTypePinBar();

        /// <summary>
        /// Reads the tag, then returns null on 0 or the PinBar decoded by the inner converter; a
        /// stream holding only 00 is fully consumed by this call.
        /// </summary>
        public override PinBar? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePinBar.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Every present PinBar costs one byte more than its inner encoding; that extra byte is the
        /// presence tag written first by Write.
        /// </summary>
        public override int AllocationSize(PinBar? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePinBar.INSTANCE.AllocationSize((PinBar)value);
            }
        }

        public override void Write(PinBar? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePinBar.INSTANCE.Write((PinBar)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePlaceCard: FfiConverterRustBuffer<PlaceCard?> {
        public static FfiConverterOptionalTypePlaceCard INSTANCE = new FfiConverterOptionalTypePlaceCard();

        /// <summary>
        /// Decoding is driven entirely by the first byte: 0 stops with null, and anything else
        /// makes FfiConverterTypePlaceCard read the remaining PlaceCard bytes.
        /// </summary>
        public override PlaceCard? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePlaceCard.INSTANCE.Read(stream);
        }

        public override int AllocationSize(PlaceCard? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePlaceCard.INSTANCE.AllocationSize((PlaceCard)value);
            }
        }

        /// <summary>
        /// Two branches, two layouts: null writes [0], and a PlaceCard writes [1, payload…],
        /// matching the 1 and 1 + inner sizes that AllocationSize returns.
        /// </summary>
        public override void Write(PlaceCard? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePlaceCard.INSTANCE.Write((PlaceCard)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePlanPurchased: FfiConverterRustBuffer<PlanPurchased?> {
        public static FfiConverterOptionalTypePlanPurchased INSTANCE = new FfiConverterOptionalTypePlanPurchased();

        public override PlanPurchased? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePlanPurchased.INSTANCE.Read(stream);
        }

        /// <summary>
        /// With an inner size of 12, a present PlanPurchased needs 13 bytes; a null one needs just
        /// 1.
        /// </summary>
        public override int AllocationSize(PlanPurchased? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePlanPurchased.INSTANCE.AllocationSize((PlanPurchased)value);
            }
        }

        public override void Write(PlanPurchased? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                // The 1 is what tells Read a PlanPurchased payload follows; Read treats any
                // nonzero tag as present.
                stream.WriteByte(1);
                FfiConverterTypePlanPurchased.INSTANCE.Write((PlanPurchased)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePosition: FfiConverterRustBuffer<Position?> {
        public static FfiConverterOptionalTypePosition INSTANCE = new FfiConverterOptionalTypePosition();

        /// <summary>
        /// Returns null when the tag is 0; otherwise the Position payload is read immediately after
        /// the tag.
        /// </summary>
        public override Position? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePosition.INSTANCE.Read(stream);
        }

        public override int AllocationSize(Position? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePosition.INSTANCE.AllocationSize((Position)value);
            }
        }

        /// <summary>
        /// Tag first, payload second, in the order Read expects; a null Position writes just the
        /// tag.
        /// </summary>
        public override void Write(Position? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePosition.INSTANCE.Write((Position)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeQuote: FfiConverterRustBuffer<Quote?> {
        public static FfiConverterOptionalTypeQuote INSTANCE = new FfiConverterOptionalTypeQuote();

        /// <summary>
        /// Consumes one byte for the tag and, when it is nonzero, as many more as
        /// FfiConverterTypeQuote reads for the Quote.
        /// </summary>
        public override Quote? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeQuote.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Computes the encoded length without writing anything; for a Quote whose inner size is 30
        /// this returns 31.
        /// </summary>
        public override int AllocationSize(Quote? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeQuote.INSTANCE.AllocationSize((Quote)value);
            }
        }

        public override void Write(Quote? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeQuote.INSTANCE.Write((Quote)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRabbitConversation: FfiConverterRustBuffer<RabbitConversation?> {
        /// <summary>
        /// One instance is shared by every caller that handles an optional RabbitConversation.
        /// </summary>
        public static FfiConverterOptionalTypeRabbitConversation INSTANCE = new FfiConverterOptionalTypeRabbitConversation();

        public override RabbitConversation? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRabbitConversation.INSTANCE.Read(stream);
        }

        public override int AllocationSize(RabbitConversation? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeRabbitConversation.INSTANCE.AllocationSize((RabbitConversation)value);
            }
        }

        /// <summary>
        /// Writes 0 for a missing RabbitConversation; otherwise writes 1 and appends the inner
        /// encoding directly after it in the same stream.
        /// </summary>
        public override void Write(RabbitConversation? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeRabbitConversation.INSTANCE.Write((RabbitConversation)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRabbitEditing: FfiConverterRustBuffer<RabbitEditing?> {
        public static FfiConverterOptionalTypeRabbitEditing INSTANCE = new FfiConverterOptionalTypeRabbitEditing();

        /// <summary>
        /// The tag is checked with == 0, so a corrupted tag such as 2 is still treated as present
        /// and the next bytes are parsed as a RabbitEditing.
        /// </summary>
        public override RabbitEditing? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRabbitEditing.INSTANCE.Read(stream);
        }

        public override int AllocationSize(RabbitEditing? value) {
            if (value == null) {
                return 1;
            } else {
                // Adds the one tag byte to the inner size; if the inner converter reports 5 bytes,
                // the total is 6.
                return 1 + FfiConverterTypeRabbitEditing.INSTANCE.AllocationSize((RabbitEditing)value);
            }
        }

        public override void Write(RabbitEditing? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeRabbitEditing.INSTANCE.Write((RabbitEditing)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRabbitHoleSummary: FfiConverterRustBuffer<RabbitHoleSummary?> {
        public static FfiConverterOptionalTypeRabbitHoleSummary INSTANCE = new FfiConverterOptionalTypeRabbitHoleSummary();

        /// <summary>
        /// Null is decided after exactly one byte; a RabbitHoleSummary is decoded only when the tag
        /// is nonzero.
        /// </summary>
        public override RabbitHoleSummary? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRabbitHoleSummary.INSTANCE.Read(stream);
        }

        public override int AllocationSize(RabbitHoleSummary? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeRabbitHoleSummary.INSTANCE.AllocationSize((RabbitHoleSummary)value);
            }
        }

        /// <summary>
        /// The payload goes into the same stream right after the tag, so the stream's position
        /// after this call is past both.
        /// </summary>
        public override void Write(RabbitHoleSummary? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeRabbitHoleSummary.INSTANCE.Write((RabbitHoleSummary)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRabbitPlaceRequest: FfiConverterRustBuffer<RabbitPlaceRequest?> {
        public static FfiConverterOptionalTypeRabbitPlaceRequest INSTANCE = new FfiConverterOptionalTypeRabbitPlaceRequest();

        public override RabbitPlaceRequest? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRabbitPlaceRequest.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Null costs 1 byte; a RabbitPlaceRequest costs 1 plus its inner size. This must stay
        /// equal to what Write emits below.
        /// </summary>
        public override int AllocationSize(RabbitPlaceRequest? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeRabbitPlaceRequest.INSTANCE.AllocationSize((RabbitPlaceRequest)value);
            }
        }

        public override void Write(RabbitPlaceRequest? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                // Marks the RabbitPlaceRequest as present before its bytes so Read can tell it
                // apart from null.
                stream.WriteByte(1);
                FfiConverterTypeRabbitPlaceRequest.INSTANCE.Write((RabbitPlaceRequest)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRoomCall: FfiConverterRustBuffer<RoomCall?> {
        public static FfiConverterOptionalTypeRoomCall INSTANCE = new FfiConverterOptionalTypeRoomCall();

        /// <summary>
        /// A leading 0 yields a null RoomCall; any other leading byte starts an inner RoomCall
        /// read.
        /// </summary>
        public override RoomCall? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRoomCall.INSTANCE.Read(stream);
        }

        public override int AllocationSize(RoomCall? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeRoomCall.INSTANCE.AllocationSize((RoomCall)value);
            }
        }

        /// <summary>
        /// Emits [0] for null, or [1] followed by the RoomCall payload, the only two shapes Read
        /// accepts.
        /// </summary>
        public override void Write(RoomCall? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeRoomCall.INSTANCE.Write((RoomCall)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeRowCall: FfiConverterRustBuffer<RowCall?> {
        public static FfiConverterOptionalTypeRowCall INSTANCE = new FfiConverterOptionalTypeRowCall();

        /// <summary>
        /// Reads one tag byte, then returns null on 0 or a RowCall decoded from the bytes that
        /// follow.
        /// </summary>
        public override RowCall? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeRowCall.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Reports 1 for null, and 1 more than the inner RowCall size otherwise; for example, an
        /// inner size of 3 gives 4.
        /// </summary>
        public override int AllocationSize(RowCall? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeRowCall.INSTANCE.AllocationSize((RowCall)value);
            }
        }

        public override void Write(RowCall? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeRowCall.INSTANCE.Write((RowCall)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeScrollTo: FfiConverterRustBuffer<ScrollTo?> {
        public static FfiConverterOptionalTypeScrollTo INSTANCE = new FfiConverterOptionalTypeScrollTo();

        /// <summary>
        /// An optional ScrollTo round-trips through this method and Write below: the tag byte Write
        /// emits is the one tested here.
        /// </summary>
        public override ScrollTo? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeScrollTo.INSTANCE.Read(stream);
        }

        public override int AllocationSize(ScrollTo? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeScrollTo.INSTANCE.AllocationSize((ScrollTo)value);
            }
        }

        /// <summary>
        /// Null produces a one-byte encoding; a ScrollTo produces the tag followed by the inner
        /// converter's bytes.
        /// </summary>
        public override void Write(ScrollTo? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeScrollTo.INSTANCE.Write((ScrollTo)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeSeen: FfiConverterRustBuffer<Seen?> {
        public static FfiConverterOptionalTypeSeen INSTANCE = new FfiConverterOptionalTypeSeen();

        /// <summary>
        /// When the tag is 0 no Seen payload is read, so the next value in the stream starts right
        /// after that single byte.
        /// </summary>
        public override Seen? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeSeen.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Example: a Seen whose inner encoding is 16 bytes needs 17 here; null needs 1.
        /// </summary>
        public override int AllocationSize(Seen? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeSeen.INSTANCE.AllocationSize((Seen)value);
            }
        }

        public override void Write(Seen? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeSeen.INSTANCE.Write((Seen)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeSendOn: FfiConverterRustBuffer<SendOn?> {
        public static FfiConverterOptionalTypeSendOn INSTANCE = new FfiConverterOptionalTypeSendOn();

        /// <summary>
        /// Decodes an optional SendOn: null on a 0 tag, otherwise the inner converter's result.
        /// </summary>
        public override SendOn? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeSendOn.INSTANCE.Read(stream);
        }

        public override int AllocationSize(SendOn? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeSendOn.INSTANCE.AllocationSize((SendOn)value);
            }
        }

        /// <summary>
        /// Both branches start with the tag byte; only the present case appends a payload.
        /// </summary>
        public override void Write(SendOn? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeSendOn.INSTANCE.Write((SendOn)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeSendOnSetting: FfiConverterRustBuffer<SendOnSetting?> {
        public static FfiConverterOptionalTypeSendOnSetting INSTANCE = new FfiConverterOptionalTypeSendOnSetting();

        /// <summary>
        /// An optional SendOnSetting is read as a one-byte flag followed, when the flag is nonzero,
        /// by the inner converter's encoding.
        /// </summary>
        public override SendOnSetting? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeSendOnSetting.INSTANCE.Read(stream);
        }

        public override int AllocationSize(SendOnSetting? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeSendOnSetting.INSTANCE.AllocationSize((SendOnSetting)value);
            }
        }

        /// <summary>
        /// Null writes one 0 byte; a value writes 1 and then delegates, keeping the layout Read
        /// relies on.
        /// </summary>
        public override void Write(SendOnSetting? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeSendOnSetting.INSTANCE.Write((SendOnSetting)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeShareFile: FfiConverterRustBuffer<ShareFile?> {
        public static FfiConverterOptionalTypeShareFile INSTANCE = new FfiConverterOptionalTypeShareFile();

        /// <summary>
        /// Returns null after a single 0 byte; otherwise FfiConverterTypeShareFile decodes the
        /// ShareFile that follows the tag.
        /// </summary>
        public override ShareFile? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeShareFile.INSTANCE.Read(stream);
        }

        public override int AllocationSize(ShareFile? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeShareFile.INSTANCE.AllocationSize((ShareFile)value);
            }
        }

        /// <summary>
        /// The ShareFile payload is written straight after the 1 tag, with no padding or separator
        /// of its own.
        /// </summary>
        public override void Write(ShareFile? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeShareFile.INSTANCE.Write((ShareFile)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeToast: FfiConverterRustBuffer<Toast?> {
        public static FfiConverterOptionalTypeToast INSTANCE = new FfiConverterOptionalTypeToast();

        /// <summary>
        /// A 0 tag yields null; any nonzero tag leads to reading a Toast.
        /// </summary>
        public override Toast? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeToast.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Gives 1 for a null Toast and 1 + inner size for a present one, e.g. 10 becomes 11.
        /// </summary>
        public override int AllocationSize(Toast? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeToast.INSTANCE.AllocationSize((Toast)value);
            }
        }

        public override void Write(Toast? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeToast.INSTANCE.Write((Toast)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeVerificationSheet: FfiConverterRustBuffer<VerificationSheet?> {
        public static FfiConverterOptionalTypeVerificationSheet INSTANCE = new FfiConverterOptionalTypeVerificationSheet();

        /// <summary>
        /// Reads the presence byte, then either returns null or a VerificationSheet read by the
        /// inner converter from the same position.
        /// </summary>
        public override VerificationSheet? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeVerificationSheet.INSTANCE.Read(stream);
        }

        public override int AllocationSize(VerificationSheet? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeVerificationSheet.INSTANCE.AllocationSize((VerificationSheet)value);
            }
        }

        /// <summary>
        /// Writes the flag first so Read can branch on it, then the VerificationSheet bytes when
        /// present.
        /// </summary>
        public override void Write(VerificationSheet? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeVerificationSheet.INSTANCE.Write((VerificationSheet)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeViewer: FfiConverterRustBuffer<Viewer?> {
        public static FfiConverterOptionalTypeViewer INSTANCE = new FfiConverterOptionalTypeViewer();

        /// <summary>
        /// Null when the first byte is 0; otherwise the Viewer decoded from the rest of the stream.
        /// </summary>
        public override Viewer? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeViewer.INSTANCE.Read(stream);
        }

        public override int AllocationSize(Viewer? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeViewer.INSTANCE.AllocationSize((Viewer)value);
            }
        }

        /// <summary>
        /// A null Viewer occupies one byte and a present one occupies one byte plus its payload.
        /// </summary>
        public override void Write(Viewer? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeViewer.INSTANCE.Write((Viewer)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeViewerPost: FfiConverterRustBuffer<ViewerPost?> {
        public static FfiConverterOptionalTypeViewerPost INSTANCE = new FfiConverterOptionalTypeViewerPost();

        /// <summary>
        /// Decodes an optional ViewerPost with the same tag scheme: 0 gives null, and anything else
        /// reads a payload.
        /// </summary>
        public override ViewerPost? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeViewerPost.INSTANCE.Read(stream);
        }

        public override int AllocationSize(ViewerPost? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeViewerPost.INSTANCE.AllocationSize((ViewerPost)value);
            }
        }

        /// <summary>
        /// Emits [0] or [1, payload…]; the byte total equals AllocationSize for the same value.
        /// </summary>
        public override void Write(ViewerPost? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeViewerPost.INSTANCE.Write((ViewerPost)value, stream);
            }
        }
    }
}
namespace FenteLix.Core {
    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeBridgeNetwork: FfiConverterRustBuffer<BridgeNetwork?> {
        /// <summary>
        /// Shared instance for optional BridgeNetwork values; the class declares no fields.
        /// </summary>
        public static FfiConverterOptionalTypeBridgeNetwork INSTANCE = new FfiConverterOptionalTypeBridgeNetwork();

        /// <summary>
        /// Decoding starts by consuming the tag byte, so a null BridgeNetwork uses exactly one byte
        /// of the stream.
        /// </summary>
        public override BridgeNetwork? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream);
        }

        public override int AllocationSize(BridgeNetwork? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize((BridgeNetwork)value);
            }
        }

        /// <summary>
        /// Writes 0 for null; otherwise writes 1 and then the inner encoding of the BridgeNetwork.
        /// </summary>
        public override void Write(BridgeNetwork? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeBridgeNetwork.INSTANCE.Write((BridgeNetwork)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeCameraShape: FfiConverterRustBuffer<CameraShape?> {
        public static FfiConverterOptionalTypeCameraShape INSTANCE = new FfiConverterOptionalTypeCameraShape();

        /// <summary>
        /// Returns null on a 0 tag; for any other tag, FfiConverterTypeCameraShape reads the value
        /// from the next byte on.
        /// </summary>
        public override CameraShape? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeCameraShape.INSTANCE.Read(stream);
        }

        /// <summary>
        /// One tag byte plus the inner size; a null CameraShape needs just the tag.
        /// </summary>
        public override int AllocationSize(CameraShape? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeCameraShape.INSTANCE.AllocationSize((CameraShape)value);
            }
        }

        public override void Write(CameraShape? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeCameraShape.INSTANCE.Write((CameraShape)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeFilterFocus: FfiConverterRustBuffer<FilterFocus?> {
        public static FfiConverterOptionalTypeFilterFocus INSTANCE = new FfiConverterOptionalTypeFilterFocus();

        /// <summary>
        /// Reads the flag byte, then either null or a FilterFocus decoded by the inner converter.
        /// </summary>
        public override FilterFocus? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeFilterFocus.INSTANCE.Read(stream);
        }

        public override int AllocationSize(FilterFocus? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeFilterFocus.INSTANCE.AllocationSize((FilterFocus)value);
            }
        }

        /// <summary>
        /// Tag before payload, matching Read; null writes the tag alone.
        /// </summary>
        public override void Write(FilterFocus? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeFilterFocus.INSTANCE.Write((FilterFocus)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeJoinRule: FfiConverterRustBuffer<JoinRule?> {
        public static FfiConverterOptionalTypeJoinRule INSTANCE = new FfiConverterOptionalTypeJoinRule();

        /// <summary>
        /// A 0 tag means no JoinRule; any other tag means one follows immediately.
        /// </summary>
        public override JoinRule? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeJoinRule.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Example: an inner JoinRule size of 4 gives 5, and null gives 1. Write must emit exactly
        /// this many bytes.
        /// </summary>
        public override int AllocationSize(JoinRule? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeJoinRule.INSTANCE.AllocationSize((JoinRule)value);
            }
        }

        public override void Write(JoinRule? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeJoinRule.INSTANCE.Write((JoinRule)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypePlaceKind: FfiConverterRustBuffer<PlaceKind?> {
        public static FfiConverterOptionalTypePlaceKind INSTANCE = new FfiConverterOptionalTypePlaceKind();

        /// <summary>
        /// Consumes the tag, then returns null or the PlaceKind read right after it.
        /// </summary>
        public override PlaceKind? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypePlaceKind.INSTANCE.Read(stream);
        }

        public override int AllocationSize(PlaceKind? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypePlaceKind.INSTANCE.AllocationSize((PlaceKind)value);
            }
        }

        /// <summary>
        /// Null becomes the single byte 0; a PlaceKind becomes 1 followed by its encoding.
        /// </summary>
        public override void Write(PlaceKind? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypePlaceKind.INSTANCE.Write((PlaceKind)value, stream);
            }
        }
    }



    /// <summary>
    /// Helper class used by the functional API
    /// </summary>
    internal class FfiConverterOptionalTypeState: FfiConverterRustBuffer<State?> {
        public static FfiConverterOptionalTypeState INSTANCE = new FfiConverterOptionalTypeState();

        /// <summary>
        /// A 0 first byte returns a null State without reading further; otherwise the State payload
        /// is read from the next byte.
        /// </summary>
        public override State? Read(BigEndianStream stream) {
            if (stream.ReadByte() == 0) {
                return null;
            }
            return FfiConverterTypeState.INSTANCE.Read(stream);
        }

        /// <summary>
        /// Reports 1 for null and 1 + inner size for a State, the same count Write produces.
        /// </summary>
        public override int AllocationSize(State? value) {
            if (value == null) {
                return 1;
            } else {
                return 1 + FfiConverterTypeState.INSTANCE.AllocationSize((State)value);
            }
        }

        /// <summary>
        /// The tag must come first because Read branches on it before reading any State bytes.
        /// </summary>
        public override void Write(State? value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteByte(0);
            } else {
                stream.WriteByte(1);
                FfiConverterTypeState.INSTANCE.Write((State)value, stream);
            }
        }
    }
}
