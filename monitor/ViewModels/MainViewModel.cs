using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.ViewModels;

public sealed class MainViewModel : ObservableObject, IDeviceHost
{
    /// <summary>Name shown when the layout has not been saved yet.</summary>
    public const string UntitledName = "UNTITLED";

    /// <summary>
    /// A layout holds at most this many devices. Importing more is rejected,
    /// not silently cut off.
    /// </summary>
    public const int MaxDevices = 200;

    /// <summary>
    /// Rejected-line details quoted in the import report; the count ends the
    /// list. Every line is still written to the event log.
    /// </summary>
    private const int MaxReportedLines = 10;

    private readonly LayoutStore _store;
    private readonly IDialogs _dialogs;
    private readonly IEventLog _log;
    private readonly DispatcherTimer _timer;

    private string? _currentName;
    private bool _isDirty;
    private TileSize _tileSize;
    private bool _isPaused;
    private bool _loading;
    private DeviceViewModel? _linkSource;
    private double _canvasWidth;
    private double _canvasHeight;

    private int _intervalSeconds = 1;
    private string _statusText = "";

    /// <summary>Whether new devices look up host names for their addresses.</summary>
    public bool LookUpHostNames { get; set; } = true;

    public MainViewModel(LayoutStore store, IDialogs dialogs, IEventLog? log = null)
    {
        _store = store;
        _dialogs = dialogs;
        _log = log ?? NullEventLog.Instance;
        Settings = _store.LoadSettings();
        // An older settings file has no log section.
        Settings.Log ??= new LogSettings();
        // No layout is current yet, so the log is tagged UNTITLED until Start opens one.
        _log.SetLayout(DisplayName);
        _log.Configure(LogOptions.From(Settings.Log, DefaultLogFolder));

        foreach (var name in _store.ListNames())
        {
            LayoutNames.Add(name);
        }

        NewCommand = new RelayCommand(NewLayout);
        SaveCommand = new RelayCommand(() => Save());
        SaveAsCommand = new RelayCommand(() => SaveAs());
        // Rename and Delete need a saved layout. SetCurrentName requeries them whenever that
        // changes.
        RenameCommand = new RelayCommand(RenameLayout, () => _currentName is not null);
        DeleteCommand = new RelayCommand(DeleteLayout, () => _currentName is not null);
        AddDeviceCommand = new RelayCommand(AddDevice);
        ImportCommand = new RelayCommand(ImportCsv);
        TogglePauseCommand = new RelayCommand(TogglePause);
        ToggleRainCommand = new RelayCommand(() => RainOn = !RainOn);
        CancelLinkCommand = new RelayCommand(CancelLink);
        LogCommand = new RelayCommand(EditLogSettings);

        // The timer always ticks once a second. It drives Tick and the status line, while the ping
        // interval goes to each device through Start.
        _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        _timer.Tick += (_, _) => OnTick();

        RefreshStatus();
    }

    public AppSettings Settings { get; }

    public ObservableCollection<DeviceViewModel> Devices { get; } = [];
    public ObservableCollection<LinkViewModel> Links { get; } = [];
    public ObservableCollection<string> LayoutNames { get; } = [];

    public IReadOnlyList<int> Intervals => IntervalChoices;

    public RelayCommand NewCommand { get; }

    public RelayCommand SaveCommand { get; }

    public RelayCommand SaveAsCommand { get; }

    public RelayCommand RenameCommand { get; }

    public RelayCommand DeleteCommand { get; }

    public RelayCommand AddDeviceCommand { get; }

    public RelayCommand ImportCommand { get; }

    public RelayCommand TogglePauseCommand { get; }

    public RelayCommand ToggleRainCommand { get; }

    public RelayCommand CancelLinkCommand { get; }

    public RelayCommand LogCommand { get; }

    /// <summary>
    /// Once: open the last layout the user had, and start the timer. The App
    /// calls this from OnStartup rather than the constructor, so a failure
    /// there is a failed startup, not a constructor crash.
    /// </summary>
    public void Start()
    {
        // LastLayout is user-editable JSON: a stale or hand-edited value must
        // never reach the store as a path.
        var last = Settings.LastLayout is null ? null : LayoutStore.NormalizeName(Settings.LastLayout);
        // A remembered name that is no longer in the store is skipped without a message, and the
        // app starts UNTITLED.
        var haveLast = last is not null && LayoutNames.Contains(last);
        if (haveLast)
        {
            // Tagged before APP START, so the first log line already carries the layout name.
            _log.SetLayout(last);
        }
        // First line of the log, with the build behind it.
        var version = typeof(MainViewModel).Assembly.GetName().Version;
        LogEvent("APP START", "VERSION " + (version?.ToString(3) ?? "?"));

        // A layout that fails to load leaves the app empty (UNTITLED). The
        // loader logged the real reason.
        if (haveLast && !LoadLayout(last!))
        {
            _log.SetLayout(DisplayName);
        }
        // Started after the layout loads, so the first tick sees its tiles.
        _timer.Start();
        RefreshStatus();
    }

