// Records, unions and converters the bindings name that no other file holds. Their fields come
// from the converters that already read them and from the screens that show them; where no
// converter fixes the order, fields cross in declaration order.

using System;

namespace FenteLix.Core;

/// <summary>The signed-in account as the shell and the settings show it.</summary>
internal record Me(string UserId, string DisplayName, Avatar Avatar);

/// <summary>The language model the Rabbit uses, as its menu card shows it.</summary>
internal record RabbitModel(string Name, string Place, string? RemoveDownload, string ReadsTitle,
    string AllChats, string LeaveOut, string LeftOutCount, string ReadsNote, string MoreTitle,
    string Suggestions, bool SuggestionsOn, string ClearHistory);

/// <summary>The Rabbit's side menu: its model card and the history of its conversations.</summary>
internal record RabbitMenu(string ModelTitle, RabbitModel Model, string HistoryTitle,
    RabbitHistoryGroup[] History, string HistoryEmpty);

/// <summary>One chat in the list of chats the Rabbit may leave out of what it reads.</summary>
internal record RabbitLeaveOutRow(string RoomId, string Name, Avatar Avatar, bool LeftOut, bool Locked);

/// <summary>
/// Rows is an array, and record equality compares arrays by reference. Two RabbitLeaveOutState
/// values with the same Title, Note and equal-looking Rows are therefore unequal unless both hold
/// the very same array instance. Code that skips work when a new state equals the old one will not
/// skip it for a newly built state.
/// </summary>
internal record RabbitLeaveOutState(string Title, string Note, RabbitLeaveOutRow[] Rows);

/// <summary>An update on offer. Open asks the shell to show it now.</summary>
internal record AppUpdate(string Title, string Body, string UpdateLabel, string LaterLabel,
    UpdateTarget Target, bool Open);

/// <summary>The accounts card of the settings.</summary>
internal record AccountsCard(string Title, string Detail);

/// <summary>The app lock as the settings show it: on or off, and whether biometrics unlock it.</summary>
internal record AppLockSetting(bool On, bool Biometrics);

/// <summary>
/// The kind of one block of rich text. Paragraph and Quote carry nothing; the others carry what
/// their rendering needs.
/// </summary>
internal record TextBlockKind {
    /// <summary>
    /// Paragraph has no fields, so every Paragraph equals every other Paragraph under record
    /// equality. It is still unequal to a Quote, because record equality also compares the runtime
    /// type.
    /// </summary>
    public record Paragraph() : TextBlockKind;
    /// <summary>
    /// Quote carries nothing either, so only its type separates it from Paragraph. A switch over
    /// TextBlockKind by type must list Quote on its own, or Quote falls to whichever branch catches
    /// the rest.
    /// </summary>
    public record Quote() : TextBlockKind;
    /// <summary>
    /// Language is nullable, so a block with no stated language is Code(null). Under record
    /// equality that is distinct from Code(""), so a renderer that keys on Language sees null and
    /// an empty string as two different values.
    /// </summary>
    public record Code(string? Language) : TextBlockKind;
    /// <summary>
    /// Depth and Number are uint, so neither can be negative, and subtracting one from a zero Depth
    /// in an unchecked context wraps to uint.MaxValue. Ordered and Number are separate fields, so
    /// an unordered item still carries a Number, and the record does not force it to any value.
    /// </summary>
    public record ListItem(bool Ordered, uint Depth, uint Number) : TextBlockKind;
    /// <summary>
    /// Level is a uint with no bound in the record itself, so a Level of 0 or of 9 can be built.
    /// Any range a renderer expects has to be checked where a Heading is made or shown.
    /// </summary>
    public record Heading(uint Level) : TextBlockKind;
}

/// <summary>
/// Encodes RabbitMenu as five fields: the model title, the nested model record, the history title,
/// the history group sequence and the empty-history text. The class has no access modifier, so as a
/// top-level class it is internal, like the others here.
/// </summary>
class FfiConverterTypeRabbitMenu: FfiConverterRustBuffer<RabbitMenu> {
    /// <summary>
    /// The converter has no fields besides this one, so the single shared instance serves every
    /// read and write, including ones nested inside other converters.
    /// </summary>
    public static FfiConverterTypeRabbitMenu INSTANCE = new FfiConverterTypeRabbitMenu();

    /// <summary>
    /// The nested RabbitModel is read in the middle, so the number of bytes its converter consumes
    /// decides where HistoryTitle starts. If that converter and its native counterpart disagree on
    /// even one field, HistoryTitle, History and HistoryEmpty are all misread after it.
    /// </summary>
    public override RabbitMenu Read(BigEndianStream stream) {
        return new RabbitMenu(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeRabbitModel.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeRabbitHistoryGroup.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the five parts added together. For example, ModelTitle "Model" costs 4+5 = 9
    /// bytes, an empty History costs its 4-byte count, and empty HistoryTitle and HistoryEmpty cost
    /// 4 each, giving 21 plus whatever the RabbitModel converter reports.
    /// </summary>
    public override int AllocationSize(RabbitMenu value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.ModelTitle) +
            FfiConverterTypeRabbitModel.INSTANCE.AllocationSize(value.Model) +
            FfiConverterString.INSTANCE.AllocationSize(value.HistoryTitle) +
            FfiConverterSequenceTypeRabbitHistoryGroup.INSTANCE.AllocationSize(value.History) +
            FfiConverterString.INSTANCE.AllocationSize(value.HistoryEmpty);
    }

    /// <summary>
    /// Writes the fields in the same order Read takes them, so a value written here and read back
    /// returns the same five fields. Moving one call here without moving the matching Read argument
    /// swaps or shifts the fields on the other side.
    /// </summary>
    public override void Write(RabbitMenu value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.ModelTitle, stream);
        // The whole RabbitModel, with all of its own fields, sits on the wire between the two
        // titles rather than at the end, so its size shifts where everything after it lands.
        FfiConverterTypeRabbitModel.INSTANCE.Write(value.Model, stream);
        FfiConverterString.INSTANCE.Write(value.HistoryTitle, stream);
        FfiConverterSequenceTypeRabbitHistoryGroup.INSTANCE.Write(value.History, stream);
        // HistoryEmpty is written last, after the variable-length History, so its position depends
        // on how many groups precede it.
        FfiConverterString.INSTANCE.Write(value.HistoryEmpty, stream);
    }
}

/// <summary>
/// Encodes one leave-out row as two strings, then the avatar through its own converter, then two
/// one-byte flags.
/// </summary>
class FfiConverterTypeRabbitLeaveOutRow: FfiConverterRustBuffer<RabbitLeaveOutRow> {
    public static FfiConverterTypeRabbitLeaveOutRow INSTANCE = new FfiConverterTypeRabbitLeaveOutRow();

