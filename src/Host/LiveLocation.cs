using Windows.Devices.Geolocation;
using FenteLix.Core;
using FenteLix.Screens;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// <summary>
/// Live location sharing: while the shell holds a live share, Windows's location service reports
/// each move past the share's distance filter and the core publishes it. The reports stop when
/// the share runs out or ends.
/// </summary>
static class LiveLocation
{
    static AppCore? _core;
    static LiveShare? _share;
    static Geolocator? _locator;
    static DispatcherQueueTimer? _expiry;

    public static void Start(AppCore core)
    {
        _core = core;
        core.Changed += state =>
        {
            if (state is State.Shell shell)
                Apply(shell.V1.LiveShare);
        };
    }

    static ulong NowMs => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    static async void Apply(LiveShare? share)
    {
        if (share is null || NowMs >= share.UntilMs)
        {
            Stop();
            return;
        }
        bool running = _share is not null;
        double filter = _share?.DistanceFilterM ?? -1;
        _share = share;
        Expire(share.UntilMs);
        if (running && filter == share.DistanceFilterM)
            return;
        Unhook();
        if (!running && !await PlaceSearch.Ask())
            return;
        // The share may have ended or changed while access was asked for.
        if (_share is not { } current || _locator is not null)
            return;
        _locator = new Geolocator
        {
            DesiredAccuracy = PositionAccuracy.High,
            MovementThreshold = current.DistanceFilterM,
        };
        _locator.PositionChanged += Moved;
    }

    /// <summary>Arrives off the UI thread; the share is checked again on it.</summary>
    static void Moved(Geolocator sender, PositionChangedEventArgs args)
    {
        if (_core is not { } core)
            return;
        var point = args.Position.Coordinate.Point.Position;
        double? accuracy = args.Position.Coordinate.Accuracy;
        core.Ui.TryEnqueue(() =>
        {
            if (_locator != sender || _share is not { } share || NowMs >= share.UntilMs)
                return;
            core.Send(new Action.LivePosition(point.Latitude, point.Longitude, accuracy));
        });
    }

    /// <summary>Stops the reports when the share runs out, even if no new shell arrives.</summary>
    static void Expire(ulong untilMs)
    {
        if (_core is not { } core)
            return;
        _expiry ??= core.Ui.CreateTimer();
        _expiry.Stop();
        _expiry.IsRepeating = false;
        _expiry.Interval = TimeSpan.FromMilliseconds(Math.Max(0, (double)untilMs - NowMs));
        _expiry.Tick -= Expired;
        _expiry.Tick += Expired;
        _expiry.Start();
    }

    static void Expired(DispatcherQueueTimer timer, object args)
    {
        if (_share is not { } share || NowMs >= share.UntilMs)
            Stop();
        else
            Expire(share.UntilMs);
    }

    static void Stop()
    {
        _share = null;
        _expiry?.Stop();
        Unhook();
    }

    static void Unhook()
    {
        if (_locator is not null)
            _locator.PositionChanged -= Moved;
        _locator = null;
    }
}
