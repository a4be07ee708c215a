/*
 * Defines four immutable records (SearchResult, SearchState, Seen and SendOn), each paired with a
 * converter that reads it from and writes it to a BigEndianStream, one field at a time. Each
 * converter handles its fields in the same fixed order in Read, AllocationSize and Write. That
 * order must match the constructor's parameter order and the layout on the other side of the
 * stream. Nested values go to other converters: SearchState embeds a sequence of SearchResult, and
 * SendOn embeds SendOption values. Each converter exposes a shared INSTANCE that the sequence and
 * optional converters can call.
 */
namespace FenteLix.Core {







/// <summary>
/// Holds one search hit: room and event identifiers, sender, text split into Before, Matched and
/// After, a time string, an Avatar and an optional Bridge. Record equality compares all eleven
/// fields by value, using each field type's default equality.
/// </summary>
internal record SearchResult : System.IEquatable<SearchResult> {
        private readonly string _roomId;
        private readonly string _roomName;
        private readonly string _eventId;
        private readonly string _senderName;
        private readonly string _text;
        private readonly string _before;
        private readonly string _matched;
        private readonly string _after;
        private readonly string _time;
        private readonly Avatar _avatar;
        private readonly Bridge? _bridge;
        /// <summary>
        /// Parameters are assigned through the init accessors in declaration order. That same order
        /// is what FfiConverterTypeSearchResult.Read passes positionally, so reordering parameters
        /// here silently mislabels fields read from the stream.
        /// </summary>
        public SearchResult(string RoomId, string RoomName, string EventId, string SenderName, string Text, string Before, string Matched, string After, string Time, Avatar Avatar, Bridge? Bridge) {
            this.RoomId = RoomId;
            this.RoomName = RoomName;
            this.EventId = EventId;
            this.SenderName = SenderName;
            this.Text = Text;
            this.Before = Before;
            this.Matched = Matched;
            this.After = After;
            this.Time = Time;
            this.Avatar = Avatar;
            this.Bridge = Bridge;
        }

    public string RoomId {
        get => _roomId;
        init => _roomId = value;
    }
    public string RoomName {
        get => _roomName;
        init => _roomName = value;
    }
    public string EventId {
        get => _eventId;
        init => _eventId = value;
    }
    public string SenderName {
        get => _senderName;
        init => _senderName = value;
    }
    public string Text {
        get => _text;
        init => _text = value;
    }
    public string Before {
        get => _before;
        init => _before = value;
    }
    public string Matched {
        get => _matched;
        init => _matched = value;
    }
    public string After {
        get => _after;
        init => _after = value;
    }
    public string Time {
        get => _time;
        init => _time = value;
    }
    public Avatar Avatar {
        get => _avatar;
        init => _avatar = value;
    }
    public Bridge? Bridge {
        get => _bridge;
        init => _bridge = value;
    }
    /// <summary>
    /// Produces the usual record text form: with PrintMembers returning true, the result looks like
    /// "SearchResult { RoomId = a, ..., Bridge = b }", with a space before the closing brace.
    /// </summary>
    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append("SearchResult");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Appends each property as "Name = value" separated by ", ". It returns true so that ToString
    /// adds the trailing space; a derived record overriding this must keep that contract.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        // Throws InsufficientExecutionStackException instead of overflowing the stack when nested
        // members print recursively through their own ToString.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("RoomId = "); builder.Append(RoomId);
        builder.Append(", RoomName = "); builder.Append(RoomName);
        builder.Append(", EventId = "); builder.Append(EventId);
        builder.Append(", SenderName = "); builder.Append(SenderName);
        builder.Append(", Text = "); builder.Append(Text);
        builder.Append(", Before = "); builder.Append(Before);
        builder.Append(", Matched = "); builder.Append(Matched);
        builder.Append(", After = "); builder.Append(After);
        builder.Append(", Time = "); builder.Append(Time);
        // Appended through StringBuilder.Append(object), so the output is whatever Avatar.ToString
        // returns.
        builder.Append(", Avatar = "); builder.Append(this.Avatar);
        // When Bridge is null, Append(object) adds nothing, so the text ends with "Bridge = "
        // followed by the closing " }".
        builder.Append(", Bridge = "); builder.Append(this.Bridge);
        return true;
    }
    // Copy Constructor.
    protected SearchResult(SearchResult original) {
        // Used by with-expressions: the new record starts as a field-by-field copy of original,
        // and then only the named properties are re-initialised. Reference-typed values such as
        // Avatar are shared, not cloned.
        RoomId = original.RoomId;
        RoomName = original.RoomName;
        EventId = original.EventId;
        SenderName = original.SenderName;
        Text = original.Text;
        Before = original.Before;
        Matched = original.Matched;
        After = original.After;
        Time = original.Time;
        Avatar = original.Avatar;
        Bridge = original.Bridge;
    }
    /// <summary>
    /// Enables positional deconstruction, such as var (roomId, roomName, ...) = result. The out
    /// parameters come in the same eleven-field order as the constructor.
    /// </summary>
    public void Deconstruct(out string RoomId, out string RoomName, out string EventId, out string SenderName, out string Text, out string Before, out string Matched, out string After, out string Time, out Avatar Avatar, out Bridge? Bridge) {
        RoomId = this.RoomId;
        RoomName = this.RoomName;
        EventId = this.EventId;
        SenderName = this.SenderName;
        Text = this.Text;
        Before = this.Before;
        Matched = this.Matched;
        After = this.After;
        Time = this.Time;
        Avatar = this.Avatar;
        Bridge = this.Bridge;
    }
}

