using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

// One "connect an account" flow, driven by core's ConnectState: the
// method picker, credential forms, a QR or device code, a server picker
// and a web login all render from the same state, so this screen has no
// per-network code.
internal sealed class ConnectFlow: IDisposable {
    private readonly AppCore _core;
    private readonly MainView _main;
    private readonly Grid _host = new();
    private readonly Grid _card;
    private readonly StackPanel _body = new() { Spacing = 14, MinWidth = 300 };

    /// <summary>
    /// _closed makes Close run once and stops renders after it. _seen is set by the first non-Idle
    /// state.
    /// </summary>
    private bool _seen, _closed;
    private WebLogin? _web;

    // The server picker toggles one row at a time but core wants the
    // complete set at once, so the flow keeps its own copy.
    private HashSet<string>? _picked;

    private ConnectFlow(AppCore core, MainView main) {
        _core = core;
        _main = main;
        _card = Pieces.Modal(_body, 440);
        _host.Children.Add(_card);
        // Held for the flow's lifetime and released in Close.
        core.Hold(new Topic.Connect());
        core.Changed += OnChanged;
        // Close clears Flow only while it still points at this flow.
        main.Flow = this;
        main.ShowModal(_host);
        // A spinner until the first state arrives; Show clears the body.
        _body.Children.Add(Pieces.Busy());
    }

    public static void Open(AppCore core, MainView main) => new ConnectFlow(core, main);

    private void OnChanged(State state)
    {
        if (state is State.Connect connect) Show(connect.V1);
    }

    private void Close(bool refresh = true) {
        if (_closed) return;
        _closed = true;
        EndWeb();
        _core.Changed -= OnChanged;
        _core.Release(new Topic.Connect());
        _main.HideModal(_host);
        if (_main.Flow == this) _main.Flow = null;
        // The account card reads core's connection list, so a close asks
        // it once for a fresh one rather than the flow pushing what it
        // thinks changed.
        if (refresh) _core.Send(new Action.RefreshConnections());
    }
    /// <summary>
    /// Disposal closes without asking core for a fresh connection list.
    /// </summary>
    public void Dispose() => Close(refresh: false);

    // Cancelling cancels the core task too, and only then gives the
    // screen back.
    private void Cancel() {
        _core.Send(new Action.ConnectCancel());
        Close();
    }

