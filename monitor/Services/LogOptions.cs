using System.IO;
using FenteLix.Models;

namespace FenteLix.Services;

/// <summary>
/// The log settings made safe to use: every value is one the log can work with.
/// </summary>
public sealed class LogOptions
{
    public LogLevel Level { get; init; }
    public LogFormat Format { get; init; }
    public int MaxFileMb { get; init; } = 5;
    public string Folder { get; init; } = "";
    public string Pattern { get; init; } = LogSettings.DefaultPattern;
    public string Extension { get; init; } = ".log";

    /// <summary>
    /// Reads the stored settings. Any value that is missing or cannot be used gives the default:
    /// the default folder, the default pattern, the format's extension, 5 MB.
    /// </summary>
    public static LogOptions From(LogSettings settings, string defaultFolder)
    {
        var format = LogLevels.ParseFormat(settings.Format);
        var folder = settings.Folder?.Trim();
        var pattern = settings.Pattern?.Trim();
        var extension = settings.Extension?.Trim();
        return new LogOptions
        {
            Level = LogLevels.Parse(settings.Level),
            Format = format,
            MaxFileMb = LogLevels.SizesMb.Contains(settings.MaxFileMb) ? settings.MaxFileMb : 5,
            Folder = string.IsNullOrEmpty(folder) || ValidateFolder(folder) is not null ? defaultFolder : folder,
            Pattern = LogFileName.Validate(pattern) is null ? pattern! : LogSettings.DefaultPattern,
            Extension = LogLevels.Extensions.Contains(extension) ? extension! : LogLevels.ExtensionFor(format)
        };
    }

    /// <summary>An error message, or null for a full path. The folder need not exist yet.</summary>
    public static string? ValidateFolder(string folder)
    {
        if (string.IsNullOrWhiteSpace(folder))
        {
            return "ENTER A FOLDER.";
        }

        if (folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathFullyQualified(folder))
        {
            return "ENTER A FULL FOLDER PATH. EXAMPLE: C:\\LOGS";
        }

        return null;
    }
}