/// <summary>
/// Converts SearchResult to and from the stream as nine strings, then an Avatar, then an optional
/// Bridge, with no separators or field tags of its own. Position alone identifies each field.
/// </summary>
internal class FfiConverterTypeSearchResult: FfiConverterRustBuffer<SearchResult> {
    /// <summary>
    /// Shared instance used wherever a SearchResult is nested, for example by the sequence
    /// converter inside FfiConverterTypeSearchState.
    /// </summary>
    public static FfiConverterTypeSearchResult INSTANCE = new FfiConverterTypeSearchResult();

    /// <summary>
    /// C# evaluates arguments left to right, so the nine string reads fill RoomId through Time in
    /// stream order. The Avatar is read next and the optional Bridge last.
    /// </summary>
    public override SearchResult Read(BigEndianStream stream) {
        return new SearchResult(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the byte counts each field converter reports, so a buffer can be sized before Write
    /// runs. Each term must correspond to one Write call below, or the reserved size and the bytes
    /// written will disagree.
    /// </summary>
    public override int AllocationSize(SearchResult value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
                FfiConverterString.INSTANCE.AllocationSize(value.RoomName) +
                FfiConverterString.INSTANCE.AllocationSize(value.EventId) +
                FfiConverterString.INSTANCE.AllocationSize(value.SenderName) +
                FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                FfiConverterString.INSTANCE.AllocationSize(value.Before) +
                FfiConverterString.INSTANCE.AllocationSize(value.Matched) +
                FfiConverterString.INSTANCE.AllocationSize(value.After) +
                FfiConverterString.INSTANCE.AllocationSize(value.Time) +
                FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
                FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge);
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them. Moving, adding or removing a call
    /// here without the same change in Read and AllocationSize corrupts every field after it.
    /// </summary>
    public override void Write(SearchResult value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.RoomName, stream);
            FfiConverterString.INSTANCE.Write(value.EventId, stream);
            FfiConverterString.INSTANCE.Write(value.SenderName, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.Before, stream);
            FfiConverterString.INSTANCE.Write(value.Matched, stream);
            FfiConverterString.INSTANCE.Write(value.After, stream);
            FfiConverterString.INSTANCE.Write(value.Time, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            // A null Bridge is handed to the optional converter, which encodes its absence. Read
            // gets it back as null through the same optional converter.
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
    }
}




/// <summary>
/// Bundles a search screen's state: the query, a busy flag, matching chats and message results, and
/// three display strings. Record equality compares the two array fields by reference, so two states
/// holding equal but distinct arrays are not equal.
/// </summary>
internal record SearchState : System.IEquatable<SearchState> {
        private readonly string _query;
        private readonly bool _busy;
        private readonly ChatRow[] _chats;
        private readonly SearchResult[] _results;
        private readonly string _emptyText;
        private readonly string _chatsLabel;
        private readonly string _messagesLabel;
        public SearchState(string Query, bool Busy, ChatRow[] Chats, SearchResult[] Results, string EmptyText, string ChatsLabel, string MessagesLabel) {
            this.Query = Query;
            this.Busy = Busy;
            // The array reference is stored as given and not copied. Mutating the caller's array
            // afterwards changes what this record exposes.
            this.Chats = Chats;
            this.Results = Results;
            this.EmptyText = EmptyText;
            this.ChatsLabel = ChatsLabel;
            this.MessagesLabel = MessagesLabel;
        }

    public string Query {
        get => _query;
        init => _query = value;
    }
    public bool Busy {
        get => _busy;
        init => _busy = value;
    }
    public ChatRow[] Chats {
        get => _chats;
        init => _chats = value;
    }
    public SearchResult[] Results {
        get => _results;
        init => _results = value;
    }
    public string EmptyText {
        get => _emptyText;
        init => _emptyText = value;
    }
    public string ChatsLabel {
        get => _chatsLabel;
        init => _chatsLabel = value;
    }
    public string MessagesLabel {
        get => _messagesLabel;
        init => _messagesLabel = value;
    }
    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append("SearchState");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Query = "); builder.Append(Query);
        builder.Append(", Busy = "); builder.Append(Busy);
        // Arrays have no element-wise ToString, so Chats and Results print as their array type
        // names rather than their contents.
        builder.Append(", Chats = "); builder.Append(Chats);
        builder.Append(", Results = "); builder.Append(Results);
        builder.Append(", EmptyText = "); builder.Append(EmptyText);
        builder.Append(", ChatsLabel = "); builder.Append(ChatsLabel);
        builder.Append(", MessagesLabel = "); builder.Append(MessagesLabel);
        return true;
    }
    // Copy Constructor.
    protected SearchState(SearchState original) {
        Query = original.Query;
        Busy = original.Busy;
        // The with-expression copy shares the same Chats and Results arrays, so element changes
        // through one record are visible through the other.
        Chats = original.Chats;
        Results = original.Results;
        EmptyText = original.EmptyText;
        ChatsLabel = original.ChatsLabel;
        MessagesLabel = original.MessagesLabel;
    }
    public void Deconstruct(out string Query, out bool Busy, out ChatRow[] Chats, out SearchResult[] Results, out string EmptyText, out string ChatsLabel, out string MessagesLabel) {
        Query = this.Query;
        Busy = this.Busy;
        Chats = this.Chats;
        Results = this.Results;
        EmptyText = this.EmptyText;
        ChatsLabel = this.ChatsLabel;
        MessagesLabel = this.MessagesLabel;
    }
}

internal class FfiConverterTypeSearchState: FfiConverterRustBuffer<SearchState> {
    public static FfiConverterTypeSearchState INSTANCE = new FfiConverterTypeSearchState();

