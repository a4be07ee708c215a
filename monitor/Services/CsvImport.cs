using System.IO;
using FenteLix.Models;

namespace FenteLix.Services;

/// <summary>A device read from an import file.</summary>
public sealed record CsvRow(string Name, string Address, string Group);

/// <summary>A line of an import file that gave no device, with the reason.</summary>
public sealed record CsvRejectedLine(int Line, string Reason, string Text);

/// <summary>Where Arrange put a row on the board.</summary>
public sealed record CsvPlacement(CsvRow Row, double X, double Y);

public sealed class CsvImportResult
{
    /// <summary>A problem with the whole file; null when the lines could be read.</summary>
    public string? Error { get; init; }

    public IReadOnlyList<CsvRow> Rows { get; init; } = [];

    /// <summary>Rows left out because an earlier row has the same address, whatever its case.</summary>
    public int DuplicatesInFile { get; init; }

    /// <summary>Names and groups cut to CsvImport.MaxFieldLength.</summary>
    public int Shortened { get; init; }

    public IReadOnlyList<CsvRejectedLine> Rejected { get; init; } = [];
}

/// <summary>
/// Reads devices from a CSV file: name, address and group. A first line that names the columns
/// (NAME, ADDRESS, GROUP, or IP or HOST for the address) sets their order; without one, a single
/// column is the address, two are name and address, three are name, address and group. Commas,
/// semicolons or tabs separate the fields, and quotes work as in RFC 4180 within a line.
/// </summary>
public static class CsvImport
{
    public const int MaxFieldLength = 24;

    /// <summary>A larger file is refused: a device list is far smaller.</summary>
    public const long MaxFileBytes = 1024 * 1024;

    /// <summary>Longest quote of a rejected line in the report.</summary>
    private const int MaxQuotedLength = 60;

    private static readonly string[] NameColumns = ["NAME", "DEVICE"];
    private static readonly string[] AddressColumns = ["ADDRESS", "IP", "IP ADDRESS", "HOST", "HOSTNAME", "HOST NAME"];
    private static readonly string[] GroupColumns = ["GROUP"];

    /// <summary>The text of the file. A file that is too large or not text is an InvalidDataException.</summary>
    public static string ReadFile(string path)
    {
        if (new FileInfo(path).Length > MaxFileBytes)
        {
            throw new InvalidDataException("THE FILE IS LARGER THAN 1 MB.");
        }

        var text = File.ReadAllText(path);
        if (text.Contains('\0'))
        {
            throw new InvalidDataException("THE FILE IS NOT A TEXT FILE.");
        }

        return text;
    }

    public static CsvImportResult Parse(string text)
    {
        var lines = text.Split(["\r\n", "\n", "\r"], StringSplitOptions.None);
        var first = Array.FindIndex(lines, l => l.Trim().Length > 0);
        if (first < 0)
        {
            return new CsvImportResult { Error = "THE FILE IS EMPTY." };
        }

        var separator = FindSeparator(lines[first]);
        var rows = new List<CsvRow>();
        var rejected = new List<CsvRejectedLine>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var duplicates = 0;
        var shortened = 0;

        // Column positions; -1 is a column the file does not have.
        int nameAt, addressAt, groupAt;
        var start = first;
        var header = SplitLine(lines[first], separator)?.Select(f => f.Trim().ToUpperInvariant()).ToList();
        if (header is not null && header.Any(f => NameColumns.Contains(f) || AddressColumns.Contains(f) || GroupColumns.Contains(f)))
        {
            nameAt = header.FindIndex(NameColumns.Contains);
            addressAt = header.FindIndex(AddressColumns.Contains);
            groupAt = header.FindIndex(GroupColumns.Contains);
            if (addressAt < 0)
            {
                return new CsvImportResult { Error = "THE FILE HAS NO ADDRESS COLUMN." };
            }

            start = first + 1;
        }
        else
        {
            nameAt = addressAt = groupAt = -1;
        }

        for (var i = start; i < lines.Length; i++)
        {
            var line = lines[i];
            if (line.Trim().Length == 0)
            {
                continue;
            }

            var number = i + 1;
            var fields = SplitLine(line, separator);
            if (fields is null)
            {
                rejected.Add(new CsvRejectedLine(number, "THE QUOTES ON THIS LINE DO NOT MATCH.", Quote(line)));
                continue;
            }

            string Field(int at) => at >= 0 && at < fields.Count ? fields[at].Trim() : "";

            var (name, address, group) = addressAt >= 0
                ? (Field(nameAt), Field(addressAt), Field(groupAt))
                : fields.Count switch
                {
                    1 => ("", Field(0), ""),
                    2 => (Field(0), Field(1), ""),
                    _ => (Field(0), Field(1), Field(2))
                };

            if (TargetAddress.Validate(address) is { } reason)
            {
                rejected.Add(new CsvRejectedLine(number, reason, Quote(line)));
                continue;
            }

            if (!seen.Add(address))
            {
                duplicates++;
                continue;
            }

            if (name.Length > MaxFieldLength)
            {
                name = name[..MaxFieldLength];
                shortened++;
            }

            if (group.Length > MaxFieldLength)
            {
                group = group[..MaxFieldLength];
                shortened++;
            }

            rows.Add(new CsvRow(name, address, group));
        }

        return new CsvImportResult
        {
            Rows = rows,
            DuplicatesInFile = duplicates,
            Shortened = shortened,
            Rejected = rejected
        };
    }

    /// <summary>
    /// Places the rows on the board from startY down, row by row in the given number of columns.
    /// Each group starts on a row of its own, in the order the groups first appear, with a gap
    /// before the next group.
    /// </summary>
    public static List<CsvPlacement> Arrange(List<CsvRow> rows, double startY, int columns, TileSize size)
    {
        columns = Math.Max(1, columns);
        var placed = new List<CsvPlacement>();
        var y = startY;
        foreach (var group in rows.GroupBy(r => r.Group, StringComparer.OrdinalIgnoreCase))
        {
            var column = 0;
            foreach (var row in group)
            {
                if (column == columns)
                {
                    column = 0;
                    y += TileMetrics.PitchY(size);
                }

                placed.Add(new CsvPlacement(row, TileMetrics.Left + column * TileMetrics.PitchX(size), y));
                column++;
            }

            y += TileMetrics.PitchY(size) + TileMetrics.GroupGap(size);
        }

        return placed;
    }

    /// <summary>The separator seen most often in the first line; a comma when there is none.</summary>
    private static char FindSeparator(string line)
    {
        char[] candidates = [',', ';', '\t'];
        return candidates.OrderByDescending(c => line.Count(x => x == c)).First();
    }

    /// <summary>The fields of one line, or null when a quote is not closed.</summary>
    private static List<string>? SplitLine(string line, char separator)
    {
        var fields = new List<string>();
        var field = new System.Text.StringBuilder();
        var quoted = false;
        for (var i = 0; i < line.Length; i++)
        {
            var c = line[i];
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"' && field.ToString().Trim().Length == 0)
            {
                field.Clear();
                quoted = true;
            }
            else if (c == separator)
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else
            {
                field.Append(c);
            }
        }

        if (quoted)
        {
            return null;
        }

        fields.Add(field.ToString());
        return fields;
    }

    private static string Quote(string line)
    {
        var text = line.Trim();
        return text.Length > MaxQuotedLength ? text[..MaxQuotedLength] + "…" : text;
    }
}
