using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>
/// The settings, drawn from the core's settings state: you and your photo amid your networks, the
/// app's look and language, notifications, the app lock, this device and its keys, the people you
/// blocked, and the rows into the account, archive, connections, push check and licence pages.
/// Every field sends its own action; the state that comes back redraws the page. The sub-pages
/// come back here.
/// </summary>
internal sealed class SettingsPane : ListPage
{
    /// <summary>Where the interface-size preview floats while the slider is dragged.</summary>
    readonly Canvas _overlay = new() { IsHitTestVisible = false };
    /// <summary>
    /// The launch-at-login preference last drawn, so a change the core confirms is carried out on
    /// Windows once; null until the first state.
    /// </summary>
    bool? _launch;

    public SettingsPane(AppCore core, MainView main) : base(core, main, new Topic.Settings(), main.Close)
    {
        Children.Add(_overlay);
        Render();
    }

    protected override bool Mine(State state) => state is State.Settings;

    protected override void Render()
    {
        Page.Children.Clear();
        Page.Children.Add(Title(Core.Word(l => l.Settings)));
        if (Core.Settings is not { } settings)
        {
            Page.Children.Add(Pieces.Busy());
            return;
        }
        // The core records the preference; a change of it is made true on this machine.
        if (_launch is { } was && was != settings.LaunchAtStartup) _ = Startup.Apply(settings.LaunchAtStartup);
        _launch = settings.LaunchAtStartup;

        Profile(settings);
        Accounts(settings);
        Appearance(settings);
        Notifications(settings);
        AppLock(settings.AppLock);
        Security(settings);
        if (settings.Blocked.Length > 0)
        {
            Page.Children.Add(Pieces.Heading(Core.Word(l => l.Blocked)));
            Page.Children.Add(Pieces.Section(Rows(settings.Blocked, user =>
            {
                var userId = user.UserId;
                return Pieces.PersonRow(user.Avatar, user.Name, user.UserId, null,
                    Pieces.Small(Core.Word(l => l.Unblock), false, () => Core.Send(new Action.Unblock(userId))));
            })));
        }
        Help(settings);
        // Signing out asks first; the core puts the question.
        var signOut = Pieces.Destructive(Core.Word(l => l.SignOut), () => Core.Send(new Action.SignOut()));
        signOut.Margin = new Thickness(0, 12, 0, 0);
        Page.Children.Add(signOut);
    }

