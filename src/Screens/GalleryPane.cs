using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

/// <summary>
/// A room's gallery: its pictures and files by month, newest first as the core sends them. A tap
/// asks the core to open the item, which the shell's viewer then shows; older months come in on
/// request.
/// </summary>
internal sealed class GalleryPane : ListPage
{
    /// <summary>A picture's square, and the slot it sits in, which leaves 4 px between squares.</summary>
    const double Tile = 128, Slot = 132;

    readonly string _roomId;
    readonly Microsoft.UI.Xaml.Controls.TextBlock _title = Title("");
    readonly StackPanel _items = new() { Spacing = 12 };

    public GalleryPane(AppCore core, MainView main, string roomId)
        : base(core, main, new Topic.Gallery(roomId), () => main.OpenRoomInfo(roomId))
    {
        _roomId = roomId;
        Page.Children.Add(_title);
        Page.Children.Add(_items);
        Render();
    }

    protected override bool Mine(State state) => state is State.Gallery gallery && gallery.V1.RoomId == _roomId;

    protected override void Render()
    {
        _items.Children.Clear();
        if (!Core.Galleries.TryGetValue(_roomId, out var gallery))
        {
            _items.Children.Add(Pieces.Busy());
            return;
        }
        _title.Text = gallery.Title;
        if (gallery.Items.Length == 0 && !gallery.Loading)
            _items.Children.Add(Pieces.Words(gallery.EmptyText, 14, Theme.TextSecondary));
        // Pictures that follow one another share one wrapping grid, files one card; a month, or
        // an item of the other kind, starts the next.
        VariableSizedWrapGrid? pictures = null;
        StackPanel? files = null;
        foreach (var item in gallery.Items)
        {
            switch (item)
            {
                case GalleryItem.Month month:
                    pictures = null;
                    files = null;
                    _items.Children.Add(Pieces.Heading(month.Label));
                    break;
                case GalleryItem.Picture picture:
                    files = null;
                    if (pictures is null)
                    {
                        pictures = new VariableSizedWrapGrid { Orientation = Orientation.Horizontal, ItemWidth = Slot, ItemHeight = Slot };
                        _items.Children.Add(pictures);
                    }
                    pictures.Children.Add(PictureTile(picture));
                    break;
                case GalleryItem.File file:
                    pictures = null;
                    if (files is null)
                    {
                        files = new StackPanel();
                        _items.Children.Add(Pieces.Section(files));
                    }
                    else files.Children.Add(Pieces.Hairline());
                    var id = file.Id;
                    files.Children.Add(Pieces.TapRow(file.Name, file.IsAudio ? Glyphs.Audio : Glyphs.Document, Theme.Text,
                        () => Open(id), file.Detail));
                    break;
            }
        }
        if (gallery.Loading) _items.Children.Add(Pieces.Busy());
        else if (gallery.CanLoadMore)
        {
            var more = Pieces.Small(Core.Word(l => l.More), false, () => Core.Send(new Action.GalleryLoadMore(_roomId)));
            more.HorizontalAlignment = HorizontalAlignment.Center;
            _items.Children.Add(more);
        }
    }

    FrameworkElement PictureTile(GalleryItem.Picture picture)
    {
        var tile = new Grid { Width = Tile, Height = Tile, Background = Theme.Brush(Microsoft.UI.Colors.Transparent) };
        tile.Children.Add(CardParts.Picture(picture.Media, Tile, Tile, 8, Glyphs.Gallery));
        if (picture.IsVideo)
        {
            // A video carries the play disc, and its length in the corner when the core knows it.
            tile.Children.Add(new Border
            {
                Width = 36, Height = 36, CornerRadius = new CornerRadius(18), Background = Theme.Glass(),
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                Child = Pieces.Glyph(Glyphs.Play, 14, Theme.Text),
            });
            if (picture.Duration is { Length: > 0 } duration)
            {
                var length = Pieces.Words(duration, 11, Theme.Text, 600, wrap: false);
                length.HorizontalAlignment = HorizontalAlignment.Right;
                length.VerticalAlignment = VerticalAlignment.Bottom;
                length.Margin = new Thickness(0, 0, 8, 6);
                tile.Children.Add(length);
            }
        }
        var id = picture.Id;
        Pieces.Tappable(tile, () => Open(id));
        return tile;
    }

    void Open(string itemId) => Core.Send(new Action.OpenGalleryMedia(_roomId, itemId));
}
