/*
 * Declares the SignInState, StorePrice and StoryCard records and converts ShellState, SignInState
 * and StorePrice values to and from a BigEndianStream. Each converter class holds a shared
 * INSTANCE and three methods that must agree on field order: Read rebuilds a record by calling
 * each field's converter in turn, AllocationSize adds up each field converter's size, and Write
 * emits the fields in that same sequence. The stream carries no field names, so its layout is
 * fixed only by this order. Adding, removing or reordering a field therefore needs the same change
 * in all three methods and on the side that decodes the bytes.
 */
namespace FenteLix.Core;

using System;

/// <summary>
/// Handles twenty-two consecutive ShellState fields, mixing plain converters, optional converters
/// and one sequence converter; the position of each call in Read, AllocationSize and Write is what
/// ties a slot in the stream to a property.
/// </summary>
internal class FfiConverterTypeShellState: FfiConverterRustBuffer<ShellState> {
    /// <summary>
    /// Shared converter through which Read, AllocationSize and Write are reached; the class holds
    /// no per-call state, so one instance serves every caller.
    /// </summary>
    public static FfiConverterTypeShellState INSTANCE = new FfiConverterTypeShellState();

    /// <summary>
    /// C# evaluates arguments left to right, so each Read takes the next bytes in turn, and the
    /// positional order here must match the ShellState constructor's parameters. The two
    /// back-to-back ShareFile reads fill the ShareFile and AddContact slots, in the same order
    /// Write emits them.
    /// </summary>
    public override ShellState Read(BigEndianStream stream) {
        return new ShellState(
            FfiConverterTypeShellPhase.INSTANCE.Read(stream),
            FfiConverterOptionalTypeToast.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBrowserRequest.INSTANCE.Read(stream),
            FfiConverterOptionalTypeViewer.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMe.INSTANCE.Read(stream),
            FfiConverterTypeSyncStatus.INSTANCE.Read(stream),
            FfiConverterOptionalTypeOpenRoom.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterTypeLabels.INSTANCE.Read(stream),
            FfiConverterTypeFeedback.INSTANCE.Read(stream),
            FfiConverterOptionalTypeAppUpdate.INSTANCE.Read(stream),
            FfiConverterTypeUiLanguage.INSTANCE.Read(stream),
            FfiConverterOptionalTypeAsk.INSTANCE.Read(stream),
            FfiConverterOptionalTypeVerificationSheet.INSTANCE.Read(stream),
            FfiConverterOptionalTypeOpenLink.INSTANCE.Read(stream),
            FfiConverterOptionalTypeJoinCard.INSTANCE.Read(stream),
            FfiConverterOptionalTypeLockScreen.INSTANCE.Read(stream),
            FfiConverterOptionalTypeShareFile.INSTANCE.Read(stream),
            FfiConverterOptionalTypeShareFile.INSTANCE.Read(stream),
            FfiConverterOptionalTypeLiveShare.INSTANCE.Read(stream),
            FfiConverterSequenceTypeLocalReminder.INSTANCE.Read(stream),
            FfiConverterOptionalTypeRabbitPlaceRequest.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The buffer size comes from summing each field converter's size for its current value, so
    /// optional and sequence fields add whatever their own converters report for present or absent
    /// contents. This list must name the same fields as Write, or the computed size will not match
    /// the bytes written.
    /// </summary>
    public override int AllocationSize(ShellState value) {
        return
            FfiConverterTypeShellPhase.INSTANCE.AllocationSize(value.Phase) +
            FfiConverterOptionalTypeToast.INSTANCE.AllocationSize(value.Toast) +
            FfiConverterOptionalTypeBrowserRequest.INSTANCE.AllocationSize(value.Browser) +
            FfiConverterOptionalTypeViewer.INSTANCE.AllocationSize(value.Viewer) +
            FfiConverterOptionalTypeMe.INSTANCE.AllocationSize(value.Me) +
            FfiConverterTypeSyncStatus.INSTANCE.AllocationSize(value.Sync) +
            FfiConverterOptionalTypeOpenRoom.INSTANCE.AllocationSize(value.OpenRoom) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.BackgroundWork) +
            FfiConverterTypeLabels.INSTANCE.AllocationSize(value.Labels) +
            FfiConverterTypeFeedback.INSTANCE.AllocationSize(value.Feedback) +
            FfiConverterOptionalTypeAppUpdate.INSTANCE.AllocationSize(value.Update) +
            FfiConverterTypeUiLanguage.INSTANCE.AllocationSize(value.Locale) +
            FfiConverterOptionalTypeAsk.INSTANCE.AllocationSize(value.Ask) +
            FfiConverterOptionalTypeVerificationSheet.INSTANCE.AllocationSize(value.Verification) +
            FfiConverterOptionalTypeOpenLink.INSTANCE.AllocationSize(value.OpenLink) +
            FfiConverterOptionalTypeJoinCard.INSTANCE.AllocationSize(value.Join) +
            FfiConverterOptionalTypeLockScreen.INSTANCE.AllocationSize(value.Lock) +
            FfiConverterOptionalTypeShareFile.INSTANCE.AllocationSize(value.ShareFile) +
            FfiConverterOptionalTypeShareFile.INSTANCE.AllocationSize(value.AddContact) +
            FfiConverterOptionalTypeLiveShare.INSTANCE.AllocationSize(value.LiveShare) +
            FfiConverterSequenceTypeLocalReminder.INSTANCE.AllocationSize(value.Reminders) +
            FfiConverterOptionalTypeRabbitPlaceRequest.INSTANCE.AllocationSize(value.RabbitPlace)
        ;
    }

    /// <summary>
    /// Emits fields in exactly the order Read consumes them. BackgroundWork goes through the UInt32
    /// converter, and AddContact reuses the optional ShareFile converter, so both share one
    /// encoding and differ only in position.
    /// </summary>
    public override void Write(ShellState value, BigEndianStream stream) {
            FfiConverterTypeShellPhase.INSTANCE.Write(value.Phase, stream);
            FfiConverterOptionalTypeToast.INSTANCE.Write(value.Toast, stream);
            FfiConverterOptionalTypeBrowserRequest.INSTANCE.Write(value.Browser, stream);
            FfiConverterOptionalTypeViewer.INSTANCE.Write(value.Viewer, stream);
            FfiConverterOptionalTypeMe.INSTANCE.Write(value.Me, stream);
            FfiConverterTypeSyncStatus.INSTANCE.Write(value.Sync, stream);
            FfiConverterOptionalTypeOpenRoom.INSTANCE.Write(value.OpenRoom, stream);
            FfiConverterUInt32.INSTANCE.Write(value.BackgroundWork, stream);
            FfiConverterTypeLabels.INSTANCE.Write(value.Labels, stream);
            FfiConverterTypeFeedback.INSTANCE.Write(value.Feedback, stream);
            FfiConverterOptionalTypeAppUpdate.INSTANCE.Write(value.Update, stream);
            FfiConverterTypeUiLanguage.INSTANCE.Write(value.Locale, stream);
            FfiConverterOptionalTypeAsk.INSTANCE.Write(value.Ask, stream);
            FfiConverterOptionalTypeVerificationSheet.INSTANCE.Write(value.Verification, stream);
            FfiConverterOptionalTypeOpenLink.INSTANCE.Write(value.OpenLink, stream);
            FfiConverterOptionalTypeJoinCard.INSTANCE.Write(value.Join, stream);
            FfiConverterOptionalTypeLockScreen.INSTANCE.Write(value.Lock, stream);
            FfiConverterOptionalTypeShareFile.INSTANCE.Write(value.ShareFile, stream);
            FfiConverterOptionalTypeShareFile.INSTANCE.Write(value.AddContact, stream);
            FfiConverterOptionalTypeLiveShare.INSTANCE.Write(value.LiveShare, stream);
            FfiConverterSequenceTypeLocalReminder.INSTANCE.Write(value.Reminders, stream);
            FfiConverterOptionalTypeRabbitPlaceRequest.INSTANCE.Write(value.RabbitPlace, stream);
    }
}

/// <summary>
/// Seven-value immutable record. Every property is init-only and set by the constructor, so changed
/// copies come from with-expressions, and record equality compares all seven values.
/// </summary>
internal record SignInState : IEquatable<SignInState>
{
    /// <summary>
    /// The parameters share their names with the properties, which is why each assignment needs the
    /// this. prefix to target the property and not the parameter.
    /// </summary>
    public SignInState(SignInStep Step, string Server, bool Busy, string? Error, string Title, string Body, string PrimaryLabel) {
        this.Step = Step;
        
        this.Server = Server;
        
        this.Busy = Busy;
        
        this.Error = Error;
        
        this.Title = Title;
        
        this.Body = Body;
        
        this.PrimaryLabel = PrimaryLabel;
    }