    /// <summary>
    /// RoomId and Name are both strings, and LeftOut and Locked are both booleans. Swapping either
    /// pair in Read alone still decodes without error but gives each value to the other field, for
    /// example marking a locked row as left out.
    /// </summary>
    public override RabbitLeaveOutRow Read(BigEndianStream stream) {
        return new RabbitLeaveOutRow(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Example: RoomId "!r" costs 4+2 = 6 bytes, an empty Name costs 4, and the two flags cost 1
    /// each, so the row takes 12 bytes plus the size the Avatar converter reports.
    /// </summary>
    public override int AllocationSize(RabbitLeaveOutRow value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.LeftOut) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Locked);
    }

    /// <summary>
    /// Emits RoomId, Name, Avatar, LeftOut and Locked, the order Read consumes them in.
    /// </summary>
    public override void Write(RabbitLeaveOutRow value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.RoomId, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
        // LeftOut goes before Locked, and both are single bytes, so this order is the only thing
        // that keeps the two flags apart on the wire.
        FfiConverterBoolean.INSTANCE.Write(value.LeftOut, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Locked, stream);
    }
}

/// <summary>
/// Encodes the leave-out screen as Title, Note and the row list. FfiConverterTypeState uses this
/// converter for its tag 24 case, so a change here also changes how that State case crosses.
/// </summary>
class FfiConverterTypeRabbitLeaveOutState: FfiConverterRustBuffer<RabbitLeaveOutState> {
    public static FfiConverterTypeRabbitLeaveOutState INSTANCE = new FfiConverterTypeRabbitLeaveOutState();

    /// <summary>
    /// Title and Note are two strings read one after the other, so their order alone decides which
    /// is which. The rows follow and are read as one sequence.
    /// </summary>
    public override RabbitLeaveOutState Read(BigEndianStream stream) {
        return new RabbitLeaveOutState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeRabbitLeaveOutRow.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Title "Chats" costs 4+5 = 9 bytes, an empty Note costs 4 and no Rows costs its 4-byte count,
    /// so the size is 17. Each row added adds its own size from the row converter.
    /// </summary>
    public override int AllocationSize(RabbitLeaveOutState value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Note) +
            FfiConverterSequenceTypeRabbitLeaveOutRow.INSTANCE.AllocationSize(value.Rows);
    }

    /// <summary>
    /// Writes Title, Note and then Rows, the same order Read expects.
    /// </summary>
    public override void Write(RabbitLeaveOutState value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Note, stream);
        FfiConverterSequenceTypeRabbitLeaveOutRow.INSTANCE.Write(value.Rows, stream);
    }
}

/// <summary>
/// Encodes an update offer as four strings, then the target through FfiConverterTypeUpdateTarget,
/// then a one-byte Open flag.
/// </summary>
class FfiConverterTypeAppUpdate: FfiConverterRustBuffer<AppUpdate> {
    public static FfiConverterTypeAppUpdate INSTANCE = new FfiConverterTypeAppUpdate();

    /// <summary>
    /// Title, Body, UpdateLabel and LaterLabel are four strings in a row, so their order alone
    /// decides which text lands where. Swapping UpdateLabel and LaterLabel would put each button's
    /// wording on the other button.
    /// </summary>
    public override AppUpdate Read(BigEndianStream stream) {
        return new AppUpdate(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeUpdateTarget.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Example: Title "New" costs 7 bytes, an empty Body 4, UpdateLabel "Update" 10, LaterLabel
    /// "Later" 9 and Open 1. That comes to 31 bytes plus the size the UpdateTarget converter
    /// reports.
    /// </summary>
    public override int AllocationSize(AppUpdate value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.UpdateLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.LaterLabel) +
            FfiConverterTypeUpdateTarget.INSTANCE.AllocationSize(value.Target) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Open);
    }

    /// <summary>
    /// Writes the six fields in the order Read consumes them. Open comes after the variable-length
    /// target, so where Open sits depends on how many bytes the target takes.
    /// </summary>
    public override void Write(AppUpdate value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterString.INSTANCE.Write(value.UpdateLabel, stream);
        FfiConverterString.INSTANCE.Write(value.LaterLabel, stream);
        FfiConverterTypeUpdateTarget.INSTANCE.Write(value.Target, stream);
        // The flag is written as one byte, which matches the 1 that AllocationSize counts for
        // Open.
        FfiConverterBoolean.INSTANCE.Write(value.Open, stream);
    }
}

/// <summary>
/// Encodes the accounts card as two strings, Title then Detail.
/// </summary>
class FfiConverterTypeAccountsCard: FfiConverterRustBuffer<AccountsCard> {
    public static FfiConverterTypeAccountsCard INSTANCE = new FfiConverterTypeAccountsCard();

    /// <summary>
    /// Both fields are strings, so Title is simply the first string read and Detail the second.
    /// </summary>
    public override AccountsCard Read(BigEndianStream stream) {
        return new AccountsCard(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Example: Title "Accounts" costs 4+8 = 12 bytes and an empty Detail costs 4, so the card
    /// takes 16. Text outside ASCII counts its UTF-8 bytes, so "é" adds 2, not 1.
    /// </summary>
    public override int AllocationSize(AccountsCard value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Detail);
    }

    /// <summary>
    /// Writes Title then Detail, the same order Read takes them in.
    /// </summary>
    public override void Write(AccountsCard value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Detail, stream);
    }
}

/// <summary>
/// Encodes the app lock setting as two one-byte booleans, with no other data.
/// </summary>
class FfiConverterTypeAppLockSetting: FfiConverterRustBuffer<AppLockSetting> {
    public static FfiConverterTypeAppLockSetting INSTANCE = new FfiConverterTypeAppLockSetting();

    /// <summary>
    /// On is read first and Biometrics second. Both are booleans, so reversing them would decode
    /// cleanly but report the biometrics choice as the lock state, and the other way round.
    /// </summary>
    public override AppLockSetting Read(BigEndianStream stream) {
        return new AppLockSetting(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Always 1 + 1 = 2 bytes whatever the values, since each boolean is one byte.
    /// </summary>
    public override int AllocationSize(AppLockSetting value) {
        return
            FfiConverterBoolean.INSTANCE.AllocationSize(value.On) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Biometrics);
    }

    /// <summary>
    /// Writes On then Biometrics, matching Read.
    /// </summary>
    public override void Write(AppLockSetting value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.On, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Biometrics, stream);
    }
}

/// <summary>
/// SyncStatus crosses as an i32 tag, 1-based in the order of its members.
/// </summary>
internal class FfiConverterTypeSyncStatus: FfiConverterRustBuffer<SyncStatus> {
    /// <summary>
    /// Shared converter for SyncStatus. It keeps no state, so one instance serves every call.
    /// </summary>
    public static FfiConverterTypeSyncStatus INSTANCE = new FfiConverterTypeSyncStatus();
    /// <summary>
    /// The wire tag is not the C# value: Idle is 0 in the enum but 1 on the wire, and Live is 2 in
    /// the enum but 3 on the wire. Casting the read int straight to SyncStatus would give the wrong
    /// member, for example Offline for a wire 3.
    /// </summary>
    public override SyncStatus Read(BigEndianStream stream) {
        // Reads the 4-byte tag, the same 4 bytes that AllocationSize counts.
        var value = stream.ReadInt();
        switch (value) {
            case 1:
            return SyncStatus.Idle;
            case 2:
            return SyncStatus.Connecting;
            case 3:
            return SyncStatus.Live;
            case 4:
            return SyncStatus.Offline;
            // Any other tag throws, including 0, which is Idle's enum number but not a valid wire
            // tag, and 5 or above.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSyncStatus.Read()", value));
        }
    }

