/*
 * Converts several enums, an error type and a tagged union between .NET values and a byte form
 * read from and written to a BigEndianStream, where each value starts with a 4-byte integer tag
 * numbered from 1. Each converter has a shared static INSTANCE and three matching methods: Read
 * takes the tag and any payload off the stream, AllocationSize reports how many bytes Write will
 * need, and Write produces the same layout. Payloads nest, since ShellPhase hands its data to the
 * sign-in and verify state converters and the error type hands its text to the string converter,
 * so Write must emit fields in exactly the order Read consumes them. Unknown tags or unmatched
 * values throw InternalException instead of falling back to a default.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FenteLix.Core {
internal class FfiConverterTypeRabbitMood: FfiConverterRustBuffer<RabbitMood> {
    /// <summary>
    /// One shared converter object; it keeps no per-call state, so the same instance serves every
    /// read and write.
    /// </summary>
    public static FfiConverterTypeRabbitMood INSTANCE = new FfiConverterTypeRabbitMood();
    public override RabbitMood Read(BigEndianStream stream)
        {
        // The tag is set by this switch, not by the enum's own numeric values; for example, a read
        // of 4 yields Thinking and a read of 10 yields Offline.
        var value = stream.ReadInt();
        switch (value) {
            
            case 1:
            return RabbitMood.Idle;
            case 2:
            return RabbitMood.Attentive;
            case 3:
            return RabbitMood.Listening;
            case 4:
            return RabbitMood.Thinking;
            case 5:
            return RabbitMood.Answering;
            case 6:
            return RabbitMood.Waiting;
            case 7:
            return RabbitMood.Sent;
            case 8:
            return RabbitMood.Cancelled;
            case 9:
            return RabbitMood.Failed;
            case 10:
            return RabbitMood.Offline;
            // Any tag outside 1 to 10, including 0 and negative numbers, is rejected rather than
            // mapped to a fallback mood.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeRabbitMood.Read()", value));
        }
    }

            /// <summary>
            /// The encoding is only the 4-byte tag with no payload, so the size is the same for
            /// every member.
            /// </summary>
            public override int AllocationSize(RabbitMood value)
            {
            const int size = 4;
                
            return size;
        }

    public override void Write(RabbitMood value, BigEndianStream stream)
    {
            // This numbering must stay the mirror of Read; if one side changes alone, values cross
            // the boundary as the wrong mood. The default branch catches integers cast to
            // RabbitMood that match no declared member.
            switch (value) {
                
                case RabbitMood.Idle:
                stream.WriteInt(1);
                break;

                case RabbitMood.Attentive:
                stream.WriteInt(2);
                break;

                case RabbitMood.Listening:
                stream.WriteInt(3);
                break;

                case RabbitMood.Thinking:
                stream.WriteInt(4);
                break;

                case RabbitMood.Answering:
                stream.WriteInt(5);
                break;

                case RabbitMood.Waiting:
                stream.WriteInt(6);
                break;

                case RabbitMood.Sent:
                stream.WriteInt(7);
                break;

                case RabbitMood.Cancelled:
                stream.WriteInt(8);
                break;

                case RabbitMood.Failed:
                stream.WriteInt(9);
                break;

                case RabbitMood.Offline:
                stream.WriteInt(10);
                break;
        
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeRabbitMood.Write()", value));
        }
    }


}
 internal class FfiConverterTypeRecoveryStatus: FfiConverterRustBuffer<RecoveryStatus> {
    public static FfiConverterTypeRecoveryStatus INSTANCE = new FfiConverterTypeRecoveryStatus();
    public override RecoveryStatus Read(BigEndianStream stream)
        {
        // Tags 1 to 4 map in order to Unknown, On, Off and Incomplete; for example, 3 reads as
        // Off.
        var value = stream.ReadInt();
        switch (value) {
            
            case 1:
            return RecoveryStatus.Unknown;
            case 2:
            return RecoveryStatus.On;
            case 3:
            return RecoveryStatus.Off;
            case 4:
            return RecoveryStatus.Incomplete;
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeRecoveryStatus.Read()", value));
        }
    }

            public override int AllocationSize(RecoveryStatus value)
            {
            const int size = 4;
                
            return size;
        }

    public override void Write(RecoveryStatus value, BigEndianStream stream)
    {
            // Uses the same tag numbers as Read, so a value written here and read back comes out
            // unchanged.
            switch (value) {
                
                case RecoveryStatus.Unknown:
                stream.WriteInt(1);
                break;

                case RecoveryStatus.On:
                stream.WriteInt(2);
                break;

                case RecoveryStatus.Off:
                stream.WriteInt(3);
                break;

                case RecoveryStatus.Incomplete:
                stream.WriteInt(4);
                break;
        
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeRecoveryStatus.Write()", value));
        }
    }


}
 /// <summary>
 /// Both constructors are private, so outside code can only create the nested variants, and each
 /// variant maps to exactly one tag in the converter below.
 /// </summary>
 internal class SecretException: UniffiException {
    private SecretException(): base() {}
    private SecretException(string Message): base(Message) {}
            
    public class Unavailable : SecretException {
        public string reason;
        public Unavailable(string reason) : base($"@reason={reason}")
        {
            this.reason = reason;
        }
    }
}
 /// <summary>
 /// Besides the usual Read, AllocationSize and Write, this class also acts as the
 /// CallStatusErrorHandler for SecretException.
 /// </summary>
 internal class FfiConverterTypeSecretError: FfiConverterRustBuffer<SecretException>, CallStatusErrorHandler<SecretException> {
    public static FfiConverterTypeSecretError INSTANCE = new FfiConverterTypeSecretError();
    public override SecretException Read(BigEndianStream stream)
        {
        var value = stream.ReadInt();
        switch (value) {
            // Tag 1 is followed directly by a string payload, which the string converter reads
            // from the same stream position.
            case 1: return new SecretException.Unavailable(
                FfiConverterString.INSTANCE.Read(stream)
                );
            default:
            throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeSecretError.Read()", value));
        }
    }

            public override int AllocationSize(SecretException value)
            {
            const int discriminantSize = 4;
            // The size is the 4-byte tag plus whatever the string converter reports for the
            // reason; for example, if it reports 9 bytes, the total is 13.
            return value switch {
                SecretException.Unavailable variant_value => discriminantSize +
                    FfiConverterString.INSTANCE.AllocationSize(variant_value.reason),
                _ => throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeSecretError.AllocationSize()", value))
            };
        }

    public override void Write(SecretException value, BigEndianStream stream)
    {
            switch (value) {
                // The tag goes first and the reason second, which is the order Read expects.
                case SecretException.Unavailable variant_value:
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(variant_value.reason, stream);
                    break;
            // A null value or any other SecretException subclass reaches this branch, because a
            // type pattern does not match null.
            default:
            throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeSecretError.Write()", value));
        }
    }


}
 internal class FfiConverterTypeSendStatus: FfiConverterRustBuffer<SendStatus> {
    public static FfiConverterTypeSendStatus INSTANCE = new FfiConverterTypeSendStatus();
    public override SendStatus Read(BigEndianStream stream)
        {
        // Tags 1 to 3 map to Sent, Sending and Failed; this numbering is separate from RabbitMood,
        // where Sent is tag 7.
        var value = stream.ReadInt();
        switch (value) {
            
            case 1:
            return SendStatus.Sent;
            case 2:
            return SendStatus.Sending;
            case 3:
            return SendStatus.Failed;
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSendStatus.Read()", value));
        }
    }

            public override int AllocationSize(SendStatus value)
            {
            const int size = 4;
                
            return size;
        }

    public override void Write(SendStatus value, BigEndianStream stream)
    {
            // Keeps the same 1 to 3 numbering as Read.
            switch (value) {
                
                case SendStatus.Sent:
                stream.WriteInt(1);
                break;

                case SendStatus.Sending:
                stream.WriteInt(2);
                break;

                case SendStatus.Failed:
                stream.WriteInt(3);
                break;
        
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSendStatus.Write()", value));
        }
    }


}
 /// <summary>
 /// A closed set of four phases written as nested records, so they compare by value. Only SignedOut
 /// and Verify carry data in V1. A bare ShellPhase instance matches none of the converter's cases
 /// and throws.
 /// </summary>
 internal record ShellPhase {
    public record Starting: ShellPhase { }
    public record SignedOut(
        SignInState V1
        ) : ShellPhase {}
    public record Verify(
        VerifyState V1
        ) : ShellPhase {}
    public record Ready: ShellPhase { }
}
 internal class FfiConverterTypeShellPhase: FfiConverterRustBuffer<ShellPhase> {
    /// <summary>
    /// Unlike the other converters, INSTANCE is typed as the base FfiConverterRustBuffer, so
    /// callers see only the base members.
    /// </summary>
    public static FfiConverterRustBuffer<ShellPhase> INSTANCE = new FfiConverterTypeShellPhase();
    public override ShellPhase Read(BigEndianStream stream)
        {
        // Tags 1 and 4 stand alone, while tags 2 and 3 are followed by a nested state that its own
        // converter reads; for example, tag 3 is followed by VerifyState bytes.
        var value = stream.ReadInt();
        switch (value) {
            case 1: return new ShellPhase.Starting();
            case 2: return new ShellPhase.SignedOut(
                FfiConverterTypeSignInState.INSTANCE.Read(stream)
                );
            case 3: return new ShellPhase.Verify(
                FfiConverterTypeVerifyState.INSTANCE.Read(stream)
                );
            case 4: return new ShellPhase.Ready();
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeShellPhase.Read()", value));
        }
    }

            public override int AllocationSize(ShellPhase value)
            {
            const int discriminantSize = 4;
            // Starting and Ready need only the 4-byte tag, while the other two add the size of
            // their nested state; for example, a SignedOut whose state measures 20 bytes needs 24.
            return value switch {
                ShellPhase.Starting _ => discriminantSize,
                ShellPhase.SignedOut variant_value => discriminantSize +
                    FfiConverterTypeSignInState.INSTANCE.AllocationSize(variant_value.V1),
                ShellPhase.Verify variant_value => discriminantSize +
                    FfiConverterTypeVerifyState.INSTANCE.AllocationSize(variant_value.V1),
                ShellPhase.Ready _ => discriminantSize,
                _ => throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeShellPhase.AllocationSize()", value))
            };
        }

    public override void Write(ShellPhase value, BigEndianStream stream)
    {
            // Each case writes its tag before any nested state, matching the order Read uses to
            // decide which payload comes next.
            switch (value) {
                case ShellPhase.Starting _:
                    stream.WriteInt(1);
                    break;
                case ShellPhase.SignedOut variant_value:
                    stream.WriteInt(2);
                    FfiConverterTypeSignInState.INSTANCE.Write(variant_value.V1, stream);
                    break;
                case ShellPhase.Verify variant_value:
                    stream.WriteInt(3);
                    FfiConverterTypeVerifyState.INSTANCE.Write(variant_value.V1, stream);
                    break;
                case ShellPhase.Ready _:
                    stream.WriteInt(4);
                    break;
            // Reached by null or by a plain ShellPhase that is none of the four records.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeShellPhase.Write()", value));
        }
    }


}
 internal class FfiConverterTypeSignInStep: FfiConverterRustBuffer<SignInStep> {
    public static FfiConverterTypeSignInStep INSTANCE = new FfiConverterTypeSignInStep();
    public override SignInStep Read(BigEndianStream stream)
        {
        // Tags 1 to 6 run in order from Server to NeedsLock; for example, 5 reads as
        // PhoneApproving.
        var value = stream.ReadInt();
        switch (value) {
            
            case 1:
            return SignInStep.Server;
            case 2:
            return SignInStep.Password;
            case 3:
            return SignInStep.Browser;
            case 4:
            return SignInStep.Phone;
            case 5:
            return SignInStep.PhoneApproving;
            case 6:
            return SignInStep.NeedsLock;
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSignInStep.Read()", value));
        }
    }

            public override int AllocationSize(SignInStep value)
            {
            const int size = 4;
                
            return size;
        }

    public override void Write(SignInStep value, BigEndianStream stream)
    {
            // Must use the same 1 to 6 numbering as Read, or steps decode as a different stage on
            // the other side.
            switch (value) {
                
                case SignInStep.Server:
                stream.WriteInt(1);
                break;

                case SignInStep.Password:
                stream.WriteInt(2);
                break;

                case SignInStep.Browser:
                stream.WriteInt(3);
                break;

                case SignInStep.Phone:
                stream.WriteInt(4);
                break;

                case SignInStep.PhoneApproving:
                stream.WriteInt(5);
                break;

                case SignInStep.NeedsLock:
                stream.WriteInt(6);
                break;
        
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSignInStep.Write()", value));
        }
    }


}
}