    public void Shutdown()
    {
        // The timer stops first, so no tick runs over devices that are being stopped.
        _timer.Stop();
        foreach (var device in Devices)
        {
            device.Stop();
        }

        // Settings are saved before the last log line.
        SaveSettings();
        LogEvent("APP STOP");
    }

    public string? SelectedLayoutName
    {
        get => _currentName;
        set
        {
            if (value is null || value == _currentName)
            {
                return;
            }

            // A declined discard never reaches LoadLayout. A layout that cannot be read returns
            // false before the canvas is cleared, so the current layout stays on screen.
            if (ConfirmDiscardChanges() && LoadLayout(value))
            {
                return;
            }

            // Put the combo box back where the current layout is.
            Dispatcher.CurrentDispatcher.BeginInvoke(
                new Action(() => OnPropertyChanged(nameof(SelectedLayoutName))));
        }
    }

    public string DisplayName => _currentName ?? UntitledName;

    public string WindowTitle => $"FENTELIX — {DisplayName}{(_isDirty ? " *" : "")}";

    public bool IsDirty
    {
        get => _isDirty;
        private set
        {
            // Title and status refresh only on a real change of the flag.
            if (Set(ref _isDirty, value))
            {
                OnPropertyChanged(nameof(WindowTitle));
                RefreshStatus();
            }
        }
    }

    public int IntervalSeconds
    {
        get => _intervalSeconds;
        set
        {
            // Order matters. Unknown values are refused and an unchanged value does nothing. The
            // _loading test comes after Set, so a load still stores the value but skips the
            // restart, the dirty flag and the log line.
            if (!IntervalChoices.Contains(value) || !Set(ref _intervalSeconds, value) || _loading)
            {
                return;
            }

            if (!_isPaused)
            {
                foreach (var device in Devices)
                {
                    // Only running devices are restarted. Paused ones get the new interval on
                    // resume, since TogglePause passes _intervalSeconds.
                    device.Start(_intervalSeconds);
                }
            }

            IsDirty = true;
            LogEvent("INTERVAL CHANGED", $"{value} S");
        }
    }

    /// <summary>The tile sizes, smallest first — everything the Size menu offers.</summary>
    public IReadOnlyList<string> TileSizeNames => TileMetrics.Names;

    public TileSize TileSize
    {
        get => _tileSize;
        set
        {
            if (!TileMetrics.Sizes.Contains(value) || !Set(ref _tileSize, value))
            {
                return;
            }

            OnPropertyChanged(nameof(TileSizeName));
            // TileSizeName is raised even during a load, so the Size menu follows the file.
            if (_loading)
            {
                return;
            }

            // A half-finished link has no tile to draw from once the grid
            // changes under it.
            CancelLink();
            foreach (var device in Devices)
            {
                device.ApplyTileSize(value);
            }

            IsDirty = true;
            UpdateExtent();
            // Back to the top corner: keeping an old scroll offset would shove
            // a one-tile layout out of view.
            ScrollRequested?.Invoke(0, 0);
            LogEvent("TILE SIZE CHANGED", TileMetrics.NameOf(value));
        }
    }

    /// <summary>The tile size by name, for the layout file and the Size menu.</summary>
    public string TileSizeName
    {
        get => TileMetrics.NameOf(_tileSize);
        set
        {
            // No valid size: leave what the layout has.
            if (TileMetrics.TryParse(value) is { } size)
            {
                TileSize = size;
            }
        }
    }

    public bool IsPaused
    {
        get => _isPaused;
        private set
        {
            if (Set(ref _isPaused, value))
            {
                OnPropertyChanged(nameof(PauseLabel));
            }
        }
    }

    public string PauseLabel => _isPaused ? "RESUME" : "PAUSE";

    /// <summary>
    /// One switch, kept in the settings rather than in layouts.
    /// </summary>
    public bool RainOn
    {
        get => Settings.RainOn;
        set
        {
            if (Settings.RainOn == value)
            {
                return;
            }

            Settings.RainOn = value;
            OnPropertyChanged(nameof(RainOn));
            OnPropertyChanged(nameof(RainLabel));
            // Rain is saved to the settings at once and never marks the layout dirty.
            SaveSettings();
        }
    }

    public string RainLabel => Settings.RainOn ? "RAIN: ON" : "RAIN: OFF";

    /// <summary>True while the canvas is empty.</summary>
    public bool HasNoDevices => Devices.Count == 0;

    public string StatusText
    {
        get => _statusText;
        private set => Set(ref _statusText, value);
    }

    /// <summary>Logical pixel size of the content area: the bounding box of
    /// the tiles plus a margin.</summary>
    public double CanvasWidth
    {
        get => _canvasWidth;
        private set => Set(ref _canvasWidth, value);
    }

    public double CanvasHeight
    {
        get => _canvasHeight;
        private set => Set(ref _canvasHeight, value);
    }

    private void NewLayout()
    {
        if (!ConfirmDiscardChanges())
        {
            return;
        }

        StartEmptyLayout();
    }

