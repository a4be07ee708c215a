using System.IO;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// The shell layer: the chosen phase screen under the ring, the join and
/// verification layers above it, and toasts on top. Changes flow through the
/// core's observer.
internal sealed class ShellView : Grid
{
    readonly AppCore _core;
    readonly Window _window;
    readonly Grid _phase = new();
    readonly PhotoViewer _photos;
    string? _viewerPath;
    readonly Border _toast;
    readonly TextBlock _toastWords;
    readonly Button _toastAction;
    ulong? _toastActionId;
    ulong? _browserId;
    ulong? _toastId;
    bool _updateUp;
    SignInView? _signIn;
    VerifyView? _verify;
    MainView? _main;
    readonly JoinOverlay _join;
    readonly VerificationOverlay _verification;
    readonly AskOverlay _ask;
    readonly LockOverlay _lock;
    ulong? _linkId;
    ulong? _shareId;
    ulong? _contactId;

    /// The one live shell, for calls that come from system notifications.
    static ShellView? _current;

    /// Show the words of a system notification as a toast in the live window.
    public static void Say(string text)
    {
        var shown = _current;
        if (shown is null || text.Length == 0) return;
        shown.ShowWords(text, false, null);
    }

    /// Open a room from a system notification.
    public static void OpenChat(string roomId, string root)
    {
        var main = _current?._main;
        if (main is not null && roomId.Length > 0) main.OpenRoom(roomId, root);
    }

    public ShellView(AppCore core, Window window)
    {
        // The static calls always reach the most recently built shell.
        _current = this;
        _core = core;
        _window = window;
        Children.Add(_phase);
        Children.Add(new RingView(core));
        _join = new JoinOverlay(core);
        Children.Add(_join);
        _verification = new VerificationOverlay(core);
        Children.Add(_verification);
        _ask = new AskOverlay(core);
        _ask.Confirmed += kind =>
        {
            if (kind == AskKind.Leave) _main?.Close();
        };
        Children.Add(_ask);
        _lock = new LockOverlay(core, window, () => _main?.HeaderMark);
        // While locked, every key goes to the lock.
        PreviewKeyDown += (_, e) =>
        {
            // PreviewKeyDown reaches this shell before the focused control, so no key gets past
            // the lock.
            if (!_lock.Up) return;
            _lock.Press(e.Key);
            e.Handled = true;
        };

        _toastWords = Pieces.Words("", 15, Theme.Text, 500, wrap: true);
        _toastWords.VerticalAlignment = VerticalAlignment.Center;
        _toastAction = Pieces.Small("", false, Act);
        void Act()
        {
            // The action is sent at most once. The id is cleared before the fade.
            if (_toastActionId is { } id) _core.Send(new Core.Action.ToastAction(id));
            _toastActionId = null;
            Fade(0, () => _toast.Visibility = Visibility.Collapsed);
        }
        _toastAction.VerticalAlignment = VerticalAlignment.Center;
        _toastAction.Visibility = Visibility.Collapsed;
        // Tapping the button is the button, not a dismiss of the line above.
        _toastAction.Tapped += (_, e) => e.Handled = true;
        var toastRow = new Grid { ColumnSpacing = 12 };
        toastRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        toastRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        toastRow.Children.Add(_toastWords);
        Grid.SetColumn(_toastAction, 1);
        toastRow.Children.Add(_toastAction);
        _toast = new Border
        {
            Child = toastRow,
            Padding = new Thickness(16, 12, 16, 12),
            CornerRadius = new CornerRadius(20),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(24, 8, 24, 0),
            MaxWidth = 480,
            Visibility = Visibility.Collapsed,
        };
        _toast.Tapped += (_, _) => _toast.Visibility = Visibility.Collapsed;
        Children.Add(_toast);
        Children.Add(new GalleryGrid(core.Word(l => l.Close)));

        _photos = new PhotoViewer(core.Word(l => l.Close), core.Word(l => l.Save), window);
        _photos.Closed += () =>
        {
            // With no viewer in the core yet, closing is remembered and acted on when the viewer
            // arrives.
            if (_core.Shell?.Viewer is not null) _core.Send(new Core.Action.CloseViewer());
            else _photos.ClosedEarly = true;
        };
        Children.Add(_photos);
        Children.Add(_lock);

        core.Changed += state =>
        {
            if (state is State.Shell) Render();
        };
        // A render from the constructor has no XamlRoot yet, so the update dialog and popup
        // closing are skipped. This render on Loaded catches them up.
        Loaded += (_, _) => Render();
        Render();
    }

