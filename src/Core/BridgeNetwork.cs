namespace FenteLix.Core;

/// <summary>
/// Every network a user might connect, including the rarely used ones.
/// </summary>
internal enum BridgeNetwork {
    /// <summary>
    /// Values follow declaration order, so inserting a member renumbers every one after it.
    /// </summary>
    Whatsapp, Signal, Telegram, Discord, Slack, Instagram, Messenger, Imessage, Irc,
    Webpunk, Bluesky, Zulip, Groupme, X, Line,
    Demo,
    Other,
}