    private void Show(ConnectState state) {
        if (_closed) return;
        if (state.Step is ConnectStep.Idle)
        {
            // seen guards the state the flow was opened into before its
            // own subscription caught up
            if (_seen) Close();
            return;
        }
        _seen = true;
        // The web step returns before the card body is cleared, so the card is left as it was
        // behind the web view.
        if (state.Step is ConnectStep.Web web)
        {
            ShowWeb(state, web.Page);
            return;
        }
        // Any other step first puts the card back in place of a web view. EndWeb does nothing when
        // none is open.
        EndWeb();
        if (state.Step is not ConnectStep.Servers) _picked = null;

        _body.Children.Clear();
        var title = Pieces.Words(state.Title, 22, Theme.Text, 700, wrap: true); title.TextAlignment = TextAlignment.Center;
        _body.Children.Add(title);
        if (state.Body.Length > 0)
        {
            var sub = Pieces.Words(state.Body, 14, Theme.TextSecondary, wrap: true); sub.TextAlignment = TextAlignment.Center;
            _body.Children.Add(sub);
        }

        // Only a Fields step sets this, so its primary button submits the form instead of running
        // Primary.
        System.Action? enter = null;
        var idle = !state.Busy;
        switch (state.Step)
        {
            case ConnectStep.Choose choose:
                // The first method is styled as the primary one.
                foreach (var (flow, i) in choose.Flows.Select((f, i) => (f, i)))
                    _body.Children.Add(Pieces.Plastic(flow.Label, i == 0, () => _core.Send(new Action.ConnectChoose(flow.Id))));
                break;
            case ConnectStep.Qr qr:
                var image = new QrView(qr.Payload) { HorizontalAlignment = HorizontalAlignment.Center };
                // the QR is an image with no text of its own, so its
                // name is its instruction list - a screen reader lands on
                // the code and reads what to do with it
                AutomationProperties.SetName(image, string.Join(" ", state.Instructions));
                _body.Children.Add(image);
                AddInstructions(state.Instructions);
                break;
            case ConnectStep.ShowCode code:
                var digits = Pieces.Words(code.Code, 30, Theme.Text, 700, wrap: false);
                // CharacterSpacing is in thousandths of an em, so 200 spaces the digits 0.2 em
                // apart. The code is selectable so it can be copied.
                digits.CharacterSpacing = 200;
                digits.IsTextSelectionEnabled = true;
                digits.HorizontalAlignment = HorizontalAlignment.Center;
                _body.Children.Add(Pieces.Section(digits, new(16, 14, 16, 14)));
                AddInstructions(state.Instructions);
                break;
            case ConnectStep.Fields fields:
                var boxes = new List<(string Id, Func<string> Value)>();
                // go reads boxes when it runs, after every field has added its getter, including
                // ones the phone field replaces later.
                void go() => Submit(boxes, state);
                foreach (var field in fields.FieldsValue) _body.Children.Add(Field(field, boxes, go, state));
                enter = go;
                break;
            case ConnectStep.Servers servers:
                // Seeded from core's Picked flags only on entering the step. Later renders of the
                // same step keep the user's toggles, because the set is cleared only when a state
                // for another step arrives.
                _picked ??= servers.ServersValue.Where(x => x.Picked).Select(x => x.Id).ToHashSet();
                _body.Children.Add(ServerList(servers.ServersValue));
                var done = Pieces.Plastic(
                    servers.DoneButton,
                    primary: true,
                    () =>
                    {
                        // Checked against the state this button was built from, which also
                        // disables it.
                        if (state.Busy) return;
                        // the picked set in list order
                        var picks = servers.ServersValue.Select(x => x.Id).Where(_picked.Contains).ToArray();
                        _core.Send(new Action.ConnectPickServers(picks));
                    });
                done.IsEnabled = !state.Busy;
                _body.Children.Add(done);
                break;
            case ConnectStep.Waiting:
                _body.Children.Add(Pieces.Busy());
                break;
        }

        if (state.Error != null)
            _body.Children.Add(Pieces.Words(state.Error, 14, Theme.Orange, 500, wrap: true));
        // Waiting already shows a spinner, so a second one is added only for the other steps.
        if (state.Busy && state.Step is not ConnectStep.Waiting)
            _body.Children.Add(Pieces.Busy());

        if (state.Primary.Length > 0)
        {
            var primary = Pieces.Plastic(state.Primary, primary: true, enter ?? (() => Primary(state)));
            // Disabled while core is busy, whichever handler it runs.
            primary.IsEnabled = idle;
            _body.Children.Add(primary);
        }
        if (state.Secondary is { } secondary)
            _body.Children.Add(Pieces.Plastic(secondary, primary: false, Cancel));
    }

    // The web page step: the site itself, in a web view shown in place of
    // the card until the step ends.
    private void ShowWeb(ConnectState state, WebLoginPage page)
    {
        // The web view is made once per web step. Later states update it in place rather than
        // loading the page again.
        if (_web == null)
        {
            _web = new WebLogin(_core, state.Network, page, Cancel);
            _host.Children.Clear();
            _host.Children.Add(_web.View);
        }
        _web.Update(state, page);
    }

    private void EndWeb()
    {
        if (_web == null) return;
        _web.End();
        _web = null;
        _host.Children.Clear();
        _host.Children.Add(_card);
    }

