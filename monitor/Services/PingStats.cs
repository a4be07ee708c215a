/*
 * Accumulates ping samples for one device. It tracks counts, minimum, maximum and average over
 * every received sample since the last Reset, a sliding history of the newest 60 samples, and an
 * Up/Down status. Add updates all of this for each sample and reports whether the status changed.
 * Reset returns everything to Pending with no data.
 */
namespace FenteLix.Services;

public enum DeviceStatus { Pending, Up, Down }

public sealed class PingStats
{
    public const int HistorySize = 60;

    /// This many lost samples in a row make the device count as down.
    public const int DownThreshold = 3;

    readonly List<long?> _history = [];
    /// <summary>
    /// Sum of all received times since the last reset; AvgMs divides it by Received.
    /// </summary>
    long _sumMs;
    int _lostInSequence;

    public int Sent { get; private set; }
    public int Lost { get; private set; }
    public int Received => Sent - Lost;
    public bool HasResult => Sent > 0;

    public long? LastMs { get; private set; }
    public long? MinMs { get; private set; }
    public long? MaxMs { get; private set; }
    public double? AvgMs => Received > 0 ? (double)_sumMs / Received : null;
    public double LossPercent => Sent > 0 ? 100.0 * Lost / Sent : 0;

    public DeviceStatus Status { get; private set; }
    public DateTime? StatusSinceUtc { get; private set; }
    public IReadOnlyList<long?> History => _history;

    /// Records one sample. Returns true when the status changed.
    public bool Add(long? rttMs, DateTime nowUtc)
    {
        Sent++;
        LastMs = rttMs;
        _history.Add(rttMs);
        // Drops the oldest sample, so the history keeps only the newest 60.
        if (_history.Count > HistorySize) _history.RemoveAt(0);

        var prev = Status;
        if (rttMs is { } ms)
        {
            _lostInSequence = 0;
            _sumMs += ms;
            MinMs = Math.Min(MinMs   ?? ms, ms);
            MaxMs = Math.Max(MaxMs   ?? ms, ms);
            // A single reply switches the status to Up at once, while going Down needs three
            // losses in a row.
            Status = DeviceStatus.Up;
        }
        else
        {
            Lost++;
            _lostInSequence++;
            // Sequence Up, lost, lost keeps the status Up; the third consecutive loss makes it
            // Down. Fewer than three losses starting from Pending leave it Pending.
            if (_lostInSequence >= DownThreshold) Status = DeviceStatus.Down;
        }

        if (Status == prev) return false;
        // StatusSinceUtc changes only on a transition, so it records when the current status
        // began.
        StatusSinceUtc = nowUtc;
        return true;
    }

    public void Reset()
    {
        _history.Clear();
        _sumMs = 0;
        _lostInSequence = 0;
        Sent = Lost = 0;
        LastMs = MinMs = MaxMs = null;
        Status = DeviceStatus.Pending;
        StatusSinceUtc = null;
    }
}
