/*
 * Converts LineKind values to and from a big-endian byte stream. Each variant is written as a
 * 4-byte integer tag from 1 to 22, followed by its fields in a fixed order, and each field is
 * handled by the converter for its type. Read switches on the tag, AllocationSize adds up the
 * bytes a value needs, and Write emits the tag and then the fields. The three methods must agree
 * on every tag number and every field order, or one side will misread the other's buffer.
 * LinkDeviceStep is a closed set of nested records: CheckCode carries a code string, and every
 * other step carries no data and compares equal by runtime type alone.
 */
using System;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;
using System.Numerics;



namespace FenteLix.Core {
/// <summary>
/// Stateless converter for the LineKind union. The tag table in Read, AllocationSize and Write is
/// the only mapping between variants and wire numbers, so adding a variant means adding a matching
/// case to all three methods.
/// </summary>
internal class FfiConverterTypeLineKind : FfiConverterRustBuffer<LineKind>
{
    /// <summary>
    /// Shared instance through which this converter is reached. The class keeps no per-call state,
    /// so one object can serve every call.
    /// </summary>
    public static FfiConverterRustBuffer<LineKind> INSTANCE = new FfiConverterTypeLineKind();
    /// <summary>
    /// Rebuilds a LineKind from the stream's current position and leaves the stream just past the
    /// last field of that variant. The stream must already sit at a tag written by Write.
    /// </summary>
    public override LineKind Read(BigEndianStream stream)
    {
        // The tag is consumed first, so every field converter below starts reading right after
        // those 4 bytes.
        var value = stream.ReadInt();
        switch (value)
        {
            case 1:
                // C# evaluates constructor arguments left to right, and that order is what makes
                // the nested Read calls consume bytes in sequence. For tag 1 the stream holds the
                // body string, then the isEmote, isNotice and onlyEmoji flags in that order, then
                // the TextBlock sequence. Reordering the arguments would silently shift every
                // later field.
                return new LineKind.Text(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterSequenceTypeTextBlock.INSTANCE.Read(stream));
            case 2:
                // The caption uses the optional-string converter, so an image with no caption
                // still round-trips. The media field itself is required.
                return new LineKind.Image(FfiConverterTypeMedia.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
            case 3:
                // Gallery reads a sequence of media items, an optional caption and then a required
                // count label string, matching the order Write uses for tag 3.
                return new LineKind.Gallery(FfiConverterSequenceTypeMedia.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
            case 4:
                // Video carries two optional strings, caption and then duration. Because both have
                // the same type, swapping their order would not fail; it would just assign each
                // value to the wrong field.
                return new LineKind.Video(FfiConverterTypeMedia.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
            case 5:
                // Audio reads media, an optional duration, the isVoice flag and then a sequence of
                // 16-bit waveform samples.
                return new LineKind.Audio(FfiConverterTypeMedia.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterSequenceUInt16.INSTANCE.Read(stream));
            case 6:
                // File has the longest layout: media, name, optional size string, optional 32-bit
                // page count, optional preview media, and then the open label. Name and open label
                // are both plain strings, so their positions must be kept exactly as Write emits
                // them.
                return new LineKind.File(FfiConverterTypeMedia.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterOptionalUInt32.INSTANCE.Read(stream), FfiConverterOptionalTypeMedia.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
            case 7:
                // Tags 7 through 18 each wrap a single value decoded by its own converter, so the
                // layout of those payloads is set by the nested converters.
                return new LineKind.Sticker(FfiConverterTypeMedia.INSTANCE.Read(stream));
            case 8:
                return new LineKind.Poll(FfiConverterTypePoll.INSTANCE.Read(stream));
            case 9:
                return new LineKind.Gift(FfiConverterTypeGiftCard.INSTANCE.Read(stream));
            case 10:
                return new LineKind.Post(FfiConverterTypePostCard.INSTANCE.Read(stream));
            case 11:
                return new LineKind.Call(FfiConverterTypeCallCard.INSTANCE.Read(stream));
            case 12:
                return new LineKind.Story(FfiConverterTypeStoryCard.INSTANCE.Read(stream));
            case 13:
                return new LineKind.Link(FfiConverterTypeLinkCard.INSTANCE.Read(stream));
            case 14:
                return new LineKind.Music(FfiConverterTypeMusicCard.INSTANCE.Read(stream));
            case 15:
                return new LineKind.Contact(FfiConverterTypeContactCard.INSTANCE.Read(stream));
            case 16:
                return new LineKind.Place(FfiConverterTypePlaceCard.INSTANCE.Read(stream));
            case 17:
                return new LineKind.Invite(FfiConverterTypeInviteCard.INSTANCE.Read(stream));
            case 18:
                return new LineKind.Profile(FfiConverterTypeProfileCard.INSTANCE.Read(stream));
            case 19:
                // Deleted is a text string followed by a flag. Encrypted (tag 20) and Unsupported
                // (tag 21) both carry one string and differ only in their tag.
                return new LineKind.Deleted(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
            case 20:
                return new LineKind.Encrypted(FfiConverterString.INSTANCE.Read(stream));
            case 21:
                return new LineKind.Unsupported(FfiConverterString.INSTANCE.Read(stream));
            case 22:
                // Tag 22 is the highest tag this converter knows.
                return new LineKind.RabbitCard(FfiConverterTypeRabbitCard.INSTANCE.Read(stream));
            default:
                // Any other tag, such as 0 or 23, throws. By then the 4 tag bytes have been
                // consumed and nothing else has been read.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeLineKind.Read()", value));
        }
    }

    /// <summary>
    /// Returns the byte count Write produces for the same value. That is 4 bytes for the tag plus
    /// the sum of each field's size as reported by that field's own converter, so variable-length
    /// fields such as strings and sequences are measured from the actual value.
    /// </summary>
    public override int AllocationSize(LineKind value)
    {
        switch (value)
        {
            // The positional pattern deconstructs the variant into its fields so that each can be
            // measured by the converter Write uses for it.
            case LineKind.Text (var body, var isEmote, var isNotice, var onlyEmoji, var rich):
                {
                    // The constant 4 is the tag width. It has to stay in step with the WriteInt
                    // call in Write and the ReadInt call in Read.
                    return
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(body)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(isEmote)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(isNotice)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(onlyEmoji)
                        + FfiConverterSequenceTypeTextBlock.INSTANCE.AllocationSize(rich);
                }
            case LineKind.Image (var media, var caption):
                {
                    return
                        4
                        + FfiConverterTypeMedia.INSTANCE.AllocationSize(media)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(caption);
                }
            // Each Gallery item and the caption contribute their own encoded lengths, so a larger
            // item list gives a proportionally larger size.
            case LineKind.Gallery (var items, var caption, var countLabel):
                {
                    return
                        4
                        + FfiConverterSequenceTypeMedia.INSTANCE.AllocationSize(items)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(caption)
                        + FfiConverterString.INSTANCE.AllocationSize(countLabel);
                }
            case LineKind.Video (var media, var caption, var duration):
                {
                    return
                        4
                        + FfiConverterTypeMedia.INSTANCE.AllocationSize(media)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(caption)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(duration);
                }
            // The waveform sequence is measured as a whole, including whatever length prefix its
            // converter uses.
            case LineKind.Audio (var media, var duration, var isVoice, var waveform):
                {
                    return
                        4
                        + FfiConverterTypeMedia.INSTANCE.AllocationSize(media)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(duration)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(isVoice)
                        + FfiConverterSequenceUInt16.INSTANCE.AllocationSize(waveform);
                }
            // Optional fields are counted through the optional converters, so an absent size, page
            // count or preview still contributes whatever those converters use to mark absence.
            case LineKind.File (var media, var name, var size, var pages, var preview, var openLabel):
                {
                    return
                        4
                        + FfiConverterTypeMedia.INSTANCE.AllocationSize(media)
                        + FfiConverterString.INSTANCE.AllocationSize(name)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(size)
                        + FfiConverterOptionalUInt32.INSTANCE.AllocationSize(pages)
                        + FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(preview)
                        + FfiConverterString.INSTANCE.AllocationSize(openLabel);
                }
            case LineKind.Sticker (var media):
                {
                    return
                        4
                        + FfiConverterTypeMedia.INSTANCE.AllocationSize(media);
                }
            // Single-payload variants cost 4 bytes plus the nested converter's size for that
            // payload.
            case LineKind.Poll (var pollValue):
                {
                    return
                        4
                        + FfiConverterTypePoll.INSTANCE.AllocationSize(pollValue);
                }
            case LineKind.Gift (var card):
                {
                    return
                        4
                        + FfiConverterTypeGiftCard.INSTANCE.AllocationSize(card);
                }
            case LineKind.Post (var postValue):
                {
                    return
                        4
                        + FfiConverterTypePostCard.INSTANCE.AllocationSize(postValue);
                }
            case LineKind.Call (var callValue):
                {
                    return
                        4
                        + FfiConverterTypeCallCard.INSTANCE.AllocationSize(callValue);
                }
            case LineKind.Story (var storyValue):
                {
                    return
                        4
                        + FfiConverterTypeStoryCard.INSTANCE.AllocationSize(storyValue);
                }
            case LineKind.Link (var linkValue):
                {
                    return
                        4
                        + FfiConverterTypeLinkCard.INSTANCE.AllocationSize(linkValue);
                }
            case LineKind.Music (var musicValue):
                {
                    return
                        4
                        + FfiConverterTypeMusicCard.INSTANCE.AllocationSize(musicValue);
                }
            case LineKind.Contact (var contactValue):
                {
                    return
                        4
                        + FfiConverterTypeContactCard.INSTANCE.AllocationSize(contactValue);
                }
            case LineKind.Place (var placeValue):
                {
                    return
                        4
                        + FfiConverterTypePlaceCard.INSTANCE.AllocationSize(placeValue);
                }
            case LineKind.Invite (var inviteValue):
                {
                    return
                        4
                        + FfiConverterTypeInviteCard.INSTANCE.AllocationSize(inviteValue);
                }
            case LineKind.Profile (var profileValue):
                {
                    return
                        4
                        + FfiConverterTypeProfileCard.INSTANCE.AllocationSize(profileValue);
                }
            // Deleted costs the tag plus the string's size plus one boolean's size.
            case LineKind.Deleted (var words, var burned):
                {
                    return
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(words)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(burned);
                }
            case LineKind.Encrypted (var words):
                {
                    return
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(words);
                }
            case LineKind.Unsupported (var words):
                {
                    return
                        4
                        + FfiConverterString.INSTANCE.AllocationSize(words);
                }
            // The byte layout of RabbitCard is owned entirely by its nested converter.
            case LineKind.RabbitCard (var card):
                {
                    return
                        4
                        + FfiConverterTypeRabbitCard.INSTANCE.AllocationSize(card);
                }
            // Reached for a null value or for any LineKind subtype with no case above. The
            // positional patterns never match null, so null falls through to this throw.
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeLineKind.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Emits the tag and then the fields of the matched variant, in exactly the order Read consumes
    /// them.
    /// </summary>
    public override void Write(LineKind value, BigEndianStream stream)
    {
        switch (value)
        {
            case LineKind.Text (var body, var isEmote, var isNotice, var onlyEmoji, var rich):
                {
                    // Tag 1 here must equal case 1 in Read. Every field write follows in
                    // declaration order.
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(body, stream);
                    FfiConverterBoolean.INSTANCE.Write(isEmote, stream);
                    FfiConverterBoolean.INSTANCE.Write(isNotice, stream);
                    FfiConverterBoolean.INSTANCE.Write(onlyEmoji, stream);
                    FfiConverterSequenceTypeTextBlock.INSTANCE.Write(rich, stream);
                    return;
                }
            case LineKind.Image (var media, var caption):
                {
                    stream.WriteInt(2);
                    FfiConverterTypeMedia.INSTANCE.Write(media, stream);
                    // A null caption is written by the optional converter rather than skipped, so
                    // the byte layout stays positional.
                    FfiConverterOptionalString.INSTANCE.Write(caption, stream);
                    return;
                }
            case LineKind.Gallery (var items, var caption, var countLabel):
                {
                    stream.WriteInt(3);
                    // Gallery writes its item sequence first, then the optional caption, then the
                    // count label.
                    FfiConverterSequenceTypeMedia.INSTANCE.Write(items, stream);
                    FfiConverterOptionalString.INSTANCE.Write(caption, stream);
                    FfiConverterString.INSTANCE.Write(countLabel, stream);
                    return;
                }
            case LineKind.Video (var media, var caption, var duration):
                {
                    stream.WriteInt(4);
                    FfiConverterTypeMedia.INSTANCE.Write(media, stream);
                    FfiConverterOptionalString.INSTANCE.Write(caption, stream);
                    FfiConverterOptionalString.INSTANCE.Write(duration, stream);
                    return;
                }
            case LineKind.Audio (var media, var duration, var isVoice, var waveform):
                {
                    // Audio writes media, optional duration, the voice flag and the waveform, the
                    // same order Read expects for tag 5.
                    stream.WriteInt(5);
                    FfiConverterTypeMedia.INSTANCE.Write(media, stream);
                    FfiConverterOptionalString.INSTANCE.Write(duration, stream);
                    FfiConverterBoolean.INSTANCE.Write(isVoice, stream);
                    FfiConverterSequenceUInt16.INSTANCE.Write(waveform, stream);
                    return;
                }
            case LineKind.File (var media, var name, var size, var pages, var preview, var openLabel):
                {
                    // File's six fields are written in the same order AllocationSize measures
                    // them, so the size computed earlier matches the bytes produced here.
                    stream.WriteInt(6);
                    FfiConverterTypeMedia.INSTANCE.Write(media, stream);
                    FfiConverterString.INSTANCE.Write(name, stream);
                    FfiConverterOptionalString.INSTANCE.Write(size, stream);
                    FfiConverterOptionalUInt32.INSTANCE.Write(pages, stream);
                    FfiConverterOptionalTypeMedia.INSTANCE.Write(preview, stream);
                    FfiConverterString.INSTANCE.Write(openLabel, stream);
                    return;
                }
            case LineKind.Sticker (var media):
                {
                    stream.WriteInt(7);
                    FfiConverterTypeMedia.INSTANCE.Write(media, stream);
                    return;
                }
            case LineKind.Poll (var pollValue):
                {
                    // Tags 8 through 18 delegate the whole payload to one nested converter after
                    // writing the tag.
                    stream.WriteInt(8);
                    FfiConverterTypePoll.INSTANCE.Write(pollValue, stream);
                    return;
                }
            case LineKind.Gift (var card):
                {
                    stream.WriteInt(9);
                    FfiConverterTypeGiftCard.INSTANCE.Write(card, stream);
                    return;
                }
            case LineKind.Post (var postValue):
                {
                    stream.WriteInt(10);
                    FfiConverterTypePostCard.INSTANCE.Write(postValue, stream);
                    return;
                }
            case LineKind.Call (var callValue):
                {
                    stream.WriteInt(11);
                    FfiConverterTypeCallCard.INSTANCE.Write(callValue, stream);
                    return;
                }
            case LineKind.Story (var storyValue):
                {
                    stream.WriteInt(12);
                    FfiConverterTypeStoryCard.INSTANCE.Write(storyValue, stream);
                    return;
                }
            case LineKind.Link (var linkValue):
                {
                    stream.WriteInt(13);
                    FfiConverterTypeLinkCard.INSTANCE.Write(linkValue, stream);
                    return;
                }
            case LineKind.Music (var musicValue):
                {
                    stream.WriteInt(14);
                    FfiConverterTypeMusicCard.INSTANCE.Write(musicValue, stream);
                    return;
                }
            case LineKind.Contact (var contactValue):
                {
                    stream.WriteInt(15);
                    FfiConverterTypeContactCard.INSTANCE.Write(contactValue, stream);
                    return;
                }
            case LineKind.Place (var placeValue):
                {
                    stream.WriteInt(16);
                    FfiConverterTypePlaceCard.INSTANCE.Write(placeValue, stream);
                    return;
                }
            case LineKind.Invite (var inviteValue):
                {
                    stream.WriteInt(17);
                    FfiConverterTypeInviteCard.INSTANCE.Write(inviteValue, stream);
                    return;
                }
            case LineKind.Profile (var profileValue):
                {
                    stream.WriteInt(18);
                    FfiConverterTypeProfileCard.INSTANCE.Write(profileValue, stream);
                    return;
                }
            case LineKind.Deleted (var words, var burned):
                {
                    // Deleted writes its string before its flag, matching Read's argument order
                    // for tag 19.
                    stream.WriteInt(19);
                    FfiConverterString.INSTANCE.Write(words, stream);
                    FfiConverterBoolean.INSTANCE.Write(burned, stream);
                    return;
                }
            case LineKind.Encrypted (var words):
                {
                    // Encrypted and Unsupported share a layout and are told apart only by tags 20
                    // and 21.
                    stream.WriteInt(20);
                    FfiConverterString.INSTANCE.Write(words, stream);
                    return;
                }
            case LineKind.Unsupported (var words):
                {
                    stream.WriteInt(21);
                    FfiConverterString.INSTANCE.Write(words, stream);
                    return;
                }
            case LineKind.RabbitCard (var card):
                {
                    // RabbitCard uses tag 22, the last entry in the table.
                    stream.WriteInt(22);
                    FfiConverterTypeRabbitCard.INSTANCE.Write(card, stream);
                    return;
                }
            default:
                // Null and any unlisted subtype throw before anything is written to the stream.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeLineKind.Write()", value));
        }
    }
}


/// <summary>
/// Base record for the device-linking steps. It has no fields of its own; each state is one of the
/// nested records below.
/// </summary>
record LinkDeviceStep(
    ) : System.IEquatable<LinkDeviceStep> {



    /// <summary>
    /// Scan carries no data, so any two Scan instances are equal.
    /// </summary>
    public record Scan : LinkDeviceStep, System.IEquatable<Scan>{

        public Scan() : base()
        {
        }

        /// <summary>
        /// Equality is decided by runtime type alone. A null argument gives false, because
        /// other?.GetType() is null and never equals this instance's type.
        /// </summary>
        public virtual bool Equals(Scan? other)
        {
            return this.GetType() == other?.GetType();
        }
    }

    /// <summary>
    /// Connecting has no payload and compares equal to any other Connecting.
    /// </summary>
    public record Connecting : LinkDeviceStep, System.IEquatable<Connecting>{

        public Connecting() : base()
        {
        }

        public virtual bool Equals(Connecting? other)
        {
            return this.GetType() == other?.GetType();
        }
    }

    /// <summary>
    /// CheckCode is the only step with data. It keeps the built-in record equality, so two
    /// CheckCode steps are equal only when their Code strings match.
    /// </summary>
    public record CheckCode(
        string Code) : LinkDeviceStep, System.IEquatable<CheckCode>;

    /// <summary>
    /// Approve has no payload and compares equal to any other Approve.
    /// </summary>
    public record Approve : LinkDeviceStep, System.IEquatable<Approve>{

        public Approve() : base()
        {
        }

        /// <summary>
        /// Same type-only comparison as the other empty steps: equality ignores the instance and
        /// checks the runtime type.
        /// </summary>
        public virtual bool Equals(Approve? other)
        {
            return this.GetType() == other?.GetType();
        }
    }

    /// <summary>
    /// Syncing has no payload and compares equal to any other Syncing.
    /// </summary>
    public record Syncing : LinkDeviceStep, System.IEquatable<Syncing>{

        public Syncing() : base()
        {
        }

        public virtual bool Equals(Syncing? other)
        {
            return this.GetType() == other?.GetType();
        }
    }

    /// <summary>
    /// Done has no payload and compares equal to any other Done.
    /// </summary>
    public record Done : LinkDeviceStep, System.IEquatable<Done>{

        public Done() : base()
        {
        }

        public virtual bool Equals(Done? other)
        {
            return this.GetType() == other?.GetType();
        }
    }

    /// <summary>
    /// Failed carries no error detail. Any two Failed instances are equal, so they cannot be told
    /// apart by reason.
    /// </summary>
    public record Failed : LinkDeviceStep, System.IEquatable<Failed>{

        public Failed() : base()
        {
        }

        /// <summary>
        /// Compares runtime types only, so a null argument or an argument of a different type
        /// yields false.
        /// </summary>
        public virtual bool Equals(Failed? other)
        {
            return this.GetType() == other?.GetType();
        }
    }
}


}
