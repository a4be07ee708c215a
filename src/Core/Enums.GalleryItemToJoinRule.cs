/*
 * Defines the gallery-item record hierarchy and four plain enums, along with one converter per
 * type that moves values to and from a BigEndianStream. Each value is encoded as a 1-based int
 * tag, then, for GalleryItem only, that variant's fields in a fixed order, each written by its own
 * shared converter. Read, AllocationSize and Write in each converter must agree on the tag numbers
 * and field order, or the bytes read back shift and misdecode. An unknown tag or value throws
 * InternalException. Converters are reached through their static INSTANCE fields, so one object
 * serves all callers.
 */
#pragma warning disable 105
using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;
#pragma warning restore 105

namespace FenteLix.Core;

/// <summary>
/// Exception root for this module's error types, with the three standard Exception constructors
/// passed through unchanged.
/// </summary>
class UniffiException: Exception {
    public UniffiException(): base() {}
    public UniffiException(string message): base(message) {}
    public UniffiException(string message, Exception innerException): base(message, innerException) {}
}

/// <summary>
/// Thrown by every converter below when a tag read from the stream, or a value handed to Write or
/// AllocationSize, matches none of its known cases.
/// </summary>
class InternalException : UniffiException {
    public InternalException(string message) : base(message) {}
}


/// <summary>
/// Closed set of three variants, Month, Picture and File, told apart by type pattern matching in
/// FfiConverterTypeGalleryItem.
/// </summary>
record GalleryItem {
    /// <summary>
    /// The base record declares no members, so its PrintMembers returns false, and a bare
    /// GalleryItem prints as "GalleryItem { }".
    /// </summary>
    public override string ToString() {
        var builder = new StringBuilder();
        builder.Append("GalleryItem");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Each variant overrides ToString with its own short name in place of the full nested type
    /// name, and prints its members through its PrintMembers override.
    /// </summary>
    public record Month(
        string Id, string Label) : GalleryItem {
        public override string ToString() {
            var builder = new StringBuilder();
            builder.Append("Month");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Adds ", " only if the base wrote something, which it never does here, so no leading
        /// comma appears: Month("m1", "May") prints "Month { Id = m1, Label = May }".
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder) {
            if (base.PrintMembers(builder)) {
                builder.Append(", ");
            }
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", Label = ");
            builder.Append(Label);
            return true;
        }
    }

    /// <summary>
    /// Duration is the only nullable field in the hierarchy and is encoded with the optional-string
    /// converter.
    /// </summary>
    public record Picture(
        string Id, Media Media, bool IsVideo, string? Duration) : GalleryItem {
        public override string ToString() {
            var builder = new StringBuilder();
            builder.Append("Picture");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// A null Duration appends nothing, so the text ends "Duration =  }". Media is appended
        /// through its own ToString, and IsVideo prints as True or False.
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder) {
            if (base.PrintMembers(builder)) {
                builder.Append(", ");
            }
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", Media = ");
            builder.Append(Media);
            builder.Append(", IsVideo = ");
            builder.Append(IsVideo);
            builder.Append(", Duration = ");
            builder.Append(Duration);
            return true;
        }
    }

    public record File(
        string Id, string Name, string Detail, bool IsAudio) : GalleryItem {
        public override string ToString() {
            var builder = new StringBuilder();
            builder.Append("File");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Same layout as Picture. IsAudio prints as True or False.
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder) {
            if (base.PrintMembers(builder)) {
                builder.Append(", ");
            }
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", Name = ");
            builder.Append(Name);
            builder.Append(", Detail = ");
            builder.Append(Detail);
            builder.Append(", IsAudio = ");
            builder.Append(IsAudio);
            return true;
        }
    }
}

/// <summary>
/// Typed as the base converter on INSTANCE, so callers see only the
/// FfiConverterRustBuffer&lt;GalleryItem&gt; surface.
/// </summary>
class FfiConverterTypeGalleryItem: FfiConverterRustBuffer<GalleryItem> {
    public static FfiConverterRustBuffer<GalleryItem> INSTANCE = new FfiConverterTypeGalleryItem();

