namespace FenteLix.Services;

/// <summary>
/// Declared in order from Off to Pings.
/// </summary>
public enum LogLevel { Off, Errors, Status, Events, Pings }

/// Result of the last write attempt.
public enum LogState { Ok, DiskSpaceLow, CannotWrite }

public enum LogFormat { Text, Csv }

public interface IEventLog
{
    LogState State { get; }

    /// Whether WRITING AN EVENT of this level would be done - callers can use
    /// this to skip building the event text altogether.
    bool IsEnabled(LogLevel level);

    /// <summary>
    /// Optional fields default to empty text and no ms value.
    /// </summary>
    void Write(LogLevel level, string eventName,
               string text = "", string device = "", string address = "",
               string group = "", long? ms = null);

    void SetLayout(string layout);

    void Configure(LogOptions options);
}
