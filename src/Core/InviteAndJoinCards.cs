/*
 * Defines three immutable records (Invite, InviteCard and JoinCard), each paired with a converter
 * that moves it field by field to and from a BigEndianStream. Each converter's Read,
 * AllocationSize and Write visit the record's fields in one fixed order, the record's declaration
 * order. Each field goes to the shared INSTANCE of the converter for its type: string, optional
 * string, Boolean or UInt64, or the Bridge, Media, JoinKind and Avatar converters. That shared
 * order is the byte layout. Write must emit fields in the order Read consumes them, and
 * AllocationSize must sum the same fields that Write writes. The records also carry explicit
 * ToString, PrintMembers and Deconstruct members.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace FenteLix.Core
{
    /// <summary>
    /// Immutable value holding six strings, none of them nullable. As a record it compares by
    /// value, and its init-only properties mean a changed copy is made with a `with` expression
    /// rather than by assignment.
    /// </summary>
    internal record Invite : IEquatable<Invite>
    {
	        /// <summary>
	        /// The parameter order is the order FfiConverterTypeInvite.Read supplies values in.
	        /// Reordering these parameters without changing Read would silently put each decoded
	        /// string into the wrong property.
	        /// </summary>
	        public Invite(string Title, string Body, string AcceptLabel, string DeclineLabel, string BlockLabel, string ReportLabel)
        {
            this.Title = Title;
            this.Body = Body;
            this.AcceptLabel = AcceptLabel;
            this.DeclineLabel = DeclineLabel;
            this.BlockLabel = BlockLabel;
            this.ReportLabel = ReportLabel;
        }
        public string Title { get; init; }
        public string Body { get; init; }
        public string AcceptLabel { get; init; }
        public string DeclineLabel { get; init; }
        public string BlockLabel { get; init; }
        public string ReportLabel { get; init; }

        /// <summary>
        /// Produces text such as "Invite { Title = a, Body = b, AcceptLabel = c, DeclineLabel = d,
        /// BlockLabel = e, ReportLabel = f }". The trailing space is added only when PrintMembers
        /// reports that it wrote something, which it always does here.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Invite");
            sb.Append(" { ");
            if (PrintMembers(sb))
            {
                sb.Append(' ');
            };
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// EnsureSufficientExecutionStack throws InsufficientExecutionStackException when the stack
        /// is nearly exhausted, instead of letting deep nested printing overflow it. A null string
        /// property appends nothing, giving text like "Title = , Body = x".
        /// </summary>
        protected virtual Boolean PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Title = ");
            builder.Append(Title);
            builder.Append(", Body = ");
            builder.Append(Body);
            builder.Append(", AcceptLabel = ");
            builder.Append(AcceptLabel);
            builder.Append(", DeclineLabel = ");
            builder.Append(DeclineLabel);
            builder.Append(", BlockLabel = ");
            builder.Append(BlockLabel);
            builder.Append(", ReportLabel = ");
            builder.Append(ReportLabel);
            return true;
        }

        /// <summary>
        /// Out parameters follow the constructor order, so positional patterns and `var (title,
        /// body, ...) = invite` receive the fields in the same order.
        /// </summary>
        public void Deconstruct(out string Title, out string Body, out string AcceptLabel, out string DeclineLabel, out string BlockLabel, out string ReportLabel)
        {
            Title = this.Title;
            Body = this.Body;
            AcceptLabel = this.AcceptLabel;
            DeclineLabel = this.DeclineLabel;
            BlockLabel = this.BlockLabel;
            ReportLabel = this.ReportLabel;
        }
    }
    /// <summary>
    /// Encodes an Invite as six consecutive strings: Title, Body, AcceptLabel, DeclineLabel,
    /// BlockLabel, ReportLabel.
    /// </summary>
    internal class FfiConverterTypeInvite : FfiConverterRustBuffer<Invite>
    {
        public static FfiConverterTypeInvite INSTANCE = new FfiConverterTypeInvite();

        /// <summary>
        /// C# evaluates arguments left to right, so the first string read from the stream becomes
        /// Title and the sixth becomes ReportLabel. Each Read call advances the shared stream, so
        /// the calls cannot be reordered independently of Write.
        /// </summary>
        public override Invite Read(BigEndianStream stream)
        {
            return new Invite(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
        }

        /// <summary>
        /// The total is the sum of each field's own size as reported by the string converter. It
        /// must name exactly the fields Write writes, or a buffer sized from it would not match
        /// what Write produces.
        /// </summary>
        public override int AllocationSize(Invite value)
        {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterString.INSTANCE.AllocationSize(value.Body) +
                FfiConverterString.INSTANCE.AllocationSize(value.AcceptLabel) +
                FfiConverterString.INSTANCE.AllocationSize(value.DeclineLabel) +
                FfiConverterString.INSTANCE.AllocationSize(value.BlockLabel) +
                FfiConverterString.INSTANCE.AllocationSize(value.ReportLabel);
        }

        /// <summary>
        /// This order must mirror Read. Swapping any two lines here would make Read decode one
        /// field's bytes as another's.
        /// </summary>
        public override void Write(Invite value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterString.INSTANCE.Write(value.AcceptLabel, stream);
            FfiConverterString.INSTANCE.Write(value.DeclineLabel, stream);
            FfiConverterString.INSTANCE.Write(value.BlockLabel, stream);
            FfiConverterString.INSTANCE.Write(value.ReportLabel, stream);
        }
    }
}
namespace FenteLix.Core
{
    /// <summary>
    /// Card value with eleven fields. Photo, Members, JoinedRoomId and Url may be null; the rest
    /// are required.
    /// </summary>
    internal record InviteCard : IEquatable<InviteCard>
    {
	        /// <summary>
	        /// The argument order is the order FfiConverterTypeInviteCard.Read decodes in, so the
	        /// parameters must stay aligned with that call.
	        /// </summary>
	        public InviteCard(Bridge Bridge, string Group, Media? Photo, string Line, string? Members, Boolean Joined, string? JoinedRoomId, Boolean CanJoin, string JoinLabel, string? Url, string OpenLabel)
        {
            this.Bridge = Bridge;
            this.Group = Group;
            this.Photo = Photo;
            this.Line = Line;
            this.Members = Members;
            this.Joined = Joined;
            this.JoinedRoomId = JoinedRoomId;
            this.CanJoin = CanJoin;
            this.JoinLabel = JoinLabel;
            this.Url = Url;
            this.OpenLabel = OpenLabel;
        }
        public Bridge Bridge { get; init; }
        public string Group { get; init; }
        public Media? Photo { get; init; }
        public string Line { get; init; }
        public string? Members { get; init; }
        public Boolean Joined { get; init; }
        public string? JoinedRoomId { get; init; }
        public Boolean CanJoin { get; init; }
        public string JoinLabel { get; init; }
        public string? Url { get; init; }
        public string OpenLabel { get; init; }

        /// <summary>
        /// Same format as Invite.ToString but headed "InviteCard", for example "InviteCard { Bridge
        /// = ..., Group = g, ... OpenLabel = o }".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("InviteCard");
            sb.Append(" { ");
            if (PrintMembers(sb))
            {
                sb.Append(' ');
            };
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Booleans print as "True" or "False", and non-string members print through their own
        /// ToString. A null Photo, Members, JoinedRoomId or Url appends nothing after its label.
        /// </summary>
        protected virtual Boolean PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Bridge = ");
            builder.Append(Bridge);
            builder.Append(", Group = ");
            builder.Append(Group);
            builder.Append(", Photo = ");
            builder.Append(Photo);
            builder.Append(", Line = ");
            builder.Append(Line);
            builder.Append(", Members = ");
            builder.Append(Members);
            builder.Append(", Joined = ");
            builder.Append(Joined);
            builder.Append(", JoinedRoomId = ");
            builder.Append(JoinedRoomId);
            builder.Append(", CanJoin = ");
            builder.Append(CanJoin);
            builder.Append(", JoinLabel = ");
            builder.Append(JoinLabel);
            builder.Append(", Url = ");
            builder.Append(Url);
            builder.Append(", OpenLabel = ");
            builder.Append(OpenLabel);
            return true;
        }

        /// <summary>
        /// Parameters follow the constructor order, eleven in all, so deconstruction yields Bridge
        /// first and OpenLabel last.
        /// </summary>
        public void Deconstruct(out Bridge Bridge, out string Group, out Media? Photo, out string Line, out string? Members, out Boolean Joined, out string? JoinedRoomId, out Boolean CanJoin, out string JoinLabel, out string? Url, out string OpenLabel)
        {
            Bridge = this.Bridge;
            Group = this.Group;
            Photo = this.Photo;
            Line = this.Line;
            Members = this.Members;
            Joined = this.Joined;
            JoinedRoomId = this.JoinedRoomId;
            CanJoin = this.CanJoin;
            JoinLabel = this.JoinLabel;
            Url = this.Url;
            OpenLabel = this.OpenLabel;
        }
    }
    /// <summary>
    /// Encodes an InviteCard in declaration order. Nullable properties go through the optional
    /// converters and non-nullable ones through the plain converters, so the null handling of each
    /// field is decided by which converter it is given here.
    /// </summary>
    internal class FfiConverterTypeInviteCard : FfiConverterRustBuffer<InviteCard>
    {
        public static FfiConverterTypeInviteCard INSTANCE = new FfiConverterTypeInviteCard();

        /// <summary>
        /// The eleven reads run left to right: Bridge, Group, Photo, Line, Members, Joined,
        /// JoinedRoomId, CanJoin, JoinLabel, Url, OpenLabel. Two Booleans and four optional values
        /// are interleaved, so inserting a field here means inserting it at the same position in
        /// AllocationSize and Write.
        /// </summary>
        public override InviteCard Read(BigEndianStream stream)
        {
            return new InviteCard(FfiConverterTypeBridge.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalTypeMedia.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
        }

        /// <summary>
        /// The size is the sum of per-field sizes from the same converters Write uses. Using a
        /// plain converter here for a field that Write sends through an optional one would make the
        /// two disagree.
        /// </summary>
        public override int AllocationSize(InviteCard value)
        {
            return
                FfiConverterTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
                FfiConverterString.INSTANCE.AllocationSize(value.Group) +
                FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Photo) +
                FfiConverterString.INSTANCE.AllocationSize(value.Line) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Members) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Joined) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.JoinedRoomId) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanJoin) +
                FfiConverterString.INSTANCE.AllocationSize(value.JoinLabel) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Url) +
                FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel);
        }

        /// <summary>
        /// This mirrors Read: the same eleven fields, the same converters, the same order.
        /// </summary>
        public override void Write(InviteCard value, BigEndianStream stream)
        {
            FfiConverterTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterString.INSTANCE.Write(value.Group, stream);
            FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Photo, stream);
            FfiConverterString.INSTANCE.Write(value.Line, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Members, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Joined, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.JoinedRoomId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanJoin, stream);
            FfiConverterString.INSTANCE.Write(value.JoinLabel, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Url, stream);
            FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
        }
    }
}
namespace FenteLix.Core
{
    /// <summary>
    /// Card value keyed by a 64-bit unsigned Id. Topic, Message and Primary may be null, while
    /// Members and Close are required strings.
    /// </summary>
    internal record JoinCard : IEquatable<JoinCard>
    {
	        /// <summary>
	        /// The parameter order matches the sequence in FfiConverterTypeJoinCard.Read, which
	        /// passes its decoded values positionally.
	        /// </summary>
	        public JoinCard(UInt64 Id, JoinKind Kind, string Name, string? Topic, Avatar Avatar, string Members, string? Message, string? Primary, string Close, Boolean Busy)
        {
            this.Id = Id;
            this.Kind = Kind;
            this.Name = Name;
            this.Topic = Topic;
            this.Avatar = Avatar;
            this.Members = Members;
            this.Message = Message;
            this.Primary = Primary;
            this.Close = Close;
            this.Busy = Busy;
        }
        public UInt64 Id { get; init; }
        public JoinKind Kind { get; init; }
        public string Name { get; init; }
        public string? Topic { get; init; }
        public Avatar Avatar { get; init; }
        public string Members { get; init; }
        public string? Message { get; init; }
        public string? Primary { get; init; }
        public string Close { get; init; }
        public Boolean Busy { get; init; }

        /// <summary>
        /// Text is headed "JoinCard", for example "JoinCard { Id = 7, Kind = ..., Name = n, ...
        /// Busy = False }".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("JoinCard");
            sb.Append(" { ");
            if (PrintMembers(sb))
            {
                sb.Append(' ');
            };
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Id is appended in decimal through the UInt64 overload, and Kind and Avatar print through
        /// their own ToString. A null Topic, Message or Primary leaves an empty value after its
        /// label.
        /// </summary>
        protected virtual Boolean PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", Kind = ");
            builder.Append(Kind);
            builder.Append(", Name = ");
            builder.Append(Name);
            builder.Append(", Topic = ");
            builder.Append(Topic);
            builder.Append(", Avatar = ");
            builder.Append(Avatar);
            builder.Append(", Members = ");
            builder.Append(Members);
            builder.Append(", Message = ");
            builder.Append(Message);
            builder.Append(", Primary = ");
            builder.Append(Primary);
            builder.Append(", Close = ");
            builder.Append(Close);
            builder.Append(", Busy = ");
            builder.Append(Busy);
            return true;
        }

        /// <summary>
        /// The ten out parameters follow the constructor order, so positional deconstruction yields
        /// Id first and Busy last.
        /// </summary>
        public void Deconstruct(out UInt64 Id, out JoinKind Kind, out string Name, out string? Topic, out Avatar Avatar, out string Members, out string? Message, out string? Primary, out string Close, out Boolean Busy)
        {
            Id = this.Id;
            Kind = this.Kind;
            Name = this.Name;
            Topic = this.Topic;
            Avatar = this.Avatar;
            Members = this.Members;
            Message = this.Message;
            Primary = this.Primary;
            Close = this.Close;
            Busy = this.Busy;
        }
    }
    /// <summary>
    /// Encodes a JoinCard as Id, Kind, Name, Topic, Avatar, Members, Message, Primary, Close and
    /// Busy. The optional converters are used only for the three nullable string fields.
    /// </summary>
    internal class FfiConverterTypeJoinCard : FfiConverterRustBuffer<JoinCard>
    {
        public static FfiConverterTypeJoinCard INSTANCE = new FfiConverterTypeJoinCard();

        /// <summary>
        /// Arguments are evaluated left to right, so the UInt64 is consumed first and the trailing
        /// Boolean last. The three optional strings sit at positions four, seven and eight, and
        /// must stay there in Write.
        /// </summary>
        public override JoinCard Read(BigEndianStream stream)
        {
            return new JoinCard(FfiConverterUInt64.INSTANCE.Read(stream), FfiConverterTypeJoinKind.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterTypeAvatar.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
        }

        /// <summary>
        /// The sum covers all ten fields with the same converters Write uses, so any field added to
        /// Write must also be counted here.
        /// </summary>
        public override int AllocationSize(JoinCard value)
        {
            return
                FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
                FfiConverterTypeJoinKind.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Topic) +
                FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
                FfiConverterString.INSTANCE.AllocationSize(value.Members) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Message) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Primary) +
                FfiConverterString.INSTANCE.AllocationSize(value.Close) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy);
        }

        /// <summary>
        /// This mirrors Read field for field. Changing one converter or position here without the
        /// matching change in Read breaks decoding of every field that follows it.
        /// </summary>
        public override void Write(JoinCard value, BigEndianStream stream)
        {
            FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
            FfiConverterTypeJoinKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Topic, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterString.INSTANCE.Write(value.Members, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Message, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Primary, stream);
            FfiConverterString.INSTANCE.Write(value.Close, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
        }
    }
}
