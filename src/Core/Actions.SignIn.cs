/*
 * Extends the partial Action record with nested records that derive from Action, grouped by area,
 * each carrying its data as positional, init-only properties with value equality.
 */
namespace FenteLix.Core;

internal partial record Action
{
    // Photos
    public partial record RemovePhoto : Action;

    // Profile
    public record SetDisplayName(string Name) : Action;

    // Toasts
    public record ToastShown(ulong Id) : Action;
    public record RoomOpened(ulong Id) : Action;

    // Updates
    public record SetUpdateSource(UpdateSource Source) : Action;
    /// <summary>
    /// Pairs the version string with a Restart flag in one action.
    /// </summary>
    public record UpdateReady(string Version, bool Restart) : Action;
    /// <summary>
    /// These records have no properties, so any two instances of one type compare equal.
    /// </summary>
    public record UpdateOpen : Action;
    public record UpdateLater : Action;
    public record UpdateNow : Action;

    // Server
    public record SetServer(string Server) : Action;

    // Sign-up
    public record Continue : Action;
    /// <summary>
    /// The record's generated ToString prints both values, Password included.
    /// </summary>
    public record PasswordSignIn(string Username, string Password) : Action;
    public record BrowserCallback(string Url) : Action;
    public record BrowserCancelled : Action;

    // Navigation
    public record SignOut : Action;

    // Answers
    public record Answer(ulong Id, bool Yes, string Text) : Action;
    
    // App lock
    public partial record SetAppLock(string Pin) : Action;
}
