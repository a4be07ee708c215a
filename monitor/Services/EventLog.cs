using System.Collections.Concurrent;
using System.Globalization;
using System.Text;

namespace FenteLix.Services;

/// <summary>
/// The event log: lines at or below the configured level go to files through a LogFileSink.
/// Callers only queue the line; one background thread writes the files, so a slow disk never
/// holds up the window. It stays off until Configure.
/// </summary>
public sealed class EventLog : IEventLog, IDisposable
{
    private const string CsvHeader = "TIME,LEVEL,LAYOUT,EVENT,DEVICE,ADDRESS,GROUP,MS,TEXT";

    private readonly Func<DateTime> _clock;
    private readonly Func<string, long?>? _freeBytes;
    private readonly BlockingCollection<Entry> _queue;
    private readonly Thread _writer;
    private LogFileSink? _sink;
    private volatile LogOptions _options = new() { Level = LogLevel.Off };
    private volatile string _layout = "";
    private volatile int _state;

    /// <param name="clock">Local time of each line; null means the system clock.</param>
    /// <param name="freeBytes">Free space of the log folder's disk; null means the disk's own figure.</param>
    /// <param name="capacity">Lines waiting to be written; past this many, new lines are dropped.</param>
    public EventLog(Func<DateTime>? clock, Func<string, long?>? freeBytes, int capacity)
    {
        _clock = clock ?? (() => DateTime.Now);
        _freeBytes = freeBytes;
        _queue = new BlockingCollection<Entry>(capacity);
        _writer = new Thread(Run) { IsBackground = true, Name = "FenteLix event log" };
        _writer.Start();
    }

    public LogState State
    {
        get => (LogState)_state;
        private set => _state = (int)value;
    }

    public bool IsEnabled(LogLevel level) => level != LogLevel.Off && level <= _options.Level;

    public void Write(LogLevel level, string eventName,
                      string text = "", string device = "", string address = "",
                      string group = "", long? ms = null)
    {
        if (!IsEnabled(level))
        {
            return;
        }

        var options = _options;
        var now = _clock();
        var layout = _layout;
        string[] fields =
        [
            now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            LogLevels.NameOf(level),
            layout,
            eventName,
            device,
            address,
            group,
            ms?.ToString(CultureInfo.InvariantCulture) ?? "",
            text
        ];
        var line = options.Format == LogFormat.Csv ? CsvLine(fields) : TextLine(fields);
        Enqueue(new Entry(line, new LogNameValues(layout, now, now, options.Level), null), false);
    }

    public void SetLayout(string layout) => _layout = layout;

    /// <summary>Lines queued before this go to the old files, lines after it to the new ones.</summary>
    public void Configure(LogOptions options)
    {
        _options = options;
        State = LogState.Ok;
        Enqueue(new Entry("", null, options), true);
    }

    /// <summary>Writes what is queued and closes the file.</summary>
    public void Dispose()
    {
        _queue.CompleteAdding();
        _writer.Join();
    }

    private void Enqueue(Entry entry, bool wait)
    {
        try
        {
            if (wait)
            {
                _queue.Add(entry);
            }
            else
            {
                _queue.TryAdd(entry);
            }
        }
        catch (InvalidOperationException)
        {
            // Disposed: the app is closing and the log is already shut.
        }
    }

    private void Run()
    {
        foreach (var entry in _queue.GetConsumingEnumerable())
        {
            if (entry.Options is { } options)
            {
                _sink?.Dispose();
                _sink = options.Level == LogLevel.Off
                    ? null
                    : new LogFileSink(options, options.Format == LogFormat.Csv ? CsvHeader : null, _freeBytes);
                State = LogState.Ok;
            }
            else if (_sink is { } sink)
            {
                sink.Write(entry.Line, entry.Values!);
                State = sink.State;
            }

            if (_queue.Count == 0)
            {
                _sink?.Flush();
            }
        }

        _sink?.Dispose();
    }

    /// <summary>Time, level, layout and event, then the fields that are not empty.</summary>
    private static string TextLine(string[] fields)
    {
        if (fields[7].Length > 0)
        {
            fields[7] += " MS";
        }

        return string.Join("  ", fields.Where((f, i) => i < 4 || f.Length > 0));
    }

    private static string CsvLine(string[] fields) => string.Join(",", fields.Select(CsvField));

    private static string CsvField(string field)
    {
        if (field.IndexOfAny([',', '"', '\r', '\n']) < 0)
        {
            return field;
        }

        return "\"" + field.Replace("\"", "\"\"") + "\"";
    }

    private sealed record Entry(string Line, LogNameValues? Values, LogOptions? Options);
}
