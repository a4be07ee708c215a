/*
 * Builds the account settings pane. It shows a title, then a browser link with a hint when the
 * settings carry an account address, and a delete link when they carry a deletion address. Tapping
 * a link opens it through the shell.
 */
namespace FenteLix.Screens;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Host;
using FenteLix.Kit;

/// The pane for managing the account.
internal sealed class AccountPane : ListPage
{
    public AccountPane(AppCore core, MainView main) : base(core, main, new Core.Topic.Settings(), main.OpenSettings) => Render();

    /// <summary>
    /// Only settings states belong to this pane.
    /// </summary>
    protected override bool Mine(Core.State state) => state is Core.State.Settings;

    protected override void Render()
    {
        // Clearing first means a repeated call rebuilds the page instead of appending a second
        // copy of every row.
        Page.Children.Clear();
        Page.Children.Add(Title(Core.Word(l => l.ManageAccount)));
        if (Core.Settings is { AccountUrl: { } url })
        {
            Page.Children.Add(Card(Pieces.TapRow(Core.Word(l => l.ManageInBrowser), Glyphs.Link, Theme.Text,
                () => ShellView.OpenLink(url))));
            Page.Children.Add(Pieces.Words(Core.Word(l => l.ManageAccountHint), 13, Theme.TextSecondary, 400, null, true));
        }
        if (Core.Settings is { DeleteAccountUrl: { } deleteUrl })
        {
            Page.Children.Add(Card(Pieces.TapRow(Core.Word(l => l.DeleteAccount), Glyphs.Delete, Theme.Orange,
                () => ShellView.OpenLink(deleteUrl))));
        }
    }

    private static Border Card(UIElement content) => new()
    {
        Child = content,
        CornerRadius = new(14),
        Background = Theme.Brush(Theme.Surface),
        BorderBrush = Theme.Brush(Theme.Hairline),
        BorderThickness = new(1),
    };
}
