/*
 * Adds nested record cases to the partial Action record, each holding only the fields its step
 * needs.
 */
namespace FenteLix.Core;

internal partial record Action {
    /// <summary>
    /// A case with no fields is still its own type, and any two instances of it compare equal.
    /// </summary>
    public record RabbitClearHistory() : Action;
    public record RabbitCardButton(string CardId, string Button) : Action;
    public record RabbitChoose(string CardId, string ChoiceId) : Action;
    public record RabbitStopEditing() : Action;
    public record RabbitRemoveDownload() : Action;
    /// <summary>
    /// Record equality compares arrays by reference, so two RabbitPlaces values with the same Id
    /// and matching Places contents are equal only if they share one array.
    /// </summary>
    public record RabbitPlaces(ulong Id, SendPlace[] Places) : Action;
    public record SendText(
        string RoomId,
        string RabbitHoleRoot,
        string Body,
        MentionPick[] Mentions) : Action;
    public record SelectTab(string RoomId, string Tab) : Action;
    public record FilterChannels(string RoomId, string Query) : Action;
    public record SaveDraft(string RoomId, string RabbitHoleRoot, string Text) : Action;
    public partial record MentionQuery(string RoomId, string RabbitHoleRoot,
        string Query) : Action;
}
