using System.IO;
using System.Text;

namespace FenteLix.Services;

/// <summary>
/// Writes log lines to files named by the pattern. A file past MaxFileMb is closed and the next
/// number opened; a new day, or a new layout when the name holds {layout}, opens a new file.
/// Writing stops, with State saying why, when the disk runs low or the folder cannot be written.
/// </summary>
public sealed class LogFileSink : IDisposable
{
    /// <summary>Below this much free space the log stops rather than fill the disk.</summary>
    public const long MinFreeBytes = 100L * 1024 * 1024;

    /// <summary>Free space is checked when a file opens and after this many lines.</summary>
    private const int LinesPerSpaceCheck = 1000;

    private static readonly Encoding Utf8 = new UTF8Encoding(false);

    private readonly LogOptions _options;
    private readonly string? _header;
    private readonly Func<string, long?> _freeBytes;
    private StreamWriter? _writer;
    private long _length;
    private int _number = 1;
    private DateTime _day;
    private string _layout = "";
    private int _linesSinceCheck;

    /// <param name="header">The first line of every new file (the CSV column names), or null.</param>
    /// <param name="freeBytes">Free space of a folder's disk; null means the disk's own figure.</param>
    public LogFileSink(LogOptions options, string? header, Func<string, long?>? freeBytes = null)
    {
        _options = options;
        _header = header;
        _freeBytes = freeBytes ?? FreeBytes;
    }

    public LogState State { get; private set; }

    private long MaxBytes => _options.MaxFileMb * 1024L * 1024;

    /// <summary>Writes one line; values name the file when one has to be opened.</summary>
    public void Write(string line, LogNameValues values)
    {
        if (State != LogState.Ok)
        {
            return;
        }

        try
        {
            var bytes = Utf8.GetByteCount(line) + Environment.NewLine.Length;
            var newName = values.Date.Date != _day
                || (_options.Pattern.Contains("{layout}", StringComparison.OrdinalIgnoreCase) && values.Layout != _layout);
            if (_writer is not null && (newName || _length + bytes > MaxBytes))
            {
                // A new day or a new layout in the name starts again from file 1; a full file goes on
                // to the next number.
                _number = newName ? 1 : _number + 1;
                Close();
            }

            if (_writer is null)
            {
                Open(values);
            }
            else if (++_linesSinceCheck >= LinesPerSpaceCheck)
            {
                _linesSinceCheck = 0;
                CheckSpace();
            }

            if (_writer is null)
            {
                return;
            }

            _writer.WriteLine(line);
            _length += bytes;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            Stop(LogState.CannotWrite);
        }
    }

    public void Flush()
    {
        try
        {
            _writer?.Flush();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            Stop(LogState.CannotWrite);
        }
    }

    public void Dispose()
    {
        try
        {
            Close();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            State = LogState.CannotWrite;
        }
    }

    /// <summary>
    /// An error message, or null when the folder exists or can be made, and a file can be
    /// written in it.
    /// </summary>
    public static string? CheckFolder(string folder)
    {
        if (LogOptions.ValidateFolder(folder) is { } error)
        {
            return error;
        }

        try
        {
            Directory.CreateDirectory(folder);
            var probe = Path.Combine(folder, $".{LogFileName.AppName}-{Guid.NewGuid():N}.tmp");
            File.WriteAllText(probe, "");
            File.Delete(probe);
            return null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException
            or NotSupportedException)
        {
            return "THE APP CANNOT WRITE TO THIS FOLDER.";
        }
    }

    private void Open(LogNameValues values)
    {
        Directory.CreateDirectory(_options.Folder);
        CheckSpace();
        if (State != LogState.Ok)
        {
            return;
        }

        // Appends to the first file of this name that still has room, so a restart on the same
        // day goes on in the same file.
        string path;
        while (true)
        {
            path = Path.Combine(_options.Folder,
                LogFileName.Format(_options.Pattern, _options.Extension, values, _number));
            var info = new FileInfo(path);
            if (!info.Exists || info.Length < MaxBytes)
            {
                break;
            }

            _number++;
        }

        var stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read);
        _writer = new StreamWriter(stream, Utf8);
        _length = stream.Length;
        _day = values.Date.Date;
        _layout = values.Layout;
        _linesSinceCheck = 0;
        if (_length == 0 && _header is not null)
        {
            _writer.WriteLine(_header);
            _length += Utf8.GetByteCount(_header) + Environment.NewLine.Length;
        }
    }

    private void CheckSpace()
    {
        if (_freeBytes(_options.Folder) is { } free && free < MinFreeBytes)
        {
            Stop(LogState.DiskSpaceLow);
        }
    }

    private void Stop(LogState state)
    {
        State = state;
        try
        {
            Close();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
        }
    }

    private void Close()
    {
        var writer = _writer;
        _writer = null;
        writer?.Dispose();
    }

    private static long? FreeBytes(string folder)
    {
        try
        {
            return Path.GetPathRoot(Path.GetFullPath(folder)) is { Length: > 0 } root
                ? new DriveInfo(root).AvailableFreeSpace
                : null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException)
        {
            return null;
        }
    }
}
