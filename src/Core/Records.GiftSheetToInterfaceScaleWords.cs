/*
 * Converts five UI-facing records to and from big-endian byte streams for a foreign-function
 * boundary, and defines four of those records as immutable value types. Each converter reads
 * fields in a fixed order into a positional constructor, sizes a value by adding up the size of
 * each field, and writes the fields back in the same order. Read, AllocationSize and Write must
 * list the fields in the same order, or the bytes of one field will be decoded as another.
 * Strings, booleans, unsigned integers, sequences, optionals and nested types are handled by the
 * shared INSTANCE converters of those types. Each record defines its own equality, hashing, text
 * form, copy constructor and Deconstruct over its backing fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace FenteLix.Core;

/// <summary>
/// Converts a GiftSheet with nineteen fields in a fixed order: Step, Title, SearchPlaceholder,
/// Query, People, Searching, Recipient, Tiers, Lengths, Note, Button, Busy, Error, BuyProduct,
/// SentTitle, SentBody, OpenChat, Done and RoomId.
/// </summary>
class FfiConverterTypeGiftSheet: FfiConverterRustBuffer<GiftSheet> {
    /// <summary>
    /// Single shared instance that other converters use through INSTANCE rather than by creating
    /// new ones; the methods below keep no per-call state in it.
    /// </summary>
    public static FfiConverterTypeGiftSheet INSTANCE = new FfiConverterTypeGiftSheet();

    /// <summary>
    /// C# evaluates arguments from left to right, so the order of these Read calls is the order of
    /// the bytes in the stream, and each result lands in the constructor parameter at the same
    /// position. Several neighbouring fields are all strings, so swapping two of them would still
    /// compile and run but would put each text into the other's field.
    /// </summary>
    public override GiftSheet Read(BigEndianStream stream) {
        return new GiftSheet(
            FfiConverterTypeGiftStep.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypePerson.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalTypePerson.INSTANCE.Read(stream),
            FfiConverterSequenceTypeGiftTierChoice.INSTANCE.Read(stream),
            FfiConverterSequenceTypeGiftLength.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// The total is correct only while each term matches a Write call below, field for field. For
    /// example, adding a twentieth field means adding it to Read, here and in Write, each at the
    /// same position.
    /// </summary>
    public override int AllocationSize(GiftSheet value) {
        return 
            FfiConverterTypeGiftStep.INSTANCE.AllocationSize(value.Step) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.SearchPlaceholder) +
            FfiConverterString.INSTANCE.AllocationSize(value.Query) +
            FfiConverterSequenceTypePerson.INSTANCE.AllocationSize(value.People) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Searching) +
            FfiConverterOptionalTypePerson.INSTANCE.AllocationSize(value.Recipient) +
            FfiConverterSequenceTypeGiftTierChoice.INSTANCE.AllocationSize(value.Tiers) +
            FfiConverterSequenceTypeGiftLength.INSTANCE.AllocationSize(value.Lengths) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note) +
            FfiConverterString.INSTANCE.AllocationSize(value.Button) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.BuyProduct) +
            FfiConverterString.INSTANCE.AllocationSize(value.SentTitle) +
            FfiConverterString.INSTANCE.AllocationSize(value.SentBody) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenChat) +
            FfiConverterString.INSTANCE.AllocationSize(value.Done) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.RoomId);
    }

    /// <summary>
    /// Must emit fields in exactly the order Read consumes them, because the stream carries no
    /// field names or tags, only the bytes of each field one after another.
    /// </summary>
    public override void Write(GiftSheet value, BigEndianStream stream) {
        FfiConverterTypeGiftStep.INSTANCE.Write(value.Step, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.SearchPlaceholder, stream);
        FfiConverterString.INSTANCE.Write(value.Query, stream);
        FfiConverterSequenceTypePerson.INSTANCE.Write(value.People, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Searching, stream);
        // Recipient goes through the optional converter, so a missing person is encoded as well as
        // a present one, and Read gets back the same absent or present state.
        FfiConverterOptionalTypePerson.INSTANCE.Write(value.Recipient, stream);
        FfiConverterSequenceTypeGiftTierChoice.INSTANCE.Write(value.Tiers, stream);
        FfiConverterSequenceTypeGiftLength.INSTANCE.Write(value.Lengths, stream);
        FfiConverterString.INSTANCE.Write(value.Note, stream);
        FfiConverterString.INSTANCE.Write(value.Button, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.BuyProduct, stream);
        FfiConverterString.INSTANCE.Write(value.SentTitle, stream);
        FfiConverterString.INSTANCE.Write(value.SentBody, stream);
        FfiConverterString.INSTANCE.Write(value.OpenChat, stream);
        FfiConverterString.INSTANCE.Write(value.Done, stream);
        // RoomId is the last field and is optional, like Error and BuyProduct above.
        FfiConverterOptionalString.INSTANCE.Write(value.RoomId, stream);
    }
}

/// <summary>
/// Immutable record for one tier option: the tier, its display label and whether it is the chosen
/// one. Two instances are equal when all three fields match.
/// </summary>
internal record GiftTierChoice: System.IEquatable<GiftTierChoice>
{
    /// <summary>
    /// Backing fields, set by the constructors or by the init accessors. Equality, hashing and the
    /// copy constructor work on these fields directly.
    /// </summary>
    PlanTier tier;
    string label;
    bool chosen;

    /// <summary>
    /// Parameters are PascalCase so that they match the property names used by Deconstruct and by
    /// positional construction in the converter.
    /// </summary>
    public GiftTierChoice(PlanTier Tier, string Label, bool Chosen) {
        this.tier = Tier;
        this.label = Label;
        this.chosen = Chosen;
    }


    public PlanTier Tier {
        get { return tier; }
        init { tier = value; }
    }

    public string Label {
        get { return label; }
        init { label = value; }
    }

    public bool Chosen {
        get { return chosen; }
        init { chosen = value; }
    }

    /// <summary>
    /// Builds text such as "GiftTierChoice { Tier = X, Label = Y, Chosen = True }". PrintMembers
    /// always returns true here, so the space before the closing brace is always added.
    /// </summary>
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("GiftTierChoice");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
    protected virtual bool PrintMembers(StringBuilder builder) {
        // Throws InsufficientExecutionStackException when the stack is nearly used up. This stops
        // printing of deeply nested values before it causes a stack overflow.
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Tier = ");
        builder.Append(Tier.ToString());
        builder.Append(", Label = ");
        builder.Append(Label);
        builder.Append(", Chosen = ");
        // bool.ToString gives "True" or "False", capitalised.
        builder.Append(Chosen.ToString());
        return true;
    }

    public override int GetHashCode() {
        // Starts from the hash of EqualityContract and then, for each field, multiplies by
        // -1521134295 and adds that field's hash. In an unchecked context the multiplication wraps
        // on overflow, and a null string field adds 0.
        int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
        hash = (hash * -1521134295) + EqualityComparer<PlanTier>.Default.GetHashCode(tier);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(label);
        hash = (hash * -1521134295) + EqualityComparer<bool>.Default.GetHashCode(chosen);
        return hash;
    }

    /// <summary>
    /// Returns true at once for the same reference and false for null. Otherwise it needs equal
    /// EqualityContract values, so an instance of a derived type is never equal to a plain
    /// GiftTierChoice, and then compares each field in turn. The default string comparer compares
    /// ordinally.
    /// </summary>
    public virtual bool Equals(GiftTierChoice? other) {
        return (object)this == other || (
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<PlanTier>.Default.Equals(tier, other.tier) &&
            EqualityComparer<string>.Default.Equals(label, other.label) &&
            EqualityComparer<bool>.Default.Equals(chosen, other.chosen) );
    }

    /// <summary>
    /// Used by with-expressions. It assigns each field from original, and the init accessors then
    /// replace only the properties the expression names.
    /// </summary>
    protected GiftTierChoice(GiftTierChoice original) {
        tier = original.tier;
        label = original.label;
        chosen = original.chosen;
    }

    /// <summary>
    /// Supports positional unpacking such as var (tier, label, chosen) = choice; the out parameters
    /// follow the constructor order.
    /// </summary>
    public void Deconstruct(out PlanTier Tier, out string Label, out bool Chosen) {
        Tier = this.Tier;
        Label = this.Label;
        Chosen = this.Chosen;
    }

}

/// <summary>
/// Wire order is tier, label, chosen. Read, AllocationSize and Write below all use that order.
/// </summary>
class FfiConverterTypeGiftTierChoice: FfiConverterRustBuffer<GiftTierChoice> {
    public static FfiConverterTypeGiftTierChoice INSTANCE = new FfiConverterTypeGiftTierChoice();

    /// <summary>
    /// The tier is decoded by the PlanTier converter first, so its bytes have to come before the
    /// label's string bytes.
    /// </summary>
    public override GiftTierChoice Read(BigEndianStream stream) {
        return new GiftTierChoice(
            FfiConverterTypePlanTier.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream));
    }

    public override int AllocationSize(GiftTierChoice value) {
        return 
            FfiConverterTypePlanTier.INSTANCE.AllocationSize(value.Tier) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Chosen);
    }

    public override void Write(GiftTierChoice value, BigEndianStream stream) {
        FfiConverterTypePlanTier.INSTANCE.Write(value.Tier, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Chosen, stream);
    }
}

/// <summary>
/// Immutable record for one space: its id, its display name and its Avatar. Equality depends on how
/// Avatar itself compares.
/// </summary>
internal record HiddenSpace: System.IEquatable<HiddenSpace>
{
    string id;
    string name;
    Avatar avatar;

    public HiddenSpace(string Id, string Name, Avatar Avatar) {
        this.id = Id;
        this.name = Name;
        this.avatar = Avatar;
    }


    public string Id {
        get { return id; }
        init { id = value; }
    }

    public string Name {
        get { return name; }
        init { name = value; }
    }

    public Avatar Avatar {
        get { return avatar; }
        init { avatar = value; }
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("HiddenSpace");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Avatar goes to StringBuilder.Append(object), which appends the value's ToString and appends
    /// nothing for null. Id and Name are appended as they are.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Id = ");
        builder.Append(Id);
        builder.Append(", Name = ");
        builder.Append(Name);
        builder.Append(", Avatar = ");
        builder.Append(Avatar);
        return true;
    }

    public override int GetHashCode() {
        int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(id);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(name);
        // The avatar term uses EqualityComparer<Avatar>.Default, so it follows Avatar's own Equals
        // and GetHashCode if Avatar overrides them.
        hash = (hash * -1521134295) + EqualityComparer<Avatar>.Default.GetHashCode(avatar);
        return hash;
    }

    public virtual bool Equals(HiddenSpace? other) {
        return (object)this == other || (
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(id, other.id) &&
            EqualityComparer<string>.Default.Equals(name, other.name) &&
            EqualityComparer<Avatar>.Default.Equals(avatar, other.avatar) );
    }

    /// <summary>
    /// Each field is assigned from original. For Avatar this passes on whatever value or reference
    /// the original holds.
    /// </summary>
    protected HiddenSpace(HiddenSpace original) {
        id = original.id;
        name = original.name;
        avatar = original.avatar;
    }

    public void Deconstruct(out string Id, out string Name, out Avatar Avatar) {
        Id = this.Id;
        Name = this.Name;
        Avatar = this.Avatar;
    }
}

/// <summary>
/// Wire order is Id, Name, then Avatar. The Avatar bytes are read and written by the Avatar
/// converter.
/// </summary>
class FfiConverterTypeHiddenSpace: FfiConverterRustBuffer<HiddenSpace> {
    public static FfiConverterTypeHiddenSpace INSTANCE = new FfiConverterTypeHiddenSpace();

    public override HiddenSpace Read(BigEndianStream stream) {
        return new HiddenSpace(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream));
    }

    public override int AllocationSize(HiddenSpace value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar);
    }

    public override void Write(HiddenSpace value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
    }
}

/// <summary>
/// Immutable record for a warning about a user: the user id, the warning text, an action label and
/// a flag saying whether sending is blocked. All four fields take part in equality.
/// </summary>
internal record IdentityWarning: System.IEquatable<IdentityWarning>
{
    string userId;
    string text;
    string action;
    /// <summary>
    /// The only non-string field. It is printed, hashed, compared and serialized after the three
    /// strings.
    /// </summary>
    bool blocksSending;

    public IdentityWarning(string UserId, string Text, string Action, bool BlocksSending) {
        this.userId = UserId;
        this.text = Text;
        this.action = Action;
        this.blocksSending = BlocksSending;
    }


    public string UserId {
        get { return userId; }
        init { userId = value; }
    }

    public string Text {
        get { return text; }
        init { text = value; }
    }

    public string Action {
        get { return action; }
        init { action = value; }
    }

    public bool BlocksSending {
        get { return blocksSending; }
        init { blocksSending = value; }
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("IdentityWarning");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Produces "UserId = ..., Text = ..., Action = ..., BlocksSending = True" or "False", with no
    /// quotes around the strings.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("UserId = ");
        builder.Append(UserId);
        builder.Append(", Text = ");
        builder.Append(Text);
        builder.Append(", Action = ");
        builder.Append(Action);
        builder.Append(", BlocksSending = ");
        builder.Append(BlocksSending.ToString());
        return true;
    }

    /// <summary>
    /// Same combining scheme as the other records. It adds the four fields in declaration order, so
    /// two warnings that differ only in field order get different hashes.
    /// </summary>
    public override int GetHashCode() {
        int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(userId);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(text);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(action);
        hash = (hash * -1521134295) + EqualityComparer<bool>.Default.GetHashCode(blocksSending);
        return hash;
    }

    /// <summary>
    /// Since EqualityContract is checked, a derived record with equal fields still compares unequal
    /// to a base IdentityWarning.
    /// </summary>
    public virtual bool Equals(IdentityWarning? other) {
        return (object)this == other || (
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(userId, other.userId) &&
            EqualityComparer<string>.Default.Equals(text, other.text) &&
            EqualityComparer<string>.Default.Equals(action, other.action) &&
            EqualityComparer<bool>.Default.Equals(blocksSending, other.blocksSending) );
    }

    protected IdentityWarning(IdentityWarning original) {
        userId = original.userId;
        text = original.text;
        action = original.action;
        blocksSending = original.blocksSending;
    }

    public void Deconstruct(out string UserId, out string Text, out string Action, out bool BlocksSending) {
        UserId = this.UserId;
        Text = this.Text;
        Action = this.Action;
        BlocksSending = this.BlocksSending;
    }
}

/// <summary>
/// Wire order is three strings followed by one boolean. Because the first three fields share a
/// type, the field at each position is fixed only by the order of the calls.
/// </summary>
class FfiConverterTypeIdentityWarning: FfiConverterRustBuffer<IdentityWarning> {
    public static FfiConverterTypeIdentityWarning INSTANCE = new FfiConverterTypeIdentityWarning();

    public override IdentityWarning Read(BigEndianStream stream) {
        return new IdentityWarning(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream));
    }

    /// <summary>
    /// The sum of the four field sizes; it stays correct only while it matches the fields that
    /// Write emits.
    /// </summary>
    public override int AllocationSize(IdentityWarning value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterString.INSTANCE.AllocationSize(value.Action) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.BlocksSending);
    }

    public override void Write(IdentityWarning value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.UserId, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
        FfiConverterString.INSTANCE.Write(value.Action, stream);
        FfiConverterBoolean.INSTANCE.Write(value.BlocksSending, stream);
    }
}

/// <summary>
/// Immutable record that holds eight strings, named Appearance, System, Scale, Value, RestartTitle,
/// RestartBody, Restart and Later, plus the unsigned numbers Min, Max and Step. No relation between
/// Min, Max and Step is checked here; they are stored as given.
/// </summary>
internal record InterfaceScaleWords: System.IEquatable<InterfaceScaleWords>
{
    string appearance;
    string system;
    string scale;
    /// <summary>
    /// The field is called value, the same name as the implicit parameter of an init accessor,
    /// which explains the Value property below.
    /// </summary>
    string value;
    string restartTitle;
    string restartBody;
    string restart;
    string later;
    /// <summary>
    /// The three uint fields cannot be negative. Whatever arrives from the stream is stored without
    /// a range check.
    /// </summary>
    uint min;
    uint max;
    uint step;

    /// <summary>
    /// The parameter named System hides the System namespace inside this constructor. Nothing in
    /// the body refers to the namespace, so this causes no problem.
    /// </summary>
    public InterfaceScaleWords(string Appearance, string System, string Scale, string Value, string RestartTitle, string RestartBody, string Restart, string Later, uint Min, uint Max, uint Step) {
        this.appearance = Appearance;
        this.system = System;
        this.scale = Scale;
        this.value = Value;
        this.restartTitle = RestartTitle;
        this.restartBody = RestartBody;
        this.restart = Restart;
        this.later = Later;
        this.min = Min;
        this.max = Max;
        this.step = Step;
    }


    public string Appearance {
        get { return appearance; }
        init { appearance = value; }
    }

    public string System {
        get { return system; }
        init { system = value; }
    }

    public string Scale {
        get { return scale; }
        init { scale = value; }
    }

    /// <summary>
    /// In the getter no accessor parameter exists, so value means the field. In the init accessor
    /// value means the incoming argument, so this.value is needed to reach the field; writing value
    /// = value would only assign the parameter to itself.
    /// </summary>
    public string Value {
        get { return value; }
        init { this.value = value; }
    }

    public string RestartTitle {
        get { return restartTitle; }
        init { restartTitle = value; }
    }

    public string RestartBody {
        get { return restartBody; }
        init { restartBody = value; }
    }

    public string Restart {
        get { return restart; }
        init { restart = value; }
    }

    public string Later {
        get { return later; }
        init { later = value; }
    }

    public uint Min {
        get { return min; }
        init { min = value; }
    }

    public uint Max {
        get { return max; }
        init { max = value; }
    }

    public uint Step {
        get { return step; }
        init { step = value; }
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("InterfaceScaleWords");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Appends all eleven members in declaration order. Min, Max and Step go through uint.ToString,
    /// for example ", Min = 80".
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Appearance = ");
        builder.Append(Appearance);
        builder.Append(", System = ");
        builder.Append(System);
        builder.Append(", Scale = ");
        builder.Append(Scale);
        builder.Append(", Value = ");
        builder.Append(Value);
        builder.Append(", RestartTitle = ");
        builder.Append(RestartTitle);
        builder.Append(", RestartBody = ");
        builder.Append(RestartBody);
        builder.Append(", Restart = ");
        builder.Append(Restart);
        builder.Append(", Later = ");
        builder.Append(Later);
        builder.Append(", Min = ");
        builder.Append(Min.ToString());
        builder.Append(", Max = ");
        builder.Append(Max.ToString());
        builder.Append(", Step = ");
        builder.Append(Step.ToString());
        return true;
    }

    /// <summary>
    /// Hashes all eleven fields, strings first and then Min, Max and Step, each step multiplying by
    /// -1521134295 before adding.
    /// </summary>
    public override int GetHashCode() {
        int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(appearance);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(system);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(scale);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(value);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(restartTitle);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(restartBody);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(restart);
        hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(later);
        hash = (hash * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(min);
        hash = (hash * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(max);
        hash = (hash * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(step);
        return hash;
    }

    /// <summary>
    /// The &amp;&amp; chain stops at the first field that differs, after the reference, null and
    /// EqualityContract checks.
    /// </summary>
    public virtual bool Equals(InterfaceScaleWords? other) {
        return (object)this == other || (
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(appearance, other.appearance) &&
            EqualityComparer<string>.Default.Equals(system, other.system) &&
            EqualityComparer<string>.Default.Equals(scale, other.scale) &&
            EqualityComparer<string>.Default.Equals(value, other.value) &&
            EqualityComparer<string>.Default.Equals(restartTitle, other.restartTitle) &&
            EqualityComparer<string>.Default.Equals(restartBody, other.restartBody) &&
            EqualityComparer<string>.Default.Equals(restart, other.restart) &&
            EqualityComparer<string>.Default.Equals(later, other.later) &&
            EqualityComparer<uint>.Default.Equals(min, other.min) &&
            EqualityComparer<uint>.Default.Equals(max, other.max) &&
            EqualityComparer<uint>.Default.Equals(step, other.step) );
    }

    /// <summary>
    /// The with-expression starts from this copy of all eleven fields, so for example words with {
    /// Max = 200 } keeps the other ten fields unchanged.
    /// </summary>
    protected InterfaceScaleWords(InterfaceScaleWords original) {
        appearance = original.appearance;
        system = original.system;
        scale = original.scale;
        value = original.value;
        restartTitle = original.restartTitle;
        restartBody = original.restartBody;
        restart = original.restart;
        later = original.later;
        min = original.min;
        max = original.max;
        step = original.step;
    }

    /// <summary>
    /// The out parameters follow constructor order, so positional patterns and unpacking see the
    /// eight strings first and then Min, Max and Step.
    /// </summary>
    public void Deconstruct(out string Appearance, out string System, out string Scale, out string Value, out string RestartTitle, out string RestartBody, out string Restart, out string Later, out uint Min, out uint Max, out uint Step) {
        Appearance = this.Appearance;
        System = this.System;
        Scale = this.Scale;
        Value = this.Value;
        RestartTitle = this.RestartTitle;
        RestartBody = this.RestartBody;
        Restart = this.Restart;
        Later = this.Later;
        Min = this.Min;
        Max = this.Max;
        Step = this.Step;
    }

}

/// <summary>
/// Wire order is the eight strings followed by the three uint32 values Min, Max and Step, the same
/// order as the record's constructor.
/// </summary>
class FfiConverterTypeInterfaceScaleWords: FfiConverterRustBuffer<InterfaceScaleWords> {
    public static FfiConverterTypeInterfaceScaleWords INSTANCE = new FfiConverterTypeInterfaceScaleWords();

    /// <summary>
    /// Eight string reads come one after another, so each string lands in the right property only
    /// because of its position. For example, moving the fourth read would swap Value with a
    /// neighbouring text.
    /// </summary>
    public override InterfaceScaleWords Read(BigEndianStream stream) {
        return new InterfaceScaleWords(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Adds the sizes of the eight strings and of the three uint32 fields, in the same order that
    /// Write emits them.
    /// </summary>
    public override int AllocationSize(InterfaceScaleWords value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Appearance) +
            FfiConverterString.INSTANCE.AllocationSize(value.System) +
            FfiConverterString.INSTANCE.AllocationSize(value.Scale) +
            FfiConverterString.INSTANCE.AllocationSize(value.Value) +
            FfiConverterString.INSTANCE.AllocationSize(value.RestartTitle) +
            FfiConverterString.INSTANCE.AllocationSize(value.RestartBody) +
            FfiConverterString.INSTANCE.AllocationSize(value.Restart) +
            FfiConverterString.INSTANCE.AllocationSize(value.Later) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Min) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Max) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Step);
    }

    /// <summary>
    /// Writes fields in the order Read expects: the eight strings and then Min, Max and Step.
    /// </summary>
    public override void Write(InterfaceScaleWords value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Appearance, stream);
        FfiConverterString.INSTANCE.Write(value.System, stream);
        FfiConverterString.INSTANCE.Write(value.Scale, stream);
        FfiConverterString.INSTANCE.Write(value.Value, stream);
        FfiConverterString.INSTANCE.Write(value.RestartTitle, stream);
        FfiConverterString.INSTANCE.Write(value.RestartBody, stream);
        FfiConverterString.INSTANCE.Write(value.Restart, stream);
        FfiConverterString.INSTANCE.Write(value.Later, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Min, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Max, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Step, stream);
    }
}
