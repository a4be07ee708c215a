using System.Globalization;
using System.Text;

namespace FenteLix.Services;

/// <summary>What the tokens of a log file name pattern stand for when a file is opened.</summary>
public sealed record LogNameValues(string Layout, DateTime Date, DateTime Time, LogLevel Level);

/// <summary>
/// Log file names from a pattern with the tokens {app} {layout} {date} {time} {level} {n}. {n} is
/// the file number; a pattern without it gets it at the end.
/// </summary>
public static class LogFileName
{
    public const string AppName = "FENTELIX";

    private static readonly string[] Tokens = ["app", "layout", "date", "time", "level", "n"];

    /// <summary>Characters Windows does not allow in a file name.</summary>
    internal static readonly char[] InvalidChars = "<>:\"/\\|?*".ToCharArray();

    /// <summary>An error message, or null when the pattern gives usable file names.</summary>
    public static string? Validate(string? pattern)
    {
        if (string.IsNullOrWhiteSpace(pattern))
        {
            return "ENTER A FILE NAME PATTERN.";
        }

        var i = 0;
        while (i < pattern.Length)
        {
            var c = pattern[i];
            if (c == '{')
            {
                var end = pattern.IndexOf('}', i);
                if (end < 0)
                {
                    return "A { IN THE PATTERN HAS NO }.";
                }

                var token = pattern[(i + 1)..end];
                if (!Tokens.Contains(token, StringComparer.OrdinalIgnoreCase))
                {
                    return $"THE PATTERN HAS AN UNKNOWN TOKEN: {{{token}}}.";
                }

                i = end + 1;
                continue;
            }

            if (c == '}')
            {
                return "A } IN THE PATTERN HAS NO {.";
            }

            if (Array.IndexOf(InvalidChars, c) >= 0 || char.IsControl(c))
            {
                return "A FILE NAME CANNOT HAVE ANY OF THESE CHARACTERS: < > : \" / \\ | ? *";
            }

            i++;
        }

        return null;
    }

    /// <summary>The name of the first file, as the dialog shows it.</summary>
    public static string Example(string pattern, string extension, LogNameValues values) =>
        Format(pattern, extension, values, 1);

    /// <summary>The file name for file number n. The pattern must be valid.</summary>
    public static string Format(string pattern, string extension, LogNameValues values, int n)
    {
        var text = pattern.Trim();
        if (text.IndexOf("{n}", StringComparison.OrdinalIgnoreCase) < 0)
        {
            text += "_{n}";
        }

        var name = new StringBuilder();
        var i = 0;
        while (i < text.Length)
        {
            var end = text[i] == '{' ? text.IndexOf('}', i) : -1;
            if (end < 0)
            {
                name.Append(text[i++]);
                continue;
            }

            name.Append(text[(i + 1)..end].ToLowerInvariant() switch
            {
                "app" => AppName,
                "layout" => values.Layout,
                "date" => values.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                "time" => values.Time.ToString("HH-mm-ss", CultureInfo.InvariantCulture),
                "level" => LogLevels.NameOf(values.Level),
                _ => n.ToString(CultureInfo.InvariantCulture)
            });
            i = end + 1;
        }

        return name + extension;
    }
}
