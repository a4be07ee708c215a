/*
 * Shows the connected-accounts screen: one card per bridge network with its linked accounts, then
 * a note and a plans row. The constructor asks the core to refresh connections and renders once.
 * Mine tells the base page which core states belong to this pane. Render rebuilds the whole body
 * from Core.Connections each time. Connect and fix buttons send a core action and then open
 * ConnectFlow, while disconnect first asks for confirmation in a dialog.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using static FenteLix.Kit.Pieces;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// The connected-accounts sub-screen: every bridge network, its card, and what is linked to it. Rendered from
/// `ConnectionsState`.
sealed class ConnectionsPane : ListPage
{
    /// <summary>
    /// Kept as a field so Render can replace the localized default with the state's title.
    /// </summary>
    readonly TextBlock _title;
    readonly StackPanel _body = new() { Spacing = 16 };

    public ConnectionsPane(AppCore core, MainView main)
        : base(core, main, new Topic.Connections(), main.OpenSettings)
    {
        _title = Title(core.Word(l => l.ConnectedAccounts));
        Page.Children.Add(_title);
        Page.Children.Add(_body);
        // Requests fresh data up front; the first Render below shows only a busy indicator if no
        // connection state exists yet.
        core.Send(new Action.RefreshConnections());
        Render();
    }

    protected override bool Mine(State state) => state is State.Connections;

    protected override void Render()
    {
        _body.Children.Clear();
        var state = Core.Connections;
        // With no state, the title keeps its localized default and the body holds only the busy
        // indicator.
        if (state is null) { _body.Children.Add(FenteLix.Kit.Pieces.Busy()); return; }

        _title.Text = state.Title;
        // An error is shown above the cards, and any networks in the state are still listed below
        // it.
        if (state.Error is { } detail) { _body.Children.Add(FenteLix.Kit.Pieces.Words(detail, 14, Theme.Orange, 500)); }

        // Loading can be set while cards exist, so the indicator sits above them rather than
        // replacing them.
        if (state.Loading) { _body.Children.Add(FenteLix.Kit.Pieces.Busy()); }

        foreach (var card in state.Networks) { _body.Children.Add(Card(card)); }

        _body.Children.Add(FenteLix.Kit.Pieces.Words(state.Note, 13, Theme.TextSecondary));

        _body.Children.Add(FenteLix.Kit.Pieces.Section(
            FenteLix.Kit.Pieces.TapRow(state.PlanLine, "\uE734", Theme.Text, Main.OpenPlans, state.PlanButton)));
    }

    /// <summary>
    /// A card holds a header with the bridge badge and network label, one hairline-separated row
    /// per account, then the connect button and an optional hint.
    /// </summary>
    Border Card(NetworkCard card)
    {
        var body = new StackPanel { Spacing = 0 };
        var header = new Grid { Padding = new Thickness(16, 14, 16, 14), ColumnSpacing = 12 };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.Children.Add(ChatListPane.BridgeBadge(new Bridge(card.Network, card.Label), 30, false));
        var name = FenteLix.Kit.Pieces.Words(card.Label, 17, Theme.Text, 600, null, false);
        name.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(name, 1);
        header.Children.Add(name);
        body.Children.Add(header);

        // One row per linked account.
        foreach (var account in card.Accounts)
        {
            // A hairline precedes each account row, and one more follows the last before the
            // actions.
            body.Children.Add(FenteLix.Kit.Pieces.Hairline(false));
            body.Children.Add(Account(card, account));
        }

        body.Children.Add(FenteLix.Kit.Pieces.Hairline(false));
        var actions = new StackPanel { Spacing = 8, Padding = new Thickness(16, 12, 16, 14) };
        // Enabled when connecting is possible or a plan is needed, and NeedsPlan wins. With
        // CanConnect false and NeedsPlan true, the button is enabled and a tap opens plans instead
        // of sending ConnectStart.
        var connect = FenteLix.Kit.Pieces.Plastic(card.Button, card.CanConnect || card.NeedsPlan, () =>
        {
            if (card.NeedsPlan) { Main.OpenPlans(); return; }
            Core.Send(new Action.ConnectStart(card.Network));
            ConnectFlow.Open(Core, Main);
        }, 44, true, 14);
        connect.IsEnabled = card.CanConnect || card.NeedsPlan;
        actions.Children.Add(connect);
        if (card.Hint is { } hint) { actions.Children.Add(FenteLix.Kit.Pieces.Words(hint, 13, Theme.TextSecondary)); }
        body.Children.Add(actions);
        return FenteLix.Kit.Pieces.Section(body);
    }

    Grid Account(NetworkCard card, LinkedAccount account)
    {
        // Copied to a local for the fix button's closure.
        var network = card.Network;
        // A problem is a paused account or one logged out or needing attention. It wins over
        // everything and turns both the dot and the status text orange; otherwise Connected is
        // green and any other status grey.
        var problem = account.Paused || account.Status is LinkStatus.LoggedOut or LinkStatus.NeedsAttention;
        var dot = problem ? Theme.Orange : account.Status == LinkStatus.Connected ? Theme.Green : Theme.TextSecondary;
        var row = new Grid { Padding = new Thickness(16, 10, 16, 10), ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var point = new Microsoft.UI.Xaml.Shapes.Ellipse { Width = 9, Height = 9, Fill = Theme.Brush(dot), VerticalAlignment = VerticalAlignment.Center };
        row.Children.Add(point);

        var labels = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        // The account name can be selected and copied.
        var title = FenteLix.Kit.Pieces.Words(account.Name, 15, Theme.Text, 500, null, false);
        title.IsTextSelectionEnabled = true;
        labels.Children.Add(title);
        labels.Children.Add(FenteLix.Kit.Pieces.Words(account.StatusWords, 13, problem ? Theme.Orange : Theme.TextSecondary));
        Grid.SetColumn(labels, 1);
        row.Children.Add(labels);

        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        // Repairing goes through the same flow as linking.
        if (account.FixButton is { } fix)
        {
            // A fix button appears only when the account supplies one; it sends Reconnect for this
            // login and then opens the same flow.
            buttons.Children.Add(FenteLix.Kit.Pieces.Small(fix, true,
                () => { Core.Send(new Action.Reconnect(network, account.LoginId)); ConnectFlow.Open(Core, Main); }, false));
        }
        // Disconnect is always offered, but the tap only opens the confirmation.
        buttons.Children.Add(FenteLix.Kit.Pieces.Small(account.DisconnectButton, false,
            () => ConfirmDisconnect(card, account), false));
        Grid.SetColumn(buttons, 2);
        row.Children.Add(buttons);
        return row;
    }

    /// The destructive tap always asks first.
    async void ConfirmDisconnect(NetworkCard card, LinkedAccount account)
    {
        // A ContentDialog needs a XamlRoot, so without one the tap does nothing.
        if (XamlRoot is null) { return; }
        var asking = card.DisconnectConfirm;
        var looks = new StackPanel { Spacing = 8 };
        looks.Children.Add(FenteLix.Kit.Pieces.Words(asking.Body, 15, Theme.TextSecondary, 400, 21));
        looks.Children.Add(FenteLix.Kit.Pieces.Words(account.Name, 15, Theme.Text, 500));
        var choice = FenteLix.Kit.Pieces.Destructive(FenteLix.Kit.Pieces.Dialog(XamlRoot, asking.Title, looks, asking.Confirm, asking.Cancel));
        // Only the primary (confirm) choice disconnects; any other result returns without sending
        // anything.
        if (await FenteLix.Kit.Pieces.Show(choice) != ContentDialogResult.Primary) { return; }
        Core.Send(new Action.Disconnect(card.Network, account.LoginId));
    }
}