    // The server picker: one checkable row list, where a tap on a row
    // toggles that server.
    private ScrollViewer ServerList(ConnectServer[] servers)
    {
        var list = new StackPanel();
        for (var i = 0; i < servers.Length; i++)
        {
            var server = servers[i];
            // Hairlines go between rows, never above the first.
            if (i > 0) list.Children.Add(Pieces.Hairline(vertical: false));

            var row = new Grid
            {
                Padding = new(14, 10, 14, 10),
                ColumnSpacing = 12,
                Background = Theme.Brush(Microsoft.UI.Colors.Transparent)
            };
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

            row.Children.Add(ServerIcon(server, 32));
            var name = Pieces.Words(server.Name, 15, Theme.Text, 500, wrap: false);
            name.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            var check = Pieces.Glyph(Glyphs.Check, 16, Theme.Text);
            check.VerticalAlignment = VerticalAlignment.Center;
            // _picked is set at the Servers step before this list is built.
            check.Visibility = _picked!.Contains(server.Id) ? Visibility.Visible : Visibility.Collapsed;
            Grid.SetColumn(check, 2);
            row.Children.Add(check);

            AutomationProperties.SetName(row, server.Name);
            Pieces.Tappable(
                row,
                () =>
                {
                    // Remove returns false when the id was absent, so one call both tests and
                    // removes. Only the check glyph is updated; the list is not rebuilt.
                    if (!_picked!.Remove(server.Id)) _picked.Add(server.Id);
                    check.Visibility = _picked.Contains(server.Id) ? Visibility.Visible : Visibility.Collapsed;
                });
            list.Children.Add(row);
        }
        return new ScrollViewer
        {
            Content = Pieces.Section(list),
            MaxHeight = 380,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
    }

    // The server's icon when core sent an https address for one, else
    // its first letters over the placeholder plastic.
    private static Border ServerIcon(ConnectServer server, double size)
    {
        // A 32-pixel icon gets a 9.6 corner radius.
        var corner = new CornerRadius(size * 0.3);
        // Only an absolute https address is loaded; anything else falls back to initials.
        if (server.Icon is { } icon && icon.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
            && Uri.TryCreate(icon, UriKind.Absolute, out var uri))
        {
            return new Border
            {
                Width = size, Height = size, CornerRadius = corner,
                Background = new ImageBrush
                {
                    // decode to what is shown, not the icon's natural size
                    ImageSource = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(uri) { DecodePixelWidth = (int)(size * 2) },
                    Stretch = Microsoft.UI.Xaml.Media.Stretch.UniformToFill
                },
                VerticalAlignment = VerticalAlignment.Center
            };
        }
        // The first letters of at most two words: "Alpha Beta Gamma" gives "AB". Empty entries are
        // dropped, so w[0] always exists, and a blank name gives no letters. At size 32 the font
        // is 12.
        var initials = Pieces.Words(
            string.Concat(server.Name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2)
                .Select(w => char.ToUpper(w[0], System.Globalization.CultureInfo.CurrentCulture))),
            Math.Round(size * 0.38), Theme.Text, 600, wrap: false);
        initials.HorizontalAlignment = HorizontalAlignment.Center;
        initials.VerticalAlignment = VerticalAlignment.Center;
        return new Border
        {
            Width = size, Height = size, CornerRadius = corner, Background = Theme.PlasticDark(),
            Child = initials, VerticalAlignment = VerticalAlignment.Center
        };
    }

    // The step's button when no form claims it: Done closes the flow,
    // Failed starts the network over, NeedsPlan closes and opens the plans.
    private void Primary(ConnectState state)
    {
        switch (state.Step)
        {
            case ConnectStep.Done:
                // Done goes through Cancel, so core's task is ended and the connection list
                // refreshed.
                Cancel();
                break;
            case ConnectStep.Failed:
                _core.Send(new Action.ConnectStart(state.Network));
                break;
            case ConnectStep.NeedsPlan:
                Cancel();
                // The flow is closed before the plans open.
                _main.OpenPlans();
                break;
        }
    }

    // Sends the entered values in field order, unless the step is busy.
    private void Submit(List<(string Id, Func<string> Value)> boxes, ConnectState state)
    {
        if (state.Busy) return;
        // Each value is read through its getter at submit time.
        _core.Send(new Action.ConnectSubmit(boxes.Select(b => new ConnectValue(b.Id, b.Value())).ToArray()));
    }

