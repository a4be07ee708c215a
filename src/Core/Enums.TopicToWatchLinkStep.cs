/*
 * Converts a set of application enums and record unions to and from a big-endian byte stream and
 * back again. Each converter writes a 1-based 32-bit integer tag for the variant, then the
 * variant's string fields in declaration order. Read maps the tag back to a value, AllocationSize
 * predicts how many bytes Write will produce, and Write emits them, so all three must agree on
 * tags, field order and sizes. An unknown tag or an unmatched value raises InternalException
 * rather than producing a default. The last converter wraps a nullable uint with a one-byte
 * presence flag.
 */
namespace FenteLix.Core;


 /// <summary>
 /// Converter for the Topic union, which mixes payload-free variants with variants carrying one or
 /// two strings; tags 1 to 25 follow the order of the cases below and must match on both sides of
 /// the stream.
 /// </summary>
 internal class FfiConverterTypeTopic: FfiConverterRustBuffer<Topic>
    {
        /// <summary>
        /// Shared instance, typed as the base converter so callers can use it wherever a
        /// FfiConverterRustBuffer&lt;Topic&gt; is expected.
        /// </summary>
        public static FfiConverterRustBuffer<Topic> INSTANCE = new FfiConverterTypeTopic();

        

        /// <summary>
        /// Reads the 4-byte tag first, then builds the matching variant, reading any string fields
        /// directly after it from the same stream position.
        /// </summary>
        public override Topic Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return new Topic.Shell();
                case 2: return new Topic.ChatList();
                // Room, RoomInfo, Gallery, RabbitHoles and MergePicker each consume exactly one
                // string after the tag, which becomes the RoomId.
                case 3: return new Topic.Room(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                // The two strings are read in argument order, RoomId first and RootEventId second,
                // mirroring the order Write emits them; swapping either side would silently
                // exchange the two IDs.
                case 4: return new Topic.RabbitHole(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 5: return new Topic.RoomInfo(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 6: return new Topic.People();
                case 7: return new Topic.Directory();
                case 8: return new Topic.Gallery(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 9: return new Topic.RabbitHoles(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 10: return new Topic.PushCheck();
                case 11: return new Topic.Settings();
                case 12: return new Topic.Search();
                case 13: return new Topic.LinkDevice();
                case 14: return new Topic.Call();
                case 15: return new Topic.Notices();
                case 16: return new Topic.CallHost();
                case 17: return new Topic.WatchLink();
                case 18: return new Topic.Connections();
                case 19: return new Topic.Connect();
                case 20: return new Topic.Plans();
                case 21: return new Topic.MergePicker(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 22: return new Topic.Archived();
                case 23: return new Topic.Licences();
                case 24: return new Topic.Rabbit();
                case 25: return new Topic.RabbitLeaveOut();
                // Any tag outside 1 to 25, including 0 or a negative number, stops decoding here
                // instead of guessing a variant.
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeTopic.Read()");
            }
        }

        

        /// <summary>
        /// Sums 4 bytes for the tag plus the encoded size of each string field, so for
        /// RabbitHole("r","e") the result is 4 + size("r") + size("e"), with the string sizes
        /// coming from FfiConverterString.
        /// </summary>
        public override int AllocationSize(Topic value)
        {
            // Type patterns do not match null, so a null Topic falls through every case to the
            // throw after the switch.
            switch(value) {
                case Topic.Shell: return 4;
                case Topic.ChatList: return 4;
                case Topic.Room _room: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_room.RoomId);
                case Topic.RabbitHole _hole: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_hole.RoomId)
                    + FfiConverterString.INSTANCE.AllocationSize(_hole.RootEventId);
                case Topic.RoomInfo _room: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_room.RoomId);
                case Topic.People: return 4;
                case Topic.Directory: return 4;
                case Topic.Gallery _room: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_room.RoomId);
                case Topic.RabbitHoles _room: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_room.RoomId);
                case Topic.PushCheck: return 4;
                case Topic.Settings: return 4;
                case Topic.Search: return 4;
                case Topic.LinkDevice: return 4;
                case Topic.Call: return 4;
                case Topic.Notices: return 4;
                case Topic.CallHost: return 4;
                case Topic.WatchLink: return 4;
                case Topic.Connections: return 4;
                case Topic.Connect: return 4;
                case Topic.Plans: return 4;
                case Topic.MergePicker _room: 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(_room.RoomId);
                case Topic.Archived: return 4;
                case Topic.Licences: return 4;
                case Topic.Rabbit: return 4;
                case Topic.RabbitLeaveOut: return 4;
            }
            // Reached for null or for a Topic instance that is none of the listed variants, such
            // as a bare base record.
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeTopic.AllocationSize()");
        }

        

        /// <summary>
        /// Writes the same tag numbers Read expects, followed by the string fields; a new variant
        /// needs matching entries in Read, AllocationSize and here.
        /// </summary>
        public override void Write(Topic value, BigEndianStream stream)
        {
            switch (value) {
                case Topic.Shell: 
                    stream.WriteInt(1);
                    return;
                case Topic.ChatList: 
                    stream.WriteInt(2);
                    return;
                case Topic.Room _room: 
                    stream.WriteInt(3);
                    FfiConverterString.INSTANCE.Write(_room.RoomId, stream);
                    return;
                // RoomId must precede RootEventId because Read consumes them in that order.
                case Topic.RabbitHole _hole: 
                    stream.WriteInt(4);
                    FfiConverterString.INSTANCE.Write(_hole.RoomId, stream);
                    FfiConverterString.INSTANCE.Write(_hole.RootEventId, stream);
                    return;
                case Topic.RoomInfo _room: 
                    stream.WriteInt(5);
                    FfiConverterString.INSTANCE.Write(_room.RoomId, stream);
                    return;
                case Topic.People: 
                    stream.WriteInt(6);
                    return;
                case Topic.Directory: 
                    stream.WriteInt(7);
                    return;
                case Topic.Gallery _room: 
                    stream.WriteInt(8);
                    FfiConverterString.INSTANCE.Write(_room.RoomId, stream);
                    return;
                case Topic.RabbitHoles _room: 
                    stream.WriteInt(9);
                    FfiConverterString.INSTANCE.Write(_room.RoomId, stream);
                    return;
                case Topic.PushCheck: 
                    stream.WriteInt(10);
                    return;
                case Topic.Settings: 
                    stream.WriteInt(11);
                    return;
                case Topic.Search: 
                    stream.WriteInt(12);
                    return;
                case Topic.LinkDevice: 
                    stream.WriteInt(13);
                    return;
                case Topic.Call: 
                    stream.WriteInt(14);
                    return;
                case Topic.Notices: 
                    stream.WriteInt(15);
                    return;
                case Topic.CallHost: 
                    stream.WriteInt(16);
                    return;
                case Topic.WatchLink: 
                    stream.WriteInt(17);
                    return;
                case Topic.Connections: 
                    stream.WriteInt(18);
                    return;
                case Topic.Connect: 
                    stream.WriteInt(19);
                    return;
                case Topic.Plans: 
                    stream.WriteInt(20);
                    return;
                case Topic.MergePicker _room: 
                    stream.WriteInt(21);
                    FfiConverterString.INSTANCE.Write(_room.RoomId, stream);
                    return;
                case Topic.Archived: 
                    stream.WriteInt(22);
                    return;
                case Topic.Licences: 
                    stream.WriteInt(23);
                    return;
                case Topic.Rabbit: 
                    stream.WriteInt(24);
                    return;
                case Topic.RabbitLeaveOut: 
                    stream.WriteInt(25);
                    return;
                // Null and any unlisted Topic type end here without writing anything to the
                // stream.
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeTopic.Write()");
            }
        }
    }

 /// <summary>
 /// Converter for the plain UpdateSource enum, encoded as a bare 4-byte tag from 1 to 5 with no
 /// payload.
 /// </summary>
 internal class FfiConverterTypeUpdateSource: FfiConverterRustBuffer<UpdateSource>
    {
        public static FfiConverterTypeUpdateSource INSTANCE = new FfiConverterTypeUpdateSource();

        

        /// <summary>
        /// Maps tags 1 to 5 to the enum members; the tag is not the member's underlying integer
        /// value, so casting the raw int would not be equivalent.
        /// </summary>
        public override UpdateSource Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return UpdateSource.AppStore;
                case 2: return UpdateSource.Play;
                case 3: return UpdateSource.MicrosoftStore;
                case 4: return UpdateSource.Download;
                case 5: return UpdateSource.Updater;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeUpdateSource.Read()");
            }
        }

        

        /// <summary>
        /// Every member encodes as the tag alone, so the size is a constant 4 and is returned even
        /// for a value Write would reject.
        /// </summary>
        public override int AllocationSize(UpdateSource value)
        {
            return 4;
        }

        

        /// <summary>
        /// An integer cast to UpdateSource that names no member reaches the default and throws.
        /// </summary>
        public override void Write(UpdateSource value, BigEndianStream stream)
        {
            switch (value) {
                case UpdateSource.AppStore: 
                    stream.WriteInt(1);
                    return;
                case UpdateSource.Play: 
                    stream.WriteInt(2);
                    return;
                case UpdateSource.MicrosoftStore: 
                    stream.WriteInt(3);
                    return;
                case UpdateSource.Download: 
                    stream.WriteInt(4);
                    return;
                case UpdateSource.Updater: 
                    stream.WriteInt(5);
                    return;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeUpdateSource.Write()");
            }
        }
    }

