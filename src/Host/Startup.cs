using System;
using System.IO;

using Microsoft.Windows.AppLifecycle;
using Microsoft.Win32;
using Windows.ApplicationModel;
using AppInstance = Microsoft.Windows.AppLifecycle.AppInstance;

namespace FenteLix.Host;

/// Start with Windows, through the MSIX startup task when the app was
/// installed from the Store, and by writing this exe onto Run otherwise.
///
/// Run is only ever written for our own installer build, never as a fallback,
/// and the setting is simply unavailable where the running copy is neither of
/// those.
static class Startup
{
    const string TaskId = "FenteLixStartup";
    const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
    const string RunName = "fentelix";

    /// Whether the Store startup task applies to the running copy.
    public static bool Packaged
    {
        // Without package identity, reading Package.Current throws InvalidOperationException, and
        // that is read as not packaged.
        get { try { return Package.Current.Id != null; } catch (InvalidOperationException) { return false; } }
    }

    /// Whether this process was brought up at login rather than by someone
    /// double-clicking the icon. The Run entry says "--background", and the
    /// MSIX task passes its own activation kind.
    public static bool StartedAtLogin(string[] args)
    {
        // The Run entry's argument is checked first, so an installer copy never needs the
        // activation API.
        if (Array.Exists(args, a => a == "--background")) return true;
        try
        {
            // The activation kind is read only for packaged copies. Any failure counts as a start
            // by hand.
            return Packaged
                && AppInstance.GetCurrent().GetActivatedEventArgs().Kind
                       == ExtendedActivationKind.StartupTask;
        }
        catch (Exception) { return false; }
    }

    /// Whether the exe lies inside the folder Velopack installed this copy to.
    static bool Installed(string? exe)
    {
        if (string.IsNullOrEmpty(exe)) return false;
        try
        {
            // Current is read only once a locator has been set. Otherwise the copy counts as not
            // installed.
            if (!Velopack.Locators.VelopackLocator.IsCurrentSet) return false;
            var v = Velopack.Locators.VelopackLocator.Current;
            // An entry runs at every login with no user action, so the test
            // has to be a positive one: no installed version, or a portable
            // copy, is not installed.
            if (v is null || v.CurrentlyInstalledVersion == null || v.IsPortable) return false;
            var root = v.RootAppDir;
            if (root is not { Length: > 0 }) return false;
            // "\" between root and file, so that "A" does not count as a
            // prefix of "ABC".
            var dir = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar)
                    + Path.DirectorySeparatorChar;
            // Both sides are made full paths, so ".." segments in the exe path cannot get past the
            // prefix test. Case is ignored, as Windows paths ignore it.
            return Path.GetFullPath(exe).StartsWith(dir, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception) { return false; }
    }

    /// Remove the Run entry.
    public static void Remove()
    {
        try
        {
            using var run = Registry.CurrentUser.OpenSubKey(RunKey, true);
            // Removing an entry that is not there is not an error.
            run?.DeleteValue(RunName, throwOnMissingValue: false);
        }
        catch (Exception e) when (e is System.Security.SecurityException
                                    or UnauthorizedAccessException or System.IO.IOException) { }
    }

    /// Make starting with Windows match what the preference now says.
    public static async System.Threading.Tasks.Task Apply(bool on)
    {
        try
        {
            if (Packaged)
            {
                var task = await StartupTask.GetAsync(TaskId);
                // Only the plain Disabled state is asked to enable. A task the user or policy
                // turned off is left as it is.
                if (on && task.State == StartupTaskState.Disabled)
                    await task.RequestEnableAsync();
                else if (!on && task.State == StartupTaskState.Enabled)
                    task.Disable();
            }
            else
            {
                using var run = Registry.CurrentUser.OpenSubKey(RunKey, true);
                // OpenSubKey gives null when the key is missing, and then there is nothing to
                // write or clear.
                if (run is null) return;
                var exe = Environment.ProcessPath;
                if (!Installed(exe))
                {
                    // Not an installed copy: nothing is written, and an entry
                    // left pointing at this exe is cleared.
                    if (exe is not null && run.GetValue(RunName) is string old
                        && old.Contains(exe, StringComparison.OrdinalIgnoreCase))
                        run.DeleteValue(RunName, throwOnMissingValue: false);
                    return;
                }
                // The quotes keep a path with spaces as one argument. "--background" is what
                // StartedAtLogin looks for.
                if (on) run.SetValue(RunName, $"\"{exe}\" --background");
                else run.DeleteValue(RunName, throwOnMissingValue: false);
            }
        }
        catch (Exception) { }
    }
}
