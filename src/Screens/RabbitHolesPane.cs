using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>
/// A room's rabbit holes, the threads that branch off its lines: one row per thread with who
/// started it, how it starts and how many replies it has. A row opens the thread in the room's
/// pane.
/// </summary>
internal sealed class RabbitHolesPane : ListPage
{
    readonly string _roomId;
    readonly Microsoft.UI.Xaml.Controls.TextBlock _title = Title("");
    readonly StackPanel _rows = new() { Spacing = 10 };

    public RabbitHolesPane(AppCore core, MainView main, string roomId)
        : base(core, main, new Topic.RabbitHoles(roomId), () => main.OpenRoomInfo(roomId))
    {
        _roomId = roomId;
        Page.Children.Add(_title);
        Page.Children.Add(_rows);
        Render();
    }

    protected override bool Mine(State state) => state is State.RabbitHoles holes && holes.V1.RoomId == _roomId;

    protected override void Render()
    {
        _rows.Children.Clear();
        if (!Core.RabbitHoles.TryGetValue(_roomId, out var holes))
        {
            _rows.Children.Add(Pieces.Busy());
            return;
        }
        _title.Text = holes.Title;
        if (holes.Rows.Length > 0) _rows.Children.Add(Pieces.Section(Rows(holes.Rows, Row)));
        if (holes.Loading) _rows.Children.Add(Pieces.Busy());
        else if (holes.Rows.Length == 0) _rows.Children.Add(Pieces.Words(holes.EmptyText, 14, Theme.TextSecondary));
    }

    UIElement Row(RabbitHoleRow hole)
    {
        var end = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Right };
        var time = Pieces.Words(hole.Time, 12, Theme.TextSecondary, wrap: false);
        time.HorizontalAlignment = HorizontalAlignment.Right;
        end.Children.Add(time);
        if (hole.Replies.Length > 0) end.Children.Add(Pieces.RabbitHoleChip(hole.Replies, Theme.TextSecondary));
        var root = hole.RootEventId;
        return Pieces.PersonRow(hole.Avatar, hole.SenderName, hole.Text, () => Main.OpenRoom(_roomId, root), end);
    }
}