    /// <summary>
    /// Every SyncStatus costs the same 4 bytes, since only the tag is written and no member carries
    /// data.
    /// </summary>
    public override int AllocationSize(SyncStatus value) {
        return 4;
    }

    /// <summary>
    /// Maps each member to its tag in its own case rather than adding one to the enum value, so the
    /// enum numbers could change without changing what crosses the wire.
    /// </summary>
    public override void Write(SyncStatus value, BigEndianStream stream) {
        switch (value) {
            case SyncStatus.Idle:
            stream.WriteInt(1);
            break;
            case SyncStatus.Connecting:
            stream.WriteInt(2);
            break;
            case SyncStatus.Live:
            stream.WriteInt(3);
            break;
            case SyncStatus.Offline:
            stream.WriteInt(4);
            break;
            // A value outside the four members, such as (SyncStatus)7 from a cast, reaches this
            // branch and throws instead of writing a tag.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSyncStatus.Write()", value));
        }
    }
}

/// <summary>
/// StoryKind crosses as an i32 tag, 1-based in the order of its members.
/// </summary>
internal class FfiConverterTypeStoryKind: FfiConverterRustBuffer<StoryKind> {
    /// <summary>
    /// Shared converter for StoryKind, with no state of its own.
    /// </summary>
    public static FfiConverterTypeStoryKind INSTANCE = new FfiConverterTypeStoryKind();
    /// <summary>
    /// Wire tags run from 1 to 3 while the enum runs from 0 to 2, so Reaction, which is 1 in C#,
    /// arrives as tag 2.
    /// </summary>
    public override StoryKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
            return StoryKind.Reply;
            case 2:
            return StoryKind.Reaction;
            case 3:
            return StoryKind.Mention;
            // Tag 0 and anything above 3 throw. A zeroed buffer therefore fails here rather than
            // reading as Reply, which is what default(StoryKind) would give.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeStoryKind.Read()", value));
        }
    }

    /// <summary>
    /// Always 4 bytes, because the tag is the whole encoding.
    /// </summary>
    public override int AllocationSize(StoryKind value) {
        return 4;
    }

    /// <summary>
    /// Each member writes its tag in its own case, so Write and Read stay in step only while both
    /// switches pair each member with the same number.
    /// </summary>
    public override void Write(StoryKind value, BigEndianStream stream) {
        switch (value) {
            case StoryKind.Reply:
            stream.WriteInt(1);
            break;
            case StoryKind.Reaction:
            stream.WriteInt(2);
            break;
            case StoryKind.Mention:
            stream.WriteInt(3);
            break;
            // Reached for a number outside the three members. For example, (StoryKind)3 is not a
            // declared C# value, even though 3 is Mention's tag on the wire.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeStoryKind.Write()", value));
        }
    }
}

/// <summary>
/// Carries Labels field by field in the record's parameter order, with nothing between them.
/// </summary>
class FfiConverterTypeLabels: FfiConverterRustBuffer<Labels> {
    /// <summary>
    /// Shared converter for the Labels record, with no fields beyond this one.
    /// </summary>
    public static FfiConverterTypeLabels INSTANCE = new FfiConverterTypeLabels();

