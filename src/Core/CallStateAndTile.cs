/*
 * Defines the call-screen snapshot passed across the native boundary: CallState holds one call's
 * phase, room, control toggles, verification text and a list of CallTile participants, and
 * CallTile holds one participant's identity, media and ordering data. Both are immutable records
 * with value equality, hashing, text printing, copy constructors and deconstruction spelled out
 * member by member. FfiConverterTypeCallState turns a CallState into bytes and back by delegating
 * each field to its own converter in one fixed order. That order is shared by Read, AllocationSize
 * and Write, so a field added, removed or moved in one must change the same way in all three.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Text;

namespace FenteLix.Core {
/// <summary>
/// Immutable snapshot of one call, built once through the constructor or copied with init setters;
/// its equality runs field by field over all seventeen values, not by reference.
/// </summary>
internal record CallState : System.IEquatable<CallState> {
    private readonly CallPhase phase;
    private readonly string roomId;
    private readonly string title;
    private readonly Avatar avatar;
    private readonly bool isDm;
    private readonly string status;
    private readonly bool video;
    private readonly CallTile[] tiles;
    private readonly bool microphone;
    private readonly bool camera;
    private readonly bool speaker;
    private readonly bool verified;
    private readonly string verification;
    private readonly string[] keyEmoji;
    private readonly string keyEmojiHint;
    private readonly string? answerElsewhere;
    private readonly CallLabels labels;
    public CallState(CallPhase Phase, string RoomId, string Title, Avatar Avatar, bool IsDm, string Status, bool Video, CallTile[] Tiles, bool Microphone, bool Camera, bool Speaker, bool Verified, string Verification, string[] KeyEmoji, string KeyEmojiHint, string? AnswerElsewhere, CallLabels Labels) {
        this.phase = Phase;
        this.roomId = RoomId;
        this.title = Title;
        this.avatar = Avatar;
        this.isDm = IsDm;
        this.status = Status;
        this.video = Video;
        this.tiles = Tiles;
        this.microphone = Microphone;
        this.camera = Camera;
        this.speaker = Speaker;
        this.verified = Verified;
        this.verification = Verification;
        this.keyEmoji = KeyEmoji;
        this.keyEmojiHint = KeyEmojiHint;
        this.answerElsewhere = AnswerElsewhere;
        this.labels = Labels;
    }

    /// <summary>
    /// Equals compares this type first, so a CallState never equals an instance of a derived record
    /// even when every field matches; derived records return their own type here.
    /// </summary>
    protected virtual System.Type EqualityContract => typeof(CallState);
    public CallPhase Phase {
        get => phase;
        init => phase = value;
    }
    public string RoomId {
        get => roomId;
        init => roomId = value;
    }
    public string Title {
        get => title;
        init => title = value;
    }
    public Avatar Avatar {
        get => avatar;
        init => avatar = value;
    }
    public bool IsDm {
        get => isDm;
        init => isDm = value;
    }
    public string Status {
        get => status;
        init => status = value;
    }
    public bool Video {
        get => video;
        init => video = value;
    }
    /// <summary>
    /// The array reference is stored as given, so later writes into that array show through this
    /// record and through every copy made from it.
    /// </summary>
    public CallTile[] Tiles {
        get => tiles;
        init => tiles = value;
    }
    public bool Microphone {
        get => microphone;
        init => microphone = value;
    }
    public bool Camera {
        get => camera;
        init => camera = value;
    }
    public bool Speaker {
        get => speaker;
        init => speaker = value;
    }
    public bool Verified {
        get => verified;
        init => verified = value;
    }
    public string Verification {
        get => verification;
        init => verification = value;
    }
    /// <summary>
    /// Stored the same way as Tiles: the caller's array reference is kept, not its contents.
    /// </summary>
    public string[] KeyEmoji {
        get => keyEmoji;
        init => keyEmoji = value;
    }
    public string KeyEmojiHint {
        get => keyEmojiHint;
        init => keyEmojiHint = value;
    }
    /// <summary>
    /// The only nullable string here. It is written as an optional value, while the other strings
    /// go through the plain string converter.
    /// </summary>
    public string? AnswerElsewhere {
        get => answerElsewhere;
        init => answerElsewhere = value;
    }
    public CallLabels Labels {
        get => labels;
        init => labels = value;
    }

    /// <summary>
    /// Gives text such as "CallState { Phase = ..., Labels = ... }". The space before the closing
    /// brace is added only when PrintMembers returns true, which it always does here.
    /// </summary>
    public override string ToString() {
        StringBuilder sb = new StringBuilder();
        sb.Append("CallState");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }
    /// <summary>
    /// Appends "Name = value" pairs in declaration order and returns true to show that something
    /// was written. A derived record can override this and call it to extend the list.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder) {
        // Throws InsufficientExecutionStackException when the stack is close to full, so printing
        // deeply nested values stops with an exception rather than overflowing the stack.
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Phase = ");
        builder.Append(Phase.ToString());
        builder.Append(", RoomId = ");
        builder.Append(RoomId);
        builder.Append(", Title = ");
        builder.Append(Title);
        builder.Append(", Avatar = ");
        builder.Append(this.Avatar);
        builder.Append(", IsDm = ");
        builder.Append(IsDm.ToString());
        builder.Append(", Status = ");
        builder.Append(Status);
        builder.Append(", Video = ");
        builder.Append(Video.ToString());
        builder.Append(", Tiles = ");
        // Append(object) calls the array's ToString, so this prints the array type name and not
        // the tiles. KeyEmoji prints the same way.
        builder.Append(Tiles);
        builder.Append(", Microphone = ");
        builder.Append(Microphone.ToString());
        builder.Append(", Camera = ");
        builder.Append(Camera.ToString());
        builder.Append(", Speaker = ");
        builder.Append(Speaker.ToString());
        builder.Append(", Verified = ");
        builder.Append(Verified.ToString());
        builder.Append(", Verification = ");
        builder.Append(Verification);
        builder.Append(", KeyEmoji = ");
        builder.Append(KeyEmoji);
        builder.Append(", KeyEmojiHint = ");
        builder.Append(KeyEmojiHint);
        builder.Append(", AnswerElsewhere = ");
        builder.Append(AnswerElsewhere);
        builder.Append(", Labels = ");
        builder.Append(this.Labels);
        return true;
    }
    /// <summary>
    /// Begins with the hash of EqualityContract, then for each field in declaration order
    /// multiplies the running value by -1521134295 and adds that field's default-comparer hash. The
    /// arithmetic runs unchecked and wraps on overflow, and null fields add 0. Arrays hash by
    /// reference, so two states holding arrays with the same content usually hash differently.
    /// </summary>
    public override int GetHashCode() {
        return ((((((((((((((((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(this.EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<CallPhase>.Default.GetHashCode(this.phase)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.roomId)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.title)) * -1521134295 + System.Collections.Generic.EqualityComparer<Avatar>.Default.GetHashCode(this.avatar)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.isDm)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.status)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.video)) * -1521134295 + System.Collections.Generic.EqualityComparer<CallTile[]>.Default.GetHashCode(this.tiles)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.microphone)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.camera)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.speaker)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.verified)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.verification)) * -1521134295 + System.Collections.Generic.EqualityComparer<string[]>.Default.GetHashCode(this.keyEmoji)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.keyEmojiHint)) * -1521134295 + System.Collections.Generic.EqualityComparer<string?>.Default.GetHashCode(this.answerElsewhere)) * -1521134295 + System.Collections.Generic.EqualityComparer<CallLabels>.Default.GetHashCode(this.labels);
    }

    /// <summary>
    /// The reference check first covers the same instance. After that other must be non-null and of
    /// the same EqualityContract, and each field must match under its default comparer. Tiles and
    /// KeyEmoji match only when both records point at the same array object.
    /// </summary>
    public virtual bool Equals(CallState? other) {
        return this == (object?)other || (other is not null && this.EqualityContract == other.EqualityContract && System.Collections.Generic.EqualityComparer<CallPhase>.Default.Equals(this.phase, other.phase) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.roomId, other.roomId) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.title, other.title) && System.Collections.Generic.EqualityComparer<Avatar>.Default.Equals(this.avatar, other.avatar) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isDm, other.isDm) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.status, other.status) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.video, other.video) && System.Collections.Generic.EqualityComparer<CallTile[]>.Default.Equals(this.tiles, other.tiles) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.microphone, other.microphone) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.camera, other.camera) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.speaker, other.speaker) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.verified, other.verified) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.verification, other.verification) && System.Collections.Generic.EqualityComparer<string[]>.Default.Equals(this.keyEmoji, other.keyEmoji) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.keyEmojiHint, other.keyEmojiHint) && System.Collections.Generic.EqualityComparer<string?>.Default.Equals(this.answerElsewhere, other.answerElsewhere) && System.Collections.Generic.EqualityComparer<CallLabels>.Default.Equals(this.labels, other.labels));
    }

    /// <summary>
    /// Used by with-expressions. It copies every field as it stands, so the copy shares the Tiles
    /// and KeyEmoji arrays and the Avatar and Labels objects with the original.
    /// </summary>
    protected CallState(CallState original) {
        this.phase = original.phase;
        this.roomId = original.roomId;
        this.title = original.title;
        this.avatar = original.avatar;
        this.isDm = original.isDm;
        this.status = original.status;
        this.video = original.video;
        this.tiles = original.tiles;
        this.microphone = original.microphone;
        this.camera = original.camera;
        this.speaker = original.speaker;
        this.verified = original.verified;
        this.verification = original.verification;
        this.keyEmoji = original.keyEmoji;
        this.keyEmojiHint = original.keyEmojiHint;
        this.answerElsewhere = original.answerElsewhere;
        this.labels = original.labels;
    }

    /// <summary>
    /// Lets positional patterns and tuple-style deconstruction read all seventeen values in
    /// constructor order, for example var (phase, roomId, _, ...) = state.
    /// </summary>
    public void Deconstruct(out CallPhase Phase, out string RoomId, out string Title, out Avatar Avatar, out bool IsDm, out string Status, out bool Video, out CallTile[] Tiles, out bool Microphone, out bool Camera, out bool Speaker, out bool Verified, out string Verification, out string[] KeyEmoji, out string KeyEmojiHint, out string? AnswerElsewhere, out CallLabels Labels) {
        Phase = this.Phase;
        RoomId = this.RoomId;
        Title = this.Title;
        Avatar = this.Avatar;
        IsDm = this.IsDm;
        Status = this.Status;
        Video = this.Video;
        Tiles = this.Tiles;
        Microphone = this.Microphone;
        Camera = this.Camera;
        Speaker = this.Speaker;
        Verified = this.Verified;
        Verification = this.Verification;
        KeyEmoji = this.KeyEmoji;
        KeyEmojiHint = this.KeyEmojiHint;
        AnswerElsewhere = this.AnswerElsewhere;
        Labels = this.Labels;
    }
}


/// <summary>
/// Serializes CallState by chaining per-field converters. Every field is stored in the same
/// position in Read, AllocationSize and Write, and that sequence forms the byte layout.
/// </summary>
class FfiConverterTypeCallState: FfiConverterRustBuffer<CallState> {
    /// <summary>
    /// Other code reaches this converter through this single shared instance, the same way this
    /// class reaches the other converters.
    /// </summary>
    public static FfiConverterTypeCallState INSTANCE = new FfiConverterTypeCallState();

    /// <summary>
    /// C# evaluates arguments from left to right, so each converter consumes its bytes from the
    /// stream in the order the constructor parameters appear. Swapping two arguments of the same
    /// type, such as two strings, still compiles but puts values in the wrong fields.
    /// </summary>
    public override CallState Read(BigEndianStream stream) {
        return new CallState(
            FfiConverterTypeCallPhase.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeCallTile.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypeCallLabels.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up the byte count each field converter reports for its value. Each term is paired with
    /// the Write call for the same field, so a field present in one and absent from the other makes
    /// this total disagree with the bytes Write produces.
    /// </summary>
    public override int AllocationSize(CallState value) {
        return 
            FfiConverterTypeCallPhase.INSTANCE.AllocationSize(value.Phase) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsDm) +
            FfiConverterString.INSTANCE.AllocationSize(value.Status) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Video) +
            FfiConverterSequenceTypeCallTile.INSTANCE.AllocationSize(value.Tiles) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Microphone) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Camera) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Speaker) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Verified) +
            FfiConverterString.INSTANCE.AllocationSize(value.Verification) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.KeyEmoji) +
            FfiConverterString.INSTANCE.AllocationSize(value.KeyEmojiHint) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AnswerElsewhere) +
            FfiConverterTypeCallLabels.INSTANCE.AllocationSize(value.Labels);
    }

    /// <summary>
    /// Writes the fields in exactly the order Read expects them back. The stream's big-endian
    /// layout comes from BigEndianStream and the per-field converters, not from this method.
    /// </summary>
    public override void Write(CallState value, BigEndianStream stream) {
            FfiConverterTypeCallPhase.INSTANCE.Write(value.Phase, stream);
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterBoolean.INSTANCE.Write(value.IsDm, stream);
            FfiConverterString.INSTANCE.Write(value.Status, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Video, stream);
            // The tile list is handed as a whole to the sequence converter, which handles its
            // element count and each CallTile's encoding.
            FfiConverterSequenceTypeCallTile.INSTANCE.Write(value.Tiles, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Microphone, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Camera, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Speaker, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Verified, stream);
            FfiConverterString.INSTANCE.Write(value.Verification, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.KeyEmoji, stream);
            FfiConverterString.INSTANCE.Write(value.KeyEmojiHint, stream);
            // Written through the optional converter, so a null AnswerElsewhere is encoded as an
            // absent value and not as an empty string.
            FfiConverterOptionalString.INSTANCE.Write(value.AnswerElsewhere, stream);
            FfiConverterTypeCallLabels.INSTANCE.Write(value.Labels, stream);
    }
}

/// <summary>
/// One participant as shown in a call. It is an immutable record with value equality over its
/// fourteen fields, following the same pattern as CallState.
/// </summary>
internal record CallTile : System.IEquatable<CallTile> {
    private readonly string identity;
    private readonly string userId;
    private readonly string name;
    private readonly Avatar avatar;
    private readonly bool isMe;
    private readonly bool speaking;
    /// <summary>
    /// Compared through EqualityComparer&lt;float&gt;.Default, which uses float.Equals, so two NaN
    /// levels count as equal and 0 and -0 count as equal.
    /// </summary>
    private readonly float level;
    private readonly bool camera;
    private readonly string still;
    private readonly bool microphone;
    private readonly bool connected;
    private readonly bool verified;
    /// <summary>
    /// Nullable, so a tile can leave the camera shape unset. Equality and hashing treat two nulls
    /// as equal.
    /// </summary>
    private readonly CameraShape? cameraShape;
    /// <summary>
    /// Unsigned, so the value can never be negative; its default is 0.
    /// </summary>
    private readonly uint railOrder;
    /// <summary>
    /// Assigns each parameter to its matching field with no checks, so null strings or a null
    /// Avatar are stored as given.
    /// </summary>
    public CallTile(string Identity, string UserId, string Name, Avatar Avatar, bool IsMe, bool Speaking, float Level, bool Camera, string Still, bool Microphone, bool Connected, bool Verified, CameraShape? CameraShape, uint RailOrder) {
        this.identity = Identity;
        this.userId = UserId;
        this.name = Name;
        this.avatar = Avatar;
        this.isMe = IsMe;
        this.speaking = Speaking;
        this.level = Level;
        this.camera = Camera;
        this.still = Still;
        this.microphone = Microphone;
        this.connected = Connected;
        this.verified = Verified;
        this.cameraShape = CameraShape;
        this.railOrder = RailOrder;
    }

    /// <summary>
    /// Same rule as in CallState: a derived record type makes two tiles unequal even when all their
    /// fields match.
    /// </summary>
    protected virtual System.Type EqualityContract => typeof(CallTile);
    public string Identity {
        get => identity;
        init => identity = value;
    }
    public string UserId {
        get => userId;
        init => userId = value;
    }
    public string Name {
        get => name;
        init => name = value;
    }
    public Avatar Avatar {
        get => avatar;
        init => avatar = value;
    }
    public bool IsMe {
        get => isMe;
        init => isMe = value;
    }
    public bool Speaking {
        get => speaking;
        init => speaking = value;
    }
    public float Level {
        get => level;
        init => level = value;
    }
    public bool Camera {
        get => camera;
        init => camera = value;
    }
    public string Still {
        get => still;
        init => still = value;
    }
    public bool Microphone {
        get => microphone;
        init => microphone = value;
    }
    public bool Connected {
        get => connected;
        init => connected = value;
    }
    public bool Verified {
        get => verified;
        init => verified = value;
    }
    public CameraShape? CameraShape {
        get => cameraShape;
        init => cameraShape = value;
    }
    public uint RailOrder {
        get => railOrder;
        init => railOrder = value;
    }

    public override string ToString() {
        StringBuilder sb = new StringBuilder();
        sb.Append("CallTile");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }
    /// <summary>
    /// Prints the fields in declaration order. The bool, float and uint values are formatted with
    /// ToString, and strings are appended as they are.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Identity = ");
        builder.Append(Identity);
        builder.Append(", UserId = ");
        builder.Append(UserId);
        builder.Append(", Name = ");
        builder.Append(Name);
        builder.Append(", Avatar = ");
        builder.Append(this.Avatar);
        builder.Append(", IsMe = ");
        builder.Append(IsMe.ToString());
        builder.Append(", Speaking = ");
        builder.Append(Speaking.ToString());
        builder.Append(", Level = ");
        // float.ToString uses the current culture, so the printed Level can differ between
        // machines, for example "0.5" or "0,5".
        builder.Append(Level.ToString());
        builder.Append(", Camera = ");
        builder.Append(Camera.ToString());
        builder.Append(", Still = ");
        builder.Append(Still);
        builder.Append(", Microphone = ");
        builder.Append(Microphone.ToString());
        builder.Append(", Connected = ");
        builder.Append(Connected.ToString());
        builder.Append(", Verified = ");
        builder.Append(Verified.ToString());
        builder.Append(", CameraShape = ");
        builder.Append(this.CameraShape.ToString());
        builder.Append(", RailOrder = ");
        builder.Append(RailOrder.ToString());
        return true;
    }
    /// <summary>
    /// Same scheme as CallState: start from the hash of the type, then for each field multiply by
    /// -1521134295 and add that field's hash, wrapping on overflow. Level hashes through
    /// float.GetHashCode.
    /// </summary>
    public override int GetHashCode() {
        return (((((((((((((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(this.EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.identity)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.userId)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.name)) * -1521134295 + System.Collections.Generic.EqualityComparer<Avatar>.Default.GetHashCode(this.avatar)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.isMe)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.speaking)) * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.level)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.camera)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.still)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.microphone)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.connected)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.verified)) * -1521134295 + System.Collections.Generic.EqualityComparer<CameraShape?>.Default.GetHashCode(this.cameraShape)) * -1521134295 + System.Collections.Generic.EqualityComparer<uint>.Default.GetHashCode(this.railOrder);
    }

    /// <summary>
    /// Stops at the first field that differs. Levels of 0.25 and 0.2500001 make two tiles unequal
    /// even when every other field matches.
    /// </summary>
    public virtual bool Equals(CallTile? other) {
        return this == (object?)other || (other is not null && this.EqualityContract == other.EqualityContract && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.identity, other.identity) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.userId, other.userId) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, other.name) && System.Collections.Generic.EqualityComparer<Avatar>.Default.Equals(this.avatar, other.avatar) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isMe, other.isMe) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.speaking, other.speaking) && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.level, other.level) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.camera, other.camera) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.still, other.still) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.microphone, other.microphone) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.connected, other.connected) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.verified, other.verified) && System.Collections.Generic.EqualityComparer<CameraShape?>.Default.Equals(this.cameraShape, other.cameraShape) && System.Collections.Generic.EqualityComparer<uint>.Default.Equals(this.railOrder, other.railOrder));
    }

    /// <summary>
    /// Runs behind with-expressions such as tile with { Speaking = true }. It copies every field,
    /// and then the init setters overwrite only the named ones.
    /// </summary>
    protected CallTile(CallTile original) {
        this.identity = original.identity;
        this.userId = original.userId;
        this.name = original.name;
        this.avatar = original.avatar;
        this.isMe = original.isMe;
        this.speaking = original.speaking;
        this.level = original.level;
        this.camera = original.camera;
        this.still = original.still;
        this.microphone = original.microphone;
        this.connected = original.connected;
        this.verified = original.verified;
        this.cameraShape = original.cameraShape;
        this.railOrder = original.railOrder;
    }

    /// <summary>
    /// Returns the fourteen values in constructor order, so positional patterns on a tile line up
    /// with the constructor's parameter list.
    /// </summary>
    public void Deconstruct(out string Identity, out string UserId, out string Name, out Avatar Avatar, out bool IsMe, out bool Speaking, out float Level, out bool Camera, out string Still, out bool Microphone, out bool Connected, out bool Verified, out CameraShape? CameraShape, out uint RailOrder) {
        Identity = this.Identity;
        UserId = this.UserId;
        Name = this.Name;
        Avatar = this.Avatar;
        IsMe = this.IsMe;
        Speaking = this.Speaking;
        Level = this.Level;
        Camera = this.Camera;
        Still = this.Still;
        Microphone = this.Microphone;
        Connected = this.Connected;
        Verified = this.Verified;
        CameraShape = this.CameraShape;
        RailOrder = this.RailOrder;
    }
}
}
