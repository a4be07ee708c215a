using FenteLix.Models;

namespace FenteLix.ViewModels;

public enum SaveChoice { Save, Discard, Cancel }

/// What to do with layouts picked in an import file.
public enum ImportChoice { AddToLayout, NewLayout, Cancel }

/// <summary>
/// A null result or Cancel means the user backed out.
/// </summary>
public interface IDialogs
{
    SaveChoice AskSave(string layoutName);
    bool Confirm(string title, string message, string okLabel, bool warn);
    void Info(string title, string message);
    (string Name, string Address, string Group)? EditDevice(
        string title, string name, string address, string group);
    /// <summary>
    /// validate returns an error message, or null when the name is accepted, in the same shape as
    /// TargetAddress.Validate.
    /// </summary>
    string? AskLayoutName(string title, string initial, Func<string, string?> validate);
    LogSettings? EditLogSettings(LogSettings current, string defaultFolder, string layoutName);
    /// A chosen .csv export to load, or null on cancel.
    string? PickCsvFile();
    ImportChoice AskImportDestination(int deviceCount);
}
