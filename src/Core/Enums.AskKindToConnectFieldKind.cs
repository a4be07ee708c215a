/*
 * Converts eleven enums to and from the 4-byte integer tags carried in a RustBuffer, with one
 * converter class per enum. Each class pairs a Read that maps a tag from a BigEndianStream to an
 * enum member with a Write that maps a member back to its tag. An AllocationSize reports the fixed
 * four bytes that tag takes. Tags are numbered from 1 within each type, so 0 and any number past a
 * type's last case are rejected. Read and Write of one class share the same table, so a member
 * written and read back comes out unchanged, and any value outside the table raises
 * InternalException instead of yielding a default member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Buffers;
using System.Buffers.Binary;

namespace FenteLix.Core {
    /// <summary>
    /// Maps AskKind to tags 1 through 11; the class keeps no state besides INSTANCE.
    /// </summary>
    internal class FfiConverterTypeAskKind : FfiConverterRustBuffer<AskKind> {
        /// <summary>
        /// One shared converter instance; since conversions keep no per-call state, callers use
        /// this rather than creating new converters.
        /// </summary>
        public static FfiConverterTypeAskKind INSTANCE = new FfiConverterTypeAskKind();

        /// <summary>
        /// Tags are matched by this explicit switch, not by casting, so the numbers stay fixed even
        /// if the enum's own underlying values differ; for example a tag of 5 comes back as
        /// AskKind.Ban and 11 as OpenAtLogin.
        /// </summary>
        public override AskKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return AskKind.SignOut;
                case 2: return AskKind.ForgotPin;
                case 3: return AskKind.Leave;
                case 4: return AskKind.Kick;
                case 5: return AskKind.Ban;
                case 6: return AskKind.EnableEncryption;
                case 7: return AskKind.ResetIdentity;
                case 8: return AskKind.Unblock;
                case 9: return AskKind.DeleteFilter;
                case 10: return AskKind.ClearRabbitHistory;
                case 11: return AskKind.OpenAtLogin;
            // Covers 0, negatives and anything above 11; throwing here stops an unknown tag from
            // becoming an unnamed AskKind value.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAskKind.Read()", value));
            }
        }

        /// <summary>
        /// Always four bytes whichever member is passed, because Write emits exactly one int tag
        /// and no payload.
        /// </summary>
        public override int AllocationSize(AskKind value) {
            return 4;
        }

        /// <summary>
        /// Inverse of Read: each member writes the tag that Read maps back to it, so
        /// Write(AskKind.Ban) emits 5 and Read then returns Ban; changing a number on one side only
        /// would decode members as other members.
        /// </summary>
        public override void Write(AskKind value, BigEndianStream stream) {
            switch (value) {
            
                case AskKind.SignOut:
                    stream.WriteInt(1);
                    break;
                case AskKind.ForgotPin:
                    stream.WriteInt(2);
                    break;
                case AskKind.Leave:
                    stream.WriteInt(3);
                    break;
                case AskKind.Kick:
                    stream.WriteInt(4);
                    break;
                case AskKind.Ban:
                    stream.WriteInt(5);
                    break;
                case AskKind.EnableEncryption:
                    stream.WriteInt(6);
                    break;
                case AskKind.ResetIdentity:
                    stream.WriteInt(7);
                    break;
                case AskKind.Unblock:
                    stream.WriteInt(8);
                    break;
                case AskKind.DeleteFilter:
                    stream.WriteInt(9);
                    break;
                case AskKind.ClearRabbitHistory:
                    stream.WriteInt(10);
                    break;
                case AskKind.OpenAtLogin:
                    stream.WriteInt(11);
                    break;
            // Reached only for an AskKind holding a value with no named case, such as one produced
            // by casting an arbitrary int; nothing is written before the throw.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAskKind.Write()", value));
            }
        }
    }

    /// <summary>
    /// Converter for BannerKind, using three tags in the same Read, Write and AllocationSize
    /// pattern.
    /// </summary>
    internal class FfiConverterTypeBannerKind : FfiConverterRustBuffer<BannerKind> {
        public static FfiConverterTypeBannerKind INSTANCE = new FfiConverterTypeBannerKind();

        /// <summary>
        /// Accepts tags 1 to 3 only; for example 2 decodes to SetUpRecovery while 4 falls through
        /// to the exception.
        /// </summary>
        public override BannerKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return BannerKind.Unlock;
                case 2: return BannerKind.SetUpRecovery;
                case 3: return BannerKind.RecoveryOutOfSync;
            // A tag of 0 also lands here, since numbering starts at 1.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBannerKind.Read()", value));
            }
        }

        /// <summary>
        /// Fixed size; no BannerKind member carries extra data.
        /// </summary>
        public override int AllocationSize(BannerKind value) {
            return 4;
        }

        /// <summary>
        /// Adding a BannerKind member needs a case here and a matching case in Read, or writing it
        /// throws and reading its tag throws.
        /// </summary>
        public override void Write(BannerKind value, BigEndianStream stream) {
            switch (value) {
            
                case BannerKind.Unlock:
                    stream.WriteInt(1);
                    break;
                case BannerKind.SetUpRecovery:
                    stream.WriteInt(2);
                    break;
                case BannerKind.RecoveryOutOfSync:
                    stream.WriteInt(3);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBannerKind.Write()", value));
            }
        }
    }

    /// <summary>
    /// BridgeNetwork has the longest table, seventeen tags, with Other at 17 as the last accepted
    /// value.
    /// </summary>
    internal class FfiConverterTypeBridgeNetwork : FfiConverterRustBuffer<BridgeNetwork> {
        public static FfiConverterTypeBridgeNetwork INSTANCE = new FfiConverterTypeBridgeNetwork();

        /// <summary>
        /// The numbers in these cases fix each network's tag; e.g. 14 decodes to X and 16 to Demo,
        /// so renumbering these cases changes what previously written tags mean.
        /// </summary>
        public override BridgeNetwork Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return BridgeNetwork.Whatsapp;
                case 2: return BridgeNetwork.Signal;
                case 3: return BridgeNetwork.Telegram;
                case 4: return BridgeNetwork.Discord;
                case 5: return BridgeNetwork.Slack;
                case 6: return BridgeNetwork.Instagram;
                case 7: return BridgeNetwork.Messenger;
                case 8: return BridgeNetwork.Imessage;
                case 9: return BridgeNetwork.Irc;
                case 10: return BridgeNetwork.Webpunk;
                case 11: return BridgeNetwork.Bluesky;
                case 12: return BridgeNetwork.Zulip;
                case 13: return BridgeNetwork.Groupme;
                case 14: return BridgeNetwork.X;
                case 15: return BridgeNetwork.Line;
                case 16: return BridgeNetwork.Demo;
                case 17: return BridgeNetwork.Other;
            // Any tag outside 1 to 17 ends up here; an unknown number fails the read rather than
            // being folded into Other.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBridgeNetwork.Read()", value));
            }
        }

        /// <summary>
        /// Four bytes regardless of which of the seventeen members is written.
        /// </summary>
        public override int AllocationSize(BridgeNetwork value) {
            return 4;
        }

        /// <summary>
        /// Must mirror Read case for case; Write(BridgeNetwork.Other) emits 17 and
        /// Write(BridgeNetwork.Whatsapp) emits 1.
        /// </summary>
        public override void Write(BridgeNetwork value, BigEndianStream stream) {
            switch (value) {
            
                case BridgeNetwork.Whatsapp:
                    stream.WriteInt(1);
                    break;
                case BridgeNetwork.Signal:
                    stream.WriteInt(2);
                    break;
                case BridgeNetwork.Telegram:
                    stream.WriteInt(3);
                    break;
                case BridgeNetwork.Discord:
                    stream.WriteInt(4);
                    break;
                case BridgeNetwork.Slack:
                    stream.WriteInt(5);
                    break;
                case BridgeNetwork.Instagram:
                    stream.WriteInt(6);
                    break;
                case BridgeNetwork.Messenger:
                    stream.WriteInt(7);
                    break;
                case BridgeNetwork.Imessage:
                    stream.WriteInt(8);
                    break;
                case BridgeNetwork.Irc:
                    stream.WriteInt(9);
                    break;
                case BridgeNetwork.Webpunk:
                    stream.WriteInt(10);
                    break;
                case BridgeNetwork.Bluesky:
                    stream.WriteInt(11);
                    break;
                case BridgeNetwork.Zulip:
                    stream.WriteInt(12);
                    break;
                case BridgeNetwork.Groupme:
                    stream.WriteInt(13);
                    break;
                case BridgeNetwork.X:
                    stream.WriteInt(14);
                    break;
                case BridgeNetwork.Line:
                    stream.WriteInt(15);
                    break;
                case BridgeNetwork.Demo:
                    stream.WriteInt(16);
                    break;
                case BridgeNetwork.Other:
                    stream.WriteInt(17);
                    break;
            // Fails for a BridgeNetwork value outside the named members; the stream is untouched
            // because no WriteInt ran.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeBridgeNetwork.Write()", value));
            }
        }
    }

    /// <summary>
    /// Two-member converter for CallButtonKind, with Join as tag 1 and CallBack as tag 2.
    /// </summary>
    internal class FfiConverterTypeCallButtonKind : FfiConverterRustBuffer<CallButtonKind> {
        public static FfiConverterTypeCallButtonKind INSTANCE = new FfiConverterTypeCallButtonKind();

        /// <summary>
        /// Only 1 and 2 are valid; a 0 tag is rejected, as in every converter here.
        /// </summary>
        public override CallButtonKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CallButtonKind.Join;
                case 2: return CallButtonKind.CallBack;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallButtonKind.Read()", value));
            }
        }

        public override int AllocationSize(CallButtonKind value) {
            return 4;
        }

        /// <summary>
        /// Join writes 1 and CallBack 2, the values Read turns back into the same members.
        /// </summary>
        public override void Write(CallButtonKind value, BigEndianStream stream) {
            switch (value) {
            
                case CallButtonKind.Join:
                    stream.WriteInt(1);
                    break;
                case CallButtonKind.CallBack:
                    stream.WriteInt(2);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallButtonKind.Write()", value));
            }
        }
    }

    /// <summary>
    /// Converter for CallCardState with five tags, Ringing at 1 through Live at 5.
    /// </summary>
    internal class FfiConverterTypeCallCardState : FfiConverterRustBuffer<CallCardState> {
        public static FfiConverterTypeCallCardState INSTANCE = new FfiConverterTypeCallCardState();

        /// <summary>
        /// Example: a tag of 4 returns Declined, while 6 has no case and throws.
        /// </summary>
        public override CallCardState Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CallCardState.Ringing;
                case 2: return CallCardState.Ended;
                case 3: return CallCardState.Missed;
                case 4: return CallCardState.Declined;
                case 5: return CallCardState.Live;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallCardState.Read()", value));
            }
        }

        public override int AllocationSize(CallCardState value) {
            return 4;
        }

        /// <summary>
        /// Keep in step with Read; Live, the fifth case, writes 5.
        /// </summary>
        public override void Write(CallCardState value, BigEndianStream stream) {
            switch (value) {
            
                case CallCardState.Ringing:
                    stream.WriteInt(1);
                    break;
                case CallCardState.Ended:
                    stream.WriteInt(2);
                    break;
                case CallCardState.Missed:
                    stream.WriteInt(3);
                    break;
                case CallCardState.Declined:
                    stream.WriteInt(4);
                    break;
                case CallCardState.Live:
                    stream.WriteInt(5);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallCardState.Write()", value));
            }
        }
    }

    /// <summary>
    /// CallPhase shares member names with CallRing and CallSystem, but each type numbers them on
    /// its own, so a tag only has meaning together with the converter that reads it.
    /// </summary>
    internal class FfiConverterTypeCallPhase : FfiConverterRustBuffer<CallPhase> {
        public static FfiConverterTypeCallPhase INSTANCE = new FfiConverterTypeCallPhase();

        /// <summary>
        /// None is tag 1 here rather than 0, so a zeroed int does not decode as None; 2 is Incoming
        /// and 3 is Outgoing.
        /// </summary>
        public override CallPhase Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CallPhase.None;
                case 2: return CallPhase.Incoming;
                case 3: return CallPhase.Outgoing;
                case 4: return CallPhase.Connecting;
                case 5: return CallPhase.Live;
                case 6: return CallPhase.Ended;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallPhase.Read()", value));
            }
        }

        public override int AllocationSize(CallPhase value) {
            return 4;
        }

        /// <summary>
        /// Emits 1 for None up to 6 for Ended, matching Read's table.
        /// </summary>
        public override void Write(CallPhase value, BigEndianStream stream) {
            switch (value) {
            
                case CallPhase.None:
                    stream.WriteInt(1);
                    break;
                case CallPhase.Incoming:
                    stream.WriteInt(2);
                    break;
                case CallPhase.Outgoing:
                    stream.WriteInt(3);
                    break;
                case CallPhase.Connecting:
                    stream.WriteInt(4);
                    break;
                case CallPhase.Live:
                    stream.WriteInt(5);
                    break;
                case CallPhase.Ended:
                    stream.WriteInt(6);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallPhase.Write()", value));
            }
        }
    }

    /// <summary>
    /// Unlike CallPhase, CallRing numbers Outgoing 2 and Incoming 3, so the same tag read with the
    /// other converter yields the opposite direction.
    /// </summary>
    internal class FfiConverterTypeCallRing : FfiConverterRustBuffer<CallRing> {
        public static FfiConverterTypeCallRing INSTANCE = new FfiConverterTypeCallRing();

        /// <summary>
        /// Accepts tags 1 to 3; e.g. 3 decodes to Incoming here, while CallPhase maps 3 to
        /// Outgoing.
        /// </summary>
        public override CallRing Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CallRing.None;
                case 2: return CallRing.Outgoing;
                case 3: return CallRing.Incoming;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallRing.Read()", value));
            }
        }

        public override int AllocationSize(CallRing value) {
            return 4;
        }

        /// <summary>
        /// Outgoing writes 2 and Incoming 3; swapping these cases without swapping Read would
        /// invert the direction on decode.
        /// </summary>
        public override void Write(CallRing value, BigEndianStream stream) {
            switch (value) {
            
                case CallRing.None:
                    stream.WriteInt(1);
                    break;
                case CallRing.Outgoing:
                    stream.WriteInt(2);
                    break;
                case CallRing.Incoming:
                    stream.WriteInt(3);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallRing.Write()", value));
            }
        }
    }

    /// <summary>
    /// CallSystem uses five tags; it has Connected at 4 where CallPhase has Connecting, and Ended
    /// at 5 where CallPhase puts Ended at 6.
    /// </summary>
    internal class FfiConverterTypeCallSystem : FfiConverterRustBuffer<CallSystem> {
        public static FfiConverterTypeCallSystem INSTANCE = new FfiConverterTypeCallSystem();

        /// <summary>
        /// A tag of 6 is valid for CallPhase but throws here, since CallSystem stops at 5.
        /// </summary>
        public override CallSystem Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CallSystem.None;
                case 2: return CallSystem.Incoming;
                case 3: return CallSystem.Outgoing;
                case 4: return CallSystem.Connected;
                case 5: return CallSystem.Ended;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallSystem.Read()", value));
            }
        }

        public override int AllocationSize(CallSystem value) {
            return 4;
        }

        /// <summary>
        /// Mirrors Read: None 1, Incoming 2, Outgoing 3, Connected 4, Ended 5.
        /// </summary>
        public override void Write(CallSystem value, BigEndianStream stream) {
            switch (value) {
            
                case CallSystem.None:
                    stream.WriteInt(1);
                    break;
                case CallSystem.Incoming:
                    stream.WriteInt(2);
                    break;
                case CallSystem.Outgoing:
                    stream.WriteInt(3);
                    break;
                case CallSystem.Connected:
                    stream.WriteInt(4);
                    break;
                case CallSystem.Ended:
                    stream.WriteInt(5);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCallSystem.Write()", value));
            }
        }
    }

    /// <summary>
    /// CameraShape converter with two tags, Landscape at 1 and Portrait at 2.
    /// </summary>
    internal class FfiConverterTypeCameraShape : FfiConverterRustBuffer<CameraShape> {
        public static FfiConverterTypeCameraShape INSTANCE = new FfiConverterTypeCameraShape();

        /// <summary>
        /// Any tag but 1 or 2 throws, including 0.
        /// </summary>
        public override CameraShape Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CameraShape.Landscape;
                case 2: return CameraShape.Portrait;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCameraShape.Read()", value));
            }
        }

        public override int AllocationSize(CameraShape value) {
            return 4;
        }

        /// <summary>
        /// Writes one of two tags; the reported size stays 4, as for every converter here.
        /// </summary>
        public override void Write(CameraShape value, BigEndianStream stream) {
            switch (value) {
            
                case CameraShape.Landscape:
                    stream.WriteInt(1);
                    break;
                case CameraShape.Portrait:
                    stream.WriteInt(2);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCameraShape.Write()", value));
            }
        }
    }

    /// <summary>
    /// CheckStatus converter with five tags, from Waiting at 1 to Skipped at 5.
    /// </summary>
    internal class FfiConverterTypeCheckStatus : FfiConverterRustBuffer<CheckStatus> {
        public static FfiConverterTypeCheckStatus INSTANCE = new FfiConverterTypeCheckStatus();

        /// <summary>
        /// For example, reading 3 yields Ok and reading 5 yields Skipped; unknown tags raise rather
        /// than map to Failed.
        /// </summary>
        public override CheckStatus Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return CheckStatus.Waiting;
                case 2: return CheckStatus.Running;
                case 3: return CheckStatus.Ok;
                case 4: return CheckStatus.Failed;
                case 5: return CheckStatus.Skipped;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCheckStatus.Read()", value));
            }
        }

        public override int AllocationSize(CheckStatus value) {
            return 4;
        }

        /// <summary>
        /// Must agree with Read; Write(CheckStatus.Failed) emits 4.
        /// </summary>
        public override void Write(CheckStatus value, BigEndianStream stream) {
            switch (value) {
            
                case CheckStatus.Waiting:
                    stream.WriteInt(1);
                    break;
                case CheckStatus.Running:
                    stream.WriteInt(2);
                    break;
                case CheckStatus.Ok:
                    stream.WriteInt(3);
                    break;
                case CheckStatus.Failed:
                    stream.WriteInt(4);
                    break;
                case CheckStatus.Skipped:
                    stream.WriteInt(5);
                    break;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCheckStatus.Write()", value));
            }
        }
    }

    /// <summary>
    /// Converter for ConnectFieldKind with seven tags, from Text at 1 to Email at 7.
    /// </summary>
    internal class FfiConverterTypeConnectFieldKind : FfiConverterRustBuffer<ConnectFieldKind> {
        public static FfiConverterTypeConnectFieldKind INSTANCE = new FfiConverterTypeConnectFieldKind();

        /// <summary>
        /// Tag 4 decodes to Secret and 7 to Email; 8 and above throw.
        /// </summary>
        public override ConnectFieldKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return ConnectFieldKind.Text;
                case 2: return ConnectFieldKind.Phone;
                case 3: return ConnectFieldKind.Code;
                case 4: return ConnectFieldKind.Secret;
                case 5: return ConnectFieldKind.Select;
                case 6: return ConnectFieldKind.Url;
                case 7: return ConnectFieldKind.Email;
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeConnectFieldKind.Read()", value));
            }
        }

        /// <summary>
        /// Four bytes for every member, since Write emits only the tag.
        /// </summary>
        public override int AllocationSize(ConnectFieldKind value) {
            return 4;
        }

        /// <summary>
        /// Each member writes the tag that Read maps back to it, so a round trip returns the same
        /// member.
        /// </summary>
        public override void Write(ConnectFieldKind value, BigEndianStream stream) {
            switch (value) {
            
                case ConnectFieldKind.Text:
                    stream.WriteInt(1);
                    break;
                case ConnectFieldKind.Phone:
                    stream.WriteInt(2);
                    break;
                case ConnectFieldKind.Code:
                    stream.WriteInt(3);
                    break;
                case ConnectFieldKind.Secret:
                    stream.WriteInt(4);
                    break;
                case ConnectFieldKind.Select:
                    stream.WriteInt(5);
                    break;
                case ConnectFieldKind.Url:
                    stream.WriteInt(6);
                    break;
                case ConnectFieldKind.Email:
                    stream.WriteInt(7);
                    break;
            // Reached for a ConnectFieldKind value with no named case; the message names this
            // converter and Write, which tells it apart from a Read failure.
            default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeConnectFieldKind.Write()", value));
            }
        }
    }
}
