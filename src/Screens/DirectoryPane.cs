using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

/// <summary>
/// The public room directory: a search field over the core's directory results, each room with a
/// join button. Joining hands over to the core, which opens the room once it is in.
/// </summary>
internal sealed class DirectoryPane : ListPage
{
    readonly TextBox _query;
    readonly StackPanel _rows = new() { Spacing = 10 };
    /// <summary>
    /// Typing restarts this timer, so one search goes out per pause rather than one per key.
    /// </summary>
    readonly DispatcherTimer _wait = new() { Interval = TimeSpan.FromMilliseconds(250) };

    public DirectoryPane(AppCore core, MainView main) : base(core, main, new Topic.Directory(), main.Close)
    {
        Page.Children.Add(Title(core.Word(l => l.ExploreRooms)));
        // A search already made is shown again rather than cleared.
        _query = Pieces.Field(core.Word(l => l.Search), core.Directory?.Query ?? "");
        _query.IsSpellCheckEnabled = false;
        _wait.Tick += (_, _) => { _wait.Stop(); Core.Send(new Action.SearchDirectory(_query.Text.Trim())); };
        _query.TextChanged += (_, _) => { _wait.Stop(); _wait.Start(); };
        _query.Loaded += (_, _) => _query.Focus(FocusState.Programmatic);
        // A pending search is dropped when the pane goes, so nothing is sent after it.
        Unloaded += (_, _) => _wait.Stop();
        Page.Children.Add(_query);
        Page.Children.Add(_rows);
        Render();
    }

    protected override bool Mine(State state) => state is State.Directory;

    protected override void Closing() => _wait.Stop();

    protected override void Render()
    {
        // Only the results are rebuilt; the field keeps what is being typed.
        _rows.Children.Clear();
        var directory = Core.Directory;
        if (directory is null || directory.Busy) _rows.Children.Add(Pieces.Busy());
        if (directory is null) return;
        if (directory.Rooms.Length == 0)
        {
            if (!directory.Busy && directory.EmptyText.Length > 0)
                _rows.Children.Add(Pieces.Words(directory.EmptyText, 14, Theme.TextSecondary));
            return;
        }
        _rows.Children.Add(Pieces.Section(Rows(directory.Rooms, Row)));
    }

    UIElement Row(DirectoryRoom room)
    {
        // The alias is the address people share, so it is what a join asks for; a room without
        // one is joined by its id.
        var address = room.Alias is { Length: > 0 } alias ? alias : room.RoomId;
        var detail = string.Join(" · ", new[] { room.Alias, room.Members }.Where(s => !string.IsNullOrEmpty(s)));
        var join = Pieces.Small(Core.Word(l => l.JoinRoom), true, () => Core.Send(new Action.JoinRoom(address)));
        var row = Pieces.PersonRow(room.Avatar, room.Name, detail, null, join, group: true);
        if (string.IsNullOrEmpty(room.Topic)) return row;
        var topic = Pieces.Words(room.Topic, 13, Theme.TextSecondary);
        topic.MaxLines = 2;
        topic.TextTrimming = TextTrimming.CharacterEllipsis;
        topic.Margin = new Thickness(64, -6, 16, 10);
        var stack = new StackPanel();
        stack.Children.Add(row);
        stack.Children.Add(topic);
        return stack;
    }
}