    private void StartEmptyLayout()
    {
        ClearCanvas();
        SetCurrentName(null);
        IsDirty = false;
        RefreshStatus();
        LogEvent("LAYOUT NEW");
    }

    /// <summary>Save under the current name, or ask for one.</summary>
    public bool Save()
    {
        return _currentName is null ? SaveAs() : WriteLayout(_currentName);
    }

    private bool SaveAs()
    {
        var name = _dialogs.AskLayoutName("SAVE LAYOUT AS", _currentName ?? "", LayoutStore.ValidateName);
        if (name is null)
        {
            return false;
        }

        // Only asks when saving under another name that exists. Saving over the current name is
        // not questioned.
        if (name != _currentName && _store.Exists(name))
        {
            if (!_dialogs.Confirm("REPLACE LAYOUT", $"THE LAYOUT {name} EXISTS. DO YOU WANT TO REPLACE IT?", "REPLACE", true))
            {
                return false;
            }
        }

        return WriteLayout(name);
    }

    private bool WriteLayout(string name)
    {
        var data = new LayoutData
        {
            Name = name,
            IntervalSeconds = _intervalSeconds,
            TileSize = TileMetrics.NameOf(_tileSize),
            Devices = [.. Devices.Select(d => d.ToData())],
            Links = [.. Links.Select(l => l.ToData())]
        };

        try
        {
            _store.Save(data);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException)
        {
            // On failure the name is neither listed nor current, and the layout stays dirty.
            LogError("CANNOT SAVE LAYOUT", name + ": " + ex.Message);
            _dialogs.Info("CANNOT SAVE", $"THE LAYOUT WAS NOT SAVED.\n{ex.Message}");
            return false;
        }

        // Added to the list before becoming current, so the selection change finds its item.
        AddLayoutName(name);
        SetCurrentName(name);
        IsDirty = false;
        RefreshStatus();
        LogEvent("LAYOUT SAVED", DescribeLayout(name));
        return true;
    }

    private void RenameLayout()
    {
        var oldName = _currentName;
        if (oldName is null)
        {
            return;
        }

        var name = _dialogs.AskLayoutName("RENAME LAYOUT", oldName, n =>
        {
            var error = LayoutStore.ValidateName(n);
            // Existence is checked only for a different name, so keeping the old name passes and
            // then does nothing below.
            return error ?? (n != oldName && _store.Exists(n) ? $"THE LAYOUT {n} EXISTS." : null);
        });
        if (name is null || name == oldName)
        {
            return;
        }

        try
        {
            _store.Rename(oldName, name);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException)
        {
            LogError("CANNOT RENAME LAYOUT", oldName + ": " + ex.Message);
            _dialogs.Info("CANNOT RENAME", $"THE LAYOUT WAS NOT RENAMED.\n{ex.Message}");
            return;
        }

        // Set before the name list changes. A write-back of the new name to SelectedLayoutName
        // while items are removed and inserted then matches the current name and returns early
        // instead of loading.
        _currentName = name;
        LayoutNames.Remove(oldName);
        AddLayoutName(name);
        SetCurrentName(name);
        RefreshStatus();
        LogEvent("LAYOUT RENAMED", oldName + " TO " + name);
    }

    private void DeleteLayout()
    {
        var name = _currentName;
        if (name is null)
        {
            return;
        }

        if (!_dialogs.Confirm("DELETE LAYOUT", $"DO YOU WANT TO DELETE THE LAYOUT {name}?\nYOU CANNOT GET IT BACK.", "DELETE", true))
        {
            return;
        }

        try
        {
            _store.Delete(name);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            LogError("CANNOT DELETE LAYOUT", name + ": " + ex.Message);
            _dialogs.Info("CANNOT DELETE", $"THE LAYOUT WAS NOT DELETED.\n{ex.Message}");
            return;
        }

        // Cleared before the name leaves the list, so anything reacting to that change no longer
        // sees the deleted layout as current.
        _currentName = null;
        LayoutNames.Remove(name);
        ClearCanvas();
        SetCurrentName(null);
        IsDirty = false;
        RefreshStatus();
        LogEvent("LAYOUT DELETED", name);
    }

    /// <summary>
    /// True when a change of layout may go ahead: nothing is unsaved, or the
    /// user saved or discarded the changes.
    /// </summary>
    public bool ConfirmDiscardChanges()
    {
        if (!_isDirty)
        {
            return true;
        }

        return _dialogs.AskSave(DisplayName) switch
        {
            SaveChoice.Save => Save(),
            SaveChoice.Discard => true,
            _ => false
        };
    }

