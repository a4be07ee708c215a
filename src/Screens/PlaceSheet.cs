/*
 * Shows a modal sheet for sending a place to a room: the user's current position, a place found by
 * search or from a demo list, or a live-location session to start or stop. The constructor builds
 * the card, wires the debounced search box, shows the modal, and then either takes a demo position
 * and place list or starts a permission request and position fix. Locate and Search update shared
 * fields (_here, _found, _asking, _denied, _searched), and each change is followed by Draw, which
 * rebuilds the row list from that state. Each send, start or stop action posts one action to the
 * core and then calls Close, which hides the modal and clears the static slot so Open works again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// The sheet for sending a place to a room or sharing a live location there.
internal sealed class PlaceSheet
{
    /// <summary>
    /// Holds the open sheet. Open refuses to create another while it is set, and Close clears it,
    /// so only one sheet exists at a time.
    /// </summary>
    private static PlaceSheet _shown;
    private readonly AppCore _core;
    private readonly MainView _main;
    private readonly string _roomId;
    private readonly string _root;
    private readonly LocationSheet _sheet;
    private readonly Grid _host = new Grid();
    private readonly StackPanel _group = new StackPanel();
    private readonly TextBox _search = new TextBox();
    /// <summary>
    /// Debounce timer. Each keystroke restarts it, so Search runs only after typing pauses for 400
    /// ms; typing four letters quickly gives one search, not four.
    /// </summary>
    private readonly DispatcherTimer _wait = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(400) };
    /// <summary>
    /// Stays null until a fix arrives or the demo sets it. While it is null, the current-location
    /// row has no tap action.
    /// </summary>
    private Position _here;
    private FoundPlace[] _found = Array.Empty<FoundPlace>();
    private bool _searched;
    /// <summary>
    /// Search request counter. Each Search keeps its own value so that only the newest request's
    /// results are applied.
    /// </summary>
    private int _asked;
    private bool _denied;
    /// <summary>
    /// True while the permission prompt is pending. Draw then shows the permission reason instead
    /// of the accuracy text.
    /// </summary>
    private bool _asking;
    /// <summary>
    /// Set only in demo mode. It then replaces both the position lookup and the backend search.
    /// </summary>
    private readonly LocationPlaces _demo;
    private bool _closed;

    private PlaceSheet(AppCore core, MainView main, string roomId, string root, LocationSheet sheet)
    {
        _core = core;
        _main = main;
        _roomId = roomId;
        _root = root;
        _sheet = sheet;
        if (core.Demo is not null)
        {
            DemoLocation demo = FentelixCoreMethods.DemoLocation(CoreSetup.Languages);
            _here = demo.Here;
            _demo = demo.Places;
        }

        StackPanel column = new StackPanel { Spacing = Theme.SheetGap };
        column.Children.Add(new Border { Width = Theme.SheetGrabberWidth, Height = Theme.SheetGrabberHeight, CornerRadius = new CornerRadius(2.5), Background = Theme.Brush(Theme.SheetGrabber), HorizontalAlignment = HorizontalAlignment.Center });
        Grid header = new Grid();
        TextBlock title = Pieces.Words(sheet.Title, 17, Theme.Text, 600, wrap: false);
        title.VerticalAlignment = VerticalAlignment.Center;
        header.Children.Add(title);
        Button close = Pieces.GlassClose(core.Word(static l => l.Close), Close, Theme.SheetClose);
        close.HorizontalAlignment = HorizontalAlignment.Right;
        header.Children.Add(close);
        column.Children.Add(header);

        _search.PlaceholderText = sheet.Search;
        _search.FontSize = 16;
        _search.FontFamily = Theme.Inter;
        _search.Padding = new Thickness(14, 10, 14, 10);
        _search.CornerRadius = new CornerRadius(Theme.SheetFieldRadius);
        _search.BorderThickness = new Thickness(0);
        _search.IsSpellCheckEnabled = false;
        _search.IsTextPredictionEnabled = false;
        SolidColorBrush field = Theme.Brush(Theme.SheetField);
        _search.Background = field;
        // The field keeps its fill on hover and focus and shows no focus border.
        _search.Resources["TextControlBackgroundFocused"] = field;
        _search.Resources["TextControlBackgroundPointerOver"] = field;
        _search.Resources["TextControlBorderThemeThicknessFocused"] = new Thickness(0);
        AutomationProperties.SetName(_search, sheet.Search);
        // Stopping and then starting restarts the interval from zero on every change.
        _search.TextChanged += (_, _) => { _wait.Stop(); _wait.Start(); };
        // Stopping first makes each tick one-shot; the timer fires again only after the next text
        // change.
        _wait.Tick += (_, _) => { _wait.Stop(); Search(); };
        column.Children.Add(_search);

        column.Children.Add(new Border
        {
            Child = new ScrollViewer { Content = _group, MaxHeight = 380, VerticalScrollBarVisibility = ScrollBarVisibility.Auto },
            CornerRadius = new CornerRadius(Theme.SheetGroupRadius),
            Background = Theme.Brush(Theme.SheetGroup),
        });

        // The live note is appended only when it is non-empty.
        column.Children.Add(Pieces.Words(sheet.LiveNote is { Length: > 0 } live ? sheet.Note + " " + live : sheet.Note, 13, Theme.TextSecondary));

        Border card = new Border
        {
            Child = column,
            Width = Theme.SheetWidth,
            Margin = new Thickness(24),
            Padding = new Thickness(Theme.SheetPadH, Theme.SheetPadTop, Theme.SheetPadH, Theme.SheetPadBottom),
            CornerRadius = new CornerRadius(Theme.SheetRadius),
            Background = Theme.Brush(Theme.SurfaceRaised),
            BorderBrush = Theme.Brush(Theme.SheetRim),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // Marks taps inside the card as handled so they don't bubble up to _host, whose tap
        // handler closes the sheet.
        card.Tapped += static (_, e) => e.Handled = true;
        _host.Background = Theme.Brush(Theme.C(0x99000000));
        _host.Tapped += (_, _) => Close();
        _host.Children.Add(card);
        _host.KeyDown += (_, e) =>
        {
            if (e.Key != Windows.System.VirtualKey.Escape) return;
            e.Handled = true;
            Close();
        };

        // Drawing before ShowModal means the list is already filled when the sheet first appears.
        Draw();
        main.ShowModal(_host);
        // Focus waits for Loaded, when the box is in the visual tree.
        _search.Loaded += (_, _) => _search.Focus(FocusState.Programmatic);
        // Outside demo mode, the permission request and position fix start right away, without
        // being awaited.
        if (_demo is null) Locate();
    }

    /// Opens at most one sheet; a second open is ignored while one is shown.
    public static void Open(AppCore core, MainView main, string roomId, string root, LocationSheet sheet)
    {
        if (_shown is not null) return;
        _shown = new PlaceSheet(core, main, roomId, root, sheet);
    }

    private void Close()
    {
        // Close can be reached from the backdrop, Escape, the close button and every send action.
        // The flag turns repeat calls into no-ops, and the async continuations check it too.
        if (_closed) return;
        _closed = true;
        _wait.Stop();
        _main.HideModal(_host);
        _shown = null;
    }

    private async void Locate()
    {
        _asking = true;
        Draw();
        bool granted = await PlaceSearch.Ask();
        _asking = false;
        // The sheet may have closed while the prompt was open. In that case it returns without
        // drawing.
        if (_closed) return;
        if (!granted)
        {
            _denied = true;
            Draw();
            return;
        }
        // Redrawing here drops the permission reason from the current-location row while the fix
        // is awaited.
        Draw();
        Position here = await PlaceSearch.Here();
        // A refining fix is accepted; losing the signal keeps the one already on screen.
        if (here is not null) _here = here;
        if (!_closed) Draw();
    }

    private async void Search()
    {
        string text = _search.Text.Trim();
        // Each call raises the counter and keeps its own number. For example, if "pa" is sent as
        // request 1 and "park" as request 2, and "pa" answers last, then 1 != 2 and those results
        // are dropped.
        int asked = ++_asked;
        // Demo mode and empty text make no backend call. _searched is true only for non-empty
        // text, so the no-results note can still show while the demo list is being filtered.
        if (_demo is not null || text.Length == 0)
        {
            _found = Array.Empty<FoundPlace>();
            _searched = text.Length > 0;
            Draw();
            return;
        }
        // The search is centred on _here, which may still be null if no fix has arrived, and asks
        // for up to 20 results.
        FoundPlace[] found = await PlaceSearch.Find(text, _here, 20);
        if (_closed || asked != _asked) return;
        _found = found;
        _searched = true;
        Draw();
    }

    private void Draw()
    {
        // Every call rebuilds the list from the current state, so any state change only needs a
        // Draw.
        _group.Children.Clear();
        LocationPlaces view;
        if (_demo is not null)
        {
            // The demo's list filters by the text like the backend's search would.
            string text = _search.Text.Trim();
            // The `with` expression yields a copy of the demo record with only the places whose
            // title or address contains the text.
            view = text.Length == 0
                ? _demo
                : _demo with { Places = _demo.Places.Where(p => Matches(p.Title, text) || Matches(p.Address, text)).ToArray() };
        }
        else view = FentelixCoreMethods.LocationPlaces(_here, _found);

        // When permission is denied, a note and a settings button replace the current-location and
        // live rows. Place rows are still drawn after them.
        if (_denied)
        {
            StackPanel denied = new StackPanel { Spacing = 10, Padding = new Thickness(14, 12, 14, 12) };
            denied.Children.Add(Pieces.Words(_sheet.Denied, 13, Theme.TextSecondary));
            // Opens the system location privacy settings. The launch result is discarded, and the
            // sheet stays open.
            Button settings = Pieces.Small(_sheet.OpenSettings, false, static () => _ = global::Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-location")));
            settings.HorizontalAlignment = HorizontalAlignment.Left;
            denied.Children.Add(settings);
            _group.Children.Add(denied);
        }
        else
        {
            // The conditional binds looser than ??, so this reads _asking ? reason : (Accuracy ??
            // Finding).
            string status = _asking ? _sheet.PermissionReason : view.Accuracy ?? _sheet.Finding;
            // The local copy makes the tap send the position that was shown when the row was
            // drawn, even if a later fix replaces _here.
            Position here = _here;
            _group.Children.Add(Row(PlaceIcons.Current(Theme.PlaceGlyph, Theme.Text), Theme.PlaceDiscCurrent, _sheet.SendCurrent,
                status, here is null ? null : () => Send(new SendPlace(here.Latitude, here.Longitude, here.AccuracyM, Title: null, Address: null, Kind: null, IsCurrent: true))));
            if (_sheet.Live is { } live) _group.Children.Add(LiveRow(live));
        }
        foreach (PlaceRow row in view.Places)
        {
            // Joins only the non-empty parts. An address "Main St" with a distance "300 m" gives
            // "Main St · 300 m"; if both are empty the result is "", and the row shows no detail.
            string detail = string.Join(" · ", new[] { row.Address, row.Distance }.Where(static s => s is { Length: > 0 }));
            _group.Children.Add(Row(PlaceIcons.Glyph(row.Kind, Theme.PlaceGlyph, Theme.Text), Theme.PlaceDiscFill, row.Title, detail.Length == 0 ? null : detail,
                () => Send(new SendPlace(row.Latitude, row.Longitude, null, Title: row.Title, Address: row.Address, Kind: row.Kind, IsCurrent: false))));
        }
        // The note appears only after a search has run, the list is empty and the field still
        // holds text, so clearing the field hides it.
        if (_searched && view.Places.Length == 0 && _search.Text.Trim().Length > 0)
        {
            TextBlock none = Pieces.Words(_sheet.NoResults, 13, Theme.TextSecondary);
            none.Margin = new Thickness(14, 12, 14, 12);
            _group.Children.Add(none);
        }
    }

    private StackPanel LiveRow(LiveRow live)
    {
        StackPanel wrap = new StackPanel();
        // The backend owns both the state and the wording; a stop button goes only with a
        // running session.
        string stop = live.Sharing ? live.Stop : null;
        Grid head = Row(LiveIcon(), Theme.Green, live.Title, live.Explanation, null, wrapDetail: true);
        // A running session with a stop label gets a third, auto-sized column for the stop button
        // and no duration chips.
        if (stop is { Length: > 0 })
        {
            head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Button stopButton = Pieces.DestructiveFilled(stop, () =>
            {
                _core.Send(new Core.Action.StopLiveLocation(_roomId));
                Close();
            }, height: 30, fullWidth: false);
            // A pill-shaped button with a smaller label.
            stopButton.Padding = new Thickness(14, 0, 14, 0);
            stopButton.CornerRadius = new CornerRadius(15);
            if (stopButton.Content is TextBlock stopLabel) stopLabel.FontSize = 14;
            stopButton.VerticalAlignment = VerticalAlignment.Center;
            // Column 2 is the auto column just added, after Row's icon and text columns.
            Grid.SetColumn(stopButton, 2);
            head.Children.Add(stopButton);
        }
        wrap.Children.Add(head);
        if (stop is { Length: > 0 }) return wrap;
        // Each duration starts a session and closes the sheet. The chips sit under the
        // text, in the column the row's icon leaves free.
        StackPanel durations = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(62, 0, 14, 12) };
        foreach (LiveDuration pick in live.Durations)
        {
            // This duration is sent with the room and root, and the core starts a live session of
            // that length.
            ulong milliseconds = pick.DurationMs;
            Button button = Pieces.Plastic(pick.Label, pick.Default, () =>
            {
                _core.Send(new Core.Action.StartLiveLocation(_roomId, _root, milliseconds));
                Close();
            }, height: 30, fullWidth: false, radius: 14);
            // A pill-shaped chip with a smaller label.
            button.Padding = new Thickness(14, 0, 14, 0);
            button.CornerRadius = new CornerRadius(15);
            if (button.Content is TextBlock label) label.FontSize = 14;
            // The accessible name joins the row title and the chip label, so screen readers can
            // tell the chips apart.
            AutomationProperties.SetName(button, live.Title + ", " + pick.Label);
            durations.Children.Add(button);
        }
        wrap.Children.Add(durations);
        return wrap;
    }

    /// The live-location icon, shown on the green disc.
    private static FontIcon LiveIcon()
    {
        FontIcon icon = new FontIcon { Glyph = "\uE93E", FontFamily = Theme.Icons, FontSize = Theme.PlaceGlyph };
        // A glyph colour that reads on the green disc.
        icon.Foreground = Theme.Brush(Theme.OnOrange);
        icon.HorizontalAlignment = HorizontalAlignment.Center;
        icon.VerticalAlignment = VerticalAlignment.Center;
        // The icon ignores hit testing, so taps on it fall through to the disc and row.
        icon.IsHitTestVisible = false;
        return icon;
    }

    /// <summary>
    /// Null titles or addresses never match. The comparison ignores case under the current culture.
    /// </summary>
    private static bool Matches(string words, string text) =>
        words is not null && words.Contains(text, StringComparison.CurrentCultureIgnoreCase);

    private static Grid Row(FrameworkElement icon, global::Windows.UI.Color disc, string title, string detail, System.Action onTap, bool wrapDetail = false)
    {
        // The transparent background makes the whole row hit-testable, not only its text. Row uses
        // an auto icon column and a star text column.
        Grid row = new Grid { Padding = new Thickness(Theme.PlaceRowPadH, Theme.PlaceRowPadV, Theme.PlaceRowPadH, Theme.PlaceRowPadV), ColumnSpacing = 12, Background = Theme.Brush(Microsoft.UI.Colors.Transparent) };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.Children.Add(new Border { Width = Theme.PlaceDisc, Height = Theme.PlaceDisc, CornerRadius = new CornerRadius(18), Background = Theme.Brush(disc), Child = icon, VerticalAlignment = VerticalAlignment.Center });
        StackPanel texts = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
        texts.Children.Add(Pieces.Words(title, 16, Theme.Text, 600, wrap: false));
        if (detail is { Length: > 0 }) texts.Children.Add(Pieces.Words(detail, 13, Theme.TextSecondary, 400, wrap: wrapDetail));
        Grid.SetColumn(texts, 1);
        row.Children.Add(texts);
        // The accessible name is the title, followed by ". " and the detail when there is one.
        AutomationProperties.SetName(row, detail is { Length: > 0 } ? title + ". " + detail : title);
        // Rows without an action, such as the current-location row before a fix, are not made
        // tappable.
        if (onTap is not null) Pieces.Tappable(row, onTap);
        return row;
    }

    private void Send(SendPlace place)
    {
        // Each place send posts the room, the root and the place, then closes the sheet.
        _core.Send(new Core.Action.SendLocation(_roomId, _root, place));
        Close();
    }
}