    // The provider's own numbered instructions, below a QR or code the
    // user has to act on.
    private void AddInstructions(IEnumerable<string> steps)
    {
        var panel = new StackPanel { Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center, MaxWidth = 340 };
        var number = 1;
        foreach (var step in steps)
        {
            var row = new Grid { ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new() { Width = new(22) });
            row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
            // Numbered from 1 by position in the list.
            row.Children.Add(Pieces.Words(number.ToString(System.Globalization.CultureInfo.CurrentCulture), 14, Theme.TextSecondary, 700, wrap: false));
            var text = Pieces.Words(step, 14, Theme.Text, wrap: true);
            Grid.SetColumn(text, 1);
            row.Children.Add(text);
            panel.Children.Add(row);
            number++;
        }
        _body.Children.Add(panel);
    }

    // One credential field by its kind, under its label; its value is
    // read through the getter it adds to boxes.
    private StackPanel Field(
        ConnectField field,
        List<(string Id, Func<string> Value)> boxes,
        System.Action enter,
        ConnectState state)
    {
        var panel = new StackPanel { Spacing = 6 };
        panel.Children.Add(Pieces.Words(field.Label, 13, Theme.TextSecondary, 600, wrap: true));
        FrameworkElement element;
        if (field.Kind == ConnectFieldKind.Secret)
        {
            var box = Pieces.Secret(field.Hint);
            // The password is read when the form is submitted, not now.
            boxes.Add((field.Id, () => box.Password));
            box.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) enter(); };
            element = box;
        }
        else if (field.Kind == ConnectFieldKind.Phone)
            element = PhoneField(field, boxes, enter, state);
        else if (field.Kind == ConnectFieldKind.Select)
        {
            var menu = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                MinHeight = 50,
                CornerRadius = new(12),
                PlaceholderText = field.Hint
            };
            foreach (var option in field.Options)
            {
                menu.Items.Add(new ComboBoxItem
                {
                    Content = Pieces.Words(option.Label, 15, Theme.Text, 500, wrap: false),
                    Tag = option.Id
                });
                // The option matching the stored value is preselected. With no match nothing is
                // selected, and the hint shows.
                if (option.Id == field.Value) menu.SelectedIndex = menu.Items.Count - 1;
            }
            boxes.Add((
                field.Id,
                () => menu.SelectedItem is ComboBoxItem item && item.Tag is string id ? id : field.Value));
            element = menu;
        }
        else
        {
            var text = Pieces.Field(field.Hint, field.Value);
            // a code is all digits, an address is typed with its own
            // characters - the system keyboard offers the matching layout
            text.InputScope = new()
            {
                Names =
                {
                    new InputScopeName(field.Kind switch
                    {
                        ConnectFieldKind.Code => InputScopeNameValue.Number,
                        ConnectFieldKind.Url => InputScopeNameValue.Url,
                        ConnectFieldKind.Email => InputScopeNameValue.EmailSmtpAddress,
                        _ => InputScopeNameValue.Default
                    })
                }
            };
            boxes.Add((field.Id, () => text.Text));
            text.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) enter(); };
            element = text;
        }
        // The visible label is a separate text block, so the control gets it as its accessible
        // name.
        AutomationProperties.SetName(element, field.Label);
        panel.Children.Add(element);
        return panel;
    }

    // The phone number field: a country code button and the national
    // number, sent composed as E.164. Tapping the code opens a searchable
    // list; typing the international form into the number switches the
    // country and keeps the national number, so nobody retypes it.
    private Grid PhoneField(
        ConnectField field,
        List<(string Id, Func<string> Value)> boxes,
        System.Action enter,
        ConnectState state)
    {
        // The country starts from the user's languages; a stored "+"
        // value is split into its country and national number.
        var country = FentelixCoreMethods.PhoneDefaultCountryFromLanguages(CoreSetup.Languages);
        var national = "";
        // Only a value starting with "+" is split into country and national number.
        if (field.Value.StartsWith('+'))
        {
            var applied = FentelixCoreMethods.PhoneApplyInput(country.Iso, field.Value);
            // If core knows no country for the parsed Iso, the language default is kept.
            country = FentelixCoreMethods.PhoneCountry(applied.Iso) ?? country;
            national = applied.National;
        }
        var flag = new TextBlock { Text = country.Flag, FontSize = 18, VerticalAlignment = VerticalAlignment.Center };
        var dial = Pieces.Words(country.DialCode, 15, Theme.Text, 500, wrap: false);
        dial.VerticalAlignment = VerticalAlignment.Center;
        var chevron = new FontIcon { Glyph = Glyphs.Down, FontFamily = Theme.Icons, FontSize = 12 };
        chevron.Foreground = Theme.Brush(Theme.TextSecondary);
        chevron.VerticalAlignment = VerticalAlignment.Center;
        var code = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            Padding = new(12, 0, 12, 0),
            VerticalAlignment = VerticalAlignment.Stretch
        };
        code.Children.Add(flag);
        code.Children.Add(dial);
        code.Children.Add(chevron);
        var country_button = new Border
        {
            Child = code,
            Background = Theme.Brush(Theme.Surface),
            BorderBrush = Theme.Brush(Theme.Hairline),
            BorderThickness = new(1),
            CornerRadius = new(12),
            Height = 50,
            VerticalAlignment = VerticalAlignment.Center
        };

        var number = Pieces.Field(FentelixCoreMethods.PhoneNationalHint(country.Iso), national);
        number.InputScope = new() { Names = { new InputScopeName(InputScopeNameValue.TelephoneNumber) } };

        // Each call replaces this field's getter with one that captures the country and digits as
        // they are now. The getter never reads live controls, so every change must call Compose
        // again or a submit sends the previous number.
        void Compose() {
            boxes.RemoveAll(b => b.Id == field.Id);
            var current = country.Iso;
            var digits = number.Text;
            boxes.Add((field.Id, () => FentelixCoreMethods.PhoneComposeE164(current, digits)));
        }
        // On every change core reads the input: a "+" form switches the
        // country and leaves the national number, which is then composed
        // again.
        void Apply() {
            // This runs on every TextChanged. Writing number.Text below raises another one, and
            // the inequality check means core's result is written only when it differs from what
            // is there.
            var r = FentelixCoreMethods.PhoneApplyInput(country.Iso, number.Text);
            if (r.Iso != country.Iso)
            {
                country = FentelixCoreMethods.PhoneCountry(r.Iso) ?? country;
                flag.Text = country.Flag;
                dial.Text = country.DialCode;
            }
            if (number.Text != r.National)
            {
                // The caret keeps its place, clamped to the new text: a caret at 12 in text core
                // shortens to 8 characters ends at 8.
                var caret = number.SelectionStart;
                number.Text = r.National;
                number.SelectionStart = Math.Min(caret, number.Text.Length);
            }
            number.PlaceholderText = FentelixCoreMethods.PhoneNationalHint(country.Iso);
            Compose();
        }
        number.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) enter(); };
        // Composed once up front, so a prefilled number that is never edited is still submitted.
        Compose();
        number.TextChanged += (_, _) => Apply();
        country_button.Tapped += async (_, _) =>
        {
            // picked is null when the dialog is left with back.
            var picked = await PickCountry(country, state);
            if (picked != null)
            {
                country = picked;
                flag.Text = country.Flag;
                dial.Text = country.DialCode;
                // The national digits are reformatted for the newly picked country.
                number.Text = FentelixCoreMethods.PhoneFormatNational(country.Iso, number.Text);
                number.PlaceholderText = FentelixCoreMethods.PhoneNationalHint(country.Iso);
                Compose();
            }
        };

        AutomationProperties.SetName(country_button, country.Name + ", " + country.DialCode);

        var row = new Grid { ColumnSpacing = 8 };
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.Children.Add(country_button);
        Grid.SetColumn(number, 1);
        row.Children.Add(number);
        return row;
    }

    // The searchable country list in a dialog; picking a row closes it,
    // back leaves without a pick.
    private async Task<PhoneCountry?> PickCountry(PhoneCountry current, ConnectState state)
    {
        var search = Pieces.Field(state.CountrySearch, "");
        var list = new ListView { SelectionMode = ListViewSelectionMode.Single, MaxHeight = 360 };
        list.ItemTemplate = CountryTemplate();
        // The built-in hover, press and selected fills are replaced by the
        // theme's own shades
        foreach (var visualState in new[] { "Selected", "SelectedPointerOver", "SelectedPressed", "PointerOver", "Pressed" })
            list.Resources["ListViewItemBackground" + visualState] =
                Theme.Brush(visualState.StartsWith("Selected", StringComparison.Ordinal) ? Theme.SurfaceRaised : Theme.Ink6);
        // the selected row's text and its selection pill use the text colour
        list.Resources["ListViewItemForegroundSelected"] = Theme.Brush(Theme.Text);
        list.Resources["ListViewItemSelectionIndicatorBrush"] = Theme.Brush(Theme.Text);
        void Refresh() { list.ItemsSource = FentelixCoreMethods.PhoneCountriesMatching(search.Text); }
        Refresh();
        search.TextChanged += (_, _) => Refresh();
        // The current country is preselected before SelectionChanged is subscribed below, so the
        // preselection doesn't count as a pick and close the dialog at once. It matches by Iso
        // because the list's items need not be the same objects as the one passed in.
        list.SelectedItem = FentelixCoreMethods.PhoneCountriesMatching("").FirstOrDefault(c => c.Iso == current.Iso);
        var panel = new StackPanel { Spacing = 10 };
        panel.Children.Add(search);
        panel.Children.Add(list);
        // The dialog is attached to the flow's own XamlRoot.
        var dialog = Pieces.Dialog(_host.XamlRoot, state.CountryTitle, panel, null, _core.Word(l => l.Back));
        PhoneCountry? picked = null;
        list.SelectionChanged += (_, _) =>
        {
            // Only a PhoneCountry counts as a pick. A cleared selection, as when a search swaps
            // the ItemsSource, leaves the dialog open.
            if (list.SelectedItem is PhoneCountry c)
            {
                picked = c;
                // Hiding the dialog completes the awaited Show below, which then returns the pick.
                dialog.Hide();
            }
        };
        await Pieces.Show(dialog);
        return picked;
    }

    // One country row: flag, name, then dial code, coloured from the theme.
    private static Microsoft.UI.Xaml.DataTemplate CountryTemplate()
    {
        // ARGB hex with invariant formatting, so the XAML parses in any culture; A=255, R=16,
        // G=32, B=48 gives "#FF102030".
        static string Hex(Windows.UI.Color c) => FormattableString.Invariant($"#{c.A:X2}{c.R:X2}{c.G:X2}{c.B:X2}");
        return (Microsoft.UI.Xaml.DataTemplate)Microsoft.UI.Xaml.Markup.XamlReader.Load(
            $$"""
            <DataTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation">
              <Grid ColumnSpacing="12" Padding="4,10" BorderBrush="{{Hex(Theme.Hairline)}}" BorderThickness="0,0,0,1">
                <Grid.ColumnDefinitions>
                  <ColumnDefinition Width="Auto"/>
                  <ColumnDefinition Width="*"/>
                  <ColumnDefinition Width="Auto"/>
                </Grid.ColumnDefinitions>
                <TextBlock Text="{Binding Flag}" FontSize="20" VerticalAlignment="Center"/>
                <TextBlock Grid.Column="1" Text="{Binding Name}" Foreground="{{Hex(Theme.Text)}}" VerticalAlignment="Center"/>
                <TextBlock Grid.Column="2" Text="{Binding DialCode}" Foreground="{{Hex(Theme.TextSecondary)}}" VerticalAlignment="Center"/>
              </Grid>
            </DataTemplate>
            """);
    }
}