    private bool LoadLayout(string name)
    {
        var data = _store.Load(name);
        if (data is null)
        {
            LogError("CANNOT OPEN LAYOUT", name);
            _dialogs.Info("CANNOT OPEN", $"THE APP CANNOT READ THE LAYOUT {name}.");
            return false;
        }

        ClearCanvas();
        // Set while the interval and size are copied from the file, so their setters skip
        // restarting, dirtying and logging. Both must be set before any device is added, because
        // AddDeviceViewModel builds and starts each tile from _tileSize and _intervalSeconds.
        _loading = true;
        try
        {
            // A value outside the choices falls back to 1 s rather than keeping the previous
            // layout's interval.
            IntervalSeconds = IntervalChoices.Contains(data.IntervalSeconds) ? data.IntervalSeconds : 1;
            TileSize = TileMetrics.Parse(data.TileSize);
        }
        finally
        {
            _loading = false;
        }

        // A hand-edited file cannot carry an address past the editor's gate:
        // any device that fails TargetAddress.Validate is dropped.
        var byId = new Dictionary<Guid, DeviceViewModel>();
        foreach (var d in data.Devices)
        {
            // Null entries and repeated ids are dropped too; the first device with a given id
            // wins.
            if (d is null || byId.ContainsKey(d.Id) || TargetAddress.Validate(d.Address) is not null)
            {
                continue;
            }

            var device = AddDeviceViewModel(d);
            byId.Add(device.Id, device);
        }

        foreach (var l in data.Links)
        {
            // Links whose ends were dropped above are skipped, because those ids are not in byId.
            if (l is null
                || !byId.TryGetValue(l.FromId, out var from)
                || !byId.TryGetValue(l.ToId, out var to)
                // Self-links and duplicates (same pair, either direction)
                // are skipped.
                || from == to
                || Links.Any(x => x.Connects(from, to)))
            {
                continue;
            }

            Links.Add(new LinkViewModel(from, to, RemoveLink));
        }

        SetCurrentName(data.Name);
        IsDirty = false;
        UpdateExtent();
        RefreshStatus();
        LogEvent("LAYOUT OPENED", DescribeLayout(data.Name));
        return true;
    }

    private void ClearCanvas()
    {
        // The link source tile is about to go, so linking ends first.
        CancelLink();
        foreach (var link in Links)
        {
            link.Dispose();
        }

        Links.Clear();

        foreach (var device in Devices)
        {
            // Stopped and unsubscribed, so a removed tile no longer pings or raises events into
            // this view model.
            device.Stop();
            Unsubscribe(device);
        }

        Devices.Clear();
        // HasNoDevices is computed, so every change to Devices must raise it by hand.
        OnPropertyChanged(nameof(HasNoDevices));
        UpdateExtent();
    }

    private void SetCurrentName(string? name)
    {
        _currentName = name;
        _log.SetLayout(DisplayName);
        OnPropertyChanged(nameof(SelectedLayoutName));
        OnPropertyChanged(nameof(DisplayName));
        OnPropertyChanged(nameof(WindowTitle));
        // Makes Rename and Delete re-evaluate their condition on _currentName.
        CommandManager.InvalidateRequerySuggested();

        // Remembered so the next start reopens it.
        if (Settings.LastLayout != name)
        {
            // Written only when the name differs, so saving again under the same name does not
            // rewrite the settings file.
            Settings.LastLayout = name;
            SaveSettings();
        }
    }

    private void AddLayoutName(string name)
    {
        if (LayoutNames.Contains(name))
        {
            return;
        }

        // Keep the list sorted.
        var index = 0;
        // Ordinal order puts upper case before lower case: "Zeta" goes before "alpha".
        while (index < LayoutNames.Count && string.CompareOrdinal(LayoutNames[index], name) < 0)
        {
            index++;
        }

        LayoutNames.Insert(index, name);
    }

    public void SaveSettings()
    {
        try
        {
            // A failure is only logged; callers carry on without a dialog.
            _store.SaveSettings(Settings);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            LogError("CANNOT SAVE SETTINGS", ex.Message);
        }
    }

    private void AddDevice()
    {
        CancelLink();

        var input = _dialogs.EditDevice("ADD DEVICE", "", "", "");
        if (input is null)
        {
            return;
        }

        // In the first free spot on the grid.
        var (x, y) = FindFreePosition();
        var device = AddDeviceViewModel(new DeviceData
        {
            Name = input.Value.Name,
            Address = input.Value.Address,
            Group = input.Value.Group,
            X = x,
            Y = y
        });

        IsDirty = true;
        UpdateExtent();
        RefreshStatus();
        LogDevice("DEVICE ADDED", device);
    }

    private DeviceViewModel AddDeviceViewModel(DeviceData data)
    {
        var device = new DeviceViewModel(data, this, LookUpHostNames, _tileSize);
        // Every handler added here must be removed in Unsubscribe.
        device.PropertyChanged += OnDevicePropertyChanged;
        device.Pinged += OnDevicePinged;
        device.StatisticsReset += OnDeviceStatisticsReset;
        Devices.Add(device);
        OnPropertyChanged(nameof(HasNoDevices));

        // Tiles added while paused stay idle; TogglePause starts them on resume.
        if (!_isPaused)
        {
            device.Start(_intervalSeconds);
        }

        return device;
    }

    /// <summary>Width of the scroll viewport, reported by the window; it sets
    /// the number of columns new tiles are placed in.</summary>
    public double ViewportWidth { get; set; }