    public SignInStep Step
    {
        get;
        init;
    }

    public string Server
    {
        get;
        init;
    }

    public bool Busy
    {
        get;
        init;
    }

    /// <summary>
    /// The only nullable member; the converter writes it through the optional string converter, so
    /// null survives a round trip.
    /// </summary>
    public string? Error
    {
        get;
        init;
    }

    public string Title
    {
        get;
        init;
    }

    public string Body
    {
        get;
        init;
    }

    public string PrimaryLabel
    {
        get;
        init;
    }
}

/// <summary>
/// Encodes SignInState as seven fields in declaration order: Step, Server, Busy, Error, Title,
/// Body, PrimaryLabel.
/// </summary>
internal class FfiConverterTypeSignInState: FfiConverterRustBuffer<SignInState> {
    public static FfiConverterTypeSignInState INSTANCE = new FfiConverterTypeSignInState();

    /// <summary>
    /// The argument order feeds the constructor positionally, so the three plain string reads after
    /// the optional Error become Title, Body and PrimaryLabel in that order; swapping two of them
    /// would silently exchange their text rather than fail.
    /// </summary>
    public override SignInState Read(BigEndianStream stream) {
        return new SignInState(
            FfiConverterTypeSignInStep.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums per-field sizes in the same order and field set as Write, with Error sized by the
    /// optional converter so a null value is counted too.
    /// </summary>
    public override int AllocationSize(SignInState value) {
        return
            FfiConverterTypeSignInStep.INSTANCE.AllocationSize(value.Step) +
            FfiConverterString.INSTANCE.AllocationSize(value.Server) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.PrimaryLabel)
        ;
    }

    /// <summary>
    /// Writes fields in the order Read consumes them; Error uses the optional string converter,
    /// matching the read side.
    /// </summary>
    public override void Write(SignInState value, BigEndianStream stream) {
            FfiConverterTypeSignInStep.INSTANCE.Write(value.Step, stream);
            FfiConverterString.INSTANCE.Write(value.Server, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterString.INSTANCE.Write(value.PrimaryLabel, stream);
    }
}

/// <summary>
/// Four-value immutable record; record equality compares ProductId, AmountMicros, Currency and
/// FreeTrial by value.
/// </summary>
internal record StorePrice : IEquatable<StorePrice>
{
    public StorePrice(string ProductId, long AmountMicros, string Currency, bool FreeTrial) {
        this.ProductId = ProductId;
        
        this.AmountMicros = AmountMicros;
        
        this.Currency = Currency;
        
        this.FreeTrial = FreeTrial;
    }

    public string ProductId
    {
        get;
        init;
    }

    /// <summary>
    /// Held as a 64-bit integer and carried over the stream by the Int64 converter, so it keeps the
    /// full long range with no conversion to floating point.
    /// </summary>
    public long AmountMicros
    {
        get;
        init;
    }

    public string Currency
    {
        get;
        init;
    }

    public bool FreeTrial
    {
        get;
        init;
    }
}

/// <summary>
/// Encodes StorePrice as string, 64-bit integer, string, boolean, matching the constructor's
/// parameter order.
/// </summary>
internal class FfiConverterTypeStorePrice: FfiConverterRustBuffer<StorePrice> {
    public static FfiConverterTypeStorePrice INSTANCE = new FfiConverterTypeStorePrice();

    /// <summary>
    /// Left-to-right argument evaluation makes the first string read become ProductId and the
    /// second Currency; both are plain strings, so a mix-up in order would not be caught by type
    /// checks.
    /// </summary>
    public override StorePrice Read(BigEndianStream stream) {
        return new StorePrice(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the four field sizes; the two strings are sized from their contents, so the total
    /// depends on their lengths.
    /// </summary>
    public override int AllocationSize(StorePrice value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.ProductId) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.AmountMicros) +
            FfiConverterString.INSTANCE.AllocationSize(value.Currency) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.FreeTrial)
        ;
    }

    /// <summary>
    /// Field order here must match Read, since the two string fields cannot be told apart by type.
    /// </summary>
    public override void Write(StorePrice value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.ProductId, stream);
            FfiConverterInt64.INSTANCE.Write(value.AmountMicros, stream);
            FfiConverterString.INSTANCE.Write(value.Currency, stream);
            FfiConverterBoolean.INSTANCE.Write(value.FreeTrial, stream);
    }
}

/// <summary>
/// Thirteen-value immutable record; Media, Expired and Url are the nullable members. Record
/// equality compares members with their default equality, so Text, being an array, matches only
/// when both records hold the same array instance, not merely equal contents.
/// </summary>
internal record StoryCard : IEquatable<StoryCard>
{
    /// <summary>
    /// Each parameter shares its property's name, so the this. prefix is needed on every assignment
    /// to set the property rather than reassign the parameter.
    /// </summary>
    public StoryCard(PostNetwork Network, string NetworkName, StoryKind Kind, string Label, Media? Media, bool IsVideo, bool Loading, string? Expired, TextBlock[] Text, string TextPlain, string? Url, string OpenLabel, string OpenA11y) {
        this.Network = Network;
        
        this.NetworkName = NetworkName;
        
        this.Kind = Kind;
        
        this.Label = Label;
        
        this.Media = Media;
        
        this.IsVideo = IsVideo;
        
        this.Loading = Loading;
        
        this.Expired = Expired;
        
        this.Text = Text;
        
        this.TextPlain = TextPlain;
        
        this.Url = Url;
        
        this.OpenLabel = OpenLabel;
        
        this.OpenA11y = OpenA11y;
    }

    public PostNetwork Network
    {
        get;
        init;
    }

    public string NetworkName
    {
        get;
        init;
    }

    public StoryKind Kind
    {
        get;
        init;
    }

    public string Label
    {
        get;
        init;
    }

    public Media? Media
    {
        get;
        init;
    }

    public bool IsVideo
    {
        get;
        init;
    }

    public bool Loading
    {
        get;
        init;
    }

    public string? Expired
    {
        get;
        init;
    }

    /// <summary>
    /// The init accessor stops the property from being reassigned, but the array it holds can still
    /// have its elements changed in place, and every copy made with a with-expression shares that
    /// same array.
    /// </summary>
    public TextBlock[] Text
    {
        get;
        init;
    }

    public string TextPlain
    {
        get;
        init;
    }

    public string? Url
    {
        get;
        init;
    }

    public string OpenLabel
    {
        get;
        init;
    }

    public string OpenA11y
    {
        get;
        init;
    }
}
