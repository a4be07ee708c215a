namespace FenteLix.Services;

/// <summary>The log of a view-model that was given none: it writes nothing.</summary>
public sealed class NullEventLog : IEventLog
{
    public static NullEventLog Instance { get; } = new();

    private NullEventLog()
    {
    }

    public LogState State => LogState.Ok;

    public bool IsEnabled(LogLevel level) => false;

    public void Write(LogLevel level, string eventName,
                      string text = "", string device = "", string address = "",
                      string group = "", long? ms = null)
    {
    }

    public void SetLayout(string layout)
    {
    }

    public void Configure(LogOptions options)
    {
    }
}
