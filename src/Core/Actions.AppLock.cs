/*
 * Defines the messages nested in the Action record, each one a subtype of Action, grouped by app
 * lock, problem reporting, file sharing, cache and OS integration.
 */
namespace FenteLix.Core;

internal partial record Action
{
    // === App lock & biometrics ===
    public partial record SetAppLock : Action;
    public record SetAppLockBiometrics(bool On) : Action;
    public record BiometricsAvailable(string Label) : Action;
    public record Unlock(string Pin) : Action;
    public record UnlockedWithBiometrics : Action;
    public record ForgotPin : Action;

    // === Device problem reporting ===
    public record SendLogs : Action;
    /// <summary>
    /// Bundles everything one problem report carries: the user's text, two inclusion flags, raw
    /// screenshot bytes and a device string.
    /// </summary>
    public record ReportProblem(
        string Text,
        bool IncludeLogs,
        bool IncludeId,
        byte[] Screenshot,
        string Device) : Action;
    public record SetShakeToReport(bool On) : Action;

    // === File sharing ===
    public record ShareDone(ulong Id) : Action;

    // === Cache ===
    public record ClearCache : Action;

    // === OS integration ===
    public record RunPushCheck(bool NotificationsAllowed) : Action;
    public record NoticeShown(ulong Id) : Action;
    /// <summary>
    /// Names a cleared notice by its room and event ids, while NoticeShown uses a numeric id.
    /// </summary>
    public record NoticeCleared(string RoomId, string EventId) : Action;
    public partial record JoinAnswer(bool Primary) : Action;
}
