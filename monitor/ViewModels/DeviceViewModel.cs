using System.Globalization;
using System.Net;
using System.Net.Sockets;
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.ViewModels;

/// <summary>
/// One device on the board: its ping loop, its statistics and what its tile shows. The tile's
/// gestures go to the board through the host.
/// </summary>
public sealed class DeviceViewModel : ObservableObject
{
    private readonly IDeviceHost _host;
    private readonly bool _lookUpHostNames;
    private readonly PingMonitor _monitor = new();
    private readonly PingStats _stats = new();

    private string _name;
    private string _address;
    private string _group;
    private double _x;
    private double _y;
    private double _width;
    private double _height;
    private TileSize _tileSize;
    private bool _isLinkSource;
    private string _hostName = "";
    private IReadOnlyList<long?> _history = [];
    private int _intervalSeconds = 1;

    public DeviceViewModel(DeviceData data, IDeviceHost host, bool lookUpHostNames, TileSize size)
    {
        _host = host;
        _lookUpHostNames = lookUpHostNames;
        Id = data.Id;
        _name = data.Name;
        _address = data.Address;
        _group = data.Group;
        _x = data.X;
        _y = data.Y;
        _tileSize = size;
        // The tile's rendered size replaces these; until then the board extent and import
        // placement use the size the tile will have.
        _width = TileMetrics.Width(size);
        _height = TileMetrics.Height(size);
        _monitor.Result += OnResult;

        EditCommand = new RelayCommand(() => _host.Edit(this));
        LinkCommand = new RelayCommand(() => _host.BeginLink(this));
        RemoveCommand = new RelayCommand(() => _host.Remove(this));
        ResetCommand = new RelayCommand(ResetStatistics);

        LookUpHostName();
    }

    /// <summary>
    /// Each sample: the device, the round trip (null when lost), the status before and after,
    /// and how long the status before had lasted when the sample changed it.
    /// </summary>
    public event Action<DeviceViewModel, long?, DeviceStatus, DeviceStatus, TimeSpan?>? Pinged;

    public event Action<DeviceViewModel>? StatisticsReset;

    public Guid Id { get; }

    public string Name => _name;
    public string Address => _address;
    public string Group => _group;

    /// <summary>The name, or the address when there is no name.</summary>
    public string Heading => "> " + (_name.Length > 0 ? _name : _address);

    /// <summary>
    /// The host name of an address, or the address of a host name; empty until looked up, and
    /// when lookups are off.
    /// </summary>
    public string HostName
    {
        get => _hostName;
        private set => Set(ref _hostName, value);
    }

    public double X
    {
        get => _x;
        private set => Set(ref _x, value);
    }

    public double Y
    {
        get => _y;
        private set => Set(ref _y, value);
    }

    public double Width
    {
        get => _width;
        set => Set(ref _width, value);
    }

    public double Height
    {
        get => _height;
        set => Set(ref _height, value);
    }

    public TileSize TileSize
    {
        get => _tileSize;
        private set => Set(ref _tileSize, value);
    }

    public bool IsLinkSource
    {
        get => _isLinkSource;
        set => Set(ref _isLinkSource, value);
    }

    /// <summary>While the board is linking, a press on the tile is always a click.</summary>
    public bool CanDrag => !_host.IsLinking;

    public DeviceStatus Status => _stats.Status;

    /// <summary>WAITING, or UP or DOWN with how long it has been so.</summary>
    public string StatusText => _stats.Status switch
    {
        DeviceStatus.Up => "UP" + Since(),
        DeviceStatus.Down => "DOWN" + Since(),
        _ => "WAITING"
    };

    public string LastText => Ms(_stats.LastMs);
    public string MinText => Ms(_stats.MinMs);
    public string AvgText => _stats.AvgMs is { } avg ? Ms((long)Math.Round(avg)) : Ms(null);
    public string MaxText => Ms(_stats.MaxMs);
    public string LossText => string.Format(CultureInfo.InvariantCulture, "{0:0.#} %", _stats.LossPercent);
    public int Sent => _stats.Sent;

    /// <summary>A new copy on every sample, so the sparkline sees a new value and redraws.</summary>
    public IReadOnlyList<long?> History
    {
        get => _history;
        private set => Set(ref _history, value);
    }

    public RelayCommand EditCommand { get; }
    public RelayCommand LinkCommand { get; }
    public RelayCommand RemoveCommand { get; }
    public RelayCommand ResetCommand { get; }

