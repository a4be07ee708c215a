using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using FenteLix.Models;
using FenteLix.Services;
using static System.Windows.Visibility;

namespace FenteLix.Views;

/// <summary>
/// The event log window: the level, the format, the file size cap, the file
/// name pattern and extension, and the folder where the files are written.
/// The chosen level is explained below its combo, and an example file name
/// is shown as the values change.
/// </summary>
public partial class LogDialog : Window
{
    private readonly string _defaultFolder;
    private readonly string _layoutName;
    /// <summary>
    /// One timestamp for the life of the dialog, so the example file name does not change on each
    /// keystroke.
    /// </summary>
    private readonly DateTime _opened = DateTime.Now;
    /// <summary>
    /// Setting ItemsSource and SelectedItem in the constructor raises the change handlers before
    /// every box is filled. Until this is set, Refresh does nothing and Format_Changed leaves the
    /// saved extension as stored.
    /// </summary>
    private bool _ready;

    /// <summary>The settings the user left the window with (valid only when the dialog result is true).</summary>
    public LogSettings Result { get; private set; } = new();

    public LogDialog(LogSettings current, string defaultFolder, string layoutName)
    {
        InitializeComponent();
        WindowHelper.UseDarkTitleBar(this);
        _defaultFolder = defaultFolder;
        _layoutName = layoutName;
        var options = LogOptions.From(current, defaultFolder);

        LevelBox.ItemsSource = LogLevels.Names;
        LevelBox.SelectedItem = LogLevels.NameOf(LogLevels.Parse(current.Level));

        FormatBox.ItemsSource = LogLevels.FormatNames;
        FormatBox.SelectedItem = LogLevels.NameOf(options.Format);

        SizeBox.ItemsSource = LogLevels.SizesMb;
        SizeBox.SelectedItem = options.MaxFileMb;

        ExtensionBox.ItemsSource = LogLevels.Extensions;
        ExtensionBox.SelectedItem = options.Extension;

        // An empty folder is the default one; the text box shows it in full, so
        // what is going to happen on disk is never a secret.
        FolderBox.Text = string.IsNullOrWhiteSpace(current.Folder) ? defaultFolder : current.Folder.Trim();
        // An empty pattern, or one that cannot be used, shows the default one.
        PatternBox.Text = LogFileName.Validate(current.Pattern) == null ? current.Pattern.Trim() : "{app}_{date}_{n}";

        TokenText.Text = "TOKENS: {app} {layout} {date} {time} {level} {n}\n"
                       + "{n} IS THE FILE NUMBER. IF THE PATTERN DOES NOT HAVE IT, THE APP ADDS IT AT THE END.";

        _ready = true;
        Refresh();
        Loaded += (_, _) => LevelBox.Focus();
    }

    private LogLevel SelectedLevel => LogLevels.Parse(LevelBox.SelectedItem as string);
    private LogFormat SelectedFormat => LogLevels.ParseFormat(FormatBox.SelectedItem as string);
    /// <summary>
    /// Falls back to the first extension when nothing is selected.
    /// </summary>
    private string SelectedExtension => ExtensionBox.SelectedItem as string ?? LogLevels.Extensions[0];
    private string FolderText => FolderBox.Text.Trim();

    private void Input_Changed(object sender, RoutedEventArgs e) => Refresh();

    private void Format_Changed(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (_ready)
        {
            // Choosing a format moves the extension with it.
            ExtensionBox.SelectedItem = LogLevels.ExtensionFor(SelectedFormat);
        }
        Refresh();
    }

    private void Refresh()
    {
        if (!_ready)
        {
            return;
        }
        LevelText.Text = LogLevels.Describe(SelectedLevel);
        // Any edit clears the error shown, even if it was about another field.
        HideError();
        // An unusable pattern only blanks the example here. Its message appears when OK is
        // pressed.
        if (LogFileName.Validate(PatternBox.Text) != null)
        {
            ExampleText.Text = "---";
            return;
        }
        var values = new LogNameValues(_layoutName, _opened, _opened, SelectedLevel);
        var file = LogFileName.Example(PatternBox.Text, SelectedExtension, values);
        // With a usable folder, the example shows the full path.
        ExampleText.Text = LogOptions.ValidateFolder(FolderText) == null ? Path.Combine(FolderText, file) : file;
    }

