using System;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

/// <summary>
/// The in-place room info panel (Info.qml) - the ONLY room-info surface. No desktop window; it swaps into the
/// main column. Standalone object: AppCore/MainWindow/MainView come through the constructor, the room id and
/// the Topic.RoomInfo subscription are its own, so it holds no static state. It talks only through core.Send
/// and Hold/Release - the panel is driven by state.RoomInfo.
/// </summary>
sealed class RoomInfoPane : Grid, IDisposable
{
    readonly AppCore _core;
    readonly Window _window;
    readonly MainView _main;
    readonly string _roomId;
    readonly Topic _topic;
    // The current content. Re-rendered wholesale by Render(), the Desktop shape for a panel of static actions.
    readonly StackPanel _page = new StackPanel { Spacing = 18, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(24, 68, 24, 32) };

    public RoomInfoPane(AppCore core, Window window, MainView main, string roomId)
    {
        _core = core; _window = window; _main = main; _roomId = roomId; _topic = new Topic.RoomInfo(roomId);
        Background = Theme.Brush(Theme.Ground);
        // The page is the pane width less the 24+24 side margins, capped at 560 and never
        // negative. For example, 400 wide gives 352, 900 gives 560, and 30 gives 0.
        SizeChanged += (_, e) => _page.Width = Math.Max(0, Math.Min(560, e.NewSize.Width - 48));
        Children.Add(new ScrollViewer { Content = _page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        // Back to the room. The real back is also the hardware Esc / mouse-back press, which MainWindow wires.
        var back = Pieces.GlassCircle("\uE72B", core.Word(l => l.Back), () => main.OpenRoom(roomId), 44);
        back.Margin = new Thickness(12, 4, 12, 12); back.HorizontalAlignment = HorizontalAlignment.Left; back.VerticalAlignment = VerticalAlignment.Top;
        Children.Add(back);
        // Hold comes before subscribing and rendering, so the core starts pushing this room's
        // info. Until that arrives, Render shows the placeholder. Dispose pairs this Hold with
        // exactly one Release.
        core.Hold(_topic);
        core.Changed += OnChanged;
        Render();
    }

    public void Dispose()
    {
        // Makes a second Dispose a no-op, so the handler is never removed twice and Release never
        // runs more often than the single Hold.
        if (_disposed) return;
        _disposed = true;
        _core.Changed -= OnChanged;
        _core.Release(_topic);
    }

    bool _disposed;

    // A pushed state only restates this view while it is for its own room.

    void OnChanged(State state)
    {
        // Changed fires for every pushed state. Only RoomInfo for this room id causes a rebuild.
        if (state is State.RoomInfo info && info.V1.RoomId == _roomId) Render();
    }

    // The whole panel, rebuilt from the model - Info.qml, declaratively. Set edits post an action and resolve on
    // the echo, correcting from the model; member actions close their dialog and trust the following refresh.

    void Render()
    {
        // Every render rebuilds the page from scratch; nothing from a previous render is kept.
        _page.Children.Clear();
        // With no cached info yet, only the placeholder shows. The next matching push re-renders.
        if (!_core.RoomInfos.TryGetValue(_roomId, out var info)) { _page.Children.Add(new PawPrints { HorizontalAlignment = HorizontalAlignment.Center }); return; }
        var stack = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
        // The avatar - the network badge stands alongside when there is one. A face overrides the room
        // avatar; a tap on it opens the face player.
        FrameworkElement avatar = info.Face is { } face
            ? ChatPhoto.CameraFace(info.Avatar, 96, face, () => ChatPhoto.OpenFace(_core, _window, XamlRoot, _roomId))
            : Pieces.BadgedFace(info.Avatar, 96, info.Bridge, 30, !info.IsDm);
        avatar.HorizontalAlignment = HorizontalAlignment.Center;
        // Set the room photo: an image from disc, then the upload starts. Only with the permission, and only
        // with no face (a face is its own upload).
        if (info.Face is null && info.CanEditPhoto && avatar is Grid photoTarget)
        {
            ToolTipService.SetToolTip(avatar, _core.Word(l => l.RoomPhoto));
            photoTarget.Background = Theme.Brush(Colors.Transparent);
            photoTarget.Tapped += (_, _) => PickPhoto();
        }
        stack.Children.Add(avatar);
        // The name, and the encrypted mark - always visible. The mark hangs past the name's right edge
        // rather than centring with it, so the name itself stays where the name centres. The name gets a
        // Grid, so the mark overlaps rather than lands in a column.
        var namePair = new Grid { HorizontalAlignment = HorizontalAlignment.Center };
        var nameText = Pieces.Words(info.Name, 24, Theme.Text, 700, wrap: true);
        // Left-leaning wraps rather than the default justify.
        nameText.TextAlignment = TextAlignment.Left;
        namePair.Children.Add(nameText);
        if (info.Encrypted)
        {
            var mark = Pieces.Glyph("\uE72E", 15, Theme.TextSecondary);
            // With width 15 and a -19 right margin, the mark's left edge sits 4px past the name's
            // edge (19 - 15 = 4). The negative margin keeps it out of the grid's measured width.
            mark.Width = 15;
            mark.HorizontalAlignment = HorizontalAlignment.Right;
            mark.VerticalAlignment = VerticalAlignment.Center;
            // The mark sits just past the name's trailing edge.
            mark.Margin = new Thickness(0, 2, -19, 0);
            namePair.Children.Add(mark);
        }
        stack.Children.Add(namePair);
        if (info.Alias is { } alias) { var aliasText = Pieces.Words(alias, 14, Theme.TextSecondary, wrap: true); aliasText.TextAlignment = TextAlignment.Left; aliasText.IsTextSelectionEnabled = true; stack.Children.Add(aliasText); }
        // Room nickname when there is one, otherwise the name and topic editor, gated on the write power.
        if (info.Nickname is not null || info.CanEditName || info.CanEditTopic)
        {
            var editRoom = Pieces.Small(_core.Word(l => l.EditRoom), false, () =>
            {
                // Re-reads the cached state at tap time, so a nickname that arrived after this
                // render still routes to the name sheet. Otherwise the room editor opens with the
                // info captured at render.
                if (_core.RoomInfos.TryGetValue(_roomId, out var state) && state.Nickname is { } nick) ChatPhoto.OpenName(_core, XamlRoot, _roomId, nick);
                else Edit(info);
            });
            editRoom.HorizontalAlignment = HorizontalAlignment.Center;
            stack.Children.Add(editRoom);
        }
        _page.Children.Add(stack);
        // The topic.
        if (info.Topic is { Length: > 0 } topicText)
        {
            var topic = Pieces.Words(topicText, 15, Theme.Text, wrap: true); topic.TextAlignment = TextAlignment.Left;
            _page.Children.Add(Pieces.Section(topic, new Thickness(16, 12, 16, 12)));
        }
        // The media actions.
        var media = new StackPanel();
        media.Children.Add(Pieces.TapRow(info.GalleryLabel, "\uE91B", Theme.Text, () => _main.OpenGallery(_roomId)));
        media.Children.Add(Pieces.Hairline());
        media.Children.Add(Pieces.TapRow(info.RabbitHolesLabel, null, Theme.Text, () => _main.OpenRabbitHoles(_roomId), icon: Pieces.RabbitHole(16, Theme.Text)));
        _page.Children.Add(Pieces.Section(media));
        // A person's merged chats: one row per network (avatar, network name, person, why, Split), an
        // Also there row that gathers another room in and, only with more than one room, Split all. Then
        // the default send target menu and its note.
        if (info.Person is { } person) Person(info.RoomId, person);
        // Disappearing messages: Off, then fixed durations.
        _page.Children.Add(Pieces.Heading(_core.Word(l => l.BurnTimer)));
        var burns = new StackPanel();
        for (var i = 0; i < info.BurnChoices.Length; i++)
        {
            var choice = info.BurnChoices[i];
            // Hairline only between rows, never before the first.
            if (i > 0) burns.Children.Add(Pieces.Hairline());
            // Label + a check glyph when selected.
            var row = new Grid { Padding = new Thickness(16, 12, 16, 12), Background = Theme.Brush(Colors.Transparent) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.Children.Add(Pieces.Words(choice.Label, 15, Theme.Text, 500));
            if (choice.Selected) { var tick = new FontIcon { Glyph = "\uE73E", FontFamily = Theme.Icons, FontSize = 14, Foreground = Theme.Brush(Theme.Text) }; Grid.SetColumn(tick, 1); row.Children.Add(tick); }
            // Each row's handler sends that row's duration.
            var seconds = choice.Seconds;
            row.Tapped += (_, _) => _core.Send(new Action.SetBurn(_roomId, seconds));
            burns.Children.Add(row);
        }
        _page.Children.Add(Pieces.Section(burns));
        if (info.BurnExplainer.Length > 0)
            _page.Children.Add(Pieces.Words(info.BurnExplainer, 13, Theme.TextSecondary, wrap: true));
        // Notifications - the room's push choice as a dropdown.
        var notifications = new StackPanel();
        var notify = Pieces.Picker(
            info.NotifyChoices.Select(c => (c.Mode, c.Label)).ToArray(), info.NotifyMode,
            _core.Word(l => l.Notifications), mode => _core.Send(new Action.SetNotifyMode(_roomId, mode)));
        notifications.Children.Add(Pieces.ControlRow(_core.Word(l => l.Notifications), notify, "\uEA8F"));
        // Who can join - the dropdown carries the room's join rule, changing it sends SetJoinRule.
        if (info.CanChangeJoinRule && info.JoinRule is { } joinRule && info.JoinRules.Length > 0)
        {
            notifications.Children.Add(Pieces.Hairline());
            var pick = Pieces.Picker(
                info.JoinRules.Select(c => (c.Rule, c.Label)).ToArray(), joinRule,
                _core.Word(l => l.WhoCanJoin), picked => _core.Send(new Action.SetJoinRule(_roomId, picked)));
            notifications.Children.Add(Pieces.ControlRow(_core.Word(l => l.WhoCanJoin), pick, "\uE716"));
        }
        // Enabling encryption is one-way: a row that sends EnableEncryption, shown only while the room
        // may still be switched to encrypted.
        if (info.CanEnableEncryption)
        {
            notifications.Children.Add(Pieces.Hairline());
            notifications.Children.Add(Pieces.TapRow(_core.Word(l => l.EncryptionOn), "\uE72E", Theme.Text, () => _core.Send(new Action.EnableEncryption(_roomId))));
        }
        _page.Children.Add(Pieces.Section(notifications));
        // Requests - join requests with Accept / Decline, hidden when empty.
        if (info.Knocks.Length > 0)
        {
            _page.Children.Add(Pieces.Heading(_core.Word(l => l.AskingToJoin)));
            _page.Children.Add(Pieces.Section(Rows(info.Knocks, m =>
            {
                var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
                actions.Children.Add(Pieces.Small(_core.Word(l => l.Accept), true, () => _core.Send(new Action.AcceptKnock(_roomId, m.UserId))));
                actions.Children.Add(Pieces.Small(_core.Word(l => l.Decline), false, () => _core.Send(new Action.DeclineKnock(_roomId, m.UserId))));
                return Pieces.PersonRow(m.Avatar, m.Name, m.UserId, null, trailing: actions);
            })));
        }
        // Room members - a 1:1 DM is a conversation, no member list (isDm). The invite button shows with the
        // invite power.
        if (!info.IsDm)
        {
            var membersBar = new Grid();
            membersBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            membersBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var memberHeadingRow = Pieces.Heading(info.MembersLabel);
            memberHeadingRow.VerticalAlignment = VerticalAlignment.Center;
            membersBar.Children.Add(memberHeadingRow);
            if (info.CanInvite)
            {
                var invite = Pieces.Small(_core.Word(l => l.InvitePeople), false, () => _main.OpenPeople(_roomId));
                Grid.SetColumn(invite, 1);
                membersBar.Children.Add(invite);
            }
            _page.Children.Add(membersBar);
            _page.Children.Add(Pieces.Section(Rows(info.Members, m =>
                Pieces.PersonRow(m.Avatar, m.Name, m.UserId, () => MemberSheet(m), m.Role is { } role ? Pieces.Words(role, 12, Theme.TextSecondary, 600) : null, bridge: m.Bridge))));
        }
        // Banned users - each with Unban, hidden when empty.
        if (info.Banned.Length > 0)
        {
            _page.Children.Add(Pieces.Heading(_core.Word(l => l.Banned)));
            _page.Children.Add(Pieces.Section(Rows(info.Banned, m =>
                Pieces.PersonRow(m.Avatar, m.Name, m.UserId, null, trailing: Pieces.Small(_core.Word(l => l.Unban), false, () => _core.Send(new Action.Unban(_roomId, m.UserId)))))));
        }
        // The room's bottom actions: Archive (or Unarchive), then Leave.
        var archived = info.Archived;
        _page.Children.Add(Pieces.Section(Pieces.TapRow(_core.Word(archived ? l => l.Unarchive : l => l.Archive),
            archived ? "\uE7A7" : "\uE7B8", Theme.Text, () => _core.Send(archived ? new Action.UnarchiveChat(_roomId) : new Action.ArchiveChat(_roomId)))));
        // Leave sends at once; this pane asks for no confirmation.
        var leave = Pieces.Destructive(_core.Word(l => l.Leave), () => _core.Send(new Action.LeaveRoom(_roomId)));
        leave.Margin = new Thickness(0, 50, 0, 0);
        _page.Children.Add(leave);
    }

    // The merged-person section: a row per room of the person, the add and split actions, then the default
    // send target.

    void Person(string roomId, PersonChats person)
    {
        _page.Children.Add(Pieces.Heading(person.Title));
        var section = new StackPanel();
        foreach (var candidate in person.Rooms)
        {
            // Hairline before every row but the first, so rows are separated and never topped by a
            // line.
            if (section.Children.Count > 0) section.Children.Add(Pieces.Hairline());
            var grid = new Grid { Padding = new Thickness(16, 10, 16, 10), ColumnSpacing = 12 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The network's own mark when it has one, the rabbit placeholder when it doesn't (bridgeBadge).
            FrameworkElement icon = candidate.Bridge is { } bridge ? ChatListPane.BridgeBadge(bridge, 30, fill: true) : Pieces.RabbitPlate(30);
            icon.VerticalAlignment = VerticalAlignment.Center;
            grid.Children.Add(icon);
            var labels = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            labels.Children.Add(Pieces.Words(candidate.NetworkLabel, 15, Theme.Text, 500));
            if (candidate.Person.Length > 0) labels.Children.Add(Pieces.Words(candidate.Person, 12, Theme.TextSecondary));
            Grid.SetColumn(labels, 1);
            grid.Children.Add(labels);
            if (candidate.Why.Length > 0)
            {
                var why = Pieces.Words(candidate.Why, 13, Theme.TextSecondary);
                why.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(why, 2);
                grid.Children.Add(why);
            }
            // Split is offered only when the person spans more than one room, so a single room
            // can't be split off from itself.
            if (person.Rooms.Length > 1)
            {
                // The room id is copied per row so each Split button sends its own room.
                var split = candidate.RoomId;
                var splitChat = Pieces.Small(person.SplitLabel, false, () => _core.Send(new Action.SplitChat(split)));
                splitChat.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(splitChat, 3);
                grid.Children.Add(splitChat);
            }
            section.Children.Add(grid);
        }
        section.Children.Add(Pieces.Hairline());
        section.Children.Add(Pieces.TapRow(person.AddLabel, "\uE710", Theme.Text, () => MergePicker.Open(_core, XamlRoot, roomId)));
        if (person.SplitAllLabel is { Length: > 0 } splitAll)
        {
            section.Children.Add(Pieces.Hairline());
            section.Children.Add(Pieces.TapRow(splitAll, null, Theme.Text, () => _core.Send(new Action.SplitAll(roomId)), icon: Pieces.SplitMark(16, Theme.Text)));
        }
        _page.Children.Add(Pieces.Section(section));
        // The default send target, when there is one.
        if (person.SendOn is not { } sendOn) return;
        // Declared null first so the tap handler can name the row it is attached to and anchor the
        // flyout on it. The row is assigned before any tap can run; the null check only satisfies
        // the compiler.
        Grid? sendRow = null;
        sendRow = Pieces.TapRow(sendOn.Label, null, Theme.Text, () =>
        {
            // The menu is built at tap time from the send options captured at render.
            var flyout = Pieces.LogoMenu(sendOn.Options.Select(Pieces.LogoChoice? (option) =>
            {
                // Copied per option, so each menu entry sets its own room as the target.
                var target = option.RoomId;
                return new Pieces.LogoChoice(Pieces.SendOptionMark(option, 16), option.Label, option.Selected, true, () => _core.Send(new Action.SetDefaultSendOn(roomId, target)));
            }));
            flyout.Placement = Microsoft.UI.Xaml.Controls.Primitives.FlyoutPlacementMode.BottomEdgeAlignedRight;
            if (sendRow is not null) flyout.ShowAt(sendRow);
        }, sendOn.Value, SendOnIcon());
        _page.Children.Add(Pieces.Section(sendRow));
        if (sendOn.Note is { Length: > 0 } note) _page.Children.Add(Pieces.Words(note, 13, Theme.TextSecondary, wrap: true));
    }

    // The send glyph at 16px on the section's own text colour.

    static FontIcon SendOnIcon() => new() { Glyph = "\uE724", FontFamily = Theme.Icons, FontSize = 16, Foreground = Theme.Brush(Theme.Text), VerticalAlignment = VerticalAlignment.Center };

    // A member page: one row apiece, hairlined between - the members / banned lists.

    static StackPanel Rows(Member[] members, Func<Member, UIElement> row)
    {
        var stack = new StackPanel();
        for (var i = 0; i < members.Length; i++)
        {
            // Separators only between rows; an empty array gives an empty stack.
            if (i > 0) stack.Children.Add(Pieces.Hairline());
            stack.Children.Add(row(members[i]));
        }
        return stack;
    }

    // A member sheet - Info.qml's MemberDetails: the avatar, the id, the power role, then Message, Verify,
    // Gift and the write-level moderation (Remove, Ban).

    async void MemberSheet(Member member)
    {
        // Dialogs need a XamlRoot, and there is none while the pane is out of the visual tree, so
        // the sheet simply doesn't open.
        if (XamlRoot is null) return;
        // Self can be null. Then no member id equals it, and every member, including the user,
        // gets the Message, Verify and moderation actions.
        var self = _core.Shell?.Me?.UserId;
        var stack = new StackPanel { Spacing = 10, MinWidth = 320 };
        // The portrait look, centred in a 64px avatar footprint.
        var memberAvatar = Pieces.Face(member.Avatar, 64);
        memberAvatar.HorizontalAlignment = HorizontalAlignment.Center;
        stack.Children.Add(memberAvatar);
        var memberId = Pieces.Words(member.UserId, 13, Theme.TextSecondary, wrap: true);
        memberId.TextAlignment = TextAlignment.Left;
        memberId.IsTextSelectionEnabled = true;
        stack.Children.Add(memberId);
        if (member.Role is { } role)
        {
            var roleText = Pieces.Words(role, 13, Theme.TextSecondary, 600);
            roleText.HorizontalAlignment = HorizontalAlignment.Center;
            stack.Children.Add(roleText);
        }
        // The dialog is built before the action buttons are appended, so their handlers can Hide
        // it. The buttons still land in its content because the stack is shown only at the await
        // below.
        ContentDialog dialog = Pieces.Dialog(XamlRoot, member.Name, stack, null, _core.Word(l => l.Close));
        if (member.UserId != self)
        {
            // Hides the sheet first, then sends. A member action never waits on the refresh with
            // the sheet still open.
            void Choose(Action action) { dialog.Hide(); _core.Send(action); }
            // The "Message" row - the everyday path to a DM, onto the shared StartDm.
            stack.Children.Add(Pieces.Plastic(_core.Word(l => l.Message), true, () => Choose(new Action.StartDm(member.UserId)), 50));
            // "Verify": a verification request aimed at the member's identity.
            stack.Children.Add(Pieces.Plastic(_core.Word(l => l.Verify), false, () => Choose(new Action.VerifyUser(member.UserId))));
            // Gift: only when the member has a gift label. Closes the sheet, opens the plans and starts the
            // gift flow for the member.
            if (member.Gift is { } gift)
                stack.Children.Add(Pieces.Plastic(gift, false, () =>
                {
                    // Order matters: the sheet closes before the plans open, and the gift flow
                    // starts after the plans are shown.
                    dialog.Hide();
                    _main.OpenPlans();
                    _core.Send(new Action.GiftOpen(member.UserId));
                }));
            // Remove and Ban each appear only with the matching per-member power.
            if (member.CanKick) stack.Children.Add(Pieces.DestructiveFilled(_core.Word(l => l.Remove), () => Choose(new Action.Kick(_roomId, member.UserId))));
            if (member.CanBan) stack.Children.Add(Pieces.DestructiveFilled(_core.Word(l => l.Ban), () => Choose(new Action.Ban(_roomId, member.UserId))));
        }
        await Pieces.Show(dialog);
    }

    // Name + topic edit, each field only with its power. Saving sends only what changed.

    async void Edit(RoomInfoState info)
    {
        // No XamlRoot means the pane is out of the tree; the editor is not opened.
        if (XamlRoot is null) return;
        var stack = new StackPanel { Spacing = 10, MinWidth = 340 };
        // A field stays null when its power is missing, and a null field is skipped on save. So
        // only the fields shown can ever be sent.
        TextBox? name = null; TextBox? topic = null;
        if (info.CanEditName)
        {
            stack.Children.Add(Pieces.Heading(_core.Word(l => l.RoomName)));
            name = Pieces.Field(_core.Word(l => l.RoomName), info.Name);
            stack.Children.Add(name);
        }
        if (info.CanEditTopic)
        {
            stack.Children.Add(Pieces.Heading(_core.Word(l => l.RoomTopic)));
            topic = Pieces.Field(_core.Word(l => l.RoomTopic), info.Topic ?? "", multiline: true);
            stack.Children.Add(topic);
        }
        // Anything but Save, including dismissing the dialog, ends here without sending.
        if (await Pieces.Show(Pieces.Dialog(XamlRoot, _core.Word(l => l.EditRoom), stack, _core.Word(l => l.Save), _core.Word(l => l.Cancel))) != ContentDialogResult.Primary) return;
        // The name is trimmed, and an empty result is never sent. A value that only differs by
        // spaces is not a change: "  Team " against "Team" sends nothing.
        if (name is not null) { var new_name = name.Text.Trim(); if (new_name is { Length: > 0 } && new_name != info.Name) _core.Send(new Action.SetRoomName(_roomId, new_name)); }
        // Unlike the name, the topic may be cleared; an empty field sends "". A missing topic
        // counts as "", so leaving the field empty on a room with no topic sends nothing.
        if (topic is not null) { var now = topic.Text.Trim(); if (now != (info.Topic ?? "")) _core.Send(new Action.SetRoomTopic(_roomId, now)); }
    }

    // Room photo: an image from disc, then the upload starts; no power means no click (the picker is gated on
    // the permission in Render).

    async void PickPhoto()
    {
        var picker = new Windows.Storage.Pickers.FileOpenPicker { ViewMode = Windows.Storage.Pickers.PickerViewMode.Thumbnail };
        foreach (var extension in new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp" }) picker.FileTypeFilter.Add(extension);
        // A desktop WinUI 3 picker must be tied to a window handle before it is shown, or showing
        // it fails.
        WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(_window));
        var file = await picker.PickSingleFileAsync();
        // A cancelled pick returns null and sends nothing.
        if (file is null) return;
        // An empty content type falls back to image/jpeg.
        var mime = string.IsNullOrEmpty(file.ContentType) ? "image/jpeg" : file.ContentType;
        _core.Send(new Action.SetRoomPhoto(_roomId, file.Path, mime));
    }
}