    /// Drop the shown chat view and release what it holds.
    private void DropMain()
    {
        _main?.Dispose();
        _main = null;
    }

    private void Render()
    {
        var shell = _core.Shell;
        switch (shell?.Phase)
        {
            // Each phase keeps its own view while the phase lasts and drops the views of the
            // others. Only the chat view holds resources to dispose.
            case ShellPhase.SignedOut s:
                _verify = null;
                DropMain();
                _signIn ??= Show(new SignInView(_core));
                _signIn.Update(s.V1);
                break;
            case ShellPhase.Verify v:
                _signIn = null;
                DropMain();
                _verify ??= Show(new VerifyView(_core));
                _verify.Update(v.V1);
                break;
            case ShellPhase.Ready:
                _signIn = null;
                _verify = null;
                _main ??= Show(new MainView(_core, _window));
                _main.ShellChanged();
                break;
            default:
                _signIn = null;
                _verify = null;
                DropMain();
                _phase.Children.Clear();
                break;
        }
        // With no shell state, overlays, links and the viewer are left as they are.
        if (shell is null) return;

        // Render runs on every core change, so each request carries an id. It is handled only when
        // the id is new, and never twice for the same id.
        if (shell.Browser is { } browser && browser.Id != _browserId && _core.Demo is null)
        {
            _browserId = browser.Id;
            // Without the core's loopback listener the redirect comes back as a protocol activation.
            if (!browser.Loopback) Activation.Register(browser.CallbackScheme);
            OpenLink(browser.Url);
        }
        if (shell.Toast is { } toast && toast.Id != _toastId) ShowToast(toast);

        // Read before the lock is updated, because Update raises Up. This is true only on the
        // render where a lock arrives and the overlay is not up yet, so open dialogs are closed
        // once, on that change.
        var wasLocked = shell.Lock is not null && !_lock.Up;
        _lock.Update(shell.Lock);
        if (wasLocked) CloseDialogs();
        _join.Update(shell.Join);
        _verification.Update(shell.Verification);
        _ask.Update(shell.Ask);

        if (shell.OpenLink is { } open && open.Id != _linkId)
        {
            // The id is stored before the async call starts, so a render during the await does not
            // open the link again.
            _linkId = open.Id;
            OpenAndTell(open);
        }
        if (shell.ShareFile is { } share && share.Id != _shareId)
        {
            _shareId = share.Id;
            SaveShared(share);
        }
        if (shell.AddContact is { } contact && contact.Id != _contactId)
        {
            _contactId = contact.Id;
            AddContact(contact);
        }
        // ShowUpdate is async. While its dialog is up, later renders must not stack a second one,
        // and no update is offered while locked.
        if (shell.Update is { Open: true } update && !_updateUp && shell.Lock is null)
            ShowUpdate(update);

        if (shell.Viewer is not { } view)
        {
            _viewerPath = null;
        }
        else
        {
            // The viewer is set up once per path. Later renders with the same path leave it alone.
            if (_core.Demo is null && view.Path != _viewerPath)
            {
                _viewerPath = view.Path;
                _photos.SaveLabel(_core.Word(l => l.Save));
                _photos.PlayLabel(_core.Word(l => l.Play));
                var image = view.Mime.StartsWith("image/", StringComparison.Ordinal);
                // Closed while still loading: don't show it, just release the viewer.
                if (_photos.ClosedEarly && (image || view.Post is not null))
                {
                    _photos.ClosedEarly = false;
                    _core.Send(new Core.Action.CloseViewer());
                    return;
                }
                if (view.Post is { } post && (image || _photos.ShowsPost))
                {
                    if (!_photos.Active) _photos.Begin(null, null, 4.0 / 3.0);
                    _photos.FromCore(post, view.Path, image);
                    _photos.Saveable(view.Path, view.Mime, view.Title, view.Save);
                }
                else if (!image)
                {
                    Documents.Opened(view.Path, view.Mime, view.Title);
                    OpenFile(view.Path);
                    _core.Send(new Core.Action.CloseViewer());
                }
                // Closed during a slow load: don't continue onto the full screen.
                else if (_photos.ClosedEarly)
                {
                    _photos.ClosedEarly = false;
                    _core.Send(new Core.Action.CloseViewer());
                }
                else
                {
                    if (!_photos.Active) _photos.Begin(null, null, 4.0 / 3.0);
                    _photos.Full(view.Path);
                    _photos.Saveable(view.Path, view.Mime, view.Title, view.Save);
                }
            }
        }
    }

