/*
 * Converts a CallTile value to and from a big-endian byte stream, handling its fourteen fields one
 * after another in a fixed order. Read builds the value from the stream, AllocationSize adds up
 * what each field needs so a buffer can be sized before Write, and Write emits the fields in the
 * order Read expects. Nested and optional members go to their own converters: the avatar to the
 * Avatar converter, and Still and CameraShape to optional converters. Adding or moving a field
 * means changing all three methods in step.
 */
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
internal class FfiConverterTypeCallTile: FfiConverterRustBuffer<CallTile> {
    public static FfiConverterTypeCallTile INSTANCE = new FfiConverterTypeCallTile();

    public override CallTile Read(BigEndianStream stream) {
        // Arguments are evaluated left to right, so each read takes the next bytes from the
        // stream; the names only show which field each value fills.
        return new CallTile(
            Identity: FfiConverterString.INSTANCE.Read(stream),
            UserId: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            Avatar: FfiConverterTypeAvatar.INSTANCE.Read(stream),
            IsMe: FfiConverterBoolean.INSTANCE.Read(stream),
            Speaking: FfiConverterBoolean.INSTANCE.Read(stream),
            Level: FfiConverterFloat.INSTANCE.Read(stream),
            Camera: FfiConverterBoolean.INSTANCE.Read(stream),
            Still: FfiConverterOptionalString.INSTANCE.Read(stream),
            Microphone: FfiConverterBoolean.INSTANCE.Read(stream),
            Connected: FfiConverterBoolean.INSTANCE.Read(stream),
            Verified: FfiConverterBoolean.INSTANCE.Read(stream),
            CameraShape: FfiConverterOptionalTypeCameraShape.INSTANCE.Read(stream),
            RailOrder: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CallTile value) {
        // Each term pairs with one field in Write, or the buffer may be sized differently from
        // what Write produces.
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Identity) +
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsMe) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Speaking) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.Level) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Camera) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Still) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Microphone) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Connected) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Verified) +
            FfiConverterOptionalTypeCameraShape.INSTANCE.AllocationSize(value.CameraShape) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.RailOrder)
        );
    }

    public override void Write(CallTile value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Identity, stream);
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterBoolean.INSTANCE.Write(value.IsMe, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Speaking, stream);
            FfiConverterFloat.INSTANCE.Write(value.Level, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Camera, stream);
            // Still and CameraShape can be null, and their optional converters handle the absent
            // case, so no null check is made here.
            FfiConverterOptionalString.INSTANCE.Write(value.Still, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Microphone, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Connected, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Verified, stream);
            FfiConverterOptionalTypeCameraShape.INSTANCE.Write(value.CameraShape, stream);
            // RailOrder is written last, matching its last position in Read.
            FfiConverterUInt32.INSTANCE.Write(value.RailOrder, stream);
    }
}
} // namespace FenteLix.Core
