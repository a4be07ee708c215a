#pragma warning disable 0105
using System.Runtime.CompilerServices;
using System.Buffers;



#pragma warning restore 0105

namespace FenteLix.Core;


/// <summary>
/// Accuracy is nullable and goes through the optional-string converter, so a null survives the
/// round trip; Places is passed whole to the sequence converter, which handles each PlaceRow.
/// </summary>
internal record LocationPlaces(string? Accuracy, PlaceRow[] Places);

class FfiConverterTypeLocationPlaces: FfiConverterRustBuffer<LocationPlaces> {
    /// <summary>
    /// One shared converter object; the class holds no per-call state, so a single instance can
    /// serve every call.
    /// </summary>
    public static FfiConverterTypeLocationPlaces INSTANCE = new FfiConverterTypeLocationPlaces();

    /// <summary>
    /// C# evaluates constructor arguments left to right, which is what makes the reads happen in
    /// field order: Accuracy first, then Places.
    /// </summary>
    public override LocationPlaces Read(BigEndianStream stream) {
        return new LocationPlaces(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceTypePlaceRow.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the plain sum of each field's encoded size with nothing added here, so it has to
    /// agree byte for byte with what Write produces.
    /// </summary>
    public override int AllocationSize(LocationPlaces value) {
        return (
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Accuracy) +
            FfiConverterSequenceTypePlaceRow.INSTANCE.AllocationSize(value.Places)
        );
    }

    public override void Write(LocationPlaces value, BigEndianStream stream) {
        FfiConverterOptionalString.INSTANCE.Write(value.Accuracy, stream);
        FfiConverterSequenceTypePlaceRow.INSTANCE.Write(value.Places, stream);
    }
}

/// <summary>
/// Fourteen fields: eleven required strings, one bool, and two nullable fields at the end; the
/// bool's slot between Note and PermissionReason is part of the wire layout.
/// </summary>
internal record LocationSheet(
    string Title,
    string SendCurrent,
    string Finding,
    string Search,
    string Nearby,
    string NoResults,
    string Note,
    bool SendsLink,
    string PermissionReason,
    string Denied,
    string OpenSettings,
    string Send,
    LiveRow? Live,
    string? LiveNote
);

class FfiConverterTypeLocationSheet: FfiConverterRustBuffer<LocationSheet> {
    public static FfiConverterTypeLocationSheet INSTANCE = new FfiConverterTypeLocationSheet();

    /// <summary>
    /// Values are positional, so the eighth read being a Boolean only works because Write puts
    /// SendsLink in that same slot; swapping two string fields here would quietly exchange their
    /// text instead of failing.
    /// </summary>
    public override LocationSheet Read(BigEndianStream stream) {
        return new LocationSheet(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeLiveRow.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each term pairs one field with its converter; a missing or repeated term would make this
    /// size disagree with the bytes Write emits.
    /// </summary>
    public override int AllocationSize(LocationSheet value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.SendCurrent) +
            FfiConverterString.INSTANCE.AllocationSize(value.Finding) +
            FfiConverterString.INSTANCE.AllocationSize(value.Search) +
            FfiConverterString.INSTANCE.AllocationSize(value.Nearby) +
            FfiConverterString.INSTANCE.AllocationSize(value.NoResults) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.SendsLink) +
            FfiConverterString.INSTANCE.AllocationSize(value.PermissionReason) +
            FfiConverterString.INSTANCE.AllocationSize(value.Denied) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenSettings) +
            FfiConverterString.INSTANCE.AllocationSize(value.Send) +
            FfiConverterOptionalTypeLiveRow.INSTANCE.AllocationSize(value.Live) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.LiveNote)
        );
    }

    public override void Write(LocationSheet value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.SendCurrent, stream);
        FfiConverterString.INSTANCE.Write(value.Finding, stream);
        FfiConverterString.INSTANCE.Write(value.Search, stream);
        FfiConverterString.INSTANCE.Write(value.Nearby, stream);
        FfiConverterString.INSTANCE.Write(value.NoResults, stream);
        FfiConverterString.INSTANCE.Write(value.Note, stream);
        FfiConverterBoolean.INSTANCE.Write(value.SendsLink, stream);
        FfiConverterString.INSTANCE.Write(value.PermissionReason, stream);
        FfiConverterString.INSTANCE.Write(value.Denied, stream);
        FfiConverterString.INSTANCE.Write(value.OpenSettings, stream);
        FfiConverterString.INSTANCE.Write(value.Send, stream);
        // Live is nullable, and the optional converter deals with the null case, so a sheet with
        // no LiveRow still writes a valid stream.
        FfiConverterOptionalTypeLiveRow.INSTANCE.Write(value.Live, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.LiveNote, stream);
    }
}

/// <summary>
/// Title and Forgot are required, while Error, Attempts and Biometrics can each be null
/// independently of the others.
/// </summary>
internal record LockScreen(
    string Title,
    string? Error,
    string? Attempts,
    string? Biometrics,
    string Forgot
);

class FfiConverterTypeLockScreen: FfiConverterRustBuffer<LockScreen> {
    public static FfiConverterTypeLockScreen INSTANCE = new FfiConverterTypeLockScreen();

    /// <summary>
    /// The three optional strings sit between the two required ones, so each must be read through
    /// the optional converter even when null, or Forgot would be read from the wrong position.
    /// </summary>
    public override LockScreen Read(BigEndianStream stream) {
        return new LockScreen(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LockScreen value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Attempts) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Biometrics) +
            FfiConverterString.INSTANCE.AllocationSize(value.Forgot)
        );
    }

    public override void Write(LockScreen value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Attempts, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Biometrics, stream);
        FfiConverterString.INSTANCE.Write(value.Forgot, stream);
    }
}

class FfiConverterTypeMe: FfiConverterRustBuffer<Me> {
    public static FfiConverterTypeMe INSTANCE = new FfiConverterTypeMe();

    /// <summary>
    /// Three values go to Me's constructor by position, taken as UserId, DisplayName and Avatar,
    /// the same order AllocationSize and Write use.
    /// </summary>
    public override Me Read(BigEndianStream stream) {
        return new Me(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Me value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.DisplayName) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar)
        );
    }

    public override void Write(Me value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.UserId, stream);
        FfiConverterString.INSTANCE.Write(value.DisplayName, stream);
        // Avatar is nested: its own converter writes its fields inline after the two strings, with
        // no separate framing added here.
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
    }
}

/// <summary>
/// Width and Height are unsigned, so they cannot be negative; ThumbnailPath may be null while Mime
/// is always required.
/// </summary>
internal record Media(
    string? ThumbnailPath,
    uint Width,
    uint Height,
    string Mime
);