    /// <summary>
    /// Read passes its values to the Labels constructor by position, so the n-th value read becomes
    /// the n-th constructor parameter. Write names each property instead, so the two stay in step
    /// only while the constructor's parameter order matches the order of the Write calls. Every
    /// argument is a string except one string sequence.
    /// </summary>
    public override Labels Read(BigEndianStream stream) {
        return new Labels(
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
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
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
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the sum of every field's size. With Labels as Write emits them, every string
    /// empty and QuickReactions empty, each of the 181 strings costs its 4-byte length and the list
    /// its 4-byte count, so 182 × 4 = 728 bytes before any text.
    /// </summary>
    public override int AllocationSize(Labels value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.ServerHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewChat) +
            FfiConverterString.INSTANCE.AllocationSize(value.VoiceMessage) +
            FfiConverterString.INSTANCE.AllocationSize(value.Edited) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportReasonHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecoveryUnknown) +
            FfiConverterString.INSTANCE.AllocationSize(value.ThisOne) +
            FfiConverterString.INSTANCE.AllocationSize(value.PhotosLimit) +
            FfiConverterString.INSTANCE.AllocationSize(value.AddPhotos) +
            FfiConverterString.INSTANCE.AllocationSize(value.PhotoNOfM) +
            FfiConverterString.INSTANCE.AllocationSize(value.RemovePhoto) +
            FfiConverterString.INSTANCE.AllocationSize(value.StopRecording) +
            FfiConverterString.INSTANCE.AllocationSize(value.FromFenraRen) +
            FfiConverterString.INSTANCE.AllocationSize(value.FenraRenUrl) +
            FfiConverterString.INSTANCE.AllocationSize(value.SignOutQuestion) +
            FfiConverterString.INSTANCE.AllocationSize(value.AllowCamera) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenSettings) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecordHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.SlideToCancel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Play) +
            FfiConverterString.INSTANCE.AllocationSize(value.Pause) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenInMaps) +
            FfiConverterString.INSTANCE.AllocationSize(value.Poll) +
            FfiConverterString.INSTANCE.AllocationSize(value.PollEnded) +
            FfiConverterString.INSTANCE.AllocationSize(value.Vote) +
            FfiConverterString.INSTANCE.AllocationSize(value.Demo) +
            FfiConverterString.INSTANCE.AllocationSize(value.UseAnotherServer) +
            FfiConverterString.INSTANCE.AllocationSize(value.ManageAccount) +
            FfiConverterString.INSTANCE.AllocationSize(value.ChangePhoto) +
            FfiConverterString.INSTANCE.AllocationSize(value.ManageAccountHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.ManageInBrowser) +
            FfiConverterString.INSTANCE.AllocationSize(value.DeleteAccount) +
            FfiConverterString.INSTANCE.AllocationSize(value.Notifications) +
            FfiConverterString.INSTANCE.AllocationSize(value.PreviewFull) +
            FfiConverterString.INSTANCE.AllocationSize(value.PreviewNameOnly) +
            FfiConverterString.INSTANCE.AllocationSize(value.PreviewNothing) +
            FfiConverterString.INSTANCE.AllocationSize(value.SystemNotifications) +
            FfiConverterString.INSTANCE.AllocationSize(value.Sounds) +
            FfiConverterString.INSTANCE.AllocationSize(value.Vibration) +
            FfiConverterString.INSTANCE.AllocationSize(value.CarMessages) +
            FfiConverterString.INSTANCE.AllocationSize(value.CarMessagesHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.LaunchAtStartup) +
            FfiConverterString.INSTANCE.AllocationSize(value.LaunchAtStartupHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.Username) +
            FfiConverterString.INSTANCE.AllocationSize(value.Password) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unlock) +
            FfiConverterString.INSTANCE.AllocationSize(value.SetUpRecovery) +
            FfiConverterString.INSTANCE.AllocationSize(value.Copy) +
            FfiConverterString.INSTANCE.AllocationSize(value.Copied) +
            FfiConverterString.INSTANCE.AllocationSize(value.SavedIt) +
            FfiConverterString.INSTANCE.AllocationSize(value.Skip) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecoveryKeyHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.Reply) +
            FfiConverterString.INSTANCE.AllocationSize(value.React) +
            FfiConverterString.INSTANCE.AllocationSize(value.Edit) +
            FfiConverterString.INSTANCE.AllocationSize(value.SendAgain) +
            FfiConverterString.INSTANCE.AllocationSize(value.SendAnyway) +
            FfiConverterString.INSTANCE.AllocationSize(value.Delete) +
            FfiConverterString.INSTANCE.AllocationSize(value.Report) +
            FfiConverterString.INSTANCE.AllocationSize(value.Cancel) +
            FfiConverterString.INSTANCE.AllocationSize(value.Done) +
            FfiConverterString.INSTANCE.AllocationSize(value.Editing) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReplyingTo) +
            FfiConverterString.INSTANCE.AllocationSize(value.StartChat) +
            FfiConverterString.INSTANCE.AllocationSize(value.StartChatHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.JoinRoom) +
            FfiConverterString.INSTANCE.AllocationSize(value.JoinRoomHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewRoom) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewRoomHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.Search) +
            FfiConverterString.INSTANCE.AllocationSize(value.Settings) +
            FfiConverterString.INSTANCE.AllocationSize(value.AllChats) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomInfo) +
            FfiConverterString.INSTANCE.AllocationSize(value.Members) +
            FfiConverterString.INSTANCE.AllocationSize(value.BurnTimer) +
            FfiConverterString.INSTANCE.AllocationSize(value.BurnAfter) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mute) +
            FfiConverterString.INSTANCE.AllocationSize(value.Leave) +
            FfiConverterString.INSTANCE.AllocationSize(value.Ignore) +
            FfiConverterString.INSTANCE.AllocationSize(value.ThisDevice) +
            FfiConverterString.INSTANCE.AllocationSize(value.Devices) +
            FfiConverterString.INSTANCE.AllocationSize(value.Verified) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotVerified) +
            FfiConverterString.INSTANCE.AllocationSize(value.Recovery) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecoveryOn) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecoveryOff) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecoveryIncomplete) +
            FfiConverterString.INSTANCE.AllocationSize(value.LinkDevice) +
            FfiConverterString.INSTANCE.AllocationSize(value.SignOut) +
            FfiConverterString.INSTANCE.AllocationSize(value.Version) +
            FfiConverterString.INSTANCE.AllocationSize(value.Back) +
            FfiConverterString.INSTANCE.AllocationSize(value.Send) +
            FfiConverterString.INSTANCE.AllocationSize(value.Attach) +
            FfiConverterString.INSTANCE.AllocationSize(value.Close) +
            FfiConverterString.INSTANCE.AllocationSize(value.More) +
            FfiConverterString.INSTANCE.AllocationSize(value.CheckForUpdates) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotifyReply) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotifyCarrot) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotifyMarkRead) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReplyHint) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenOnPhone) +
            FfiConverterString.INSTANCE.AllocationSize(value.MoreReactions) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewMessage) +
            FfiConverterString.INSTANCE.AllocationSize(value.RecentPeople) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenInWindow) +
            FfiConverterString.INSTANCE.AllocationSize(value.Language) +
            FfiConverterString.INSTANCE.AllocationSize(value.LanguageSystem) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.QuickReactions) +
            FfiConverterString.INSTANCE.AllocationSize(value.Blocked) +
            FfiConverterString.INSTANCE.AllocationSize(value.VerifyDevice) +
            FfiConverterString.INSTANCE.AllocationSize(value.Verify) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportBlock) +
            FfiConverterString.INSTANCE.AllocationSize(value.Pin) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unpin) +
            FfiConverterString.INSTANCE.AllocationSize(value.CopyLink) +
            FfiConverterString.INSTANCE.AllocationSize(value.Forward) +
            FfiConverterString.INSTANCE.AllocationSize(value.EndPoll) +
            FfiConverterString.INSTANCE.AllocationSize(value.AddAnswer) +
            FfiConverterString.INSTANCE.AllocationSize(value.PollMultiple) +
            FfiConverterString.INSTANCE.AllocationSize(value.Create) +
            FfiConverterString.INSTANCE.AllocationSize(value.MarkUnread) +
            FfiConverterString.INSTANCE.AllocationSize(value.MarkRead) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotifyDms) +
            FfiConverterString.INSTANCE.AllocationSize(value.NotifyGroups) +
            FfiConverterString.INSTANCE.AllocationSize(value.PollQuestion) +
            FfiConverterString.INSTANCE.AllocationSize(value.SearchChats) +
            FfiConverterString.INSTANCE.AllocationSize(value.Ok) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomName) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomTopic) +
            FfiConverterString.INSTANCE.AllocationSize(value.RoomPhoto) +
            FfiConverterString.INSTANCE.AllocationSize(value.JumpLatest) +
            FfiConverterString.INSTANCE.AllocationSize(value.Photo) +
            FfiConverterString.INSTANCE.AllocationSize(value.Sticker) +
            FfiConverterString.INSTANCE.AllocationSize(value.LocationNoFix) +
            FfiConverterString.INSTANCE.AllocationSize(value.LocationOff) +
            FfiConverterString.INSTANCE.AllocationSize(value.WhoCanJoin) +
            FfiConverterString.INSTANCE.AllocationSize(value.EncryptionOn) +
            FfiConverterString.INSTANCE.AllocationSize(value.InvitePeople) +
            FfiConverterString.INSTANCE.AllocationSize(value.Remove) +
            FfiConverterString.INSTANCE.AllocationSize(value.Ban) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unban) +
            FfiConverterString.INSTANCE.AllocationSize(value.AskingToJoin) +
            FfiConverterString.INSTANCE.AllocationSize(value.Accept) +
            FfiConverterString.INSTANCE.AllocationSize(value.Decline) +
            FfiConverterString.INSTANCE.AllocationSize(value.Banned) +
            FfiConverterString.INSTANCE.AllocationSize(value.FindPeople) +
            FfiConverterString.INSTANCE.AllocationSize(value.ConnectedAccounts) +
            FfiConverterString.INSTANCE.AllocationSize(value.ExploreRooms) +
            FfiConverterString.INSTANCE.AllocationSize(value.JoinByAddress) +
            FfiConverterString.INSTANCE.AllocationSize(value.AppLock) +
            FfiConverterString.INSTANCE.AllocationSize(value.SetPin) +
            FfiConverterString.INSTANCE.AllocationSize(value.ChangePin) +
            FfiConverterString.INSTANCE.AllocationSize(value.TurnOffLock) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewPin) +
            FfiConverterString.INSTANCE.AllocationSize(value.ConfirmPin) +
            FfiConverterString.INSTANCE.AllocationSize(value.PinsDiffer) +
            FfiConverterString.INSTANCE.AllocationSize(value.SendLogs) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportProblem) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportTitle) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportPlaceholder) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportIncludeLogs) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportIncludeScreenshot) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportIncludeId) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportNote) +
            FfiConverterString.INSTANCE.AllocationSize(value.ReportSend) +
            FfiConverterString.INSTANCE.AllocationSize(value.ShakeToReport) +
            FfiConverterString.INSTANCE.AllocationSize(value.ClearCache) +
            FfiConverterString.INSTANCE.AllocationSize(value.CheckPush) +
            FfiConverterString.INSTANCE.AllocationSize(value.RunAgain) +
            FfiConverterString.INSTANCE.AllocationSize(value.WhoReacted) +
            FfiConverterString.INSTANCE.AllocationSize(value.SeenBy) +
            FfiConverterString.INSTANCE.AllocationSize(value.Save) +
            FfiConverterString.INSTANCE.AllocationSize(value.EditRoom) +
            FfiConverterString.INSTANCE.AllocationSize(value.Help) +
            FfiConverterString.INSTANCE.AllocationSize(value.Message) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unblock) +
            FfiConverterString.INSTANCE.AllocationSize(value.TrayOpen) +
            FfiConverterString.INSTANCE.AllocationSize(value.TrayQuit) +
            FfiConverterString.INSTANCE.AllocationSize(value.MergeWith) +
            FfiConverterString.INSTANCE.AllocationSize(value.SplitChats) +
            FfiConverterString.INSTANCE.AllocationSize(value.Archive) +
            FfiConverterString.INSTANCE.AllocationSize(value.Unarchive);
    }

    /// <summary>
    /// Emits 182 fields, one call per field, and QuickReactions is the only field that is not a
    /// string. A new label has to go at the same position here, in AllocationSize, in Read's
    /// argument list and in the Labels constructor, or every field after it shifts by one.
    /// </summary>
    public override void Write(Labels value, BigEndianStream stream) {
        // ServerHint is written first, straight at the stream's current position, with no count or
        // header ahead of the record.
        FfiConverterString.INSTANCE.Write(value.ServerHint, stream);
        FfiConverterString.INSTANCE.Write(value.NewChat, stream);
        FfiConverterString.INSTANCE.Write(value.VoiceMessage, stream);
        FfiConverterString.INSTANCE.Write(value.Edited, stream);
        FfiConverterString.INSTANCE.Write(value.ReportReasonHint, stream);
        FfiConverterString.INSTANCE.Write(value.RecoveryUnknown, stream);
        FfiConverterString.INSTANCE.Write(value.ThisOne, stream);
        FfiConverterString.INSTANCE.Write(value.PhotosLimit, stream);
        FfiConverterString.INSTANCE.Write(value.AddPhotos, stream);
        FfiConverterString.INSTANCE.Write(value.PhotoNOfM, stream);
        FfiConverterString.INSTANCE.Write(value.RemovePhoto, stream);
        FfiConverterString.INSTANCE.Write(value.StopRecording, stream);
        FfiConverterString.INSTANCE.Write(value.FromFenraRen, stream);
        FfiConverterString.INSTANCE.Write(value.FenraRenUrl, stream);
        FfiConverterString.INSTANCE.Write(value.SignOutQuestion, stream);
        FfiConverterString.INSTANCE.Write(value.AllowCamera, stream);
        FfiConverterString.INSTANCE.Write(value.OpenSettings, stream);
        FfiConverterString.INSTANCE.Write(value.RecordHint, stream);
        FfiConverterString.INSTANCE.Write(value.SlideToCancel, stream);
        FfiConverterString.INSTANCE.Write(value.Play, stream);
        FfiConverterString.INSTANCE.Write(value.Pause, stream);
        FfiConverterString.INSTANCE.Write(value.OpenInMaps, stream);
        FfiConverterString.INSTANCE.Write(value.Poll, stream);
        FfiConverterString.INSTANCE.Write(value.PollEnded, stream);
        FfiConverterString.INSTANCE.Write(value.Vote, stream);
        FfiConverterString.INSTANCE.Write(value.Demo, stream);
        FfiConverterString.INSTANCE.Write(value.UseAnotherServer, stream);
        FfiConverterString.INSTANCE.Write(value.ManageAccount, stream);
        FfiConverterString.INSTANCE.Write(value.ChangePhoto, stream);
        FfiConverterString.INSTANCE.Write(value.ManageAccountHint, stream);
        FfiConverterString.INSTANCE.Write(value.ManageInBrowser, stream);
        FfiConverterString.INSTANCE.Write(value.DeleteAccount, stream);
        FfiConverterString.INSTANCE.Write(value.Notifications, stream);
        // PreviewFull, PreviewNameOnly and PreviewNothing are written in the same order as the
        // Full, NameOnly and Nothing members of NotificationPreview.
        FfiConverterString.INSTANCE.Write(value.PreviewFull, stream);
        FfiConverterString.INSTANCE.Write(value.PreviewNameOnly, stream);
        FfiConverterString.INSTANCE.Write(value.PreviewNothing, stream);
        FfiConverterString.INSTANCE.Write(value.SystemNotifications, stream);
        FfiConverterString.INSTANCE.Write(value.Sounds, stream);
        FfiConverterString.INSTANCE.Write(value.Vibration, stream);
        FfiConverterString.INSTANCE.Write(value.CarMessages, stream);
        FfiConverterString.INSTANCE.Write(value.CarMessagesHint, stream);
        FfiConverterString.INSTANCE.Write(value.LaunchAtStartup, stream);
        FfiConverterString.INSTANCE.Write(value.LaunchAtStartupHint, stream);
        FfiConverterString.INSTANCE.Write(value.Username, stream);
        FfiConverterString.INSTANCE.Write(value.Password, stream);
        FfiConverterString.INSTANCE.Write(value.Unlock, stream);
        FfiConverterString.INSTANCE.Write(value.SetUpRecovery, stream);
        FfiConverterString.INSTANCE.Write(value.Copy, stream);
        FfiConverterString.INSTANCE.Write(value.Copied, stream);
        FfiConverterString.INSTANCE.Write(value.SavedIt, stream);
        FfiConverterString.INSTANCE.Write(value.Skip, stream);
        FfiConverterString.INSTANCE.Write(value.RecoveryKeyHint, stream);
        FfiConverterString.INSTANCE.Write(value.Reply, stream);
        FfiConverterString.INSTANCE.Write(value.React, stream);
        FfiConverterString.INSTANCE.Write(value.Edit, stream);
        FfiConverterString.INSTANCE.Write(value.SendAgain, stream);
        FfiConverterString.INSTANCE.Write(value.SendAnyway, stream);
        FfiConverterString.INSTANCE.Write(value.Delete, stream);
        FfiConverterString.INSTANCE.Write(value.Report, stream);
        FfiConverterString.INSTANCE.Write(value.Cancel, stream);
        FfiConverterString.INSTANCE.Write(value.Done, stream);
        FfiConverterString.INSTANCE.Write(value.Editing, stream);
        FfiConverterString.INSTANCE.Write(value.ReplyingTo, stream);
        FfiConverterString.INSTANCE.Write(value.StartChat, stream);
        FfiConverterString.INSTANCE.Write(value.StartChatHint, stream);
        FfiConverterString.INSTANCE.Write(value.JoinRoom, stream);
        FfiConverterString.INSTANCE.Write(value.JoinRoomHint, stream);
        FfiConverterString.INSTANCE.Write(value.NewRoom, stream);
        FfiConverterString.INSTANCE.Write(value.NewRoomHint, stream);
        FfiConverterString.INSTANCE.Write(value.Search, stream);
        FfiConverterString.INSTANCE.Write(value.Settings, stream);
        FfiConverterString.INSTANCE.Write(value.AllChats, stream);
        FfiConverterString.INSTANCE.Write(value.RoomInfo, stream);
        FfiConverterString.INSTANCE.Write(value.Members, stream);
        FfiConverterString.INSTANCE.Write(value.BurnTimer, stream);
        FfiConverterString.INSTANCE.Write(value.BurnAfter, stream);
        FfiConverterString.INSTANCE.Write(value.Mute, stream);
        FfiConverterString.INSTANCE.Write(value.Leave, stream);
        FfiConverterString.INSTANCE.Write(value.Ignore, stream);
        FfiConverterString.INSTANCE.Write(value.ThisDevice, stream);
        FfiConverterString.INSTANCE.Write(value.Devices, stream);
        FfiConverterString.INSTANCE.Write(value.Verified, stream);
        FfiConverterString.INSTANCE.Write(value.NotVerified, stream);
        FfiConverterString.INSTANCE.Write(value.Recovery, stream);
        // RecoveryOn, RecoveryOff and RecoveryIncomplete sit together here, but RecoveryUnknown,
        // the label for the fourth RecoveryStatus member, is written much earlier, as the sixth
        // field.
        FfiConverterString.INSTANCE.Write(value.RecoveryOn, stream);
        FfiConverterString.INSTANCE.Write(value.RecoveryOff, stream);
        FfiConverterString.INSTANCE.Write(value.RecoveryIncomplete, stream);
        FfiConverterString.INSTANCE.Write(value.LinkDevice, stream);
        FfiConverterString.INSTANCE.Write(value.SignOut, stream);
        FfiConverterString.INSTANCE.Write(value.Version, stream);
        FfiConverterString.INSTANCE.Write(value.Back, stream);
        FfiConverterString.INSTANCE.Write(value.Send, stream);
        FfiConverterString.INSTANCE.Write(value.Attach, stream);
        FfiConverterString.INSTANCE.Write(value.Close, stream);
        FfiConverterString.INSTANCE.Write(value.More, stream);
        FfiConverterString.INSTANCE.Write(value.CheckForUpdates, stream);
        FfiConverterString.INSTANCE.Write(value.NotifyReply, stream);
        FfiConverterString.INSTANCE.Write(value.NotifyCarrot, stream);
        FfiConverterString.INSTANCE.Write(value.NotifyMarkRead, stream);
        FfiConverterString.INSTANCE.Write(value.ReplyHint, stream);
        FfiConverterString.INSTANCE.Write(value.OpenOnPhone, stream);
        FfiConverterString.INSTANCE.Write(value.MoreReactions, stream);
        FfiConverterString.INSTANCE.Write(value.NewMessage, stream);
        FfiConverterString.INSTANCE.Write(value.RecentPeople, stream);
        FfiConverterString.INSTANCE.Write(value.OpenInWindow, stream);
        FfiConverterString.INSTANCE.Write(value.Language, stream);
        FfiConverterString.INSTANCE.Write(value.LanguageSystem, stream);
        // QuickReactions is the one list among the labels. It writes a 4-byte count and then each
        // string, so an empty list takes 4 bytes and a list holding only "👍" takes 4 + 4 + 4 = 12.
        FfiConverterSequenceString.INSTANCE.Write(value.QuickReactions, stream);
        FfiConverterString.INSTANCE.Write(value.Blocked, stream);
        FfiConverterString.INSTANCE.Write(value.VerifyDevice, stream);
        FfiConverterString.INSTANCE.Write(value.Verify, stream);
        FfiConverterString.INSTANCE.Write(value.ReportBlock, stream);
        FfiConverterString.INSTANCE.Write(value.Pin, stream);
        FfiConverterString.INSTANCE.Write(value.Unpin, stream);
        FfiConverterString.INSTANCE.Write(value.CopyLink, stream);
        FfiConverterString.INSTANCE.Write(value.Forward, stream);
        FfiConverterString.INSTANCE.Write(value.EndPoll, stream);
        FfiConverterString.INSTANCE.Write(value.AddAnswer, stream);
        FfiConverterString.INSTANCE.Write(value.PollMultiple, stream);
        FfiConverterString.INSTANCE.Write(value.Create, stream);
        FfiConverterString.INSTANCE.Write(value.MarkUnread, stream);
        FfiConverterString.INSTANCE.Write(value.MarkRead, stream);
        FfiConverterString.INSTANCE.Write(value.NotifyDms, stream);
        FfiConverterString.INSTANCE.Write(value.NotifyGroups, stream);
        FfiConverterString.INSTANCE.Write(value.PollQuestion, stream);
        FfiConverterString.INSTANCE.Write(value.SearchChats, stream);
        FfiConverterString.INSTANCE.Write(value.Ok, stream);
        FfiConverterString.INSTANCE.Write(value.RoomName, stream);
        FfiConverterString.INSTANCE.Write(value.RoomTopic, stream);
        FfiConverterString.INSTANCE.Write(value.RoomPhoto, stream);
        FfiConverterString.INSTANCE.Write(value.JumpLatest, stream);
        FfiConverterString.INSTANCE.Write(value.Photo, stream);
        FfiConverterString.INSTANCE.Write(value.Sticker, stream);
        FfiConverterString.INSTANCE.Write(value.LocationNoFix, stream);
        FfiConverterString.INSTANCE.Write(value.LocationOff, stream);
        FfiConverterString.INSTANCE.Write(value.WhoCanJoin, stream);
        FfiConverterString.INSTANCE.Write(value.EncryptionOn, stream);
        FfiConverterString.INSTANCE.Write(value.InvitePeople, stream);
        FfiConverterString.INSTANCE.Write(value.Remove, stream);
        FfiConverterString.INSTANCE.Write(value.Ban, stream);
        FfiConverterString.INSTANCE.Write(value.Unban, stream);
        FfiConverterString.INSTANCE.Write(value.AskingToJoin, stream);
        FfiConverterString.INSTANCE.Write(value.Accept, stream);
        FfiConverterString.INSTANCE.Write(value.Decline, stream);
        FfiConverterString.INSTANCE.Write(value.Banned, stream);
        FfiConverterString.INSTANCE.Write(value.FindPeople, stream);
        FfiConverterString.INSTANCE.Write(value.ConnectedAccounts, stream);
        FfiConverterString.INSTANCE.Write(value.ExploreRooms, stream);
        FfiConverterString.INSTANCE.Write(value.JoinByAddress, stream);
        FfiConverterString.INSTANCE.Write(value.AppLock, stream);
        FfiConverterString.INSTANCE.Write(value.SetPin, stream);
        FfiConverterString.INSTANCE.Write(value.ChangePin, stream);
        FfiConverterString.INSTANCE.Write(value.TurnOffLock, stream);
        FfiConverterString.INSTANCE.Write(value.NewPin, stream);
        FfiConverterString.INSTANCE.Write(value.ConfirmPin, stream);
        FfiConverterString.INSTANCE.Write(value.PinsDiffer, stream);
        FfiConverterString.INSTANCE.Write(value.SendLogs, stream);
        FfiConverterString.INSTANCE.Write(value.ReportProblem, stream);
        FfiConverterString.INSTANCE.Write(value.ReportTitle, stream);
        FfiConverterString.INSTANCE.Write(value.ReportPlaceholder, stream);
        FfiConverterString.INSTANCE.Write(value.ReportIncludeLogs, stream);
        FfiConverterString.INSTANCE.Write(value.ReportIncludeScreenshot, stream);
        FfiConverterString.INSTANCE.Write(value.ReportIncludeId, stream);
        FfiConverterString.INSTANCE.Write(value.ReportNote, stream);
        FfiConverterString.INSTANCE.Write(value.ReportSend, stream);
        FfiConverterString.INSTANCE.Write(value.ShakeToReport, stream);
        FfiConverterString.INSTANCE.Write(value.ClearCache, stream);
        FfiConverterString.INSTANCE.Write(value.CheckPush, stream);
        FfiConverterString.INSTANCE.Write(value.RunAgain, stream);
        FfiConverterString.INSTANCE.Write(value.WhoReacted, stream);
        FfiConverterString.INSTANCE.Write(value.SeenBy, stream);
        FfiConverterString.INSTANCE.Write(value.Save, stream);
        FfiConverterString.INSTANCE.Write(value.EditRoom, stream);
        FfiConverterString.INSTANCE.Write(value.Help, stream);
        FfiConverterString.INSTANCE.Write(value.Message, stream);
        FfiConverterString.INSTANCE.Write(value.Unblock, stream);
        FfiConverterString.INSTANCE.Write(value.TrayOpen, stream);
        FfiConverterString.INSTANCE.Write(value.TrayQuit, stream);
        FfiConverterString.INSTANCE.Write(value.MergeWith, stream);
        FfiConverterString.INSTANCE.Write(value.SplitChats, stream);
        FfiConverterString.INSTANCE.Write(value.Archive, stream);
        // Unarchive is the last field. A reader that takes fewer or more fields than these 182
        // leaves the stream off by that amount for whatever its caller reads next.
        FfiConverterString.INSTANCE.Write(value.Unarchive, stream);
    }
}

