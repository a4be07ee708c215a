/*
 * Builds and runs the app's main window. It sizes and centres the window, draws a custom 32-pixel
 * title row above a scaled shell, and connects the core to the host services and to the window's
 * lifecycle events. In normal mode, closing only hides the window and tells the core it is in the
 * background. Only Leave really closes it: it runs the shared shutdown once and then closes after
 * a one-second timer. Demo mode skips the host services and may schedule a burn line, and
 * screenshot mode renders the content to a PNG and exits.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using FenteLix.Kit;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Screens;
using Windows.Graphics;
using Action = FenteLix.Core.Action;

namespace FenteLix;

sealed partial class MainWindow : Window
{
    /// <summary>
    /// Setting _leaving before Close matters, because the Closing handler lets the close through
    /// only when this flag is set. A second call returns at once.
    /// </summary>
    public void Leave()
    {
        if (_leaving) return;
        _leaving = true;
        // ShutDown guards itself, so the later Closed handler calling it again saves and shuts
        // down nothing twice.
        _shutDown?.Invoke();
        AppWindow.Hide();

        // Close the window a second after hiding it.
        _quitTimer = DispatcherQueue.CreateTimer();
        _quitTimer.Interval = TimeSpan.FromSeconds(1);
        _quitTimer.IsRepeating = false;
        _quitTimer.Tick += (_, _) => Close();
        _quitTimer.Start();
    }

    bool _leaving;
    System.Action _shutDown;
    DispatcherQueueTimer _quitTimer;
    /// <summary>
    /// Row 0 holds the title header and row 1 holds the scaled shell. The flow direction is flipped
    /// on this grid when the locale changes.
    /// </summary>
    readonly Grid _root = new() { Background = Theme.Brush(Theme.Ground) };

    public MainWindow(LaunchOptions options)
    {
        Title = "fentelix";

        if (options.Shot is not null)
            PawPrints.Held = true;

        // With content extended into the title bar, the header grid passed to SetTitleBar becomes
        // the drag area. Transparent caption buttons let the ground colour show through.
        ExtendsContentIntoTitleBar = true;
        var title = AppWindow.TitleBar;
        title.PreferredHeightOption = TitleBarHeightOption.Standard;
        title.ButtonBackgroundColor = Microsoft.UI.Colors.Transparent;
        title.ButtonInactiveBackgroundColor = Microsoft.UI.Colors.Transparent;
        title.ButtonForegroundColor = Theme.Text;
        title.ButtonInactiveForegroundColor = Theme.TextSecondary;
        title.ButtonHoverBackgroundColor = Theme.Ink10;
        title.ButtonHoverForegroundColor = Theme.Text;
        title.ButtonPressedBackgroundColor = Theme.Ink6;

        AppWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets", "FenteLix.ico"));

        // Place sizes and centres first. A requested size then changes only the client area and
        // keeps the position Place chose.
        Place();
        if (options.Size is { } size)
            AppWindow.ResizeClient(new SizeInt32(size.width, size.height));
        if (AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.PreferredMinimumWidth = 420;
            presenter.PreferredMinimumHeight = 560;
        }

        var header = new Grid { Height = 32, Background = Theme.Brush(Theme.Ground) };
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
        _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        _root.Children.Add(header);
        SetTitleBar(header);

        // options.Scale wins. Otherwise, outside demo mode, the core folder's interface scale is
        // used, and 100 is the fallback. The value is a percentage, so 125 gives a factor of 1.25.
        ScalePanel.Launched = (options.Scale ?? (options.Demo is null ? FentelixCoreMethods.InterfaceScale(Path.Combine(CoreSetup.Folder, "core")) : null) ?? 100) / 100.0;
        PopupScale.Install(Application.Current.Resources);

        var core = new AppCore(DispatcherQueue.GetForCurrentThread());
        if (options.Demo is { } name)
            core.StartDemo(name);

        var shell = new ShellView(core, this);

        var scaled = new ScalePanel { Factor = ScalePanel.Launched, Child = shell };
        Grid.SetRow(scaled, 1);
        _root.Children.Add(scaled);

        Content = _root;
        // Only shell states carry a locale. The comparison avoids re-assigning the same direction
        // on every change.
        core.Changed += state =>
        {
            if (state is not State.Shell shellState) return;
            var should = shellState.V1.Locale.Rtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            if (_root.FlowDirection != should)
                _root.FlowDirection = should;
        };

        var calls = new Host.Calls(core, this);
        // The core gets its calls object before Start, so anything Start triggers can already
        // reach it.
        core.Calls = calls;
        if (options.Demo is null)
        {
            Host.Notices.Start(core, this, calls);
            calls.StartToasts();
            // This handler cancels the close, saves drafts, hides the window and tells the core it
            // is in the background, unless Leave is under way.
            AppWindow.Closing += (_, args) =>
            {
                if (_leaving) return;            // going is going
                args.Cancel = true;
                core.SaveAllDrafts();
                AppWindow.Hide();
                core.Send(new Action.Lifecycle(false));
            };
            core.Start();
            if (Startup.StartedAtLogin(Environment.GetCommandLineArgs()) || Activation.Quiet)
                core.Send(new Action.Lifecycle(false)); // logged in, but don't show it
            Host.Notices.Launched(core);
            Host.Updates.Start(core);
            Host.LiveLocation.Start(core);
            Host.Reminders.Start(core);
            Host.RabbitPlaces.Start(core);
            // The core records the preference; this makes it true.
            Startup.Apply(FentelixCoreMethods.LaunchAtStartupOn(Path.Combine(CoreSetup.Folder, "core")));
            Hello.Announce(core);
            // The offset is captured once and compared each minute. An action is sent only when it
            // moves, for example from 60 to 120 after a daylight-saving change.
            int offset = CoreSetup.UtcOffsetMinutes;
            _clockTimer = DispatcherQueue.CreateTimer();
            _clockTimer.Interval = TimeSpan.FromMinutes(1);
            _clockTimer.Tick += (_, _) =>
            {
                int now = CoreSetup.UtcOffsetMinutes;
                if (now == offset) return;
                offset = now;
                core.Send(new Action.Clock(now));
            };
            _clockTimer.Start();
        }
        else
        {
            calls.ShowDemo();
            BurnDemo(core, options);
        }

        // This local flag makes ShutDown run once. Storing it in _shutDown lets Leave and Closed
        // share the same guarded routine.
        bool shutDown = false;
        void ShutDown()
        {
            if (shutDown) return;
            shutDown = true;
            core.SaveAllDrafts();
            calls.Shutdown();
        }
        _shutDown = ShutDown;

        // In demo mode the clock timer was never created. The core goes with the window.
        Closed += (_, _) => { ShutDown(); _clockTimer?.Stop(); core.Dispose(); };
        // Deactivation saves drafts and marks the core as in the background. Activation refreshes
        // the clock offset and languages before marking it in the foreground.
        Activated += (_, e) =>
        {
            if (e.WindowActivationState == WindowActivationState.Deactivated)
            {
                core.SaveAllDrafts();
                core.Send(new Action.Lifecycle(false));
                return;
            }
            core.Send(new Action.Clock(CoreSetup.UtcOffsetMinutes));
            core.Send(new Action.Languages(CoreSetup.Languages));
            core.Send(new Action.Lifecycle(true));
        };
        // ShootAsync is not awaited. It continues on the UI thread after its delays.
        if (options.Shot is { } file)
            ShootAsync(file, calls);
    }

    // Screenshot mode: let the first page render, draw the window's content,
    // write it as PNG, and quit.
    async Task ShootAsync(string file, Host.Calls calls)
    {
        await Task.Delay(2500);
        // The calls window's Picture element is preferred when present, and otherwise the whole
        // root is captured.
        var element = calls.Window?.Picture ?? _root;
        var target = new Microsoft.UI.Xaml.Media.Imaging.RenderTargetBitmap();
        await target.RenderAsync(element);
        var pixels = await target.GetPixelsAsync();
        using (var stream = new Windows.Storage.Streams.InMemoryRandomAccessStream())
        {
            var encoder = await Windows.Graphics.Imaging.BitmapEncoder.CreateAsync(Windows.Graphics.Imaging.BitmapEncoder.PngEncoderId, stream);
            // The PNG's DPI is the rasterization scale times 96, so a 1.5 scale records 144 DPI.
            double scale = (element.XamlRoot?.RasterizationScale ?? 1) * 96;
            encoder.SetPixelData(Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8, Windows.Graphics.Imaging.BitmapAlphaMode.Premultiplied, (uint)target.PixelWidth, (uint)target.PixelHeight, scale, scale, pixels.ToArray());
            await encoder.FlushAsync();
            var bytes = new byte[stream.Size];
            // The encoder leaves the stream at its end, so it must be rewound before reading the
            // bytes back.
            stream.Seek(0);
            await stream.ReadAsync(bytes.AsBuffer(), (uint)bytes.Length, Windows.Storage.Streams.InputStreamOptions.None);
            await File.WriteAllBytesAsync(file, bytes);
        }
        Microsoft.UI.Xaml.Application.Current.Exit();
    }

    void BurnDemo(AppCore core, LaunchOptions options)
    {
        // FrozenAt is set even when there is no burn line to schedule.
        Burn.FrozenAt = options.BurnAt;
        if (options.Burn is not { } line) return;
        string roomId = core.DemoRoom?.RoomId ?? "!b:chat.example";
        string root = core.DemoRoom?.RabbitHoleRoot;
        _burnTimer = DispatcherQueue.CreateTimer();
        // With a fixed burn time the line fires after 1.5 seconds, and otherwise after 2.
        _burnTimer.Interval = TimeSpan.FromSeconds(options.BurnAt is null ? 2 : 1.5);
        _burnTimer.IsRepeating = false;
        _burnTimer.Tick += (_, _) => core.BurnDemoLine(roomId, root, line);
        _burnTimer.Start();
    }

    DispatcherQueueTimer _clockTimer, _burnTimer;

    void Place()
    {
        // GetDpiForWindow returns the window's DPI, so dividing by 96 gives the scale. A zero
        // result falls back to 1.
        double dpi = NativeMethods.GetDpiForWindow(WinRT.Interop.WindowNative.GetWindowHandle(this)) / 96.0;
        if (dpi <= 0) dpi = 1;
        var work = DisplayArea.GetFromWindowId(AppWindow.Id, DisplayAreaFallback.Primary).WorkArea;
        // At 1.5 scale the target width is 2040. On a 1920-wide work area, 92% gives 1766, and x
        // is work.X + 77.
        int width = (int)Math.Min(1360 * dpi, work.Width * 0.92);
        int height = (int)Math.Min(900 * dpi, work.Height * 0.92);
        AppWindow.MoveAndResize(new RectInt32(work.X + (work.Width - width) / 2, work.Y + (work.Height - height) / 2, width, height));
    }

    static partial class NativeMethods
    {
        /// <summary>
        /// A source-generated P/Invoke into user32 for the per-window DPI.
        /// </summary>
        [LibraryImport("user32.dll")]
        public static partial uint GetDpiForWindow(IntPtr hwnd);
    }
}