    /// <summary>Raised with the offset the window should scroll to after the
    /// content changes.</summary>
    public event Action<double, double>? ScrollRequested;

    private void ImportCsv()
    {
        CancelLink();

        var path = _dialogs.PickCsvFile();
        if (path is not null)
        {
            ImportFile(path);
        }
    }

    /// <summary>
    /// Reads a .csv export and adds its devices to the layout. The file is
    /// data: nothing in it is read as a file name, pinged, or run.
    /// </summary>
    public void ImportFile(string path)
    {
        // An import adds tiles, so a half-drawn link's grid position moves.
        CancelLink();
        var name = Path.GetFileName(path);

        CsvImportResult parsed;
        try
        {
            parsed = CsvImport.Parse(CsvImport.ReadFile(path));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException
            or InvalidDataException or NotSupportedException or ArgumentException
            or System.Security.SecurityException)
        {
            LogError("CANNOT IMPORT", name + ": " + ex.Message);
            _dialogs.Info("CANNOT IMPORT", "THE APP CANNOT READ THE FILE.\n" + ex.Message);
            return;
        }

        if (parsed.Error is not null)
        {
            LogError("CANNOT IMPORT", name + ": " + parsed.Error);
            _dialogs.Info("CANNOT IMPORT", parsed.Error);
            return;
        }

        // With no usable rows, the report still counts in-file duplicates and rejected lines. The
        // layout is left as it is, and the destination question is not asked.
        if (parsed.Rows.Count == 0)
        {
            var text = BuildImportReport(0, 0, parsed.DuplicatesInFile, 0, 0, parsed.Rejected);
            LogEvent("IMPORT", name + ": " + ImportLogText(text));
            _dialogs.Info("NOTHING TO IMPORT", text);
            return;
        }

        // Where the imported tiles go: a new layout, or added to this one.
        if (Devices.Count > 0)
        {
            switch (_dialogs.AskImportDestination(parsed.Rows.Count))
            {
                case ImportChoice.NewLayout:
                    if (!ConfirmDiscardChanges())
                    {
                        return;
                    }

                    // After this Devices is empty, so no row counts as already in the layout and
                    // all MaxDevices places are free.
                    StartEmptyLayout();
                    break;

                case ImportChoice.AddToLayout:
                    break;

                default:
                    return;
            }
        }

        // Addresses match without regard to case, so HOST1 in the file counts as a duplicate of
        // host1 on the canvas.
        var inLayout = new HashSet<string>(
            Devices.Select(d => d.Address),
            StringComparer.OrdinalIgnoreCase);
        var fresh = parsed.Rows.Where(r => !inLayout.Contains(r.Address)).ToList();

        // Skipped: duplicates within the file and addresses already in the layout.
        var dropped = parsed.DuplicatesInFile + (parsed.Rows.Count - fresh.Count);

        // Example: 190 devices and 25 fresh rows give room 10 and overLimit 15, so only the first
        // 10 are added. A layout already above MaxDevices gives room 0, not a negative count.
        var room = Math.Max(0, MaxDevices - Devices.Count);
        var overLimit = Math.Max(0, fresh.Count - room);
        if (overLimit > 0)
        {
            fresh = [.. fresh.Take(room)];
        }

        // Start the imported block on a fresh row below everything already here.
        var startY = TileMetrics.Top;
        if (Devices.Count > 0)
        {
            var bottom = Devices.Max(d => d.Y + d.Height);
            // The block starts at least 60 pixels below the lowest tile, rounded up to a multiple
            // of 20. Example: bottom 135 gives (135 + 60) / 20 = 9.75, rounded up to 10, so startY
            // is 200.
            startY = Math.Ceiling((bottom + 60) / TileMetrics.GridSize) * TileMetrics.GridSize;
        }

        var placed = CsvImport.Arrange(
            fresh, startY, TileMetrics.ColumnsForWidth(ViewportWidth, _tileSize), _tileSize);
        foreach (var row in placed)
        {
            AddDeviceViewModel(new DeviceData
            {
                Name = row.Row.Name,
                Address = row.Row.Address,
                Group = row.Row.Group,
                X = row.X,
                Y = row.Y
            });
        }

        if (placed.Count > 0)
        {
            IsDirty = true;
            UpdateExtent();
            // Scrolls so the new block sits 40 pixels below the top edge. On an empty canvas
            // startY is 40, giving offset 0.
            ScrollRequested?.Invoke(0, Math.Max(0, startY - TileMetrics.Top));
        }
        RefreshStatus();

        // Counted from the rows kept after the limit, ignoring case. Rows without a group add
        // nothing.
        var groups = fresh
            .Where(r => r.Group.Length > 0)
            .Select(r => r.Group)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Count();
        var report = BuildImportReport(
            placed.Count, groups, dropped, parsed.Shortened, overLimit, parsed.Rejected);
        // The event log keeps the same counts as the report.
        LogEvent("IMPORT", name + ": " + ImportLogText(report));
        _dialogs.Info(placed.Count > 0 ? "IMPORT COMPLETE" : "NOTHING TO IMPORT", report);
    }

