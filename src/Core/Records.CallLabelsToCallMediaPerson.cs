/*
 * Defines three immutable value records and, for each, a converter that moves it to and from a
 * big-endian stream. The records are a set of fourteen call UI label strings, a call leg made of a
 * URL, a token and a publish flag, and a per-participant media snapshot. Each record gets value
 * equality, hashing, text output, a copy constructor and positional deconstruction over its
 * fields. Each converter's Read must take fields in exactly the order its Write emits them, and
 * AllocationSize adds up the per-field sizes for the same fields. The converters hold no state
 * apart from their static INSTANCE objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;

#pragma warning disable 8019
namespace FenteLix.Core;

#pragma warning disable CS0649
#pragma warning disable CS0169

/// <summary>
/// Holds fourteen display strings, all supplied at construction. Two instances are equal only when
/// their runtime types match and all fourteen strings match ordinally.
/// </summary>
internal record CallLabels : IEquatable<CallLabels>
{
    /// <summary>
    /// These readonly backing fields can be assigned only by the two constructors and the init
    /// accessors, so an instance never changes after it has been created.
    /// </summary>
    private readonly string answer;
    private readonly string decline;
    private readonly string hangUp;
    private readonly string mute;
    private readonly string unmute;
    private readonly string cameraOn;
    private readonly string cameraOff;
    private readonly string speaker;
    private readonly string flipCamera;
    private readonly string backToChat;
    private readonly string shrink;
    private readonly string incomingVoice;
    private readonly string incomingVideo;
    private readonly string microphoneNeeded;

    /// <summary>
    /// Every parameter is a string, so the compiler cannot catch two arguments passed in the wrong
    /// order; the labels would just swap. FfiConverterTypeCallLabels.Read depends on this exact
    /// parameter order.
    /// </summary>
    public CallLabels(string Answer, string Decline, string HangUp, string Mute, string Unmute, string CameraOn, string CameraOff, string Speaker, string FlipCamera, string BackToChat, string Shrink, string IncomingVoice, string IncomingVideo, string MicrophoneNeeded)
    {
        this.answer = Answer;
        this.decline = Decline;
        this.hangUp = HangUp;
        this.mute = Mute;
        this.unmute = Unmute;
        this.cameraOn = CameraOn;
        this.cameraOff = CameraOff;
        this.speaker = Speaker;
        this.flipCamera = FlipCamera;
        this.backToChat = BackToChat;
        this.shrink = Shrink;
        this.incomingVoice = IncomingVoice;
        this.incomingVideo = IncomingVideo;
        this.microphoneNeeded = MicrophoneNeeded;
    }

    /// <summary>
    /// Each init accessor allows an object initializer or a `with` expression to replace one label
    /// while the others keep their values.
    /// </summary>
    public string Answer
    {
        get
        {
            return answer;
        }
        init
        {
            answer = value;
        }
    }
    public string Decline
    {
        get
        {
            return decline;
        }
        init
        {
            decline = value;
        }
    }
    public string HangUp
    {
        get
        {
            return hangUp;
        }
        init
        {
            hangUp = value;
        }
    }
    public string Mute
    {
        get
        {
            return mute;
        }
        init
        {
            mute = value;
        }
    }
    public string Unmute
    {
        get
        {
            return unmute;
        }
        init
        {
            unmute = value;
        }
    }
    public string CameraOn
    {
        get
        {
            return cameraOn;
        }
        init
        {
            cameraOn = value;
        }
    }
    public string CameraOff
    {
        get
        {
            return cameraOff;
        }
        init
        {
            cameraOff = value;
        }
    }
    public string Speaker
    {
        get
        {
            return speaker;
        }
        init
        {
            speaker = value;
        }
    }
    public string FlipCamera
    {
        get
        {
            return flipCamera;
        }
        init
        {
            flipCamera = value;
        }
    }
    public string BackToChat
    {
        get
        {
            return backToChat;
        }
        init
        {
            backToChat = value;
        }
    }
    public string Shrink
    {
        get
        {
            return shrink;
        }
        init
        {
            shrink = value;
        }
    }
    public string IncomingVoice
    {
        get
        {
            return incomingVoice;
        }
        init
        {
            incomingVoice = value;
        }
    }
    public string IncomingVideo
    {
        get
        {
            return incomingVideo;
        }
        init
        {
            incomingVideo = value;
        }
    }
    public string MicrophoneNeeded
    {
        get
        {
            return microphoneNeeded;
        }
        init
        {
            microphoneNeeded = value;
        }
    }

    /// <summary>
    /// Produces text such as "CallLabels { Answer = x, Decline = y, ... }". Because PrintMembers
    /// returns true, a space is added before the closing brace.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("CallLabels");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// EnsureSufficientExecutionStack throws InsufficientExecutionStackException when the thread's
    /// stack is nearly used up, so deep recursive printing fails early and cleanly. A null label is
    /// appended as nothing, which leaves an empty value after its "=".
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("Answer = ");
        builder.Append(Answer);
        builder.Append(", Decline = ");
        builder.Append(Decline);
        builder.Append(", HangUp = ");
        builder.Append(HangUp);
        builder.Append(", Mute = ");
        builder.Append(Mute);
        builder.Append(", Unmute = ");
        builder.Append(Unmute);
        builder.Append(", CameraOn = ");
        builder.Append(CameraOn);
        builder.Append(", CameraOff = ");
        builder.Append(CameraOff);
        builder.Append(", Speaker = ");
        builder.Append(Speaker);
        builder.Append(", FlipCamera = ");
        builder.Append(FlipCamera);
        builder.Append(", BackToChat = ");
        builder.Append(BackToChat);
        builder.Append(", Shrink = ");
        builder.Append(Shrink);
        builder.Append(", IncomingVoice = ");
        builder.Append(IncomingVoice);
        builder.Append(", IncomingVideo = ");
        builder.Append(IncomingVideo);
        builder.Append(", MicrophoneNeeded = ");
        builder.Append(MicrophoneNeeded);
        return true;
    }

    /// <summary>
    /// Starts from the hash of the runtime type, then for each field multiplies the running value
    /// by -1521134295 and adds that field's hash. `unchecked` lets the multiplication wrap instead
    /// of throwing on overflow. Field order matters, so moving one value to another slot changes
    /// the result. A null string hashes to 0. If every field hashed to 0, the result would be the
    /// type hash times (-1521134295)^14, wrapped to 32 bits.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = EqualityComparer<Type>.Default.GetHashCode(EqualityContract)*-1521134295 + EqualityComparer<string>.Default.GetHashCode(answer);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(decline);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(hangUp);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(mute);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(unmute);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(cameraOn);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(cameraOff);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(speaker);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(flipCamera);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(backToChat);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(shrink);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(incomingVoice);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(incomingVideo);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(microphoneNeeded);
            return hashCode;
        }
    }

    /// <summary>
    /// Checks run in this order: same reference returns true, null returns false, and differing
    /// EqualityContract returns false so an instance of a derived type never equals a base one.
    /// Fields are then compared in declaration order, and the method returns false at the first
    /// mismatch.
    /// </summary>
    public virtual bool Equals(CallLabels? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        if (EqualityContract != other.EqualityContract)
        {
            return false;
        }

        // The default string comparer is ordinal and case-sensitive, so "Mute" and "mute" differ.
        // Two null values count as equal.
        if (!EqualityComparer<string>.Default.Equals(answer, other.answer))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(decline, other.decline))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(hangUp, other.hangUp))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(mute, other.mute))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(unmute, other.unmute))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(cameraOn, other.cameraOn))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(cameraOff, other.cameraOff))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(speaker, other.speaker))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(flipCamera, other.flipCamera))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(backToChat, other.backToChat))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(shrink, other.shrink))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(incomingVoice, other.incomingVoice))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(incomingVideo, other.incomingVideo))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(microphoneNeeded, other.microphoneNeeded))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A `with` expression uses this copy constructor to clone the record before applying its init
    /// assignments. The string references are shared, not duplicated, which is invisible because
    /// strings are immutable.
    /// </summary>
    protected CallLabels(CallLabels original)
    {
        answer = original.answer;
        decline = original.decline;
        hangUp = original.hangUp;
        mute = original.mute;
        unmute = original.unmute;
        cameraOn = original.cameraOn;
        cameraOff = original.cameraOff;
        speaker = original.speaker;
        flipCamera = original.flipCamera;
        backToChat = original.backToChat;
        shrink = original.shrink;
        incomingVoice = original.incomingVoice;
        incomingVideo = original.incomingVideo;
        microphoneNeeded = original.microphoneNeeded;
    }

    /// <summary>
    /// Allows positional patterns such as `var (answer, decline, ...) = labels;`. The out
    /// parameters follow the constructor's order.
    /// </summary>
    public void Deconstruct(out string Answer, out string Decline, out string HangUp, out string Mute, out string Unmute, out string CameraOn, out string CameraOff, out string Speaker, out string FlipCamera, out string BackToChat, out string Shrink, out string IncomingVoice, out string IncomingVideo, out string MicrophoneNeeded)
    {
        Answer = this.Answer;
        Decline = this.Decline;
        HangUp = this.HangUp;
        Mute = this.Mute;
        Unmute = this.Unmute;
        CameraOn = this.CameraOn;
        CameraOff = this.CameraOff;
        Speaker = this.Speaker;
        FlipCamera = this.FlipCamera;
        BackToChat = this.BackToChat;
        Shrink = this.Shrink;
        IncomingVoice = this.IncomingVoice;
        IncomingVideo = this.IncomingVideo;
        MicrophoneNeeded = this.MicrophoneNeeded;
    }
}
/// <summary>
/// The wire format for CallLabels is fourteen strings back to back, in constructor order, with no
/// field names or count. Adding, removing or reordering a field changes the format, and both ends
/// of the stream must be changed to match.
/// </summary>
internal class FfiConverterTypeCallLabels : FfiConverterRustBuffer<CallLabels>
{
    /// <summary>
    /// Shared instance used wherever a CallLabels value is converted; the class keeps no per-call
    /// state.
    /// </summary>
    public static FfiConverterTypeCallLabels INSTANCE = new FfiConverterTypeCallLabels();

    /// <summary>
    /// C# evaluates arguments from left to right, so the stream is read in parameter order: Answer
    /// first and MicrophoneNeeded last. Each call moves the stream forward past one string.
    /// </summary>
    public override CallLabels Read(BigEndianStream stream)
    {
        return new CallLabels(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// The total is the sum of what FfiConverterString reports for each of the fourteen labels,
    /// covering the same fields Write emits.
    /// </summary>
    public override int AllocationSize(CallLabels value)
    {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Answer) +
            FfiConverterString.INSTANCE.AllocationSize(value.Decline) +
            FfiConverterString.INSTANCE.AllocationSize(value.HangUp) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mute) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unmute) +
            FfiConverterString.INSTANCE.AllocationSize(value.CameraOn) +
            FfiConverterString.INSTANCE.AllocationSize(value.CameraOff) +
            FfiConverterString.INSTANCE.AllocationSize(value.Speaker) +
            FfiConverterString.INSTANCE.AllocationSize(value.FlipCamera) +
            FfiConverterString.INSTANCE.AllocationSize(value.BackToChat) +
            FfiConverterString.INSTANCE.AllocationSize(value.Shrink) +
            FfiConverterString.INSTANCE.AllocationSize(value.IncomingVoice) +
            FfiConverterString.INSTANCE.AllocationSize(value.IncomingVideo) +
            FfiConverterString.INSTANCE.AllocationSize(value.MicrophoneNeeded);
    }

    /// <summary>
    /// Must write the fields in the same order Read consumes them. Any difference makes every later
    /// field on the other side decode from the wrong bytes.
    /// </summary>
    public override void Write(CallLabels value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Answer, stream);
        FfiConverterString.INSTANCE.Write(value.Decline, stream);
        FfiConverterString.INSTANCE.Write(value.HangUp, stream);
        FfiConverterString.INSTANCE.Write(value.Mute, stream);
        FfiConverterString.INSTANCE.Write(value.Unmute, stream);
        FfiConverterString.INSTANCE.Write(value.CameraOn, stream);
        FfiConverterString.INSTANCE.Write(value.CameraOff, stream);
        FfiConverterString.INSTANCE.Write(value.Speaker, stream);
        FfiConverterString.INSTANCE.Write(value.FlipCamera, stream);
        FfiConverterString.INSTANCE.Write(value.BackToChat, stream);
        FfiConverterString.INSTANCE.Write(value.Shrink, stream);
        FfiConverterString.INSTANCE.Write(value.IncomingVoice, stream);
        FfiConverterString.INSTANCE.Write(value.IncomingVideo, stream);
        FfiConverterString.INSTANCE.Write(value.MicrophoneNeeded, stream);
    }
}





/// <summary>
/// Pairs a URL and a token string with a publish flag. It has the same value-equality, printing,
/// copy and deconstruction behavior as CallLabels, applied to these three fields.
/// </summary>
internal record CallLeg : IEquatable<CallLeg>
{
    private readonly string url;
    private readonly string token;
    private readonly bool publish;

    /// <summary>
    /// Parameter order is Url, Token, Publish. FfiConverterTypeCallLeg.Read supplies arguments in
    /// this order, and the two strings could swap without any compile error.
    /// </summary>
    public CallLeg(string Url, string Token, bool Publish)
    {
        this.url = Url;
        this.token = Token;
        this.publish = Publish;
    }

    public string Url
    {
        get
        {
            return url;
        }
        init
        {
            url = value;
        }
    }
    public string Token
    {
        get
        {
            return token;
        }
        init
        {
            token = value;
        }
    }
    public bool Publish
    {
        get
        {
            return publish;
        }
        init
        {
            publish = value;
        }
    }

    /// <summary>
    /// Produces text such as "CallLeg { Url = ..., Token = ..., Publish = True }". The Token text
    /// is included exactly as stored.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("CallLeg");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Publish is appended through bool.ToString, so it appears as "True" or "False".
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("Url = ");
        builder.Append(Url);
        builder.Append(", Token = ");
        builder.Append(Token);
        builder.Append(", Publish = ");
        builder.Append(Publish);
        return true;
    }

    /// <summary>
    /// Combines the type hash with the two string hashes and the bool hash in field order. The
    /// default bool comparer hashes true as 1 and false as 0, so two legs that differ only in
    /// Publish usually hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = EqualityComparer<Type>.Default.GetHashCode(EqualityContract)*-1521134295 + EqualityComparer<string>.Default.GetHashCode(url);
            hashCode = hashCode*-1521134295 + EqualityComparer<string>.Default.GetHashCode(token);
            hashCode = hashCode*-1521134295 + EqualityComparer<bool>.Default.GetHashCode(publish);
            return hashCode;
        }
    }

    /// <summary>
    /// Uses the same sequence as CallLabels.Equals: reference check, null check, type contract
    /// check, then Url, Token and Publish in turn. It returns false at the first field that
    /// differs.
    /// </summary>
    public virtual bool Equals(CallLeg? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        if (EqualityContract != other.EqualityContract)
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(url, other.url))
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(token, other.token))
        {
            return false;
        }

        if (!EqualityComparer<bool>.Default.Equals(publish, other.publish))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Used when a `with` expression clones a CallLeg. All three fields are copied as they are.
    /// </summary>
    protected CallLeg(CallLeg original)
    {
        url = original.url;
        token = original.token;
        publish = original.publish;
    }

    /// <summary>
    /// Supports patterns like `var (url, token, publish) = leg;`, with values in constructor order.
    /// </summary>
    public void Deconstruct(out string Url, out string Token, out bool Publish)
    {
        Url = this.Url;
        Token = this.Token;
        Publish = this.Publish;
    }
}
/// <summary>
/// The CallLeg wire format is two strings followed by one boolean, in constructor order.
/// </summary>
internal class FfiConverterTypeCallLeg : FfiConverterRustBuffer<CallLeg>
{
    /// <summary>
    /// Shared stateless instance for CallLeg conversion.
    /// </summary>
    public static FfiConverterTypeCallLeg INSTANCE = new FfiConverterTypeCallLeg();

    /// <summary>
    /// Arguments are evaluated from left to right, so the stream yields Url, then Token, then the
    /// Publish flag.
    /// </summary>
    public override CallLeg Read(BigEndianStream stream)
    {
        return new CallLeg(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Sums the string sizes for Url and Token and the boolean size for Publish.
    /// </summary>
    public override int AllocationSize(CallLeg value)
    {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterString.INSTANCE.AllocationSize(value.Token) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Publish);
    }

    /// <summary>
    /// Writes in the same Url, Token, Publish order that Read expects.
    /// </summary>
    public override void Write(CallLeg value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Url, stream);
        FfiConverterString.INSTANCE.Write(value.Token, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Publish, stream);
    }
}





/// <summary>
/// A per-participant snapshot: an identity string, a speaking flag, a float level, and camera and
/// microphone flags. Equality compares all five values, including the exact float value.
/// </summary>
internal record CallMediaPerson : IEquatable<CallMediaPerson>
{
    private readonly string identity;
    private readonly bool speaking;
    private readonly float level;
    private readonly bool camera;
    private readonly bool microphone;

    /// <summary>
    /// Constructor order Identity, Speaking, Level, Camera, Microphone is the order
    /// FfiConverterTypeCallMediaPerson.Read provides. The three bool parameters could be swapped
    /// without a compile error.
    /// </summary>
    public CallMediaPerson(string Identity, bool Speaking, float Level, bool Camera, bool Microphone)
    {
        this.identity = Identity;
        this.speaking = Speaking;
        this.level = Level;
        this.camera = Camera;
        this.microphone = Microphone;
    }

    public string Identity
    {
        get
        {
            return identity;
        }
        init
        {
            identity = value;
        }
    }
    public bool Speaking
    {
        get
        {
            return speaking;
        }
        init
        {
            speaking = value;
        }
    }
    public float Level
    {
        get
        {
            return level;
        }
        init
        {
            level = value;
        }
    }
    public bool Camera
    {
        get
        {
            return camera;
        }
        init
        {
            camera = value;
        }
    }
    public bool Microphone
    {
        get
        {
            return microphone;
        }
        init
        {
            microphone = value;
        }
    }

    /// <summary>
    /// Produces text such as "CallMediaPerson { Identity = ..., Speaking = False, Level = 0.5,
    /// Camera = True, Microphone = True }".
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("CallMediaPerson");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// StringBuilder.Append(float) formats with the current culture, so Level 0.5 can appear as
    /// "0,5" on some systems. The bools appear as "True" or "False".
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("Identity = ");
        builder.Append(Identity);
        builder.Append(", Speaking = ");
        builder.Append(Speaking);
        builder.Append(", Level = ");
        builder.Append(Level);
        builder.Append(", Camera = ");
        builder.Append(Camera);
        builder.Append(", Microphone = ");
        builder.Append(Microphone);
        return true;
    }

    /// <summary>
    /// Hashes the type, then each of the five fields in declaration order, using the same
    /// multiplier as the other records. The float is hashed by its default comparer.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = EqualityComparer<Type>.Default.GetHashCode(EqualityContract)*-1521134295 + EqualityComparer<string>.Default.GetHashCode(identity);
            hashCode = hashCode*-1521134295 + EqualityComparer<bool>.Default.GetHashCode(speaking);
            hashCode = hashCode*-1521134295 + EqualityComparer<float>.Default.GetHashCode(level);
            hashCode = hashCode*-1521134295 + EqualityComparer<bool>.Default.GetHashCode(camera);
            hashCode = hashCode*-1521134295 + EqualityComparer<bool>.Default.GetHashCode(microphone);
            return hashCode;
        }
    }

    /// <summary>
    /// Returns false at the first field that differs, comparing Identity, Speaking, Level, Camera
    /// and Microphone in that order after the reference, null and type checks.
    /// </summary>
    public virtual bool Equals(CallMediaPerson? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        if (EqualityContract != other.EqualityContract)
        {
            return false;
        }

        if (!EqualityComparer<string>.Default.Equals(identity, other.identity))
        {
            return false;
        }

        if (!EqualityComparer<bool>.Default.Equals(speaking, other.speaking))
        {
            return false;
        }

        // The default float comparer uses float.Equals, which treats two NaN levels as equal,
        // unlike the == operator. Two levels that differ in any bit of precision are unequal.
        if (!EqualityComparer<float>.Default.Equals(level, other.level))
        {
            return false;
        }

        if (!EqualityComparer<bool>.Default.Equals(camera, other.camera))
        {
            return false;
        }

        if (!EqualityComparer<bool>.Default.Equals(microphone, other.microphone))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Used when a `with` expression clones the snapshot, for example to change only Speaking. The
    /// other four values are copied unchanged.
    /// </summary>
    protected CallMediaPerson(CallMediaPerson original)
    {
        identity = original.identity;
        speaking = original.speaking;
        level = original.level;
        camera = original.camera;
        microphone = original.microphone;
    }

    /// <summary>
    /// Supports positional patterns such as `var (id, speaking, level, camera, mic) = person;`,
    /// with values in constructor order.
    /// </summary>
    public void Deconstruct(out string Identity, out bool Speaking, out float Level, out bool Camera, out bool Microphone)
    {
        Identity = this.Identity;
        Speaking = this.Speaking;
        Level = this.Level;
        Camera = this.Camera;
        Microphone = this.Microphone;
    }
}
/// <summary>
/// The CallMediaPerson wire format is a string, a boolean, a float and two more booleans, in that
/// order.
/// </summary>
internal class FfiConverterTypeCallMediaPerson : FfiConverterRustBuffer<CallMediaPerson>
{
    /// <summary>
    /// Shared stateless instance for CallMediaPerson conversion.
    /// </summary>
    public static FfiConverterTypeCallMediaPerson INSTANCE = new FfiConverterTypeCallMediaPerson();

    /// <summary>
    /// Left-to-right argument evaluation reads Identity, Speaking, Level, Camera and Microphone in
    /// sequence. The three booleans are distinguished only by their position in the stream.
    /// </summary>
    public override CallMediaPerson Read(BigEndianStream stream)
    {
        return new CallMediaPerson(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Sums the sizes that the string, boolean and float converters report for the five fields.
    /// </summary>
    public override int AllocationSize(CallMediaPerson value)
    {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Identity) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Speaking) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.Level) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Camera) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Microphone);
    }

    /// <summary>
    /// Writes the fields in exactly the order Read consumes them. Swapping the Camera and
    /// Microphone writes would flip those two flags on the reading side without any error.
    /// </summary>
    public override void Write(CallMediaPerson value, BigEndianStream stream)
    {
        FfiConverterString.INSTANCE.Write(value.Identity, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Speaking, stream);
        FfiConverterFloat.INSTANCE.Write(value.Level, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Camera, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Microphone, stream);
    }
}
