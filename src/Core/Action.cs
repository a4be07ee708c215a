using System;

namespace FenteLix.Core;

/// <summary>
/// An input that can change application state.
/// </summary>
internal abstract partial record Action
{
    /* Things that come from the UI */

    /// <summary>
    /// Names the knock by its room and the user who knocked, the same shape as Unban. Records
    /// compare by value, so two presses for the same user in the same room give equal actions.
    /// </summary>
    public record AcceptKnock(string RoomId, string UserId) : Action;
    /// <summary>
    /// Mirrors AcceptKnock with the same fields; the record type alone carries whether the knock
    /// was accepted or declined.
    /// </summary>
    public record DeclineKnock(string RoomId, string UserId) : Action;
    /// <summary>
    /// Carries no data, so every BannerTap equals every other and none says which banner was shown;
    /// anything a handler needs about the banner has to come from elsewhere.
    /// </summary>
    public record BannerTap : Action;
    /// <summary>
    /// Like BannerTap, this has no payload and all instances are equal.
    /// </summary>
    public record BannerDismiss : Action;

    /// <summary>
    /// An HTML link was clicked in a message.
    /// </summary>
    /// <param name="Id">
    /// The index at which the link was added to the array that was used to generate the WebView
    /// source. Thus we take this number, and then look it up in that array.
    /// </param>
    public record LinkOpened(ulong Id) : Action;

    /// <summary>
    /// The user has requested to verify this device.
    /// </summary>
    public record VerifyThisDevice : Action;

    /// <summary>
    /// The user has requested to verify someone else.
    /// </summary>
    /// <param name="UserId">The user to be verified.</param>
    public record VerifyUser(string UserId) : Action;

    /// <summary>The user has provided a verification answer.</summary>
    /// <param name="Primary">The answer the user has given.</param>
    public record VerificationAnswer(bool Primary) : Action;

    /// <summary>
    /// The user has requested to reset their identity (their "master" key) from the UI.
    /// </summary>
    public record ResetIdentity : Action;

    /// <summary>
    /// The user has requested to trust a changed identity.
    /// </summary>
    /// <seealso href="https://spec.matrix.org/v1.18/client-server-api/#key-states-for-user-identities">Matrix specification</seealso>
    /// <param name="RoomId">The room wherein the identity changed.</param>
    /// <param name="UserId">The user whose identity changed.</param>
    public record ResolveIdentity(string RoomId, string UserId) : Action;

    /// <summary>
    /// The user has requested to unblock another user.
    /// </summary>
    /// <param name="UserId">The user to unblock.</param>
    public record Unblock(string UserId) : Action;

    /// <summary>
    /// The user has provided a recovery key.
    /// </summary>
    /// <param name="Key">The key they have provided.</param>
    /// <seealso href="https://spec.matrix.org/v1.18/client-server-api/#recovery-key">Matrix recovery key</seealso>
    public record EnterRecoveryKey(string Key) : Action;

    /// <summary>
    /// The user has requested to set up recovery.
    /// </summary>
    public record SetUpRecovery : Action;

    /// <summary>The user has notified the program that they have saved the recovery key from the UI.</summary>
    public record RecoveryKeySaved : Action;

    /// <summary>The user has decided that they don't need to do anything to verify their identity.</summary>
    public record SkipVerification : Action;

    /// <summary>
    /// The user has selected a filter in the UI.
    /// </summary>
    /// <param name="Id">The ID of the selected filter.</param>
    public record SelectFilter(string Id) : Action;
}
