using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>
/// Looking somebody up by name: the core's people search, typed into a field. A person picked is
/// invited to the room the pane was opened on, or, with no room, given a chat of their own.
/// </summary>
internal sealed class PeoplePane : ListPage
{
    readonly string _inviteTo;
    readonly TextBox _query;
    readonly TextBlock _hint = Pieces.Words("", 13, Theme.TextSecondary);
    readonly StackPanel _rows = new() { Spacing = 10 };
    /// <summary>
    /// Typing restarts this timer, so one search goes out per pause rather than one per key.
    /// </summary>
    readonly DispatcherTimer _wait = new() { Interval = TimeSpan.FromMilliseconds(250) };

    public PeoplePane(AppCore core, MainView main, string inviteTo)
        : base(core, main, new Topic.People(), () => Back(main, inviteTo))
    {
        _inviteTo = inviteTo;
        Page.Children.Add(Title(core.Word(inviteTo.Length > 0 ? l => l.InvitePeople : l => l.FindPeople)));
        // A search already made is shown again rather than cleared.
        _query = Pieces.Field(core.Word(l => l.Search), core.People?.Query ?? "");
        _query.IsSpellCheckEnabled = false;
        _wait.Tick += (_, _) => { _wait.Stop(); Core.Send(new Action.SearchPeople(_query.Text.Trim())); };
        _query.TextChanged += (_, _) => { _wait.Stop(); _wait.Start(); };
        _query.Loaded += (_, _) => _query.Focus(FocusState.Programmatic);
        // A pending search is dropped when the pane goes, so nothing is sent after it.
        Unloaded += (_, _) => _wait.Stop();
        Page.Children.Add(_query);
        Page.Children.Add(_hint);
        Page.Children.Add(_rows);
        Render();
    }

    static void Back(MainView main, string inviteTo)
    {
        if (inviteTo.Length > 0) main.OpenRoomInfo(inviteTo);
        else main.Close();
    }

    protected override bool Mine(State state) => state is State.People;

    protected override void Closing() => _wait.Stop();

    protected override void Render()
    {
        // Only the results are rebuilt; the field keeps what is being typed.
        _rows.Children.Clear();
        var people = Core.People;
        _hint.Text = people?.Hint ?? "";
        _hint.Visibility = _hint.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        if (people is null || people.Busy) _rows.Children.Add(Pieces.Busy());
        if (people is null) return;
        if (people.StartsWith is { Length: > 0 } startsWith) _rows.Children.Add(Pieces.Heading(startsWith));
        if (people.Results.Length == 0) return;
        _rows.Children.Add(Pieces.Section(Rows(people.Results, person =>
            Pieces.PersonRow(person.Avatar, person.Name, person.UserId, () => Pick(person.UserId)))));
    }

    void Pick(string userId)
    {
        if (_inviteTo.Length == 0)
        {
            // The core opens the new chat once it exists.
            Core.Send(new Action.StartDm(userId));
            return;
        }
        Core.Send(new Action.InviteUser(_inviteTo, userId));
        // Back to the room's details, where the invited person shows among the members.
        _wait.Stop();
        Main.OpenRoomInfo(_inviteTo);
    }
}
