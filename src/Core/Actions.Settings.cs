/*
 * Declares further nested action records deriving from Action, each carrying one settings or
 * app-state change as immutable positional data.
 */
namespace FenteLix.Core;

internal partial record Action
{
    public record Lifecycle(bool Foreground) : Action;

    public record PushToken(string Token, bool Sandbox) : Action;

    public record SetNotificationPreview(NotificationPreview Preview) : Action;

    public record SetCarMessages(bool On) : Action;

    public record SetLaunchAtStartup(bool On) : Action;

    /// <summary>
    /// Percent is nullable, so this action can be built with no scale value at all.
    /// </summary>
    public record SetInterfaceScale(uint? Percent) : Action;

    public record SetSounds(bool On) : Action;

    public record SetVibration(bool On) : Action;

    public record SetPhoto(string Path, string Mime) : Action;

    public record SetPhotoFrom(BridgeNetwork Network) : Action;

    public partial record RemovePhoto() : Action;

    /// <summary>
    /// Minutes as a signed int, so UTC-5 is -300 and UTC+5:30 is 330.
    /// </summary>
    public record Clock(int UtcOffsetMinutes) : Action;

    public record Languages(string[] LanguagesValue) : Action;

    public record SetLanguage(string Code) : Action;
}
