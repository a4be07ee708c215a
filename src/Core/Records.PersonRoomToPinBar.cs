/*
 * Defines six records that cross a foreign-function boundary, each paired with a converter that
 * reads it from, sizes it for, and writes it to a BigEndianStream. Every converter works field by
 * field, delegating to the string, optional and sequence converters, and its three methods walk
 * the fields in the record's declared order. That shared order is the whole layout: Read decodes
 * by position, with no field names or tags, so changing the order in one method but not the others
 * shifts every later field. No converter holds state, so each is reached through its static
 * INSTANCE.
 */
using System.Runtime.CompilerServices;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenteLix.Core {
/// <summary>
/// One resolved room where the named person is in the user's chat world.
/// </summary>

internal record PersonRoom(
    string RoomId,
    Bridge? Bridge,
    string NetworkLabel,
    string Person,
    string Why) {
}

/// <summary>
/// Serializes PersonRoom as four strings plus an optional Bridge; a null Bridge is passed to the
/// optional converter unchanged, so its encoding is decided there, not here.
/// </summary>
internal class FfiConverterTypePersonRoom: FfiConverterRustBuffer<PersonRoom> {
    /// <summary>
    /// The converter has no fields of its own, so one shared instance serves every caller.
    /// </summary>
    public static FfiConverterTypePersonRoom INSTANCE = new FfiConverterTypePersonRoom();

    override public PersonRoom Read(BigEndianStream stream) {
        // C# evaluates arguments in the order they are written, even when they are named, so the
        // stream is consumed RoomId first and Why last; the names only bind values to parameters.
        return new PersonRoom(
            RoomId: FfiConverterString.INSTANCE.Read(stream),
            Bridge: FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            NetworkLabel: FfiConverterString.INSTANCE.Read(stream),
            Person: FfiConverterString.INSTANCE.Read(stream),
            Why: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up each field's encoded size; this must equal the bytes Write produces for the same
    /// value, so a field added to Write needs its size added here too.
    /// </summary>
    override public int AllocationSize(PersonRoom value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterString.INSTANCE.AllocationSize(value.NetworkLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Person) +
            FfiConverterString.INSTANCE.AllocationSize(value.Why);        
    }

    override public void Write(PersonRoom value, BigEndianStream stream) {
            // Written in the same order Read consumes them; swapping NetworkLabel and Person here
            // would make Read put the person into NetworkLabel without any error, because both are
            // strings.
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterString.INSTANCE.Write(value.NetworkLabel, stream);
            FfiConverterString.INSTANCE.Write(value.Person, stream);
            FfiConverterString.INSTANCE.Write(value.Why, stream);
    }
}
/// <summary>
/// One dialable country, as shown in the number picker. `iso` (e.g. `"AU"`)
/// is the stable id of the country.
/// </summary>

internal record PhoneCountry(
    string Iso,
    string Name,
    string DialCode,
    string Flag) {
}

internal class FfiConverterTypePhoneCountry: FfiConverterRustBuffer<PhoneCountry> {
    /// <summary>
    /// Stateless like the others, so this single instance is shared.
    /// </summary>
    public static FfiConverterTypePhoneCountry INSTANCE = new FfiConverterTypePhoneCountry();

    override public PhoneCountry Read(BigEndianStream stream) {
        // All four values are strings, so an order mismatch between Read and Write would still
        // decode, just into the wrong properties.
        return new PhoneCountry(
            Iso: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            DialCode: FfiConverterString.INSTANCE.Read(stream),
            Flag: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(PhoneCountry value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Iso) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.DialCode) +
            FfiConverterString.INSTANCE.AllocationSize(value.Flag);        
    }

    override public void Write(PhoneCountry value, BigEndianStream stream) {
            // For a PhoneCountry with Iso "AU", the stream holds Iso, Name, DialCode and Flag back
            // to back, each in the string converter's own encoding.
            FfiConverterString.INSTANCE.Write(value.Iso, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.DialCode, stream);
            FfiConverterString.INSTANCE.Write(value.Flag, stream);
    }
}
/// <summary>
/// One phone number, as a native picker supplies it: the `iso` of the
/// country the national digits belong to ([`PhoneCountry::iso`], e.g. `"AU"`),
/// and those digits.
/// </summary>

internal record PhoneInput(
    string Iso,
    string National) {
}

internal class FfiConverterTypePhoneInput: FfiConverterRustBuffer<PhoneInput> {
    public static FfiConverterTypePhoneInput INSTANCE = new FfiConverterTypePhoneInput();

    override public PhoneInput Read(BigEndianStream stream) {
        // A value written with Iso "AU" and National "412345678" reads back as those same two
        // strings in that order; no check of either value happens here.
        return new PhoneInput(
            Iso: FfiConverterString.INSTANCE.Read(stream),
            National: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(PhoneInput value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Iso) +
            FfiConverterString.INSTANCE.AllocationSize(value.National);        
    }

    override public void Write(PhoneInput value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Iso, stream);
            FfiConverterString.INSTANCE.Write(value.National, stream);
    }
}
/// <summary>
/// The whole photo-choice setting: a question, the face options, and labels.
/// `remove_label = null` means no remove button; `Some` enables a toggled
/// "no photo" state.
/// </summary>

internal record PhotoSetting(
    string Title,
    FaceOption[] Options,
    string UploadLabel,
    string? RemoveLabel,
    string Note) {
}

internal class FfiConverterTypePhotoSetting: FfiConverterRustBuffer<PhotoSetting> {
    public static FfiConverterTypePhotoSetting INSTANCE = new FfiConverterTypePhotoSetting();

    override public PhotoSetting Read(BigEndianStream stream) {
        // UploadLabel starts only where the last FaceOption ends, so the sequence converter must
        // agree with itself on both sides for the rest of the record to line up.
        return new PhotoSetting(
            Title: FfiConverterString.INSTANCE.Read(stream),
            Options: FfiConverterSequenceTypeFaceOption.INSTANCE.Read(stream),
            UploadLabel: FfiConverterString.INSTANCE.Read(stream),
            RemoveLabel: FfiConverterOptionalString.INSTANCE.Read(stream),
            Note: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(PhotoSetting value) {
        // The Options size comes from the sequence converter and so covers every FaceOption in the
        // array.
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterSequenceTypeFaceOption.INSTANCE.AllocationSize(value.Options) +
            FfiConverterString.INSTANCE.AllocationSize(value.UploadLabel) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.RemoveLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note);        
    }

    override public void Write(PhotoSetting value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterSequenceTypeFaceOption.INSTANCE.Write(value.Options, stream);
            FfiConverterString.INSTANCE.Write(value.UploadLabel, stream);
            // RemoveLabel is handed to the optional-string converter as is, null included, rather
            // than being replaced by an empty string, so the no-remove-button case is kept.
            FfiConverterOptionalString.INSTANCE.Write(value.RemoveLabel, stream);
            FfiConverterString.INSTANCE.Write(value.Note, stream);
    }
}
/// <summary>
/// An image the shell picked, handed across the boundary as a **file path** rather than bytes.
/// </summary>

internal record PickedPhoto(
    string Path,
    string Mime) {
}

/// <summary>
/// Only the path and MIME type cross; this converter never opens or reads the file the path names.
/// </summary>
internal class FfiConverterTypePickedPhoto: FfiConverterRustBuffer<PickedPhoto> {
    public static FfiConverterTypePickedPhoto INSTANCE = new FfiConverterTypePickedPhoto();

    override public PickedPhoto Read(BigEndianStream stream) {
        return new PickedPhoto(
            Path: FfiConverterString.INSTANCE.Read(stream),
            Mime: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(PickedPhoto value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Path) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mime);        
    }

    override public void Write(PickedPhoto value, BigEndianStream stream) {
            // Path goes before Mime, matching Read.
            FfiConverterString.INSTANCE.Write(value.Path, stream);
            FfiConverterString.INSTANCE.Write(value.Mime, stream);
    }
}

/// <summary>
/// Three strings and no optional fields, so every encoded PinBar carries all three values.
/// </summary>
internal record PinBar(
    string Label,
    string Text,
    string EventId) {
}

internal class FfiConverterTypePinBar: FfiConverterRustBuffer<PinBar> {
    public static FfiConverterTypePinBar INSTANCE = new FfiConverterTypePinBar();

    override public PinBar Read(BigEndianStream stream) {
        // Label, Text, then EventId; the order must match Write and AllocationSize.
        return new PinBar(
            Label: FfiConverterString.INSTANCE.Read(stream),
            Text: FfiConverterString.INSTANCE.Read(stream),
            EventId: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(PinBar value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterString.INSTANCE.AllocationSize(value.EventId);        
    }

    override public void Write(PinBar value, BigEndianStream stream) {
            // Mirrors Read field for field, with EventId last in both.
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.EventId, stream);
    }
}
}