/// <summary>
/// Closed union of update targets: Link carries a URL string and Updater carries nothing. The base
/// record is not abstract, so a plain UpdateTarget instance can exist but matches no converter
/// case.
/// </summary>
record UpdateTarget {
    public record Link(
        string Url
        ) : UpdateTarget;
    public record Updater() : UpdateTarget;

    
}

 /// <summary>
 /// Converter for UpdateTarget, using tag 1 for Link followed by its URL string and tag 2 for
 /// Updater with no payload.
 /// </summary>
 internal class FfiConverterTypeUpdateTarget: FfiConverterRustBuffer<UpdateTarget>
    {
        public static FfiConverterRustBuffer<UpdateTarget> INSTANCE = new FfiConverterTypeUpdateTarget();

        

        /// <summary>
        /// Tag 1 reads one following string as the Url; tag 2 reads nothing more.
        /// </summary>
        public override UpdateTarget Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return new UpdateTarget.Link(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 2: return new UpdateTarget.Updater();
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeUpdateTarget.Read()");
            }
        }

        

        /// <summary>
        /// Link costs 4 bytes plus its encoded URL, for example 4 + size(url); Updater costs only
        /// the 4-byte tag.
        /// </summary>
        public override int AllocationSize(UpdateTarget value)
        {
            switch(value) {
                case UpdateTarget.Link(var Url): 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(Url);
                case UpdateTarget.Updater _: return 4;
            }
            // Reached for null or a bare UpdateTarget, since neither matches the positional or
            // type patterns above.
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeUpdateTarget.AllocationSize()");
        }

        

        /// <summary>
        /// Tag is written before the URL so that Read can decide how many fields follow.
        /// </summary>
        public override void Write(UpdateTarget value, BigEndianStream stream)
        {
            switch (value) {
                case UpdateTarget.Link(var Url): 
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(Url, stream);
                    return;
                case UpdateTarget.Updater _: 
                    stream.WriteInt(2);
                    return;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeUpdateTarget.Write()");
            }
        }
    }

 /// <summary>
 /// Converter for the VerificationStep enum, encoded as a lone 4-byte tag from 1 (Incoming) to 8
 /// (Failed).
 /// </summary>
 internal class FfiConverterTypeVerificationStep: FfiConverterRustBuffer<VerificationStep>
    {
        public static FfiConverterTypeVerificationStep INSTANCE = new FfiConverterTypeVerificationStep();

        

        /// <summary>
        /// Tags follow the order of the cases; reordering either side would decode to a different
        /// step without any error.
        /// </summary>
        public override VerificationStep Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return VerificationStep.Incoming;
                case 2: return VerificationStep.Requesting;
                case 3: return VerificationStep.Waiting;
                case 4: return VerificationStep.Compare;
                case 5: return VerificationStep.Confirming;
                case 6: return VerificationStep.Done;
                case 7: return VerificationStep.Cancelled;
                case 8: return VerificationStep.Failed;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeVerificationStep.Read()");
            }
        }

        

        /// <summary>
        /// Constant size because no member carries a payload.
        /// </summary>
        public override int AllocationSize(VerificationStep value)
        {
            return 4;
        }

        

        /// <summary>
        /// A value outside the defined members throws rather than writing an unknown tag.
        /// </summary>
        public override void Write(VerificationStep value, BigEndianStream stream)
        {
            switch (value) {
                case VerificationStep.Incoming: 
                    stream.WriteInt(1);
                    return;
                case VerificationStep.Requesting: 
                    stream.WriteInt(2);
                    return;
                case VerificationStep.Waiting: 
                    stream.WriteInt(3);
                    return;
                case VerificationStep.Compare: 
                    stream.WriteInt(4);
                    return;
                case VerificationStep.Confirming: 
                    stream.WriteInt(5);
                    return;
                case VerificationStep.Done: 
                    stream.WriteInt(6);
                    return;
                case VerificationStep.Cancelled: 
                    stream.WriteInt(7);
                    return;
                case VerificationStep.Failed: 
                    stream.WriteInt(8);
                    return;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeVerificationStep.Write()");
            }
        }
    }