    /// Your face at the centre of your networks, your name and address, and the ways to change
    /// the face and the name.
    void Profile(SettingsState settings)
    {
        if (settings.Me is not { } me) return;
        var hero = new StackPanel { Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
        var face = Pieces.Face(me.Avatar, 80);
        ToolTipService.SetToolTip(face, Core.Word(l => l.ChangePhoto));
        face.Tapped += (_, _) => ChatPhoto.OpenMine(Core, Main.Window, XamlRoot);
        hero.Children.Add(new Orbit(face, 80, settings.Orbit, 380, 150, 40, false)
            { HorizontalAlignment = HorizontalAlignment.Center });
        var name = Pieces.Words(me.DisplayName, 24, Theme.Text, 700);
        name.HorizontalAlignment = HorizontalAlignment.Center;
        hero.Children.Add(name);
        var id = Pieces.Words(me.UserId, 14, Theme.TextSecondary);
        id.HorizontalAlignment = HorizontalAlignment.Center;
        id.IsTextSelectionEnabled = true;
        hero.Children.Add(id);
        Page.Children.Add(hero);

        var rows = new StackPanel();
        // While a photo is being set or removed, its row waits.
        if (settings.PhotoBusy) rows.Children.Add(Pieces.Busy());
        else rows.Children.Add(Pieces.TapRow(Core.Word(l => l.ChangePhoto), "\uE722", Theme.Text,
            () => ChatPhoto.OpenMine(Core, Main.Window, XamlRoot)));
        rows.Children.Add(Pieces.Hairline());
        rows.Children.Add(Pieces.TapRow(settings.EditName, Glyphs.Edit, Theme.Text, () => EditName(settings, me)));
        Page.Children.Add(Pieces.Section(rows));
    }

    async void EditName(SettingsState settings, Me me)
    {
        if (XamlRoot is null) return;
        var field = Pieces.Field(settings.NamePlaceholder, me.DisplayName);
        field.MinWidth = 320;
        var dialog = Pieces.Dialog(XamlRoot, settings.EditName, field, Core.Word(l => l.Save), Core.Word(l => l.Cancel));
        if (await Pieces.Show(dialog) != ContentDialogResult.Primary) return;
        // A blank name is never sent, nor one that is the name already.
        var name = field.Text.Trim();
        if (name.Length > 0 && name != me.DisplayName) Core.Send(new Action.SetDisplayName(name));
    }

    /// The rows into the pages of the account: connected networks, archive, the account itself.
    void Accounts(SettingsState settings)
    {
        var rows = new StackPanel();
        rows.Children.Add(Pieces.TapRow(settings.Accounts.Title, Glyphs.Link, Theme.Text, Main.OpenConnections, settings.Accounts.Detail));
        rows.Children.Add(Pieces.Hairline());
        rows.Children.Add(Pieces.TapRow(settings.Archived.Title, Glyphs.Archive, Theme.Text, Main.OpenArchived, settings.Archived.Count));
        // The account page has something to show only with one of its links.
        if (settings.AccountUrl is not null || settings.DeleteAccountUrl is not null)
        {
            rows.Children.Add(Pieces.Hairline());
            rows.Children.Add(Pieces.TapRow(Core.Word(l => l.ManageAccount), "\uE77B", Theme.Text, Main.OpenAccount));
        }
        Page.Children.Add(Pieces.Section(rows));
    }

    /// The interface size and the app's language.
    void Appearance(SettingsState settings)
    {
        Page.Children.Add(Pieces.Heading(settings.InterfaceScaleWords.Appearance));
        var rows = new StackPanel();
        rows.Children.Add(new AppearanceSection(Core, settings, _overlay).View);
        rows.Children.Add(Pieces.Hairline());
        var language = settings.Language;
        var current = language.Choices.FirstOrDefault(c => c.Selected)?.Code;
        // A choice with no code follows the system's language.
        var picker = Pieces.Picker(language.Choices.Select(c => (c.Code, c.Label)), current,
            Core.Word(l => l.Language), code => Core.Send(new Action.SetLanguage(code)));
        rows.Children.Add(Pieces.ControlRow(Core.Word(l => l.Language), picker, Glyphs.World));
        Page.Children.Add(Pieces.Section(rows));
    }

    /// What a notification shows, how loud chats are by default, sounds, and starting at login.
    void Notifications(SettingsState settings)
    {
        Page.Children.Add(Pieces.Heading(Core.Word(l => l.Notifications)));
        var rows = new StackPanel();
        var preview = Pieces.Picker(new[]
            {
                (NotificationPreview.Full, Core.Word(l => l.PreviewFull)),
                (NotificationPreview.NameOnly, Core.Word(l => l.PreviewNameOnly)),
                (NotificationPreview.Nothing, Core.Word(l => l.PreviewNothing)),
            }, settings.NotificationPreview, Core.Word(l => l.Notifications),
            picked => Core.Send(new Action.SetNotificationPreview(picked)));
        rows.Children.Add(Pieces.ControlRow(Core.Word(l => l.Notifications), preview, Glyphs.Bell));
        var choices = settings.NotifyChoices.Select(c => (c.Mode, c.Label)).ToArray();
        // One default for chats with one person, one for groups.
        foreach (var (oneToOne, mode, label) in new[]
            {
                (true, settings.NotifyDm, Core.Word(l => l.NotifyDms)),
                (false, settings.NotifyGroup, Core.Word(l => l.NotifyGroups)),
            })
        {
            rows.Children.Add(Pieces.Hairline());
            var pick = Pieces.Picker(choices, mode, label, picked => Core.Send(new Action.SetDefaultNotifyMode(oneToOne, picked)));
            rows.Children.Add(Pieces.ControlRow(label, pick, oneToOne ? Glyphs.Message : Glyphs.People));
        }
        rows.Children.Add(Pieces.Hairline());
        var sounds = Pieces.Switch(Core.Shell?.Feedback.Sounds ?? false, Core.Word(l => l.Sounds));
        sounds.Toggled += (_, _) => Core.Send(new Action.SetSounds(sounds.IsOn));
        rows.Children.Add(Pieces.ControlRow(Core.Word(l => l.Sounds), sounds, "\uE767"));
        rows.Children.Add(Pieces.Hairline());
        // Windows follows once the core has the preference: see Render.
        var launch = Pieces.Switch(settings.LaunchAtStartup, Core.Word(l => l.LaunchAtStartup));
        launch.Toggled += (_, _) => Core.Send(new Action.SetLaunchAtStartup(launch.IsOn));
        rows.Children.Add(Pieces.ControlRow(Core.Word(l => l.LaunchAtStartup), launch, "\uE7E8"));
        Page.Children.Add(Pieces.Section(rows));
        Page.Children.Add(Pieces.Words(Core.Word(l => l.LaunchAtStartupHint), 13, Theme.TextSecondary));
    }

    /// A PIN to open the app with: set one, or change or drop the one there is.
    void AppLock(AppLockSetting setting)
    {
        Page.Children.Add(Pieces.Heading(Core.Word(l => l.AppLock)));
        var rows = new StackPanel();
        if (!setting.On)
        {
            rows.Children.Add(Pieces.TapRow(Core.Word(l => l.SetPin), Glyphs.Lock, Theme.Text, () => NewPin(Core.Word(l => l.SetPin))));
        }
        else
        {
            rows.Children.Add(Pieces.TapRow(Core.Word(l => l.ChangePin), Glyphs.Lock, Theme.Text, () => NewPin(Core.Word(l => l.ChangePin))));
            rows.Children.Add(Pieces.Hairline());
            // Windows Hello opens the lock too, where this device has it.
            if (Hello.Available is { } hello)
            {
                var biometrics = Pieces.Switch(setting.Biometrics, hello);
                biometrics.Toggled += (_, _) => Core.Send(new Action.SetAppLockBiometrics(biometrics.IsOn));
                rows.Children.Add(Pieces.ControlRow(hello, biometrics, "\uE928"));
                rows.Children.Add(Pieces.Hairline());
            }
            rows.Children.Add(Pieces.TapRow(Core.Word(l => l.TurnOffLock), "\uE785", Theme.Orange,
                () => Core.Send(new Action.SetAppLock(null!))));
        }
        Page.Children.Add(Pieces.Section(rows));
    }

    /// The new PIN, typed twice; two that differ say so and keep the dialog open.
    async void NewPin(string title)
    {
        if (XamlRoot is null) return;
        var first = Pieces.Secret(Core.Word(l => l.NewPin));
        var second = Pieces.Secret(Core.Word(l => l.ConfirmPin));
        // The lock's pad types four digits, so the boxes take no more.
        foreach (var box in new[] { first, second })
        {
            box.InputScope = new InputScope { Names = { new InputScopeName(InputScopeNameValue.NumericPin) } };
            box.MaxLength = 4;
        }
        var differ = Pieces.Words(Core.Word(l => l.PinsDiffer), 13, Theme.Orange, 500);
        differ.Visibility = Visibility.Collapsed;
        var stack = new StackPanel { Spacing = 10, MinWidth = 300 };
        stack.Children.Add(first);
        stack.Children.Add(second);
        stack.Children.Add(differ);
        var dialog = Pieces.Dialog(XamlRoot, title, stack, Core.Word(l => l.Save), Core.Word(l => l.Cancel));
        dialog.PrimaryButtonClick += (_, e) =>
        {
            if (LockOverlay.Settable(first.Password, second.Password)) return;
            e.Cancel = true;
            differ.Visibility = first.Password.Length > 0 && first.Password != second.Password ? Visibility.Visible : Visibility.Collapsed;
        };
        if (await Pieces.Show(dialog) != ContentDialogResult.Primary) return;
        Core.Send(new Action.SetAppLock(first.Password));
    }

    /// This device and the others, the keys that unlock old messages, and starting over.
    void Security(SettingsState settings)
    {
        Page.Children.Add(Pieces.Heading(Core.Word(l => l.Devices)));
        var rows = Rows(settings.Devices, device =>
        {
            var seen = device.IsThis ? Core.Word(l => l.ThisDevice) : device.LastSeen;
            var verified = Core.Word(device.Verified ? l => l.Verified : l => l.NotVerified);
            // Another device is signed out where its address says.
            var url = device.SignOutUrl;
            return Pieces.TapRow(device.Name, device.IsThis ? "\uE7F8" : "\uE8EA", Theme.Text,
                device.IsThis || string.IsNullOrEmpty(url) ? null : () => ShellView.OpenLink(url),
                string.Join(" · ", new[] { seen, verified }.Where(s => !string.IsNullOrEmpty(s))));
        });
        if (settings.CanVerifyDevice)
        {
            rows.Children.Add(Pieces.Hairline());
            rows.Children.Add(Pieces.TapRow(Core.Word(l => l.VerifyDevice), Glyphs.Shield, Theme.Text,
                () => Core.Send(new Action.VerifyThisDevice())));
        }
        Page.Children.Add(Pieces.Section(rows));

        var keys = new StackPanel();
        var recovery = settings.Recovery switch
        {
            RecoveryStatus.On => Core.Word(l => l.RecoveryOn),
            RecoveryStatus.Off => Core.Word(l => l.RecoveryOff),
            RecoveryStatus.Incomplete => Core.Word(l => l.RecoveryIncomplete),
            _ => Core.Word(l => l.RecoveryUnknown),
        };
        // Recovery that is on needs nothing; otherwise the row sets it up.
        keys.Children.Add(Pieces.TapRow(Core.Word(l => l.Recovery), Glyphs.Key, Theme.Text,
            settings.Recovery == RecoveryStatus.On ? null : () => Core.Send(new Action.SetUpRecovery()), recovery));
        if (settings.ResetLabel.Length > 0)
        {
            keys.Children.Add(Pieces.Hairline());
            keys.Children.Add(Pieces.TapRow(settings.ResetLabel, Glyphs.Refresh, Theme.Orange,
                () => Core.Send(new Action.ResetIdentity())));
        }
        Page.Children.Add(Pieces.Section(keys));
    }

    /// Getting help and the app's small print: report, logs, push check, cache, licences, terms,
    /// and the version with its update check.
    void Help(SettingsState settings)
    {
        Page.Children.Add(Pieces.Heading(Core.Word(l => l.Help)));
        var rows = new StackPanel();
        void Row(string text, string glyph, System.Action tap, string? detail = null)
        {
            if (rows.Children.Count > 0) rows.Children.Add(Pieces.Hairline());
            rows.Children.Add(Pieces.TapRow(text, glyph, Theme.Text, tap, detail));
        }
        Row(Core.Word(l => l.ReportProblem), "\uE8F2", () => ReportProblem.Open(Core, Main));
        Row(Core.Word(l => l.SendLogs), Glyphs.Document, () => Core.Send(new Action.SendLogs()));
        Row(Core.Word(l => l.CheckPush), Glyphs.Bell, Main.OpenPushCheck);
        Row(Core.Word(l => l.ClearCache), Glyphs.Delete, () => Core.Send(new Action.ClearCache()));
        Row(settings.Licences, Glyphs.Licences, Main.OpenLicences);
        var legal = settings.Legal;
        Row(legal.Terms, Glyphs.Link, () => ShellView.OpenLink(legal.TermsUrl));
        Row(legal.Privacy, Glyphs.Link, () => ShellView.OpenLink(legal.PrivacyUrl));
        Row(Core.Word(l => l.CheckForUpdates), Glyphs.Download, () => Core.Send(new Action.UpdateOpen()),
            $"{Core.Word(l => l.Version)} {settings.Version}");
        Page.Children.Add(Pieces.Section(rows));
    }
}