    /// <summary>
    /// Fields are read as a string, a boolean, a ChatRow sequence, a SearchResult sequence and
    /// three trailing strings. The sequence converters are responsible for element counts; this
    /// method relies on them consuming exactly their own bytes.
    /// </summary>
    public override SearchState Read(BigEndianStream stream) {
        return new SearchState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeChatRow.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSearchResult.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the boolean's size plus the sizes of four strings and two sequences. The
    /// sequence converters size every element, so the cost grows with the number of chats and
    /// results.
    /// </summary>
    public override int AllocationSize(SearchState value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Query) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
                FfiConverterSequenceTypeChatRow.INSTANCE.AllocationSize(value.Chats) +
                FfiConverterSequenceTypeSearchResult.INSTANCE.AllocationSize(value.Results) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyText) +
                FfiConverterString.INSTANCE.AllocationSize(value.ChatsLabel) +
                FfiConverterString.INSTANCE.AllocationSize(value.MessagesLabel);
    }

    /// <summary>
    /// The Results sequence writes each element through the SearchResult layout defined above, so a
    /// change to FfiConverterTypeSearchResult also changes this layout.
    /// </summary>
    public override void Write(SearchState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Query, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
            FfiConverterSequenceTypeChatRow.INSTANCE.Write(value.Chats, stream);
            FfiConverterSequenceTypeSearchResult.INSTANCE.Write(value.Results, stream);
            FfiConverterString.INSTANCE.Write(value.EmptyText, stream);
            FfiConverterString.INSTANCE.Write(value.ChatsLabel, stream);
            FfiConverterString.INSTANCE.Write(value.MessagesLabel, stream);
    }
}




/// <summary>
/// Carries a label with an array of avatars and an array of names. Nothing in this type checks that
/// the two arrays have matching lengths, and equality compares them by reference.
/// </summary>
internal record Seen : System.IEquatable<Seen> {
        private readonly string _label;
        private readonly Avatar[] _avatars;
        private readonly string[] _names;
        public Seen(string Label, Avatar[] Avatars, string[] Names) {
            this.Label = Label;
            this.Avatars = Avatars;
            this.Names = Names;
        }

