/*
 * Shows a modal overlay with a header and an embedded WebView2 that runs a network's web login in
 * a throwaway profile folder. The constructor builds the layout and calls Start. Start sweeps old
 * profile folders, creates a browser environment in a fresh folder, configures it, injects the
 * page script and navigates. Navigation events, a two-second timer and web messages from trusted
 * HTTPS hosts send AppCore the current URL, the cookies of the listed domains and the message
 * text. End sets _done, which makes the pending async steps and handlers return early, then closes
 * the browser and keeps retrying deletion of the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Windows.System;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>
/// An embedded browser for network logins. Found cookies and postmessages go to Go,
/// never into the page.
///
/// The profile lives in a folder that is deleted when the screen closes and again
/// swept at every open.
/// </summary>
internal sealed class WebLogin
{
    private readonly AppCore _core;
    private readonly WebLoginPage _page;
    private readonly TextBlock _title;
    private readonly TextBlock _error;
    /// <summary>
    /// Per-instance profile folder under Root, made unique by a GUID in "N" form (32 hex digits
    /// without hyphens).
    /// </summary>
    private readonly string _folder;
    private CoreWebView2Environment _environment;
    /// <summary>
    /// Set only by End; it is checked after every await so that work finishing after close does
    /// nothing.
    /// </summary>
    private bool _done;
    private readonly WebView2 _web = new WebView2
    {
        DefaultBackgroundColor = Theme.Ground
    };
    /// <summary>
    /// Polls cookies every two seconds; it is started only once Start has issued the first
    /// navigation, and End stops it.
    /// </summary>
    private readonly DispatcherTimer _timer = new DispatcherTimer
    {
        Interval = TimeSpan.FromSeconds(2)
    };

    public Grid View { get; } = new Grid
    {
        Background = Theme.Brush(Theme.C(0x99000000u))
    };

    public WebLogin(AppCore core, BridgeNetwork network, WebLoginPage page, System.Action cancel)
    {
        _core = core;
        _page = page;
        _folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        // Marking taps handled stops taps inside the overlay from bubbling up to the containers
        // that host it.
        View.Tapped += delegate(object _, TappedRoutedEventArgs e)
        {
            e.Handled = true;
        };
        Grid header = new Grid
        {
            Padding = new Thickness(16, 10, 10, 10),
            ColumnSpacing = 12,
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(0, 0, 0, 1)
        };
        // Badge and cancel button take their natural width, and the title column takes the rest.
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        FrameworkElement badge = ChatListPane.BridgeBadge(new Bridge(network, ""), 30, false);
        badge.VerticalAlignment = VerticalAlignment.Center;
        header.Children.Add(badge);
        StackPanel texts = new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center
        };
        _title = Pieces.Words(page.Title, 17, Theme.Text, 600, null, false);
        texts.Children.Add(_title);
        // The error line starts empty and collapsed; Update shows it when the state carries an
        // error.
        _error = Pieces.Words("", 13, Theme.Orange, 500, null, true);
        _error.Visibility = Visibility.Collapsed;
        texts.Children.Add(_error);
        Grid.SetColumn(texts, 1);
        header.Children.Add(texts);
        Button cancelButton = Pieces.Small(page.Cancel, false, cancel, false);
        cancelButton.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(cancelButton, 2);
        header.Children.Add(cancelButton);
        Grid body = new Grid();
        body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        body.Children.Add(header);
        Grid.SetRow(_web, 1);
        body.Children.Add(_web);
        View.Children.Add(new Border
        {
            Child = body,
            Margin = new Thickness(24),
            MaxWidth = 960,
            CornerRadius = new CornerRadius(22),
            Background = Theme.Brush(Theme.Ground),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch
        });
        // Escape runs the same cancel action as the header button, once the key event bubbles up
        // to View.
        View.KeyDown += delegate(object _, KeyRoutedEventArgs e)
        {
            if (e.Key != VirtualKey.Escape)
            {
                return;
            }
            e.Handled = true;
            cancel();
        };
        _timer.Tick += delegate(object _, object __)
        {
            SendCookies();
        };
        // Start is async void, so the constructor returns before the browser is ready.
        Start();
    }

    public void Update(ConnectState state, WebLoginPage page)
    {
        _title.Text = page.Title;
        _error.Text = state.Error ?? "";
        string error = state.Error;
        // Both a null and an empty error collapse the line.
        _error.Visibility = error != null && error.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Shared temp parent for all profile folders, which CleanLeftovers empties.
    /// </summary>
    private static readonly string Root = Path.Combine(Path.GetTempPath(), "fentelix", "web-login");
    private void OnBrowserProcessExited(CoreWebView2Environment a, CoreWebView2BrowserProcessExitedEventArgs b)
    {
        // Once the browser process has exited it no longer holds the profile files, so deletion
        // can succeed here.
        Delete(_folder);
    }
    private void OnWebMessage(CoreWebView2 a, CoreWebView2WebMessageReceivedEventArgs e)
    {
        Message(e);
    }
    private void OnFrameCreated(CoreWebView2 a, CoreWebView2FrameCreatedEventArgs e)
    {
        // Messages posted from iframes arrive on the frame, not on CoreWebView2, so each frame is
        // routed through the same Message check.
        e.Frame.WebMessageReceived += delegate(CoreWebView2Frame _, CoreWebView2WebMessageReceivedEventArgs m)
        {
            Message(m);
        };
    }
    private void OnNavigationCompleted(CoreWebView2 a, CoreWebView2NavigationCompletedEventArgs b)
    {
        // Navigation, source and history events all report, so in-page route changes send the URL
        // and cookies as well as full loads do.
        Report();
    }
    private void OnSourceChanged(CoreWebView2 a, CoreWebView2SourceChangedEventArgs b)
    {
        Report();
    }
    private void OnHistoryChanged(CoreWebView2 a, object b)
    {
        Report();
    }
    private async void Start()
    {
        try
        {
            // The sweep must come before creating this instance's folder, or the new folder would
            // be deleted with the leftovers.
            CleanLeftovers();
            Directory.CreateDirectory(_folder);
            // A null browser folder uses the installed runtime; the user data, and so all cookies,
            // live in _folder.
            _environment = await CoreWebView2Environment.CreateWithOptionsAsync(null, _folder, new CoreWebView2EnvironmentOptions());
            // End may have run during the await; continuing would configure a closed control.
            if (_done)
                return;
            _environment.BrowserProcessExited += OnBrowserProcessExited;
            await _web.EnsureCoreWebView2Async(_environment);
            if (_done)
                return;
            CoreWebView2 web = _web.CoreWebView2;
            web.Profile.PreferredColorScheme = CoreWebView2PreferredColorScheme.Dark;
            string userAgent = _page.UserAgent;
            if (userAgent != null && userAgent.Length > 0)
            {
                web.Settings.UserAgent = userAgent;
            }
            web.Settings.AreDevToolsEnabled = false;
            web.Settings.IsStatusBarEnabled = false;
            // Password and form autofill are off, so entered credentials are not saved into the
            // profile.
            web.Settings.IsPasswordAutosaveEnabled = false;
            web.Settings.IsGeneralAutofillEnabled = false;
            // The script is registered before the first Navigate, so it runs in every document,
            // including the first.
            await web.AddScriptToExecuteOnDocumentCreatedAsync(_page.Script);
            if (_done)
                return;
            web.WebMessageReceived += OnWebMessage;
            web.FrameCreated += OnFrameCreated;
            web.NavigationCompleted += OnNavigationCompleted;
            web.SourceChanged += OnSourceChanged;
            web.HistoryChanged += OnHistoryChanged;
            // New windows are never opened: HTTPS targets load in this view and any other scheme
            // is dropped.
            web.NewWindowRequested += delegate(CoreWebView2 a, CoreWebView2NewWindowRequestedEventArgs e)
            {
                e.Handled = true;
                if (Uri.TryCreate(e.Uri, UriKind.Absolute, out var result) && result.Scheme == Uri.UriSchemeHttps)
                {
                    web.Navigate(e.Uri);
                }
            };
            web.Navigate(_page.Url);
            _timer.Start();
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Nothing is handed to Go from a foreign origin.
    /// </summary>
    private void Message(CoreWebView2WebMessageReceivedEventArgs e)
    {
        // Nothing is sent after End or from an untrusted source.
        if (_done || !Trusted(e.Source))
        {
            return;
        }
        string text;
        try
        {
            // Messages posted as JSON objects rather than strings make this throw
            // ArgumentException and are dropped.
            text = e.TryGetWebMessageAsString();
        }
        catch (ArgumentException)
        {
            return;
        }
        if (text != null)
        {
            _core.Send(new Core.Action.ConnectWebMessage(text));
        }
    }
    /// <summary>
    /// Accepts only HTTPS sources whose host equals, or is a subdomain of, a cookie domain (leading
    /// dot removed) or the login URL's host; empty entries are skipped. With ".example.com", the
    /// host web.example.com matches, but badexample.com does not, because "." must precede the
    /// domain.
    /// </summary>
    private bool Trusted(string source)
    {
        if (Uri.TryCreate(source, UriKind.Absolute, out var result) && result.Scheme == Uri.UriSchemeHttps)
        {
            string host = result.Host;
            string pageHost = Uri.TryCreate(_page.Url, UriKind.Absolute, out var page) ? page.Host : "";
            return _page.CookieDomains.Select(d => d.TrimStart('.')).Append(pageHost).Any(d => d.Length > 0 && (host.Equals(d, StringComparison.OrdinalIgnoreCase) || host.EndsWith("." + d, StringComparison.OrdinalIgnoreCase)));
        }
        return false;
    }
    /// <summary>
    /// Sends the current URL, then the cookies; nothing is sent before CoreWebView2 exists.
    /// </summary>
    private async Task Report()
    {
        if (_done)
        {
            return;
        }
        CoreWebView2 coreWebView = _web.CoreWebView2;
        if (coreWebView != null)
        {
            _core.Send(new Core.Action.ConnectWebPage(coreWebView.Source));
            await SendCookies();
        }
    }
    private async Task SendCookies()
    {
        if (_done)
            return;
        CoreWebView2 coreWebView = _web.CoreWebView2;
        // With no cookie domains, not even an empty list is sent.
        if (coreWebView == null || _page.CookieDomains.Length == 0)
            return;
        try
        {
            List<WebCookie> cookies = new List<WebCookie>();
            // Overlapping domains can return the same cookie twice; the (name, domain) pair keeps
            // the first one found.
            HashSet<(string, string)> added = new HashSet<(string, string)>();
            foreach (string d in _page.CookieDomains)
            {
                IReadOnlyList<CoreWebView2Cookie> result = await coreWebView.CookieManager.GetCookiesAsync("https://" + d.TrimStart('.'));
                if (_done)
                    return;
                foreach (CoreWebView2Cookie item in result)
                {
                    if (added.Add((item.Name, item.Domain)))
                        cookies.Add(new WebCookie(item.Name, item.Domain, item.Value));
                }
            }
            // The full list is sent every time, even when empty or unchanged; a failure drops only
            // this round, and the next tick retries.
            _core.Send(new Core.Action.ConnectWebCookies(cookies.ToArray()));
        }
        catch (Exception)
        {
        }
    }
    public void End()
    {
        // Repeated calls do nothing.
        if (_done)
        {
            return;
        }
        _done = true;
        _timer.Stop();
        try
        {
            // A failing Close is ignored so that the rest of the cleanup still runs.
            _web.Close();
        }
        catch (Exception)
        {
        }
        string folder = _folder;
        // The browser process may still hold files, so deletion is retried in the background up to
        // ten times, one second apart, and stops once the folder is gone.
        Task.Run(async delegate
        {
            for (int i = 0; i < 10 && Directory.Exists(folder); i++)
            {
                await Task.Delay(1000).ConfigureAwait(continueOnCapturedContext: false);
                Delete(folder);
            }
        });
    }
    /// <summary>
    /// A missing folder is fine; IO and access errors are swallowed, leaving the folder for a later
    /// CleanLeftovers sweep.
    /// </summary>
    private static void Delete(string folder)
    {
        try
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, recursive: true);
            }
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
    /// <summary>
    /// Removes every subfolder under Root; folders that are still locked stay until a later sweep.
    /// </summary>
    private static void CleanLeftovers()
    {
        if (Directory.Exists(Root))
        {
            foreach (string folder in Directory.GetDirectories(Root))
            {
                Delete(folder);
            }
        }
    }
}
