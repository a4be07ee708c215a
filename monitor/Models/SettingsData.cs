/*
 * Persisted application settings: the last layout, the backdrop toggle, the window placement and
 * the logging options.
 */
namespace FenteLix.Models;

public sealed class AppSettings
{
    public string? LastLayout { get; set; }
    public bool RainOn { get; set; } = true;

    /// <summary>
    /// Nullable, so a missing value can be told apart from a real zero.
    /// </summary>
    public double? WindowLeft { get; set; }
    public double? WindowTop { get; set; }
    public double? WindowWidth { get; set; }
    public double? WindowHeight { get; set; }
    public bool WindowMaximized { get; set; }

    public LogSettings Log { get; set; } = new();
}

public sealed class LogSettings
{
    public const string DefaultPattern = "{app}_{date}_{n}";

    public string  Level      { get; set; } = "OFF";
    public string? Folder     { get; set; }
    public string  Format     { get; set; } = "TEXT";
    public string  Pattern    { get; set; } = DefaultPattern;
    public string  Extension  { get; set; } = ".log";
    public int     MaxFileMb  { get; set; } = 5;

    /// <summary>
    /// Shallow copy; every property is a string or an int, so the copy shares nothing mutable with
    /// the original.
    /// </summary>
    public LogSettings Clone() => (LogSettings)MemberwiseClone();
}