    /// Close any transient dialog before the shell becomes locked.
    private void CloseDialogs()
    {
        if (XamlRoot is null) return;
        // A ContentDialog is hidden so its ShowAsync returns. Any other popup is simply closed.
        foreach (var popup in Microsoft.UI.Xaml.Media.VisualTreeHelper.GetOpenPopupsForXamlRoot(XamlRoot))
        {
            if (popup.Child is ContentDialog dialog) dialog.Hide();
            else popup.IsOpen = false;
        }
    }

    /// Open an https link, then tell the core the link was handled.
    private async void OpenAndTell(OpenLink link)
    {
        // Only https with a host is opened here. LinkOpened is sent in every case, so the core
        // never waits forever.
        if (_core.Demo is null && Uri.TryCreate(link.Url, UriKind.Absolute, out var uri) &&
            uri.Scheme == Uri.UriSchemeHttps && !string.IsNullOrEmpty(uri.Host))
        {
            try { await Windows.System.Launcher.LaunchUriAsync(uri); }
            catch (Exception) { /* nothing to open the link in */ }
        }
        _core.Send(new Core.Action.LinkOpened(link.Id));
    }

    /// Save the shared file somewhere the user names through the Save dialog.
    /// Cancelling the dialog sends `ShareDone` all the same — the shell is
    /// waiting on the answer.
    private async void SaveShared(ShareFile share)
    {
        try
        {
            if (_core.Demo is null && File.Exists(share.Path))
            {
                var picker = new Windows.Storage.Pickers.FileSavePicker
                {
                    SuggestedFileName = Path.GetFileNameWithoutExtension(share.Path),
                };
                var type = Path.GetExtension(share.Path);
                // An empty extension becomes .txt, since a file type choice needs one.
                picker.FileTypeChoices.Add(share.Title, [type.Length == 0 ? ".txt" : type]);
                // A desktop window carries no owner of its own; the picker needs ours.
                WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(_window));
                // Null means the dialog was cancelled.
                if (await picker.PickSaveFileAsync() is { } file)
                    await Task.Run(() => File.Copy(share.Path, file.Path, overwrite: true));
            }
        }
        catch (Exception) { /* the transfer file is already gone */ }
        _core.Send(new Core.Action.ShareDone(share.Id));
    }

    /// Open the contact card in whichever app takes `.vcf` files.
    /// Failing (or having no such app) sends `ShareDone` all the same.
    private async void AddContact(ShareFile contact)
    {
        try
        {
            if (_core.Demo is null && File.Exists(contact.Path)
                && Path.GetExtension(contact.Path).Equals(".vcf", StringComparison.OrdinalIgnoreCase))
            {
                // GetFileFromPathAsync takes only an absolute path.
                var file = await Windows.Storage.StorageFile.GetFileFromPathAsync(Path.GetFullPath(contact.Path));
                // The default handler for vCards opens the card without asking the user to pick an
                // app.
                await Windows.System.Launcher.LaunchFileAsync(file, new Windows.System.LauncherOptions { DisplayApplicationPicker = false });
            }
        }
        catch (Exception) { /* no app claims vCards on that device */ }
        _core.Send(new Core.Action.ShareDone(contact.Id));
    }

    /// <summary>
    /// Returns the view so callers can keep it with ??=.
    /// </summary>
    private T Show<T>(T view) where T : UIElement
    {
        _phase.Children.Clear();
        _phase.Children.Add(view);
        return view;
    }

    private void ShowToast(Toast toast)
    {
        _toastId = toast.Id;
        // The core hears ToastShown even when the text is empty and nothing is shown.
        _core.Send(new Core.Action.ToastShown(toast.Id));
        if (toast.Text.Length > 0)
            ShowWords(toast.Text, toast.IsError, toast.Id, toast.ActionLabel);
    }

    private int _shown;

    private async void ShowWords(string text, bool error, ulong? id, string? action = null)
    {
        // Each toast takes a new number. After the delay, only the latest toast hides the line, so
        // an older timer never cuts a newer toast short.
        var mine = ++_shown;
        // Only a non-empty label gets a button. Say passes no id, so its toasts never have one.
        _toastActionId = action is { Length: > 0 } ? id : null;
        _toastAction.Content = Pieces.Words(action ?? "", 13, Theme.Text, 600);
        _toastAction.Visibility = _toastActionId is null ? Visibility.Collapsed : Visibility.Visible;
        _toastWords.Text = text;
        _toastWords.Foreground = Theme.Brush(error ? Theme.Orange : Theme.Text);
        PlaceToast();
        _toast.Visibility = Visibility.Visible;
        // Starting from 0 makes each toast fade in, even over one already showing.
        _toast.Opacity = 0;
        Fade(1, null);
        // In demo mode a toast from the core stays up with no timer; only words from Say still
        // fade away.
        if (_core.Demo is not null && id is not null) return;
        // An action button keeps the toast up 6 s instead of 2.6 s.
        await Task.Delay(_toastActionId is null ? 2600 : 6000);
        if (_shown == mine) Fade(0, () => _toast.Visibility = Visibility.Collapsed);
    }

    /// Centre the feedback over the open room while one is showing — the side
    /// it keeps on a wide window — and over the whole area everywhere else.
    private void PlaceToast()
    {
        if (_main?.Detail(this) is { } detail)
        {
            // Width is the room pane less 48, kept within 160–480. A pane at X 300 and 600 wide
            // gives 480. A toast measuring 300 wide then gets a left margin of 300 + (600 − 300) /
            // 2 = 450.
            var width = Math.Max(160, Math.Min(480, detail.Width - 48));
            _toast.MaxWidth = width;
            // DesiredSize is only current after Measure, and the centring needs it.
            _toast.Measure(new Windows.Foundation.Size(width, double.PositiveInfinity));
            var toastWidth = Math.Min(width, _toast.DesiredSize.Width);
            _toast.HorizontalAlignment = HorizontalAlignment.Left;
            _toast.Margin = new Thickness(detail.X + (detail.Width - toastWidth) / 2, detail.Y + 64, 0, 0);
        }
        else
        {
            _toast.MaxWidth = 480;
            _toast.HorizontalAlignment = HorizontalAlignment.Center;
            _toast.Margin = new Thickness(24, 8, 24, 0);
        }
    }

    private async void ShowUpdate(AppUpdate update)
    {
        if (XamlRoot is null) return;
        _updateUp = true;
        var dialog = new ContentDialog
        {
            XamlRoot = XamlRoot,
            Title = update.Title,
            Content = Pieces.Words(update.Body, 15, Theme.TextSecondary, 400, wrap: true),
            PrimaryButtonText = update.UpdateLabel,
            CloseButtonText = update.LaterLabel,
            DefaultButton = ContentDialogButton.Primary,
            RequestedTheme = ElementTheme.Dark,
        };
        PopupScale.Dialog(dialog);
        try
        {
            if (await dialog.ShowAsync() == ContentDialogResult.Primary)
                FenteLix.Host.Updates.Now(_core, update);
            else _core.Send(new Core.Action.UpdateLater());
        }
        catch (Exception) { _core.Send(new Core.Action.UpdateLater()); }
        finally { _updateUp = false; }
    }

    private void Fade(double to, System.Action? then = null)
    {
        var animation = new Microsoft.UI.Xaml.Media.Animation.DoubleAnimation
        {
            To = to,
            Duration = TimeSpan.FromMilliseconds(200),
        };
        Microsoft.UI.Xaml.Media.Animation.Storyboard.SetTarget(animation, _toast);
        Microsoft.UI.Xaml.Media.Animation.Storyboard.SetTargetProperty(animation, "Opacity");
        var board = new Microsoft.UI.Xaml.Media.Animation.Storyboard();
        board.Children.Add(animation);
        // The follow-up runs only after the fade ends, so the toast is collapsed once it is
        // invisible.
        if (then is not null) board.Completed += (_, _) => then();
        board.Begin();
    }

    /// Open a link, but only where a link is allowed to go: a web address, or
    /// a store product page when asked for one.
    public static void OpenLink(string url, bool storePage = false)
    {
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return;
        // http is allowed here as well as https. UNC forms are refused.
        var web = (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
                  && !string.IsNullOrEmpty(uri.Host) && !uri.IsUnc;
        // A store page is accepted only when the caller asks for one, and only its pdp host.
        var store = storePage && uri.Scheme == "ms-windows-store" && uri.Host == "pdp";
        if (!web && !store) return;
        // The parsed, normalised form is launched, not the raw text.
        Launch(uri.AbsoluteUri);
    }

    /// Open a local file. Only a fully qualified, local, existing path is taken.
    /// A file of a passive type is marked as coming from the Internet and opened
    /// in its own app; any other file is only shown selected in Explorer,
    /// never run.
    public static void OpenFile(string path)
    {
        // Both \\ and // prefixes are refused, so no network share is reached.
        if (!Path.IsPathFullyQualified(path) || path.StartsWith("\\\\", StringComparison.Ordinal)
            || path.StartsWith("//", StringComparison.Ordinal) || !File.Exists(path)) return;
        var full = Path.GetFullPath(path);
        if (PassiveTypes.Contains(Path.GetExtension(full)))
        {
            // The mark is written before launch, so the opening app sees it.
            MarkFromInternet(full);
            Launch(full);
            return;
        }
        try
        {
            // Explorer is started by its full path in the Windows folder without the shell.
            // /select only highlights the file and never runs it.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe"),
                    "/select,\"" + full + "\"")
                { UseShellExecute = false });
        }
        catch (System.ComponentModel.Win32Exception) { /* Explorer unavailable */ }
    }

    /// File types that are opened directly in their own app.
    private static readonly HashSet<string> PassiveTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        ".png", ".gif", ".webp", ".jpg", ".jpeg", ".bmp", ".tif", ".tiff", ".heic", ".heif", ".avif",
        ".mp4", ".m4v", ".mov", ".webm", ".mkv", ".avi", ".wmv", ".ogg", ".oga", ".opus",
        ".mp3", ".m4a", ".aac", ".wav", ".flac", ".wma",
        ".pdf", ".txt", ".md", ".csv", ".rtf", ".docx", ".doc", ".xlsx", ".xls", ".pptx", ".ppt",
        ".odt", ".ods", ".odp",
    };

    /// Write a `Zone.Identifier` alternate data stream marking the file as from
    /// the Internet zone (zone 3), so the app that opens it treats it with the
    /// caution due to a download. Failures (FAT, read-only, insufficient
    /// rights) leave the file unmarked.
    private static void MarkFromInternet(string path)
    {
        try
        {
            // The :Zone.Identifier suffix names the alternate stream. Writing replaces any mark
            // already there.
            File.WriteAllText(path + ":Zone.Identifier", "[ZoneTransfer]\r\nZoneId=3\r\n");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or NotSupportedException)
        {
            // Best-effort; the file still opens, just unmarked.
        }
    }

    /// Ask the OS to open `target`, where `target` is whatever was allowed.
    private static void Launch(string target)
    {
        try
        {
            // UseShellExecute lets the OS choose the app for a URL or document.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(target) { UseShellExecute = true });
        }
        catch (System.ComponentModel.Win32Exception) { /* no app will take it */ }
    }
}
