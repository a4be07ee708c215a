namespace FenteLix.Core;

// What's on a row: one record per kind of timeline line.
internal record LineKind
{
    /// <summary>
    /// Record equality compares arrays by reference, so two Text lines with equal but separate Rich
    /// arrays are not equal; Gallery items and Audio waveforms behave the same.
    /// </summary>
    public record Text(
        string   Body,     // the plain words; formatting lives in Rich
        bool     IsEmote,  // rendered as an emote line
        bool     IsNotice, // centred notice text
        bool     OnlyEmoji,// emoji with nothing else — big row, no caption/bubble
        TextBlock[] Rich  // the formatted parts
    ) : LineKind;

    public record Image(
        Media   Media,
        string? Caption   // a photo can carry text rendered below it
    ) : LineKind;

    // an album — several photos/videos packed into one grid row.
    public record Gallery(
        Media[]  Items,   // 1+ photos/videos, in order
        string?  Caption, // the caption shown for the whole row
        string?  CountLabel // label shown under the frame; null = none
    ) : LineKind;

    public record Video(
        Media   Media,
        string? Caption,
        string? Duration  // duration badge text
    ) : LineKind;

    public record Audio(
        Media    Media,
        string   Duration, // duration text
        bool     IsVoice,  // a recorded voice message rather than a music/audio file
        ushort[] Waveform  // the waveform samples drawn on the row
    ) : LineKind;

    // Generic attachment row: title, size, page count and an open action.
    public record File(
        Media    Media,
        string   Name,    // the row's headline
        string   Size,    // "3.3 MB"
        uint?    Pages,   // page count for documents; null for plain files
        Media?   Preview, // thumbnail when the file has one
        string   OpenLabel // label of the open action
    ) : LineKind;

    public record Sticker(Media Media) : LineKind;

    /// <summary>
    /// Inside LineKind, Poll names this nested record, so the payload type needs its full name; the
    /// property cannot be called Poll either, since a member may not share its enclosing type's
    /// name.
    /// </summary>
    public record Poll(FenteLix.Core.Poll PollValue) : LineKind;
    public record Gift(GiftCard Card) : LineKind;
    /// <summary>
    /// The Value suffix keeps each property name distinct from its enclosing record's name, which
    /// C# forbids.
    /// </summary>
    public record Post(PostCard PostValue) : LineKind;
    public record Call(CallCard CallValue) : LineKind;
    public record Story(StoryCard StoryValue) : LineKind;
    public record Link(LinkCard LinkValue) : LineKind;
    public record Music(MusicCard MusicValue) : LineKind;

    public record Contact(ContactCard ContactValue) : LineKind;
    public record Place(PlaceCard PlaceValue) : LineKind;
    public record Invite(InviteCard InviteValue) : LineKind;
    public record Profile(ProfileCard ProfileValue) : LineKind;

    public record Deleted(string Words, bool Burned) : LineKind;
    public record Encrypted(string Words) : LineKind;    // the encrypted-lock row
    public record Unsupported(string Words) : LineKind;

    /// <summary>
    /// Fully qualified for the same reason as Poll.
    /// </summary>
    public record RabbitCard(FenteLix.Core.RabbitCard Card) : LineKind;
}
