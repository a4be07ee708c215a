/*
 * Defines four records that carry chat and settings data, each paired with a converter that turns
 * it into a stream of bytes and back. Each converter delegates every field to the shared converter
 * for that field's type, such as string, boolean, Avatar, an optional type or a sequence. Read,
 * AllocationSize and Write each walk the fields in the record's declaration order. That order is
 * the wire layout, so the three methods of a converter must always list the same fields in the
 * same order.
 */
using System.IO.Compression;
using System.Security.Cryptography;

namespace FenteLix.Core {
/// <summary>
/// One entry in a list of choosable faces. Network and Bridge may be absent and go through optional
/// converters; Selected marks the chosen entry.
/// </summary>
internal record FaceOption (
    string RoomId, 
    BridgeNetwork? Network, 
    Avatar? Avatar, 
    Bridge? Bridge, 
    string Title, 
    string Subtitle, 
    bool Selected, 
    string Spoken, 
    string SpokenState
) {}


/// <summary>
/// Maps FaceOption to and from nine consecutive encoded values, one per field from RoomId through
/// SpokenState.
/// </summary>
internal class FfiConverterTypeFaceOption: FfiConverterRustBuffer<FaceOption> {
    /// <summary>
    /// Shared instance that the other converters reach through INSTANCE, as this file does with the
    /// string and boolean converters.
    /// </summary>
    public static FfiConverterTypeFaceOption INSTANCE = new FfiConverterTypeFaceOption();
        
    /// <summary>
    /// Arguments are evaluated left to right, so each nested Read takes the next value off the
    /// stream in the positional order of the record. Swapping two string reads would still compile
    /// but would put the fields in the wrong properties.
    /// </summary>
    public override FaceOption Read(BigEndianStream stream) {
        return new FaceOption(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalTypeBridgeNetwork.INSTANCE.Read(stream),
                FfiConverterTypeAvatar.INSTANCE.Read(stream),
                FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes of the same nine fields that Write emits, so adding, removing or
    /// reordering a field means changing this method along with Read and Write.
    /// </summary>
    public override int AllocationSize(FaceOption value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterOptionalTypeBridgeNetwork.INSTANCE.AllocationSize(value.Network) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Subtitle) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected) +
            FfiConverterString.INSTANCE.AllocationSize(value.Spoken) +
            FfiConverterString.INSTANCE.AllocationSize(value.SpokenState);
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them, starting with RoomId and ending with
    /// SpokenState.
    /// </summary>
    public override void Write(FaceOption value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterOptionalTypeBridgeNetwork.INSTANCE.Write(value.Network, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Subtitle, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
            FfiConverterString.INSTANCE.Write(value.Spoken, stream);
            FfiConverterString.INSTANCE.Write(value.SpokenState, stream);
    }
}



/// <summary>
/// A group of avatars with a mirrored selection.
/// </summary>
internal record FaceSetting (
    string Title, 
    FaceOption[] Options, 
    string AutomaticLabel, 
    bool Automatic, 
    string UploadLabel, 
    string Note, 
    bool Busy, 
    string ChangeLabel
) {}


/// <summary>
/// Encodes the eight FaceSetting fields, with Options nested as a sequence of FaceOption values.
/// </summary>
internal class FfiConverterTypeFaceSetting: FfiConverterRustBuffer<FaceSetting> {
    public static FfiConverterTypeFaceSetting INSTANCE = new FfiConverterTypeFaceSetting();
        
    /// <summary>
    /// The second value read is the whole Options array, which the sequence converter decodes
    /// before Read moves on to AutomaticLabel.
    /// </summary>
    public override FaceSetting Read(BigEndianStream stream) {
        return new FaceSetting(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeFaceOption.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size of Options comes from the sequence converter, so it grows with the number of
    /// FaceOption entries and their string lengths.
    /// </summary>
    public override int AllocationSize(FaceSetting value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterSequenceTypeFaceOption.INSTANCE.AllocationSize(value.Options) +
            FfiConverterString.INSTANCE.AllocationSize(value.AutomaticLabel) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Automatic) +
            FfiConverterString.INSTANCE.AllocationSize(value.UploadLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
            FfiConverterString.INSTANCE.AllocationSize(value.ChangeLabel);
    }

    /// <summary>
    /// The two booleans, Automatic and Busy, sit at the fourth and seventh positions. Read expects
    /// them there.
    /// </summary>
    public override void Write(FaceSetting value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterSequenceTypeFaceOption.INSTANCE.Write(value.Options, stream);
            FfiConverterString.INSTANCE.Write(value.AutomaticLabel, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Automatic, stream);
            FfiConverterString.INSTANCE.Write(value.UploadLabel, stream);
            FfiConverterString.INSTANCE.Write(value.Note, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
            FfiConverterString.INSTANCE.Write(value.ChangeLabel, stream);
    }
}



/// <summary>
/// How the app responds to incoming messages.
/// </summary>
internal record Feedback (
    bool Sounds, 
    bool Vibration
) {}


/// <summary>
/// Encodes Feedback as two booleans, Sounds first and then Vibration.
/// </summary>
internal class FfiConverterTypeFeedback: FfiConverterRustBuffer<Feedback> {
    public static FfiConverterTypeFeedback INSTANCE = new FfiConverterTypeFeedback();
        
    /// <summary>
    /// Both values use the same converter, so only their position tells Sounds from Vibration.
    /// </summary>
    public override Feedback Read(BigEndianStream stream) {
        return new Feedback(
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Two boolean sizes added together. No strings or sequences are involved here.
    /// </summary>
    public override int AllocationSize(Feedback value) {
        return
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Sounds) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Vibration);
    }

    /// <summary>
    /// Keep Sounds before Vibration to match Read.
    /// </summary>
    public override void Write(Feedback value, BigEndianStream stream) {
            FfiConverterBoolean.INSTANCE.Write(value.Sounds, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Vibration, stream);
    }
}



/// <summary>
/// A chat that the user can show or hide.
/// </summary>
internal record FilterChat (
    string RoomId, 
    string Name, 
    Avatar Avatar, 
    bool Chosen
) {}


/// <summary>
/// Encodes FilterChat as four values: two strings, an Avatar, then a boolean.
/// </summary>
internal class FfiConverterTypeFilterChat: FfiConverterRustBuffer<FilterChat> {
    public static FfiConverterTypeFilterChat INSTANCE = new FfiConverterTypeFilterChat();
        
    /// <summary>
    /// RoomId comes before Name, and both are strings, so reversing them here would swap the two
    /// values without any error.
    /// </summary>
    public override FilterChat Read(BigEndianStream stream) {
        return new FilterChat(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypeAvatar.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Avatar size comes from FfiConverterTypeAvatar, so this total depends on that converter's
    /// encoding.
    /// </summary>
    public override int AllocationSize(FilterChat value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Chosen);
    }

    /// <summary>
    /// Emits RoomId, Name, Avatar and then Chosen, the same order Read uses.
    /// </summary>
    public override void Write(FilterChat value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Chosen, stream);
    }
}






}