    /// <summary>
    /// Reads the variant tag first, then builds the matching record. C# evaluates constructor
    /// arguments left to right, so the field reads happen in the order written, which must match
    /// Write.
    /// </summary>
    public override GalleryItem Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            // Tag 1 is Month: two strings, Id then Label.
            case 1: return new GalleryItem.Month(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
            // Tag 2 is Picture: Id, Media, IsVideo, then an optional Duration.
            case 2: return new GalleryItem.Picture(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypeMedia.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
                );
            // Tag 3 is File: three strings (Id, Name, Detail), then the IsAudio boolean.
            case 3: return new GalleryItem.File(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
            // Any other tag, including 0 or a negative number, stops decoding here rather than
            // guessing a variant.
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGalleryItem.Read()");
        }
    }

    /// <summary>
    /// Gives the encoded byte count as 4 for the tag plus each field's own size. For example, a
    /// Month's size is 4 plus the sizes of its Id and Label strings.
    /// </summary>
    public override int AllocationSize(GalleryItem value) {
        switch(value) {
            case GalleryItem.Month variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Label);
            case GalleryItem.Picture variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id)
                    + FfiConverterTypeMedia.INSTANCE.AllocationSize(variant_value.Media)
                    + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.IsVideo)
                    + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Duration);
            case GalleryItem.File variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Name)
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Detail)
                    + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.IsAudio);
            // A null value matches no type pattern and lands here; its interpolation is empty, so
            // the message shows ''.
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGalleryItem.AllocationSize()");
        }
    }

    /// <summary>
    /// Writes the tag before the fields and uses the same field order as Read. Reordering any line
    /// here without changing Read corrupts decoding.
    /// </summary>
    public override void Write(GalleryItem value, BigEndianStream stream) {
        switch(value) {
            case GalleryItem.Month variant_value:
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                FfiConverterString.INSTANCE.Write(variant_value.Label, stream);
                break;
            case GalleryItem.Picture variant_value:
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                FfiConverterTypeMedia.INSTANCE.Write(variant_value.Media, stream);
                FfiConverterBoolean.INSTANCE.Write(variant_value.IsVideo, stream);
                FfiConverterOptionalString.INSTANCE.Write(variant_value.Duration, stream);
                break;
            case GalleryItem.File variant_value:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                FfiConverterString.INSTANCE.Write(variant_value.Name, stream);
                FfiConverterString.INSTANCE.Write(variant_value.Detail, stream);
                FfiConverterBoolean.INSTANCE.Write(variant_value.IsAudio, stream);
                break;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGalleryItem.Write()");
        }
    }
}

/// <summary>
/// The C# underlying values start at 0, but the wire tags below start at 1, so the two must not be
/// used in place of each other.
/// </summary>
enum GiftCardOpens {

    Connect,
    Plans,
    Nothing
}

/// <summary>
/// Encodes each GiftCardOpens as its 1-based position: Connect is 1, Plans is 2 and Nothing is 3.
/// </summary>
class FfiConverterTypeGiftCardOpens: FfiConverterRustBuffer<GiftCardOpens> {
    public static FfiConverterTypeGiftCardOpens INSTANCE = new FfiConverterTypeGiftCardOpens();

    /// <summary>
    /// A tag of 0, which would be Connect's underlying value, is rejected here.
    /// </summary>
    public override GiftCardOpens Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return GiftCardOpens.Connect;
            case 2: return GiftCardOpens.Plans;
            case 3: return GiftCardOpens.Nothing;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGiftCardOpens.Read()");
        }
    }

    /// <summary>
    /// The size is always the 4-byte tag, since these enum cases carry no data.
    /// </summary>
    public override int AllocationSize(GiftCardOpens value) {
        return 4;
    }

    /// <summary>
    /// A value cast from an undefined number, such as (GiftCardOpens)5, reaches the default branch
    /// and throws instead of writing a tag.
    /// </summary>
    public override void Write(GiftCardOpens value, BigEndianStream stream) {
        switch(value) {
            case GiftCardOpens.Connect:
                stream.WriteInt(1);
                break;
            case GiftCardOpens.Plans:
                stream.WriteInt(2);
                break;
            case GiftCardOpens.Nothing:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGiftCardOpens.Write()");
        }
    }
}

enum GiftStep {

    Person,
    Plan,
    Paying,
    Sent
}

/// <summary>
/// Tags follow declaration order: Person 1, Plan 2, Paying 3, Sent 4. Adding a member means
/// updating both switches and keeping the numbers in step.
/// </summary>
class FfiConverterTypeGiftStep: FfiConverterRustBuffer<GiftStep> {
    public static FfiConverterTypeGiftStep INSTANCE = new FfiConverterTypeGiftStep();

