using System.Runtime.InteropServices;
using Microsoft.Windows.AppLifecycle;
using Velopack;
using FenteLix.Host;

namespace FenteLix;

/// <summary>
/// The messenger's start: Velopack's hooks, the command line, one instance per person, then
/// the WinUI application on this thread.
/// </summary>
static partial class Program
{
    /// <summary>The key the running instance registers; later launches hand their activation to it.</summary>
    const string InstanceKey = "FenteLix";

    /// <summary>This run's options, read by App when it creates the window.</summary>
    internal static LaunchOptions Options { get; private set; } = LaunchOptions.Parse([]);

    [STAThread]
    static void Main(string[] args)
    {
        // Velopack's install, update and uninstall runs end inside Run. A staged update is not
        // applied here: Updates checks it and offers it.
        VelopackApp.Build()
            .SetAutoApplyOnStartup(false)
            .OnBeforeUninstallFastCallback(_ => Startup.Remove())
            .Run();
        Options = LaunchOptions.Parse(args);
        WinRT.ComWrappersSupport.InitializeComWrappers();
        // Demo runs never touch the core, and several may run side by side. A screenshot of the
        // signed-in app starts the real core, so it is the one instance like any other run.
        if (Options.Demo is null && HandedOn())
            return;
        Application.Start(_ =>
        {
            SynchronizationContext.SetSynchronizationContext(
                new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread()));
            new App();
        });
    }

    /// <summary>
    /// True when another instance already runs: this launch's activation has been handed to it
    /// and this process ends. Otherwise this is the instance, and later launches arrive through
    /// Activation.
    /// </summary>
    static bool HandedOn()
    {
        var instance = AppInstance.FindOrRegisterForKey(InstanceKey);
        if (instance.IsCurrent)
        {
            instance.Activated += (_, a) => Activation.Arrived(a);
            return false;
        }
        // The hand-over is awaited on another thread while this STA thread keeps pumping COM.
        var args = AppInstance.GetCurrent().GetActivatedEventArgs();
        using var done = new ManualResetEvent(false);
        _ = Task.Run(() =>
        {
            try { instance.RedirectActivationToAsync(args).AsTask().Wait(); }
            finally { done.Set(); }
        });
        _ = CoWaitForMultipleObjects(0, uint.MaxValue, 1, [done.SafeWaitHandle.DangerousGetHandle()], out _);
        return true;
    }

    [LibraryImport("ole32.dll")]
    private static partial int CoWaitForMultipleObjects(uint flags, uint timeout, uint count, IntPtr[] handles, out uint index);
}
