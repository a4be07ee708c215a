using FenteLix.Core;
using Windows.System.UserProfile;

namespace FenteLix.Host;

/// <summary>
/// Where the messenger keeps its data, and what the core is told about this device when it
/// starts. The offset and the languages are read afresh on every call: the window sends them
/// again when they change.
/// </summary>
static class CoreSetup
{
    /// <summary>The server a new sign-in starts from.</summary>
    const string DefaultServer = "matrix.org";

    /// <summary>The per-user data folder, %LOCALAPPDATA%\FenteLix. The core keeps its data in
    /// core\ and its cache in cache\ below it.</summary>
    public static string Folder { get; } = Directory.CreateDirectory(Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
        "FenteLix")).FullName;

    public static CoreConfig Config() => new(
        DataDir: Path.Combine(Folder, "core"),
        CacheDir: Path.Combine(Folder, "cache"),
        DeviceName: Environment.MachineName,
        Platform: Platform.Windows,
        UtcOffsetMinutes: UtcOffsetMinutes,
        Languages: Languages,
        DefaultServer: DefaultServer);

    /// <summary>The local offset from UTC now, in minutes (east positive). The cached zone is
    /// dropped first, so a zone changed while running is seen.</summary>
    public static int UtcOffsetMinutes
    {
        get
        {
            TimeZoneInfo.ClearCachedData();
            return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes;
        }
    }

    /// <summary>The person's preferred languages in Windows, most preferred first (BCP-47 tags).</summary>
    public static string[] Languages => [.. GlobalizationPreferences.Languages];
}
