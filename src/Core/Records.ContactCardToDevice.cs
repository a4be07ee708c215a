/*
 * Defines immutable records that cross a foreign-function boundary, and for each one a converter
 * that reads it from and writes it to a big-endian byte stream. Each converter reads, sizes and
 * writes the record's fields one after another in declaration order. It hands each field to the
 * converter for that field's type, so nested values such as an avatar, position or shell state are
 * encoded by their own converters. The three methods of a converter must stay in step: a field
 * added, removed or reordered in one but not the others shifts every later field in the stream.
 */
#nullable enable

namespace FenteLix.Core;


/// <summary>
/// Number and AddLabel are nullable and go through the optional-string converter, while the other
/// strings use the plain string converter, so only those two may be null on either side.
/// </summary>
internal record ContactCard(
    string Name,
    string? Number,
    Avatar Avatar,
    bool CanMessage,
    string MessageLabel,
    string? AddLabel
) {
}

/// <summary>
/// Holds no state, so one shared instance reached through INSTANCE serves every call.
/// </summary>
internal class FfiConverterTypeContactCard : FfiConverterRustBuffer<ContactCard> {
    public static FfiConverterTypeContactCard INSTANCE = new FfiConverterTypeContactCard();

    /// <summary>
    /// Constructor arguments are evaluated left to right, so each Read takes the next field from
    /// the stream in the same order Write emits them.
    /// </summary>
    public override ContactCard Read(BigEndianStream stream) {
        return new ContactCard(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the encoded size of every field so a buffer can be sized before Write runs; it must
    /// cover the same six fields Write emits, or the buffer will not match the bytes written.
    /// </summary>
    public override int AllocationSize(ContactCard value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Number) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanMessage) +
            FfiConverterString.INSTANCE.AllocationSize(value.MessageLabel) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AddLabel);
    }

    /// <summary>
    /// The order of these calls is the wire layout: name, number, avatar, flag, message label, add
    /// label.
    /// </summary>
    public override void Write(ContactCard value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Number, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanMessage, stream);
        FfiConverterString.INSTANCE.Write(value.MessageLabel, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.AddLabel, stream);
    }
}

/// <summary>
/// Record equality compares Languages by array reference, not element by element, so two configs
/// holding equal language lists in different arrays are not equal.
/// </summary>
internal record CoreConfig(
    string DataDir,
    string CacheDir,
    string DeviceName,
    Platform Platform,
    int UtcOffsetMinutes,
    string[] Languages,
    string DefaultServer) {
}

internal class FfiConverterTypeCoreConfig : FfiConverterRustBuffer<CoreConfig> {
    public static FfiConverterTypeCoreConfig INSTANCE = new FfiConverterTypeCoreConfig();

    /// <summary>
    /// UtcOffsetMinutes is read as a signed 32-bit value, so a negative offset such as -300
    /// round-trips unchanged.
    /// </summary>
    public override CoreConfig Read(BigEndianStream stream) {
        return new CoreConfig(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypePlatform.INSTANCE.Read(stream),
            FfiConverterInt32.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CoreConfig value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.DataDir) +
            FfiConverterString.INSTANCE.AllocationSize(value.CacheDir) +
            FfiConverterString.INSTANCE.AllocationSize(value.DeviceName) +
            FfiConverterTypePlatform.INSTANCE.AllocationSize(value.Platform) +
            FfiConverterInt32.INSTANCE.AllocationSize(value.UtcOffsetMinutes) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Languages) +
            FfiConverterString.INSTANCE.AllocationSize(value.DefaultServer);
    }

    public override void Write(CoreConfig value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.DataDir, stream);
        FfiConverterString.INSTANCE.Write(value.CacheDir, stream);
        FfiConverterString.INSTANCE.Write(value.DeviceName, stream);
        FfiConverterTypePlatform.INSTANCE.Write(value.Platform, stream);
        FfiConverterInt32.INSTANCE.Write(value.UtcOffsetMinutes, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Languages, stream);
        FfiConverterString.INSTANCE.Write(value.DefaultServer, stream);
    }
}

internal record DemoLocation(
    Position Here,
    LocationPlaces Places
) {
}

/// <summary>
/// Both fields are required and nested, so this converter only chains the position and places
/// converters in that fixed order.
/// </summary>
internal class FfiConverterTypeDemoLocation : FfiConverterRustBuffer<DemoLocation> {
    public static FfiConverterTypeDemoLocation INSTANCE = new FfiConverterTypeDemoLocation();

    public override DemoLocation Read(BigEndianStream stream) {
        return new DemoLocation(
            FfiConverterTypePosition.INSTANCE.Read(stream),
            FfiConverterTypeLocationPlaces.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(DemoLocation value) {
        return
            FfiConverterTypePosition.INSTANCE.AllocationSize(value.Here) +
            FfiConverterTypeLocationPlaces.INSTANCE.AllocationSize(value.Places);
    }

    public override void Write(DemoLocation value, BigEndianStream stream) {
        FfiConverterTypePosition.INSTANCE.Write(value.Here, stream);
        FfiConverterTypeLocationPlaces.INSTANCE.Write(value.Places, stream);
    }
}

/// <summary>
/// Only State is nullable; it goes through the optional converter, while Name and Shell must always
/// be present.
/// </summary>
internal record DemoScreen(
    string Name,
    ShellState Shell,
    State? State
) {
}

internal class FfiConverterTypeDemoScreen : FfiConverterRustBuffer<DemoScreen> {
    public static FfiConverterTypeDemoScreen INSTANCE = new FfiConverterTypeDemoScreen();

    /// <summary>
    /// The optional state is read last, after the shell, matching its position in Write.
    /// </summary>
    public override DemoScreen Read(BigEndianStream stream) {
        return new DemoScreen(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeShellState.INSTANCE.Read(stream),
            FfiConverterOptionalTypeState.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(DemoScreen value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeShellState.INSTANCE.AllocationSize(value.Shell) +
            FfiConverterOptionalTypeState.INSTANCE.AllocationSize(value.State);
    }

    public override void Write(DemoScreen value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterTypeShellState.INSTANCE.Write(value.Shell, stream);
        FfiConverterOptionalTypeState.INSTANCE.Write(value.State, stream);
    }
}

/// <summary>
/// All members are declared non-nullable, and with-expressions on this positional record copy all
/// six values into the new instance.
/// </summary>
internal record Device(
    string DeviceId,
    string Name,
    string LastSeen,
    bool IsThis,
    bool Verified,
    string SignOutUrl
) {
}