/// <summary>
/// Union of recovery steps; only ShowRecoveryKey carries data, the key string.
/// </summary>
record VerifyStep {
    public record EnterRecoveryKey() : VerifyStep;
    public record SetUpRecovery() : VerifyStep;
    public record ShowRecoveryKey(
        string Key
        ) : VerifyStep;

    
}

 /// <summary>
 /// Converter for VerifyStep: tags 1 and 2 stand alone, tag 3 is followed by the Key string.
 /// </summary>
 internal class FfiConverterTypeVerifyStep: FfiConverterRustBuffer<VerifyStep>
    {
        public static FfiConverterRustBuffer<VerifyStep> INSTANCE = new FfiConverterTypeVerifyStep();

        

        /// <summary>
        /// For tag 3 the key is read from the bytes right after the tag.
        /// </summary>
        public override VerifyStep Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return new VerifyStep.EnterRecoveryKey();
                case 2: return new VerifyStep.SetUpRecovery();
                case 3: return new VerifyStep.ShowRecoveryKey(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeVerifyStep.Read()");
            }
        }

        

        /// <summary>
        /// Payload-free steps need 4 bytes; ShowRecoveryKey needs 4 plus the encoded size of Key.
        /// </summary>
        public override int AllocationSize(VerifyStep value)
        {
            switch(value) {
                case VerifyStep.EnterRecoveryKey _: return 4;
                case VerifyStep.SetUpRecovery _: return 4;
                case VerifyStep.ShowRecoveryKey(var Key): 
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(Key);
            }
            // Null or a bare VerifyStep instance matches no case and ends here.
            throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeVerifyStep.AllocationSize()");
        }

        

        /// <summary>
        /// Key is written immediately after tag 3, in the position Read expects it.
        /// </summary>
        public override void Write(VerifyStep value, BigEndianStream stream)
        {
            switch (value) {
                case VerifyStep.EnterRecoveryKey _: 
                    stream.WriteInt(1);
                    return;
                case VerifyStep.SetUpRecovery _: 
                    stream.WriteInt(2);
                    return;
                case VerifyStep.ShowRecoveryKey(var Key): 
                    stream.WriteInt(3);
                    FfiConverterString.INSTANCE.Write(Key, stream);
                    return;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeVerifyStep.Write()");
            }
        }
    }

 /// <summary>
 /// Converter for the WatchLinkStep enum, encoded as a lone 4-byte tag from 1 (Idle) to 7 (Watch).
 /// </summary>
 internal class FfiConverterTypeWatchLinkStep: FfiConverterRustBuffer<WatchLinkStep>
    {
        public static FfiConverterTypeWatchLinkStep INSTANCE = new FfiConverterTypeWatchLinkStep();

        

        /// <summary>
        /// Tag 7 maps to Watch even though it follows Failed; each number is fixed to its member,
        /// so new members must take new tags.
        /// </summary>
        public override WatchLinkStep Read(BigEndianStream stream)
        {
            var value = stream.ReadInt();
            switch(value) {
                
                case 1: return WatchLinkStep.Idle;
                case 2: return WatchLinkStep.Waiting;
                case 3: return WatchLinkStep.Approve;
                case 4: return WatchLinkStep.Verifying;
                case 5: return WatchLinkStep.Done;
                case 6: return WatchLinkStep.Failed;
                case 7: return WatchLinkStep.Watch;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeWatchLinkStep.Read()");
            }
        }

        

        /// <summary>
        /// Every member is tag-only, giving a fixed size of 4.
        /// </summary>
        public override int AllocationSize(WatchLinkStep value)
        {
            return 4;
        }

        

        /// <summary>
        /// Writes the tag that Read maps back to the same member; undefined values throw.
        /// </summary>
        public override void Write(WatchLinkStep value, BigEndianStream stream)
        {
            switch (value) {
                case WatchLinkStep.Idle: 
                    stream.WriteInt(1);
                    return;
                case WatchLinkStep.Waiting: 
                    stream.WriteInt(2);
                    return;
                case WatchLinkStep.Approve: 
                    stream.WriteInt(3);
                    return;
                case WatchLinkStep.Verifying: 
                    stream.WriteInt(4);
                    return;
                case WatchLinkStep.Done: 
                    stream.WriteInt(5);
                    return;
                case WatchLinkStep.Failed: 
                    stream.WriteInt(6);
                    return;
                case WatchLinkStep.Watch: 
                    stream.WriteInt(7);
                    return;
                default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeWatchLinkStep.Write()");
            }
        }
    }






 /// <summary>
 /// Converter for a nullable uint: one flag byte, then the 32-bit value only when the flag says it
 /// is present.
 /// </summary>
 internal class FfiConverterOptionalUInt32: FfiConverterRustBuffer<uint?>
{
    public static FfiConverterOptionalUInt32 INSTANCE = new FfiConverterOptionalUInt32();

    /// <summary>
    /// A zero flag byte means null and nothing more is read; any non-zero byte is treated as
    /// present and the uint is read next.
    /// </summary>
    public override uint? Read(BigEndianStream stream)
    {
        if (stream.ReadByte() == (byte)0)
        {
            return null;
        }
        return FfiConverterUInt32.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Null needs just the flag byte, so 1; a value such as 7 needs 1 plus whatever
    /// FfiConverterUInt32 reports for it.
    /// </summary>
    public override int AllocationSize(uint? value)
    {
        if (value == null)
        {
            return 1;
        }
        else
        {
            return 1 + FfiConverterUInt32.INSTANCE.AllocationSize((uint)value)
            ;
        }
    }

    /// <summary>
    /// Writes flag 0 for null, or flag 1 followed by the value, matching the sizes AllocationSize
    /// reports.
    /// </summary>
    public override void Write(uint? value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteByte((byte)0);
        } else
        {
            stream.WriteByte((byte)1);
            FfiConverterUInt32.INSTANCE.Write((uint)value, stream);
        }
    }
}
