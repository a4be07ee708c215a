/*
 * Defines two records, for call state and for call keys, each with a converter that writes the
 * record field by field to a BigEndianStream and reads it back. In each converter, Read,
 * AllocationSize and Write handle the same fields in the same order. Every field goes to the
 * converter for its own type, so nested arrays, strings and enums are encoded by those converters.
 * The stream carries no field names or tags, so a value is identified only by its position.
 */
namespace FenteLix.Core;

/// <summary>
/// Read fills this positional record by parameter order, so reordering the parameters without
/// changing Read puts values into the wrong properties. Record equality compares the array members
/// Legs, Keys and VideoFor by reference, not by content.
/// </summary>
internal record CallHostState(
    string CallId,
    string RoomId,
    CallLeg[] Legs,
    string Identity,
    bool Microphone,
    bool Camera,
    bool CameraFront,
    bool Speaker,
    CallKey[] Keys,
    string[] VideoFor,
    CallRing Ring,
    CallSystem System,
    string SystemName,
    string SystemHandle,
    bool SystemVideo,
    bool AskMicrophone,
    bool AskCamera,
    ulong HangupSounds,
    ulong ConnectSounds,
    bool VideoLow
    );

/// <summary>
/// Encodes all twenty CallHostState fields in declaration order.
/// </summary>
internal class FfiConverterTypeCallHostState : FfiConverterRustBuffer<CallHostState>
{
    /// <summary>
    /// Shared instance for callers, used the same way this file uses the INSTANCE fields of the
    /// other converters.
    /// </summary>
    public static FfiConverterTypeCallHostState INSTANCE = new FfiConverterTypeCallHostState();

    public override CallHostState Read(BigEndianStream stream)
    {

        // C# evaluates constructor arguments left to right, so each Read call takes the next field
        // from the stream in exactly this order. If Write put Camera before Microphone and this
        // list stayed the same, both booleans would decode without error but with their values
        // swapped. A mismatch of types, such as a string where a boolean is expected, would
        // misread every later field.
        return new CallHostState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeCallLeg.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeCallKey.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterTypeCallRing.INSTANCE.Read(stream),
            FfiConverterTypeCallSystem.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CallHostState value)
    {

        // Adds up the encoded size of each field so a buffer can be sized before Write runs. A
        // field added to Write but not here leaves the total short by that field's size.
        return
        FfiConverterString.INSTANCE.AllocationSize(value.CallId) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterSequenceTypeCallLeg.INSTANCE.AllocationSize(value.Legs) +
            FfiConverterString.INSTANCE.AllocationSize(value.Identity) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Microphone) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Camera) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CameraFront) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Speaker) +
            FfiConverterSequenceTypeCallKey.INSTANCE.AllocationSize(value.Keys) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.VideoFor) +
            FfiConverterTypeCallRing.INSTANCE.AllocationSize(value.Ring) +
            FfiConverterTypeCallSystem.INSTANCE.AllocationSize(value.System) +
            FfiConverterString.INSTANCE.AllocationSize(value.SystemName) +
            FfiConverterString.INSTANCE.AllocationSize(value.SystemHandle) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.SystemVideo) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.AskMicrophone) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.AskCamera) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.HangupSounds) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.ConnectSounds) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.VideoLow);
    }

    /// <summary>
    /// Writes fields in the order Read takes them and the record declares them, so a new field must
    /// go at the same position in all three methods.
    /// </summary>
    public override void Write(CallHostState value, BigEndianStream stream)
    {
            FfiConverterString.INSTANCE.Write(value.CallId, stream);
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterSequenceTypeCallLeg.INSTANCE.Write(value.Legs, stream);
            FfiConverterString.INSTANCE.Write(value.Identity, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Microphone, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Camera, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CameraFront, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Speaker, stream);
            FfiConverterSequenceTypeCallKey.INSTANCE.Write(value.Keys, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.VideoFor, stream);
            FfiConverterTypeCallRing.INSTANCE.Write(value.Ring, stream);
            FfiConverterTypeCallSystem.INSTANCE.Write(value.System, stream);
            FfiConverterString.INSTANCE.Write(value.SystemName, stream);
            FfiConverterString.INSTANCE.Write(value.SystemHandle, stream);
            FfiConverterBoolean.INSTANCE.Write(value.SystemVideo, stream);
            FfiConverterBoolean.INSTANCE.Write(value.AskMicrophone, stream);
            FfiConverterBoolean.INSTANCE.Write(value.AskCamera, stream);
            FfiConverterUInt64.INSTANCE.Write(value.HangupSounds, stream);
            FfiConverterUInt64.INSTANCE.Write(value.ConnectSounds, stream);
            FfiConverterBoolean.INSTANCE.Write(value.VideoLow, stream);
    }
}

/// <summary>
/// Pairs an Identity string and a uint Index with raw Key bytes. As in CallHostState, record
/// equality compares the Key array by reference.
/// </summary>
internal record CallKey(
    string Identity,
    uint Index,
    byte[] Key
    );

/// <summary>
/// The arrays of CallKey held in CallHostState.Keys are encoded through
/// FfiConverterSequenceTypeCallKey rather than directly through this class.
/// </summary>
internal class FfiConverterTypeCallKey : FfiConverterRustBuffer<CallKey>
{
    public static FfiConverterTypeCallKey INSTANCE = new FfiConverterTypeCallKey();

    public override CallKey Read(BigEndianStream stream)
    {

        // The fields are read as a string, then a 32-bit unsigned index, then a byte array.
        return new CallKey(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterByteArray.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CallKey value)
    {

        return
        FfiConverterString.INSTANCE.AllocationSize(value.Identity) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Index) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Key);
    }

    /// <summary>
    /// The order must stay Identity, Index, Key to match Read. Index sits between two
    /// variable-length fields, so moving it would shift the point where the byte array is read.
    /// </summary>
    public override void Write(CallKey value, BigEndianStream stream)
    {
            FfiConverterString.INSTANCE.Write(value.Identity, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Index, stream);
            FfiConverterByteArray.INSTANCE.Write(value.Key, stream);
    }
}
