using System;
using Microsoft.Win32;
using FenteLix.Models;
using FenteLix.Services;
using FenteLix.ViewModels;

namespace FenteLix.Views;

/// <summary>
/// The ViewModel's eyes and ears on the screen: the app's own dialogs
/// (TextDialog, LogDialog, DeviceDialog) are windows of the app; the native
/// dialogs (the CSV file picker) are WPF's own. The service owns all of them
/// and decides their owner — one dialog at a time over the main window.
/// </summary>
public sealed class DialogService : IDialogs
{
    private readonly System.Windows.Window _owner;
    /// <summary>
    /// Shared by the file picker and Show, so only one dialog of either kind is open at a time.
    /// </summary>
    private bool _isOpen;

    public DialogService(System.Windows.Window owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// The device dialog: the same for adding one and for editing one.
    /// Returns the name, address and group entered, or null if cancelled.
    /// </summary>
    public (string Name, string Address, string Group)? EditDevice(string title, string name, string address, string group)
    {
        var dialog = new DeviceDialog(title, name, address, group);
        if (!Show(dialog))
        {
            return null;
        }
        return (dialog.DeviceName, dialog.DeviceAddress, dialog.DeviceGroup);
    }

    /// <summary>The native dialog for browsing to a CSV file (null = cancelled).</summary>
    public string? PickCsvFile()
    {
        var dialog = new OpenFileDialog
        {
            Title = "FENTELIX — IMPORT DEVICES FROM A CSV FILE",
            Filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt|All files (*.*)|*.*",
            CheckFileExists = true,
            Multiselect = false,
        };
        // While another dialog is open, the picker is not shown and the result reads as cancelled.
        if (_isOpen)
        {
            return null;
        }
        _isOpen = true;
        try
        {
            // The dialog is owned by the main window once that is loaded.
            return (_owner.IsLoaded ? dialog.ShowDialog(_owner) : dialog.ShowDialog()) == true
                ? dialog.FileName
                : null;
        }
        finally
        {
            _isOpen = false;
        }
    }

    /// <summary>
    /// Asks where to put imported devices: add them to the open layout, or open
    /// a new one. Cancel leaves everything as it was.
    /// </summary>
    public ImportChoice AskImportDestination(int deviceCount)
    {
        // "1 DEVICE", "3 DEVICES"; zero gives "0 DEVICES".
        var were = deviceCount == 1 ? "1 DEVICE" : deviceCount + " DEVICES";
        var dialog = new TextDialog("IMPORT")
            .WithMessage("THE FILE HAS " + were + ".\nWHERE DO YOU WANT TO PUT THEM?")
            .WithSecondary("NEW LAYOUT", false)
            .WithPrimary("ADD TO THIS LAYOUT", false);
        // The return value is not needed here: only the choice is read. Anything but the two
        // buttons maps to Cancel.
        Show(dialog);
        return dialog.Choice switch
        {
            DialogChoice.Primary => ImportChoice.AddToLayout,
            DialogChoice.Secondary => ImportChoice.NewLayout,
            _ => ImportChoice.Cancel,
        };
    }

    /// <summary>The layout name dialog. Null = cancelled.</summary>
    public string? AskLayoutName(string title, string initial, Func<string, string?> validate)
    {
        var dialog = new TextDialog(title)
            .WithInput(initial, LayoutStore.NormalizeName, validate)
            .WithPrimary("◂ SAVE ▸", false);
        // Both checks are needed. A true result with a choice other than Primary still counts as
        // cancelled.
        if (!Show(dialog) || dialog.Choice != DialogChoice.Primary)
        {
            return null;
        }
        return dialog.Value;
    }

    /// <summary>Yes/No dialog. The destructive action uses warn=true.</summary>
    public bool Confirm(string title, string message, string okLabel, bool warn)
    {
        var dialog = new TextDialog(title).WithMessage(message).WithPrimary(okLabel, warn);
        return Show(dialog) && dialog.Choice == DialogChoice.Primary;
    }

    /// <summary>
    /// The unsaved-changes dialog. Cancel or closing the window keeps editing.
    /// </summary>
    public SaveChoice AskSave(string layoutName)
    {
        var dialog = new TextDialog("CHANGES NOT SAVED")
            .WithMessage("THE LAYOUT " + layoutName + " HAS CHANGES THAT ARE NOT SAVED.\nDO YOU WANT TO SAVE THEM?")
            .WithSecondary("DISCARD", true)
            .WithPrimary("◂ SAVE ▸", false);
        Show(dialog);
        return dialog.Choice switch
        {
            DialogChoice.Primary => SaveChoice.Save,
            DialogChoice.Secondary => SaveChoice.Discard,
            _ => SaveChoice.Cancel,
        };
    }

    /// <summary>
    /// The event log dialog. Null = cancelled. <paramref name="layoutName"/>
    /// only appears in the example file name.
    /// </summary>
    public LogSettings? EditLogSettings(LogSettings current, string defaultFolder, string layoutName)
    {
        var dialog = new LogDialog(current, defaultFolder, layoutName);
        return Show(dialog) ? dialog.Result : null;
    }

    /// <summary>A message with a single OK.</summary>
    public void Info(string title, string message)
    {
        var dialog = new TextDialog(title).WithMessage(message).WithoutCancel();
        Show(dialog);
    }

    /// <summary>The modal block: only one dialog at a time over the main window.</summary>
    private bool Show(System.Windows.Window dialog)
    {
        // A second request while one dialog is open is refused and reads as cancelled, rather than
        // stacking modal windows.
        if (_isOpen)
        {
            return false;
        }
        // WPF does not accept as Owner a window that has not been shown yet. Before that, for
        // example during a start-up import, the dialog is centred on the screen instead.
        if (_owner.IsLoaded)
        {
            dialog.Owner = _owner;
        }
        else
        {
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        _isOpen = true;
        try
        {
            // ShowDialog returns a nullable bool, so false and null both count as cancelled.
            return dialog.ShowDialog() == true;
        }
        finally
        {
            // Reset in finally: if a dialog threw, every later dialog would otherwise be refused.
            _isOpen = false;
        }
    }
}
