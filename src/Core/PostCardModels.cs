namespace FenteLix.Core
{
    /// <summary>A post card's header, body, and actions — everything a view
    /// needs, already formatted.</summary>
    internal record PostCard(
        PostNetwork Network, string NetworkName, string? Author, string Label,
        TextBlock[] Caption, string CaptionPlain, PostItem[] Items, string Url,
        string OpenLabel, string OpenA11y, string CopyLink,
        string MoreLabel, string PreviousLabel, string NextLabel,
        TextBlock[] Text, string TextPlain, bool Loading, string? Unavailable);

    /// <summary>
    /// One photo or video in a card. Its converter reads and writes these fields in this exact
    /// order.
    /// </summary>
    internal record PostItem(Media Media, bool IsVideo, string? Duration,
        string CountLabel);
}