    /// <summary>Starts pinging, or restarts with a new interval.</summary>
    public void Start(int intervalSeconds)
    {
        _intervalSeconds = intervalSeconds;
        _monitor.Start(_address, TimeSpan.FromSeconds(intervalSeconds));
    }

    public void Stop() => _monitor.Stop();

    /// <summary>Once a second: the texts that depend on the time.</summary>
    public void Tick() => OnPropertyChanged(nameof(StatusText));

    public void Update(string name, string address, string group)
    {
        _name = name;
        _group = group;
        OnPropertyChanged(nameof(Name));
        OnPropertyChanged(nameof(Group));
        if (address != _address)
        {
            _address = address;
            OnPropertyChanged(nameof(Address));
            // The samples of the old address say nothing about the new one.
            _stats.Reset();
            RaiseStatistics();
            if (_monitor.IsRunning)
            {
                Start(_intervalSeconds);
            }
            LookUpHostName();
        }
        OnPropertyChanged(nameof(Heading));
    }

    /// <summary>Moves the tile from its place on the old grid to the same place on the new one.</summary>
    public void ApplyTileSize(TileSize size)
    {
        (X, Y) = TileMetrics.Scale(_x, _y, _tileSize, size);
        TileSize = size;
        Width = TileMetrics.Width(size);
        Height = TileMetrics.Height(size);
    }

    public DeviceData ToData() => new()
    {
        Id = Id,
        Name = _name,
        Address = _address,
        Group = _group,
        X = _x,
        Y = _y
    };

    /// <summary>During a drag; the tile stays on the board.</summary>
    public void MoveTo(double x, double y)
    {
        X = Math.Max(0, x);
        Y = Math.Max(0, y);
    }

    /// <summary>At the end of a drag: the tile snaps to the grid and the board hears of it.</summary>
    public void NotifyMoved()
    {
        X = TileMetrics.Snap(_x);
        Y = TileMetrics.Snap(_y);
        _host.Moved(this);
    }

    public void NotifyClicked() => _host.Clicked(this);

    private void OnResult(long? ms)
    {
        var now = DateTime.UtcNow;
        var before = _stats.Status;
        var since = _stats.StatusSinceUtc;
        var changed = _stats.Add(ms, now);
        // Only a change has a duration, and only once a status before it was timed: the first
        // reply after WAITING has none.
        TimeSpan? duration = changed && since is { } start ? now - start : null;
        RaiseStatistics();
        Pinged?.Invoke(this, ms, before, _stats.Status, duration);
    }

    private void ResetStatistics()
    {
        _stats.Reset();
        RaiseStatistics();
        StatisticsReset?.Invoke(this);
    }

    private void RaiseStatistics()
    {
        History = _stats.History.ToArray();
        OnPropertyChanged(nameof(Status));
        OnPropertyChanged(nameof(StatusText));
        OnPropertyChanged(nameof(LastText));
        OnPropertyChanged(nameof(MinText));
        OnPropertyChanged(nameof(AvgText));
        OnPropertyChanged(nameof(MaxText));
        OnPropertyChanged(nameof(LossText));
        OnPropertyChanged(nameof(Sent));
    }

    private string Since() =>
        _stats.StatusSinceUtc is { } since
            ? " FOR " + MainViewModel.FormatDuration(DateTime.UtcNow - since)
            : "";

    private static string Ms(long? ms) => ms is { } v ? v.ToString(CultureInfo.InvariantCulture) + " MS" : "---";

    /// <summary>
    /// Once per address: the host name of a literal address, or the address a host name
    /// resolves to. A failed lookup leaves HostName empty.
    /// </summary>
    private async void LookUpHostName()
    {
        HostName = "";
        if (!_lookUpHostNames)
        {
            return;
        }

        var address = _address;
        string found;
        try
        {
            found = IPAddress.TryParse(address.Trim(), out var ip)
                ? (await Dns.GetHostEntryAsync(ip)).HostName
                : (await PingMonitor.ResolveAsync(address.Trim(), CancellationToken.None))?.ToString() ?? "";
        }
        catch (Exception ex) when (ex is SocketException or ArgumentException)
        {
            return;
        }

        // An edit during the lookup made this answer stale.
        if (address == _address && found != address.Trim())
        {
            HostName = found;
        }
    }
}