    /// <summary>One sentence per count, then the rejected lines behind their
    /// own number.</summary>
    private static string BuildImportReport(
        int imported, int groups, int duplicates, int shortened,
        int overLimit, IReadOnlyList<CsvRejectedLine> rejected)
    {
        var lines = new List<string>();
        var deviceWord = imported == 1 ? "1 DEVICE" : $"{imported} DEVICES";
        var groupWord = groups switch
        {
            0 => "",
            1 => " IN 1 GROUP",
            _ => $" IN {groups} GROUPS"
        };

        lines.Add(imported == 0 ? "NO DEVICE WAS IMPORTED." : $"IMPORTED {deviceWord}{groupWord}.");

        if (duplicates > 0)
        {
            lines.Add(duplicates == 1 ? "SKIPPED 1 DUPLICATE." : $"SKIPPED {duplicates} DUPLICATES.");
        }

        if (shortened > 0)
        {
            var fields = shortened == 1 ? "SHORTENED 1 NAME OR GROUP" : $"SHORTENED {shortened} NAMES OR GROUPS";
            lines.Add($"{fields} TO {CsvImport.MaxFieldLength} CHARACTERS.");
        }

        if (overLimit > 0)
        {
            var overWord = overLimit == 1 ? "NOT IMPORTED: 1 DEVICE" : $"NOT IMPORTED: {overLimit} DEVICES";
            lines.Add($"{overWord} ABOVE THE LIMIT OF {MaxDevices} DEVICES FOR A LAYOUT.");
        }

        if (rejected.Count > 0)
        {
            lines.Add(rejected.Count == 1 ? "NOT IMPORTED 1 LINE:" : $"NOT IMPORTED {rejected.Count} LINES:");
            foreach (var r in rejected.Take(MaxReportedLines))
            {
                lines.Add(r.Text.Length > 0
                    ? $"LINE {r.Line}: {r.Reason} ({r.Text})"
                    : $"LINE {r.Line}: {r.Reason}");
            }

            if (rejected.Count > MaxReportedLines)
            {
                lines.Add($"… AND {rejected.Count - MaxReportedLines} MORE");
            }
        }

        return string.Join("\n", lines);
    }

    private (double X, double Y) FindFreePosition()
    {
        // Scan the grid row by row. A spot is taken by a tile closer to it
        // than the pitch less 20 pixels on both axes.
        var columns = TileMetrics.ColumnsForWidth(ViewportWidth, _tileSize);
        var pitchX = TileMetrics.PitchX(_tileSize);
        var pitchY = TileMetrics.PitchY(_tileSize);
        // The outer loop has no bound and returns from inside. With at least one column, some row
        // below every existing tile is always free.
        for (var row = 0; ; row++)
        {
            for (var column = 0; column < columns; column++)
            {
                var x = TileMetrics.Left + column * pitchX;
                var y = TileMetrics.Top + row * pitchY;
                var taken = Devices.Any(d =>
                    Math.Abs(d.X - x) < (pitchX - 20) && Math.Abs(d.Y - y) < (pitchY - 20));
                if (!taken)
                {
                    return (x, y);
                }
            }
        }
    }

    public void Edit(DeviceViewModel device)
    {
        // The link endpoint belongs to the user interface, not the layout: an
        // edit dialog must never leave a tile marked as a link source.
        CancelLink();

        var input = _dialogs.EditDevice("EDIT DEVICE", device.Name, device.Address, device.Group);
        if (input is null)
        {
            return;
        }

        if (input.Value.Name != device.Name
            || input.Value.Address != device.Address
            || input.Value.Group != device.Group)
        {
            // The state before the edit, so the log shows what the tile
            // became, not only what it now is.
            var before = DeviceLabel(device);
            device.Update(input.Value.Name, input.Value.Address, input.Value.Group);
            // Reached only when a field changed, so OK without edits neither dirties nor logs.
            IsDirty = true;
            RefreshStatus();
            LogDevice("DEVICE EDITED", device, "WAS " + before);
        }
    }

    public void Remove(DeviceViewModel device)
    {
        CancelLink();

        if (!_dialogs.Confirm("REMOVE DEVICE", $"DO YOU WANT TO REMOVE {device.Heading.TrimStart('>', ' ')} FROM THIS LAYOUT?", "REMOVE", true))
        {
            return;
        }

        // ToList takes a snapshot, because removing from Links while enumerating the live query
        // would throw.
        foreach (var link in Links.Where(l => l.Touches(device)).ToList())
        {
            link.Dispose();
            Links.Remove(link);
        }

        device.Stop();
        Unsubscribe(device);
        Devices.Remove(device);
        OnPropertyChanged(nameof(HasNoDevices));
        IsDirty = true;
        UpdateExtent();
        RefreshStatus();
        LogDevice("DEVICE REMOVED", device);
    }