    public override GiftStep Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return GiftStep.Person;
            case 2: return GiftStep.Plan;
            case 3: return GiftStep.Paying;
            case 4: return GiftStep.Sent;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGiftStep.Read()");
        }
    }

    /// <summary>
    /// Fixed at 4 bytes, the tag alone.
    /// </summary>
    public override int AllocationSize(GiftStep value) {
        return 4;
    }

    public override void Write(GiftStep value, BigEndianStream stream) {
        switch(value) {
            case GiftStep.Person:
                stream.WriteInt(1);
                break;
            case GiftStep.Plan:
                stream.WriteInt(2);
                break;
            case GiftStep.Paying:
                stream.WriteInt(3);
                break;
            case GiftStep.Sent:
                stream.WriteInt(4);
                break;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeGiftStep.Write()");
        }
    }
}

enum JoinKind {

    Loading,
    Join,
    Knock,
    Knocked,
    Invited,
    Private,
    Banned,
    NotFound
}

/// <summary>
/// Maps the eight JoinKind members to tags 1 through 8 in declaration order. For example, Knocked,
/// whose underlying value is 3, travels as 4.
/// </summary>
class FfiConverterTypeJoinKind: FfiConverterRustBuffer<JoinKind> {
    public static FfiConverterTypeJoinKind INSTANCE = new FfiConverterTypeJoinKind();

    public override JoinKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return JoinKind.Loading;
            case 2: return JoinKind.Join;
            case 3: return JoinKind.Knock;
            case 4: return JoinKind.Knocked;
            case 5: return JoinKind.Invited;
            case 6: return JoinKind.Private;
            case 7: return JoinKind.Banned;
            case 8: return JoinKind.NotFound;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeJoinKind.Read()");
        }
    }

    /// <summary>
    /// Fixed at 4 bytes, the tag alone.
    /// </summary>
    public override int AllocationSize(JoinKind value) {
        return 4;
    }

    /// <summary>
    /// Each case writes exactly one int. Read must map the same number back to the same member for
    /// values to round-trip.
    /// </summary>
    public override void Write(JoinKind value, BigEndianStream stream) {
        switch(value) {
            case JoinKind.Loading:
                stream.WriteInt(1);
                break;
            case JoinKind.Join:
                stream.WriteInt(2);
                break;
            case JoinKind.Knock:
                stream.WriteInt(3);
                break;
            case JoinKind.Knocked:
                stream.WriteInt(4);
                break;
            case JoinKind.Invited:
                stream.WriteInt(5);
                break;
            case JoinKind.Private:
                stream.WriteInt(6);
                break;
            case JoinKind.Banned:
                stream.WriteInt(7);
                break;
            case JoinKind.NotFound:
                stream.WriteInt(8);
                break;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeJoinKind.Write()");
        }
    }
}

enum JoinRule {

    Invite,
    Knock,
    Public
}

/// <summary>
/// Invite, Knock and Public travel as 1, 2 and 3. JoinKind also has a Knock member, but that is a
/// separate enum with its own tag (3).
/// </summary>
class FfiConverterTypeJoinRule: FfiConverterRustBuffer<JoinRule> {
    public static FfiConverterTypeJoinRule INSTANCE = new FfiConverterTypeJoinRule();

    /// <summary>
    /// Rejects any tag outside 1 to 3.
    /// </summary>
    public override JoinRule Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return JoinRule.Invite;
            case 2: return JoinRule.Knock;
            case 3: return JoinRule.Public;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeJoinRule.Read()");
        }
    }

    /// <summary>
    /// Fixed at 4 bytes, the tag alone.
    /// </summary>
    public override int AllocationSize(JoinRule value) {
        return 4;
    }

    /// <summary>
    /// Undefined JoinRule values fall through to the throwing default, which keeps Write limited to
    /// the three tags Read accepts.
    /// </summary>
    public override void Write(JoinRule value, BigEndianStream stream) {
        switch(value) {
            case JoinRule.Invite:
                stream.WriteInt(1);
                break;
            case JoinRule.Knock:
                stream.WriteInt(2);
                break;
            case JoinRule.Public:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeJoinRule.Write()");
        }
    }
}