/// <summary>
/// State crosses as an i32 tag, 1-based in the order of the cases in State.cs, followed by the
/// case's payload record.
/// </summary>
class FfiConverterTypeState: FfiConverterRustBuffer<State> {
    /// <summary>
    /// Declared as the base FfiConverterRustBuffer&lt;State&gt; rather than as
    /// FfiConverterTypeState, so callers reach it only through the base type's members. The object
    /// itself is still this converter.
    /// </summary>
    public static FfiConverterRustBuffer<State> INSTANCE = new FfiConverterTypeState();

    /// <summary>
    /// Reads the case tag, then hands the rest of the stream to that case's payload converter. The
    /// tag decides which converter consumes the following bytes, so a wrong tag misreads the whole
    /// payload.
    /// </summary>
    public override State Read(BigEndianStream stream) {
        // The tag is a 4-byte int, matching the 4 that AllocationSize adds for every case.
        var value = stream.ReadInt();
        switch(value) {
            // Tag 1 is Shell, the first case, and the tags then rise by one per case in the order
            // below, up to 24.
            case 1:
                return new State.Shell(
                    FfiConverterTypeShellState.INSTANCE.Read(stream)
                    );
            case 2:
                return new State.ChatList(
                    FfiConverterTypeChatListState.INSTANCE.Read(stream)
                    );
            case 3:
                return new State.Room(
                    FfiConverterTypeRoomState.INSTANCE.Read(stream)
                    );
            case 4:
                return new State.RoomInfo(
                    FfiConverterTypeRoomInfoState.INSTANCE.Read(stream)
                    );
            // Tag 5 carries a PeopleState. Query "a" costs 5 bytes, Busy false 1, no Results 4, an
            // empty Hint 4 and no StartsWith 1, so the payload is 15 bytes and the whole State is
            // 19.
            case 5:
                return new State.People(
                    FfiConverterTypePeopleState.INSTANCE.Read(stream)
                    );
            case 6:
                return new State.Directory(
                    FfiConverterTypeDirectoryState.INSTANCE.Read(stream)
                    );
            case 7:
                return new State.Gallery(
                    FfiConverterTypeGalleryState.INSTANCE.Read(stream)
                    );
            case 8:
                return new State.RabbitHoles(
                    FfiConverterTypeRabbitHolesState.INSTANCE.Read(stream)
                    );
            case 9:
                return new State.PushCheck(
                    FfiConverterTypePushCheckState.INSTANCE.Read(stream)
                    );
            case 10:
                return new State.Settings(
                    FfiConverterTypeSettingsState.INSTANCE.Read(stream)
                    );
            case 11:
                return new State.Search(
                    FfiConverterTypeSearchState.INSTANCE.Read(stream)
                    );
            case 12:
                return new State.LinkDevice(
                    FfiConverterTypeLinkDeviceState.INSTANCE.Read(stream)
                    );
            // Call and CallHost are separate cases with the adjacent tags 13 and 14, and each has
            // its own payload converter.
            case 13:
                return new State.Call(
                    FfiConverterTypeCallState.INSTANCE.Read(stream)
                    );
            case 14:
                return new State.CallHost(
                    FfiConverterTypeCallHostState.INSTANCE.Read(stream)
                    );
            case 15:
                return new State.Notices(
                    FfiConverterTypeNoticesState.INSTANCE.Read(stream)
                    );
            case 16:
                return new State.WatchLink(
                    FfiConverterTypeWatchLinkState.INSTANCE.Read(stream)
                    );
            case 17:
                return new State.Connections(
                    FfiConverterTypeConnectionsState.INSTANCE.Read(stream)
                    );
            case 18:
                return new State.Connect(
                    FfiConverterTypeConnectState.INSTANCE.Read(stream)
                    );
            case 19:
                return new State.Plans(
                    FfiConverterTypePlansState.INSTANCE.Read(stream)
                    );
            case 20:
                return new State.MergePicker(
                    FfiConverterTypeMergePickerState.INSTANCE.Read(stream)
                    );
            case 21:
                return new State.Archived(
                    FfiConverterTypeArchivedState.INSTANCE.Read(stream)
                    );
            case 22:
                return new State.Licences(
                    FfiConverterTypeLicencesState.INSTANCE.Read(stream)
                    );
            case 23:
                return new State.Rabbit(
                    FfiConverterTypeRabbitState.INSTANCE.Read(stream)
                    );
            // Tag 24, the last case, is decoded by FfiConverterTypeRabbitLeaveOutState, the
            // converter defined earlier in this file.
            case 24:
                return new State.RabbitLeaveOut(
                    FfiConverterTypeRabbitLeaveOutState.INSTANCE.Read(stream)
                    );
            // Tags outside 1 to 24, including 0, throw InternalException, so a zeroed tag is
            // rejected rather than read as Shell.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeState.Read()", value));
        }
    }