    public void Moved(DeviceViewModel device)
    {
        IsDirty = true;
        UpdateExtent();
    }

    private void OnDevicePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A tile that changes size moves the canvas bounds.
        if (e.PropertyName is nameof(DeviceViewModel.Width) or nameof(DeviceViewModel.Height))
        {
            UpdateExtent();
        }
    }

    private void UpdateExtent()
    {
        // Example: a single tile at X 40 with width 120 gives CanvasWidth 200. No tiles give 0.
        CanvasWidth = Devices.Count == 0 ? 0 : Devices.Max(d => d.X + d.Width) + 40;
        CanvasHeight = Devices.Count == 0 ? 0 : Devices.Max(d => d.Y + d.Height) + 40;
    }

    // ----------------------------- links ---------------------------------

    public bool IsLinking => _linkSource is not null;

    public void BeginLink(DeviceViewModel device)
    {
        CancelLink();

        // Checked after CancelLink, so a refused start leaves no tile marked.
        if (Devices.Count < 2)
        {
            _dialogs.Info("LINK", "A LINK NEEDS TWO DEVICES. ADD A SECOND DEVICE FIRST.");
            return;
        }

        _linkSource = device;
        device.IsLinkSource = true;
        OnPropertyChanged(nameof(IsLinking));
        RefreshStatus();
    }

    /// <summary>
    /// Called for every left click on a tile while linking. Clicking the same
    /// tile again cancels.
    /// </summary>
    public void Clicked(DeviceViewModel device)
    {
        var source = _linkSource;
        if (source is null)
        {
            return;
        }

        // Clicking the source tile, or a pair already linked, adds nothing. Either way the click
        // ends linking.
        if (!ReferenceEquals(device, source) && !Links.Any(l => l.Connects(source, device)))
        {
            Links.Add(new LinkViewModel(source, device, RemoveLink));
            IsDirty = true;
            // Labels, so the log says which two devices were linked.
            LogEvent("LINK ADDED", DeviceLabel(source) + " TO " + DeviceLabel(device));
        }

        CancelLink();
    }

    public void CancelLink()
    {
        if (_linkSource is null)
        {
            return;
        }

        _linkSource.IsLinkSource = false;
        _linkSource = null;
        OnPropertyChanged(nameof(IsLinking));
        RefreshStatus();
    }

    private void RemoveLink(LinkViewModel link)
    {
        link.Dispose();
        // Disposed whether or not it was listed. Only a link actually removed marks the layout
        // dirty and is logged.
        if (Links.Remove(link))
        {
            IsDirty = true;
            LogEvent("LINK REMOVED", DeviceLabel(link.From) + " TO " + DeviceLabel(link.To));
        }
    }

    // ------------------------------ log ----------------------------------

    /// <summary>The log folder beside the stored layouts.</summary>
    public string DefaultLogFolder => Path.Combine(_store.Root, "logs");

    public LogLevel LogLevel => LogLevels.Parse(Settings.Log.Level);

    /// <summary>The log level as a label.</summary>
    public string LogLabel => "LOG: " + LogLevels.NameOf(LogLevel);

    /// <summary>
    /// At level Off nothing is shown, whatever state the log reports.
    /// </summary>
    private string? LogStatusText => LogLevel == LogLevel.Off ? null : _log.State switch
    {
        LogState.DiskSpaceLow => "LOG STOPPED: DISK SPACE LOW",
        LogState.CannotWrite => "LOG STOPPED: CANNOT WRITE",
        _ => "LOG " + LogLevels.NameOf(LogLevel)
    };

    /// <summary>Edits the log settings; they apply once the dialog is saved.</summary>
    private void EditLogSettings()
    {
        CancelLink();
        // A copy, committed only on save: a cancelled dialog changes nothing.
        var edited = _dialogs.EditLogSettings(Settings.Log.Clone(), DefaultLogFolder, DisplayName);
        if (edited is null)
        {
            return;
        }

        var options = LogOptions.From(edited, DefaultLogFolder);
        // Written before the switch, so the old log records the settings it is about to hand over
        // to.
        LogEvent("LOG SETTINGS CHANGED", DescribeLog(options));
        Settings.Log = edited;
        SaveSettings();
        // The old log records the change; the new one starts with its settings.
        _log.Configure(options);
        LogEvent("LOG START", DescribeLog(options));
        OnPropertyChanged(nameof(LogLevel));
        OnPropertyChanged(nameof(LogLabel));
        RefreshStatus();
    }

    private static string DescribeLog(LogOptions options) =>
        $"LEVEL {LogLevels.NameOf(options.Level)}, FORMAT {LogLevels.NameOf(options.Format)}, "
        + $"MAXIMUM FILE SIZE {options.MaxFileMb} MB, {Path.Combine(options.Folder, options.Pattern + options.Extension)}";

    private void LogEvent(string name, string text = "")
    {
        _log.Write(LogLevel.Events, name, text);
    }

    private void LogError(string name, string text)
    {
        _log.Write(LogLevel.Errors, name, text);
    }

    /// <summary>The report on one line, for the event log.</summary>
    private static string ImportLogText(string report) =>
        report.Replace("\n", " ").Replace("…", "...");

    private void LogDevice(string name, DeviceViewModel device, string text = "")
    {
        _log.Write(LogLevel.Events, name, text, device.Name, device.Address, device.Group);
    }

    /// <summary>The name and the address, or the address alone.</summary>
    private static string DeviceLabel(DeviceViewModel device) =>
        device.Name.Length > 0 ? $"{device.Name} ({device.Address})" : device.Address;

    private string DescribeLayout(string name) =>
        $"{name} ({(Devices.Count == 1 ? "1 DEVICE" : $"{Devices.Count} DEVICES")}, "
        + $"{(Links.Count == 1 ? "1 LINK" : $"{Links.Count} LINKS")})";

    private void Unsubscribe(DeviceViewModel device)
    {
        device.PropertyChanged -= OnDevicePropertyChanged;
        device.Pinged -= OnDevicePinged;
        device.StatisticsReset -= OnDeviceStatisticsReset;
    }

    private void OnDeviceStatisticsReset(DeviceViewModel device)
    {
        LogDevice("STATISTICS RESET", device);
    }

    private void OnDevicePinged(
        DeviceViewModel device, long? ms, DeviceStatus before, DeviceStatus after, TimeSpan? duration)
    {
        // Every reply/no-reply (PINGS); UP/DOWN only when that status changed
        // (STATUS).
        if (_log.IsEnabled(LogLevel.Pings))
        {
            _log.Write(
                LogLevel.Pings,
                ms is null ? "NO REPLY" : "REPLY",
                "",
                device.Name,
                device.Address,
                device.Group,
                ms);
        }

        // Status changes have their own level.
        if (before == after || !_log.IsEnabled(LogLevel.Status))
        {
            return;
        }

        // Entering DOWN says how long this device had been UP, leaving it how
        // long it had been DOWN; durations appear once the opposite status
        // was observed.
        string text;
        // Example for a device that had been up 1 h 2 min 3 s: "AFTER 3 LOST PINGS, UP FOR
        // 01:02:03".
        if (after == DeviceStatus.Down)
        {
            text = $"AFTER {PingStats.DownThreshold} LOST PINGS";
            if (before == DeviceStatus.Up && duration is { } up)
            {
                // Hours are total hours, so one day and two hours shows as 26:00:00.
                text += ", UP FOR " + FormatDuration(up);
            }
        }
        else if (before == DeviceStatus.Down && duration is { } down)
        {
            text = "DOWN FOR " + FormatDuration(down);
        }
        else
        {
            // Reached when the device becomes UP from any status but DOWN, or from DOWN without a
            // duration.
            text = "FIRST REPLY";
        }

        _log.Write(LogLevel.Status,
            after == DeviceStatus.Down ? "DOWN" : "UP",
            text,
            device.Name,
            device.Address,
            device.Group);
    }

    /// <summary>Hours, minutes and seconds; no days.</summary>
    internal static string FormatDuration(TimeSpan t) =>
        string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);

    private void TogglePause()
    {
        // Flipped first, because the loop reads the new value.
        IsPaused = !IsPaused;
        foreach (var device in Devices)
        {
            if (IsPaused)
            {
                device.Stop();
            }
            else
            {
                device.Start(_intervalSeconds);
            }
        }

        RefreshStatus();
        LogEvent(IsPaused ? "PAUSED" : "RESUMED");
    }

    private void OnTick()
    {
        foreach (var device in Devices)
        {
            device.Tick();
        }

        RefreshStatus();
    }

    private void RefreshStatus()
    {
        // While linking, the instructions replace the whole status line.
        if (_linkSource is not null)
        {
            StatusText = $"> LINK FROM {_linkSource.Heading.TrimStart('>', ' ')}: CLICK THE SECOND DEVICE · ESC = CANCEL";
            return;
        }

        var total = Devices.Count;
        var up = Devices.Count(d => d.Status == DeviceStatus.Up);
        var down = Devices.Count(d => d.Status == DeviceStatus.Down);
        // Example: 10 devices with 6 up and 3 down leave 1 waiting. The waiting part is left out
        // at 0.
        var waiting = total - up - down;

        var parts = new List<string>
        {
            $"LAYOUT {DisplayName}{(_isDirty ? " *" : "")}",
            total == 1 ? "1 DEVICE" : $"{total} DEVICES",
            $"{up} UP",
            $"{down} DOWN"
        };

        if (waiting > 0)
        {
            parts.Add($"{waiting} WAITING");
        }

        if (_isPaused)
        {
            parts.Add("PAUSED");
        }

        if (LogStatusText is { } logged)
        {
            parts.Add(logged);
        }

        StatusText = "◂◂ " + string.Join(" · ", parts) + " ▸▸";
    }

    /// <summary>
    /// The only intervals accepted, in seconds. IntervalSeconds ignores any other value.
    /// </summary>
    private static readonly int[] IntervalChoices = [1, 2, 5, 10];
}