    private void Browse_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFolderDialog
        {
            Title = "FENTELIX — FOLDER FOR THE LOG FILES",
            Multiselect = false,
        };
        // The folder may not exist yet: point at the nearest one that does.
        var existing = NearestExistingFolder(FolderText);
        if (existing != null)
        {
            dialog.InitialDirectory = existing;
        }
        // Owned by this dialog, so the picker stays on top of it.
        if (dialog.ShowDialog(this) == true)
        {
            FolderBox.Text = dialog.FolderName;
        }
    }

    private void OpenFolder_Click(object sender, RoutedEventArgs e)
    {
        var folder = FolderText;
        var error = LogOptions.ValidateFolder(folder);
        if (error != null)
        {
            ShowError(error, FolderBox);
            return;
        }
        if (!Directory.Exists(folder))
        {
            ShowError("THE FOLDER DOES NOT EXIST YET. THE APP MAKES IT WHEN LOGGING STARTS.", null);
            return;
        }
        try
        {
            // UseShellExecute is needed for a folder path to open in the shell rather than be run.
            // The returned process may be null, and its handle is only released.
            Process.Start(new ProcessStartInfo { FileName = folder, UseShellExecute = true })?.Dispose();
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or IOException)
        {
            ShowError("WINDOWS CANNOT OPEN THE FOLDER.", null);
        }
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        var folder = FolderText;
        var folderError = LogOptions.ValidateFolder(folder);
        if (folderError != null)
        {
            ShowError(folderError, FolderBox);
            return;
        }
        var patternError = LogFileName.Validate(PatternBox.Text);
        if (patternError != null)
        {
            ShowError(patternError, PatternBox);
            return;
        }
        // A folder that exists is not necessarily one that can be written to:
        // with logging on, the dialog checks it before closing.
        if (SelectedLevel != LogLevel.Off && LogFileSink.CheckFolder(folder) is { } unusable)
        {
            ShowError(unusable, FolderBox);
            return;
        }

        Result = new LogSettings
        {
            Level = LogLevels.NameOf(SelectedLevel),
            Format = LogLevels.NameOf(SelectedFormat),
            // The default folder is stored as null.
            Folder = SameFolder(folder, _defaultFolder) ? null : folder,
            Pattern = PatternBox.Text.Trim(),
            Extension = SelectedExtension,
            MaxFileMb = SizeBox.SelectedItem is int mb ? mb : 5,
        };
        DialogResult = true;
    }

    private void ShowError(string message, System.Windows.Controls.TextBox? source)
    {
        ErrorText.Text = "> " + message;
        ErrorText.Visibility = Visible;
        if (source != null)
        {
            source.Focus();
            source.SelectAll();
        }
    }

    private void HideError() => ErrorText.Visibility = Collapsed;

    private static bool SameFolder(string a, string b)
    {
        static string Clean(string path) => path.Trim().TrimEnd('\\', '/');
        return string.Equals(Clean(a), Clean(b), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The deepest folder of the path that exists, so the picker can open there.</summary>
    private static string? NearestExistingFolder(string folder)
    {
        // For an unusable folder there is no starting point, and the picker opens at its own
        // default.
        if (LogOptions.ValidateFolder(folder) != null)
        {
            return null;
        }
        try
        {
            // Walks up one level at a time. For C:\a\b\c where only C:\a exists, it returns C:\a.
            // GetDirectoryName gives null past the root, which ends the loop.
            for (var current = folder; !string.IsNullOrEmpty(current); current = Path.GetDirectoryName(current))
            {
                if (Directory.Exists(current))
                {
                    return current;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or ArgumentException or UnauthorizedAccessException)
        {
        }
        // Also reached when the path cannot be probed: the picker then opens at its default.
        return null;
    }
}
