namespace FenteLix.Core
{
    /// <summary>
    /// One discriminator value per cross-boundary intent.
    /// Inner records below sub-divide this space; an ADT handler exhaustively
    /// pattern-matches, and outer code can use a C# type test against the
    /// outermost type when one boundary intercepts a class of events without
    /// inspecting subtypes.
    /// </summary>
    internal partial record Action
    {
        /// <summary>
        /// Share a headless RabbitHole (as plain text and an
        /// "hsuite-rabbithole:" app link a homeserver suite recognizes)
        /// into a room. A webview action (no native consumer).
        /// <c>RabbitHoleRoot</c> is the bundle's H3 root key, used only to
        /// mint the geohash band in the app link; <c>RoomId</c> is the
        /// recipient.
        /// </summary>
        public partial record SendLocation : Action;

        /// <summary>
        /// Start an m.beacon_info live location publication (Phase D,
        /// docs/LIVE_LOCATION.md; MSC#3672). Posts the beacon_info state
        /// event in the room and then drives an ephemeral m.beacon stream
        /// off the real platform location source for
        /// <paramref name="DurationMs"/> (the beacon expiry window).
        /// Privacy-gated natively: the location-stream subscription is
        /// only opened after the user has affirmatively started sharing.
        /// </summary>
        public record StartLiveLocation(string RoomId,
                                        string RabbitHoleRoot,
                                        ulong DurationMs) : Action;

        /// <summary>
        /// The webview surfaces the real platform position (H3S.Live)
        /// while sharing is on; native publishes it as an m.beacon.
        /// AccuracyM is the accuracy in metres (null if unknown).
        /// </summary>
        public record LivePosition(double Latitude,
                                   double Longitude,
                                   double? AccuracyM) : Action;

        /// <summary>Stop sharing: end the beacon_info and stop publishing.</summary>
        public record StopLiveLocation(string RoomId) : Action;

        /// <summary>
        /// The user's live-location background choice (Settings).
        /// Native opens (or skips) the at-rest location grant accordingly.
        /// </summary>
        public record LiveLocationAccess(bool Background) : Action;

        /// <summary>
        /// Close a poll (m.poll.end). The owner's webview confirmed the
        /// close; native posts the end event.
        /// </summary>
        public record EndPoll(string RoomId,
                              string RabbitHoleRoot,
                              string LineId) : Action;

        /// <summary>The user marked the room unread (MSC2867; one-shot). Native publishes it.</summary>
        public record MarkUnread(string RoomId, bool Unread) : Action;

        /// <summary>The user set per-room push notify mode (one-shot). Native syncs push-rules + publishes the account data.</summary>
        public record SetNotifyMode(string RoomId, NotifyMode Mode) : Action;

        /// <summary>The user set the default mode for 1:1 or group rooms (one-shot). Native persists + syncs push-rules.</summary>
        public record SetDefaultNotifyMode(bool OneToOne, NotifyMode Mode) : Action;

        /// <summary>User explicitly requested the next page of this room's
        /// media gallery. Native runs one MessagesRequest { media_only: true }
        /// turn using event_id_before the oldest loaded event, decrypts
        /// the la2 file wrappers in native code, and sends a gallery_page
        /// chunk back to the webview. Never fires automatically -- the
        /// webview only posts this when the scroll container reaches the
        /// end and the user has tapped "Load more".</summary>
        public record GalleryLoadMore(string RoomId) : Action;

        /// <summary>User tapped a thumbnail in the room gallery. Native
        /// resolves the item_id to its la2 file wrapper and sends the
        /// result back, which the webview routes to the shared viewer.</summary>
        public record OpenGalleryMedia(string RoomId,
                                       string ItemId) : Action;

    }
}