    /// <summary>
    /// Every case costs its 4-byte tag plus the payload's own size. For example, the People payload
    /// traced under tag 5 gives 4 + 15 = 19.
    /// </summary>
    public override int AllocationSize(State value) {
        switch(value) {
            // Each case matches on the runtime type and exposes the payload as V1, and V1 is what
            // the payload converter measures.
            case State.Shell variant_value:
                return 4
                    + FfiConverterTypeShellState.INSTANCE.AllocationSize(variant_value.V1);
            case State.ChatList variant_value:
                return 4
                    + FfiConverterTypeChatListState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Room variant_value:
                return 4
                    + FfiConverterTypeRoomState.INSTANCE.AllocationSize(variant_value.V1);
            case State.RoomInfo variant_value:
                return 4
                    + FfiConverterTypeRoomInfoState.INSTANCE.AllocationSize(variant_value.V1);
            case State.People variant_value:
                return 4
                    + FfiConverterTypePeopleState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Directory variant_value:
                return 4
                    + FfiConverterTypeDirectoryState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Gallery variant_value:
                return 4
                    + FfiConverterTypeGalleryState.INSTANCE.AllocationSize(variant_value.V1);
            case State.RabbitHoles variant_value:
                return 4
                    + FfiConverterTypeRabbitHolesState.INSTANCE.AllocationSize(variant_value.V1);
            case State.PushCheck variant_value:
                return 4
                    + FfiConverterTypePushCheckState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Settings variant_value:
                return 4
                    + FfiConverterTypeSettingsState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Search variant_value:
                return 4
                    + FfiConverterTypeSearchState.INSTANCE.AllocationSize(variant_value.V1);
            case State.LinkDevice variant_value:
                return 4
                    + FfiConverterTypeLinkDeviceState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Call variant_value:
                return 4
                    + FfiConverterTypeCallState.INSTANCE.AllocationSize(variant_value.V1);
            case State.CallHost variant_value:
                return 4
                    + FfiConverterTypeCallHostState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Notices variant_value:
                return 4
                    + FfiConverterTypeNoticesState.INSTANCE.AllocationSize(variant_value.V1);
            case State.WatchLink variant_value:
                return 4
                    + FfiConverterTypeWatchLinkState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Connections variant_value:
                return 4
                    + FfiConverterTypeConnectionsState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Connect variant_value:
                return 4
                    + FfiConverterTypeConnectState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Plans variant_value:
                return 4
                    + FfiConverterTypePlansState.INSTANCE.AllocationSize(variant_value.V1);
            case State.MergePicker variant_value:
                return 4
                    + FfiConverterTypeMergePickerState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Archived variant_value:
                return 4
                    + FfiConverterTypeArchivedState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Licences variant_value:
                return 4
                    + FfiConverterTypeLicencesState.INSTANCE.AllocationSize(variant_value.V1);
            case State.Rabbit variant_value:
                return 4
                    + FfiConverterTypeRabbitState.INSTANCE.AllocationSize(variant_value.V1);
            case State.RabbitLeaveOut variant_value:
                return 4
                    + FfiConverterTypeRabbitLeaveOutState.INSTANCE.AllocationSize(variant_value.V1);
            // A null State matches none of the type patterns and lands here, as does any State
            // subtype without a case above. Both throw instead of returning a size.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeState.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Writes the case's tag and then its payload, using the numbers Read maps back. Read,
    /// AllocationSize and Write each list the cases separately, so a new case needs its tag in
    /// Read, its size here-adjacent in AllocationSize, and its tag and payload in Write.
    /// </summary>
    public override void Write(State value, BigEndianStream stream) {
        switch(value) {
            case State.Shell variant_value:
                // Shell writes tag 1, matching Read's first case. The payload follows directly
                // with no length prefix, so the reader relies on the payload converter to know
                // where the payload ends.
                stream.WriteInt(1);
                FfiConverterTypeShellState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.ChatList variant_value:
                stream.WriteInt(2);
                FfiConverterTypeChatListState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Room variant_value:
                stream.WriteInt(3);
                FfiConverterTypeRoomState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.RoomInfo variant_value:
                stream.WriteInt(4);
                FfiConverterTypeRoomInfoState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.People variant_value:
                stream.WriteInt(5);
                FfiConverterTypePeopleState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Directory variant_value:
                stream.WriteInt(6);
                FfiConverterTypeDirectoryState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Gallery variant_value:
                stream.WriteInt(7);
                FfiConverterTypeGalleryState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.RabbitHoles variant_value:
                stream.WriteInt(8);
                FfiConverterTypeRabbitHolesState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.PushCheck variant_value:
                stream.WriteInt(9);
                FfiConverterTypePushCheckState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Settings variant_value:
                stream.WriteInt(10);
                FfiConverterTypeSettingsState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Search variant_value:
                stream.WriteInt(11);
                FfiConverterTypeSearchState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.LinkDevice variant_value:
                stream.WriteInt(12);
                FfiConverterTypeLinkDeviceState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Call variant_value:
                stream.WriteInt(13);
                FfiConverterTypeCallState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.CallHost variant_value:
                stream.WriteInt(14);
                FfiConverterTypeCallHostState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Notices variant_value:
                stream.WriteInt(15);
                FfiConverterTypeNoticesState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.WatchLink variant_value:
                stream.WriteInt(16);
                FfiConverterTypeWatchLinkState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Connections variant_value:
                stream.WriteInt(17);
                FfiConverterTypeConnectionsState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Connect variant_value:
                stream.WriteInt(18);
                FfiConverterTypeConnectState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Plans variant_value:
                stream.WriteInt(19);
                FfiConverterTypePlansState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.MergePicker variant_value:
                stream.WriteInt(20);
                FfiConverterTypeMergePickerState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Archived variant_value:
                stream.WriteInt(21);
                FfiConverterTypeArchivedState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Licences variant_value:
                stream.WriteInt(22);
                FfiConverterTypeLicencesState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.Rabbit variant_value:
                stream.WriteInt(23);
                FfiConverterTypeRabbitState.INSTANCE.Write(variant_value.V1, stream);
                break;
            case State.RabbitLeaveOut variant_value:
                stream.WriteInt(24);
                FfiConverterTypeRabbitLeaveOutState.INSTANCE.Write(variant_value.V1, stream);
                break;
            // As in AllocationSize, null and unlisted subtypes throw here, before any bytes are
            // written for them.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeState.Write()", value));
        }
    }
}
