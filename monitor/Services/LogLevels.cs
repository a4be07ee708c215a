namespace FenteLix.Services;

/// <summary>
/// The names the log settings store and the dialog shows: levels, formats, file sizes and
/// extensions. Unknown text reads as OFF and TEXT.
/// </summary>
public static class LogLevels
{
    private static readonly string[] LevelNames = ["OFF", "ERRORS", "STATUS", "EVENTS", "PINGS"];
    private static readonly string[] FormatNameList = ["TEXT", "CSV"];

    public static IReadOnlyList<string> Names => LevelNames;
    public static IReadOnlyList<string> FormatNames => FormatNameList;

    /// <summary>The file size caps offered, in MB.</summary>
    public static IReadOnlyList<int> SizesMb { get; } = [1, 2, 5, 10, 20, 50, 100];

    public static IReadOnlyList<string> Extensions { get; } = [".log", ".txt", ".csv"];

    public static string NameOf(LogLevel level) => LevelNames[Math.Clamp((int)level, 0, LevelNames.Length - 1)];

    public static string NameOf(LogFormat format) => format == LogFormat.Csv ? "CSV" : "TEXT";

    public static LogLevel Parse(string? name)
    {
        var index = Array.FindIndex(LevelNames, n => string.Equals(n, name?.Trim(), StringComparison.OrdinalIgnoreCase));
        return index < 0 ? LogLevel.Off : (LogLevel)index;
    }

    public static LogFormat ParseFormat(string? name) =>
        string.Equals(name?.Trim(), "CSV", StringComparison.OrdinalIgnoreCase) ? LogFormat.Csv : LogFormat.Text;

    public static string ExtensionFor(LogFormat format) => format == LogFormat.Csv ? ".csv" : ".log";

    /// <summary>What a level writes; each level also writes everything of the levels above it.</summary>
    public static string Describe(LogLevel level) => level switch
    {
        LogLevel.Errors => "ONLY ERRORS: FILES THAT CANNOT BE READ OR WRITTEN, AND FAULTS.",
        LogLevel.Status => "ERRORS, AND EACH DEVICE GOING UP OR DOWN.",
        LogLevel.Events => "ERRORS, UP AND DOWN, AND WHAT YOU DO: LAYOUTS, DEVICES, LINKS, SETTINGS.",
        LogLevel.Pings => "EVERYTHING, AND EVERY REPLY OR LOST PING. THE FILES GROW FAST.",
        _ => "NOTHING IS WRITTEN."
    };
}