    public string Label {
        get => _label;
        init => _label = value;
    }
    public Avatar[] Avatars {
        get => _avatars;
        init => _avatars = value;
    }
    public string[] Names {
        get => _names;
        init => _names = value;
    }
    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append("Seen");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Label = "); builder.Append(Label);
        // Both arrays print as type names, so this text does not show which avatars or names are
        // present.
        builder.Append(", Avatars = "); builder.Append(Avatars);
        builder.Append(", Names = "); builder.Append(Names);
        return true;
    }
    // Copy Constructor.
    protected Seen(Seen original) {
        Label = original.Label;
        Avatars = original.Avatars;
        Names = original.Names;
    }
    public void Deconstruct(out string Label, out Avatar[] Avatars, out string[] Names) {
        Label = this.Label;
        Avatars = this.Avatars;
        Names = this.Names;
    }
}

internal class FfiConverterTypeSeen: FfiConverterRustBuffer<Seen> {
    public static FfiConverterTypeSeen INSTANCE = new FfiConverterTypeSeen();

    /// <summary>
    /// Reads the label first, then the avatar sequence, then the string sequence. Each sequence
    /// converter takes its own count from the stream, so the two arrays are read independently of
    /// each other.
    /// </summary>
    public override Seen Read(BigEndianStream stream) {
        return new Seen(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeAvatar.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Size is the label plus both sequences, each sized element by element by its own converter.
    /// </summary>
    public override int AllocationSize(Seen value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterSequenceTypeAvatar.INSTANCE.AllocationSize(value.Avatars) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.Names);
    }

    public override void Write(Seen value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterSequenceTypeAvatar.INSTANCE.Write(value.Avatars, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Names, stream);
    }
}




/// <summary>
/// Describes a send-target choice: a label, the currently Picked option, the available Options, and
/// an optional LockedReason. The constructor does not check that Picked appears in Options.
/// </summary>
internal record SendOn : System.IEquatable<SendOn> {
        private readonly string _label;
        private readonly SendOption _picked;
        private readonly SendOption[] _options;
        /// <summary>
        /// Nullable and encoded through the optional string converter, so null and a present string
        /// stay distinct on the stream.
        /// </summary>
        private readonly string? _lockedReason;
        public SendOn(string Label, SendOption Picked, SendOption[] Options, string? LockedReason) {
            this.Label = Label;
            this.Picked = Picked;
            this.Options = Options;
            this.LockedReason = LockedReason;
        }

    public string Label {
        get => _label;
        init => _label = value;
    }
    public SendOption Picked {
        get => _picked;
        init => _picked = value;
    }
    public SendOption[] Options {
        get => _options;
        init => _options = value;
    }
    public string? LockedReason {
        get => _lockedReason;
        init => _lockedReason = value;
    }
    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append("SendOn");
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Label = "); builder.Append(Label);
        builder.Append(", Picked = "); builder.Append(Picked);
        builder.Append(", Options = "); builder.Append(Options);
        // A null LockedReason appends nothing after "LockedReason = ".
        builder.Append(", LockedReason = "); builder.Append(LockedReason);
        return true;
    }
    // Copy Constructor.
    protected SendOn(SendOn original) {
        Label = original.Label;
        Picked = original.Picked;
        Options = original.Options;
        LockedReason = original.LockedReason;
    }
    public void Deconstruct(out string Label, out SendOption Picked, out SendOption[] Options, out string? LockedReason) {
        Label = this.Label;
        Picked = this.Picked;
        Options = this.Options;
        LockedReason = this.LockedReason;
    }
}

internal class FfiConverterTypeSendOn: FfiConverterRustBuffer<SendOn> {
    public static FfiConverterTypeSendOn INSTANCE = new FfiConverterTypeSendOn();

    /// <summary>
    /// Picked is read as a single SendOption before the Options sequence, matching the order in
    /// Write.
    /// </summary>
    public override SendOn Read(BigEndianStream stream) {
        return new SendOn(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeSendOption.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSendOption.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Picked is sized once on its own, separately from the sequence, even if the same option also
    /// appears in Options.
    /// </summary>
    public override int AllocationSize(SendOn value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterTypeSendOption.INSTANCE.AllocationSize(value.Picked) +
                FfiConverterSequenceTypeSendOption.INSTANCE.AllocationSize(value.Options) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.LockedReason);
    }

    /// <summary>
    /// Picked is written separately from Options, so the chosen option appears on the stream once
    /// on its own and again inside the sequence if it is also listed there.
    /// </summary>
    public override void Write(SendOn value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterTypeSendOption.INSTANCE.Write(value.Picked, stream);
            FfiConverterSequenceTypeSendOption.INSTANCE.Write(value.Options, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.LockedReason, stream);
    }
}
} // namespace FenteLix.Core
