/*
 * Pings one target repeatedly in an asynchronous loop and reports each round-trip time, or null
 * for a lost sample, through the Result event. Start cancels any previous loop and launches a new
 * one with its own token source. Stop cancels the current loop, and once cancellation is seen the
 * loop returns without raising Result again. A host name is resolved lazily and re-resolved after
 * every lost sample, while a literal IP address is parsed only once.
 */
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;

namespace FenteLix.Services;

public sealed class PingMonitor
{
    public const int TimeoutMs = 1000;

    CancellationTokenSource? _cts;

    /// Round-trip time of each echo request; a null value means it was lost.
    public event Action<long?>? Result;

    public bool IsRunning => _cts is not null;

    public void Start(string target, TimeSpan interval)
    {
        // Stopping first means at most one loop is live per monitor.
        Stop();
        var cts = new CancellationTokenSource();
        _cts = cts;
        // Fire-and-forget: the loop handles its own exceptions and ends on cancellation.
        _ = RunAsync(target.Trim(), interval, cts.Token);
    }

    public void Stop()
    {
        // Clearing the field before calling Cancel makes IsRunning false immediately.
        var cts = _cts;
        _cts = null;
        cts?.Cancel();
    }

    async Task RunAsync(string target, TimeSpan interval, CancellationToken ct)
    {
        IPAddress? address = IPAddress.TryParse(target, out var literal) ? literal : null;
        var isLiteral = address is not null;
        using var ping = new Ping();
        try
        {
            while (!ct.IsCancellationRequested)
            {
                // The timestamp is taken before resolution, so the interval is measured from the
                // start of the whole attempt.
                var started = Stopwatch.GetTimestamp();
                long? rtt = null;
                try
                {
                    address ??= await ResolveAsync(target, ct);
                    if (address is not null)
                    {
                        // Waits at most TimeoutMs; any non-success status, including a timeout,
                        // leaves rtt null.
                        var reply = await ping.SendPingAsync(address,
                                                    TimeSpan.FromMilliseconds(TimeoutMs), cancellationToken: ct);
                        if (reply.Status == IPStatus.Success)
                            rtt = reply.RoundtripTime;
                    }
                }
                catch (OperationCanceledException) { return; }
                catch (Exception)
                {
                    // Resolution failures and local network errors are plain "no reply" samples.
                    rtt = null;
                }
                // If cancellation arrives between the reply and this point, the sample is dropped
                // instead of being reported after Stop.
                if (ct.IsCancellationRequested) return;

                // A resolved name can move; re-resolve from scratch after a lost sample.
                if (rtt is null && !isLiteral) address = null;
                Result?.Invoke(rtt);

                // Waits only for what is left of the interval: with a 1 s interval, a 300 ms
                // attempt waits 700 ms, and an attempt that took the full 1 s timeout doesn't wait
                // at all.
                var left = interval - Stopwatch.GetElapsedTime(started);
                if (left > TimeSpan.Zero) await Task.Delay(left, ct);
            }
        }
        catch (OperationCanceledException) { }
    }

    /// Resolves a host name, preferring an IPv4 address, without
    /// attempting a connection.
    public static async Task<IPAddress?> ResolveAsync(string host, CancellationToken ct)
    {
        // Runs the lookup on the thread pool, so any synchronous work inside it does not hold up
        // the caller.
        var addresses = await Task.Run(() => Dns.GetHostAddressesAsync(host, ct), ct);
        // Returns the first IPv4 address if there is one, otherwise the first address of any
        // family, or null when the list is empty.
        return addresses.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            ?? addresses.FirstOrDefault();
    }
}
