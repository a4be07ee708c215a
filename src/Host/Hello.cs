using Windows.Security.Credentials.UI;
using FenteLix.Core;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// <summary>
/// Windows Hello for the app lock: the core learns whether it can be offered, and the lock
/// screen asks it to confirm the person.
/// </summary>
static class Hello
{
    /// <summary>What the lock screen calls it.</summary>
    const string Label = "Windows Hello";

    /// <summary>Its label once Announce found Windows Hello set up on this device; the settings offer it then.</summary>
    public static string? Available { get; private set; }

    /// <summary>Tells the core whether Windows Hello is set up on this device: its label when
    /// it is, none when it is not.</summary>
    public static async void Announce(AppCore core)
    {
        bool available;
        try { available = await UserConsentVerifier.CheckAvailabilityAsync() == UserConsentVerifierAvailability.Available; }
        catch (Exception) { available = false; }
        Available = available ? Label : null;
        core.Send(new Action.BiometricsAvailable(Available));
    }

    /// <summary>Shows the Windows Hello prompt over the window. True only when the person was
    /// verified; a prompt that fails is false too.</summary>
    public static async Task<bool> Verify(Window window, string label)
    {
        try
        {
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(window);
            var result = await UserConsentVerifierInterop.RequestVerificationForWindowAsync(hwnd, label);
            return result == UserConsentVerificationResult.Verified;
        }
        catch (Exception) { return false; }
    }
}
