/*
 * Builds the timeline lines for card messages: calls, stories, link previews, music, contacts and
 * places. Each view hands CardLine a builder lambda, and CardLine calls it with joinAbove. The
 * builder fills a CardBody, wraps it in a CardFrame sized by CardWidth, and gives the frame a
 * spoken name through Name. Card buttons either send Core actions for _roomId through _core or
 * open an outside target (a link, a bridged network's app, or a map).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

internal sealed partial class Timeline
{
    // A call card as a line of the room: its button starts the call here or, for
    // bridged people, the bridged network's own app opens for it.
    private PostLine CallView(ChatLine line, CallCard call, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
    {
        // A call counts as live only when its state is Live and it has no bridge, so a bridged
        // call that is live keeps the plain fill and text colour instead of green.
        var live = call.State == CallCardState.Live && call.Bridge == null;
        // Only voice calls that are ringing tilt the handset by 135° around its centre.
        // The video glyph never rotates.
        var outgoing = !call.Video
            && call.State is CallCardState.Ringing;
        // Video decides the glyph, and the rotation below applies only to the voice glyph.
        var icon = call.Video ? "\uE714" : "\uE717";
        // The disc fill and the glyph colour both follow live, so they switch together. The render
        // origin of (0.5, 0.5) makes the rotation pivot on the glyph's centre rather than its
        // corner.
        var mark = new Border
        {
            Width = Theme.CardDisc, Height = Theme.CardDisc, CornerRadius = new(20),
            Background = Theme.Brush(live ? Theme.Green : Theme.PostOpenFill),
            Child = new FontIcon
            {
                Glyph = icon, FontFamily = Theme.Icons, FontSize = 17,
                Foreground = Theme.Brush(live ? Theme.OnLight : Theme.Text),
                RenderTransformOrigin = new(0.5, 0.5),
                RenderTransform = outgoing ? new RotateTransform { Angle = 135 } : null,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };

        // The title and, for bridged calls, the network badge share one horizontal row, so the
        // badge sits right after the name.
        var names = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        var title = Pieces.Words(call.Title, 16, Theme.Text, 600);
        title.TextTrimming = TextTrimming.CharacterEllipsis;
        title.VerticalAlignment = VerticalAlignment.Center;
        names.Children.Add(title);
        if (call.Bridge is { } callBridge)
        {
            var network = ChatListPane.BridgeBadge(callBridge, 14);
            network.VerticalAlignment = VerticalAlignment.Center;
            names.Children.Add(network);
        }
        // This column stacks the name row over the one-line caption, and Row places it beside the
        // disc.
        var texts = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        texts.Children.Add(names);
        var caption = Pieces.Words(call.Detail, 13, Theme.TextSecondary);
        caption.TextTrimming = TextTrimming.CharacterEllipsis;
        texts.Children.Add(caption);

        var body = CardBody(12, 16, 14, 14);
        body.Children.Add(CardParts.Row(mark, texts, null));
        // The call's own Button takes precedence. The open-network button appears only when there
        // is no Button, OpenLabel is non-empty and the call is bridged, so a card can have no
        // button at all. Kind only picks the look: both Join and other kinds send CallStart with
        // the button's Video flag.
        if (call.Button is { } button)
            body.Children.Add(CardParts.Button(button.Label,
                button.Kind == CallButtonKind.Join
                    ? CardParts.ButtonLook.Green
                    : CardParts.ButtonLook.Glass,
                () => _core.Send(new Core.Action.CallStart(_roomId, button.Video))));
        else if (call.OpenLabel is { Length: > 0 } openLabel && call.Bridge is { } bridge)
        {
            // The network is copied to a local so the click handler keeps this card's value.
            var network = bridge.Network;
            body.Children.Add(CardParts.Button(openLabel + " ↗",
                CardParts.ButtonLook.Glass,
                () => OpenNetworkApp(network),
                openLabel));
        }

        var card = new CardFrame(CardWidth(Theme.CallCardWidth), mine, joinAbove, below, body);
        // The spoken name joins title and detail, so title "Call" with detail "Missed" becomes
        // "Call. Missed".
        Name(card, call.Title + ". " + call.Detail);
        return card;
    });

    /// <summary>
    /// A failure that escaped here would not reach any caller. It is caught and only written to
    /// debug output, and the user sees nothing.
    /// </summary>
    private void OpenNetworkApp(BridgeNetwork network)
    {
        try
        {
            OpenNetwork(network);
        }
        catch (Exception failure)
        {
            System.Diagnostics.Debug.WriteLine($"Could not return to {network} for its call: {failure}");
        }
    }

    // A story: the StoryCard renderer, with the quoted reply above it when there is one.
    private PostLine StoryView(ChatLine line, StoryCard story, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove => StoryCard(story, mine, joinAbove, below)!);

    // A link preview: the site, the page's title and description, and a pill that opens
    // it. A wide image sits on top of the card, a square one beside the words.
    private PostLine LinkView(ChatLine line, LinkCard link, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            // The width is computed once because the frame and the wide image brush must use the
            // same value.
            var width = CardWidth(260);
            var url = link.Url;
            var local = CardParts.Local(link.Image);
            // Both shapes need an image. A null image with either shape falls through to the plain
            // layout with no picture.
            var wide = link.ImageShape == LinkImageShape.Wide && link.Image != null;
            var square = link.ImageShape == LinkImageShape.Square && link.Image != null;

            // The pill reads the label plus an arrow, and its accessible text doubles as the
            // tooltip.
            var open = CardParts.Pill(link.OpenLabel + " ↗", () => ShellView.OpenLink(url),
                link.OpenA11y);
            ToolTipService.SetToolTip(open, link.OpenA11y);

            var words = new StackPanel { Spacing = 4 };
            var site = Pieces.Words(link.Site, 12, Theme.TextSecondary);
            site.TextTrimming = TextTrimming.CharacterEllipsis;
            // Title and description are each optional and capped at two lines, so an empty one
            // adds no gap to the stack.
            if (link.Title is { Length: > 0 } heading)
            {
                var title = Pieces.Words(heading, 15, Theme.Text, 600, null, true);
                title.MaxLines = 2;
                title.TextTrimming = TextTrimming.CharacterEllipsis;
                words.Children.Add(title);
            }
            if (link.Description is { Length: > 0 } description)
            {
                var about = Pieces.Words(description, 13, Theme.TextSecondary, 400, null, true);
                about.MaxLines = 2;
                about.TextTrimming = TextTrimming.CharacterEllipsis;
                words.Children.Add(about);
            }

            var body = CardBody(4, 16, 12, 14);
            // Square images put the site, title and description in one column with the thumbnail
            // to its right, and the pill goes on its own line below.
            if (square)
            {
                var texts = new StackPanel { Spacing = 4 };
                texts.Children.Add(site);
                // The children are copied with ToList first, because removing them from words
                // while enumerating words.Children would change the collection mid-loop. Each
                // element is removed before it is added, since a XAML element can have only one
                // parent.
                foreach (var child in words.Children.ToList())
                {
                    words.Children.Remove(child);
                    texts.Children.Add(child);
                }

                // The star column gives the words all the width the auto-sized thumbnail leaves.
                // The thumbnail is pinned to the top so long text grows downward beside it.
                var row = new Grid { ColumnSpacing = 12 };
                row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
                row.Children.Add(texts);
                var picture = CardParts.Picture(link.Image, Theme.LinkThumb, Theme.LinkThumb, 12, "\uE909");
                picture.VerticalAlignment = VerticalAlignment.Top;
                Grid.SetColumn(picture, 1);
                row.Children.Add(picture);
                body.Children.Add(row);

                open.HorizontalAlignment = HorizontalAlignment.Left;
                open.Margin = new(0, 8, 0, 0);
                body.Children.Add(open);
            }
            else
            {
                // Otherwise a header row holds the globe with the site name, an empty grid as the
                // middle cell and the pill at the end, and the title and description go below it.
                var globe = Pieces.Glyph("\uE909", 12, Theme.TextSecondary);
                body.Children.Add(CardParts.Row(CardParts.Marked(globe, link.Site), new Grid(), open, 6));
                body.Children.Add(words);
            }

            // Only the wide shape gets a top area of LinkImageHeight. When Local yields null it is
            // filled with the raised surface brush instead of the image. Square and plain cards
            // have no top area.
            var card = wide
                ? new CardFrame(width, mine, joinAbove, below, body, Theme.LinkImageHeight,
                    local == null ? Theme.Brush(Theme.SurfaceRaised) : CardParts.Image(local, width))
                : new CardFrame(width, mine, joinAbove, below, body);
            // Empty parts are dropped before joining, so site "Docs", no title and description
            // "Guide" read as "Docs. Guide".
            Name(card, string.Join(". ",
                new[] { link.Site, link.Title, link.Description }
                    .Where(s => s is { Length: > 0 })));
            return card;
        }, link.Text, link.TextPlain);

    // The one renderer for music cards: a square cover, the track ahead of the artist,
    // the service, and a pill that opens the track there.
    private PostLine MusicView(ChatLine line, MusicCard music, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            // The URL is captured for the pill's click handler.
            var url = music.Url;
            var artwork = CardParts.Picture(music.Cover, Theme.MusicCover, Theme.MusicCover, 10, "\uE8D6");

            var texts = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
            var title = Pieces.Words(music.Title, 15, Theme.Text, 600);
            title.TextTrimming = TextTrimming.CharacterEllipsis;
            texts.Children.Add(title);
            // The artist line is optional. The service mark line is always added, so the column
            // has two or three lines.
            if (music.Artist is { Length: > 0 } artist)
            {
                var summary = Pieces.Words(artist, 13, Theme.TextSecondary);
                summary.TextTrimming = TextTrimming.CharacterEllipsis;
                texts.Children.Add(summary);
            }
            texts.Children.Add(CardParts.Marked(
                CardParts.MusicMark(music.Service, 12), music.ServiceName));

            var open = CardParts.Pill(music.OpenLabel + " ↗", () => ShellView.OpenLink(url),
                music.OpenA11y);
            ToolTipService.SetToolTip(open, music.OpenA11y);

            var body = CardBody(0, 11, 11, 11);
            // One row holds the cover, the text column and the pill, so the pill sits beside the
            // words instead of under them.
            body.Children.Add(CardParts.Row(artwork, texts, open));

            var card = new CardFrame(CardWidth(Theme.MusicCardWidth), mine, joinAbove, below, body);
            // Missing artist or service name is skipped, so "Song" with artist "Band" and no
            // service reads "Song. Band".
            Name(card, string.Join(". ", new[] { music.Title, music.Artist, music.ServiceName }
                    .Where(s => s is { Length: > 0 })));
            return card;
        }, music.Text, music.TextPlain);

    private PostLine ContactView(ChatLine line, ContactCard contact, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            // Both actions name the contact by room, _root and this line's id rather than by its
            // name or number.
            var lineId = line.Id;
            var body = CardBody(12, 16, 14, 14);
            body.Children.Add(CardParts.Row(Pieces.Face(contact.Avatar, 44),
                CardParts.Words(contact.Name, contact.Number, 16, 13)));

            // The list ends with zero, one or two buttons: message first, then add.
            var buttons = new List<Button>();
            if (contact.CanMessage)
                buttons.Add(CardParts.Button(contact.MessageLabel,
                    CardParts.ButtonLook.Primary,
                    () => _core.Send(new Core.Action.MessagePerson(_roomId, _root, lineId))));
            if (contact.AddLabel is { Length: > 0 } addLabel)
                buttons.Add(CardParts.Button(addLabel, CardParts.ButtonLook.Glass,
                    () => _core.Send(new Core.Action.AddContact(_roomId, _root, lineId))));
            // With no buttons, no row is added, and a single button goes in unchanged through
            // Buttons.
            if (buttons.Count > 0)
                body.Children.Add(Buttons(buttons));

            var card = new CardFrame(CardWidth(260), mine, joinAbove, below, body);
            // The number is appended only when it is non-null, so a contact without one is named
            // by name alone.
            Name(card, contact.Name + (contact.Number is { } number ? ". " + number : ""));
            return card;
        });

    // Two or more buttons side by side in one row, the last filling what is left.
    private static FrameworkElement Buttons(List<Button> buttons)
    {
        // A lone button is returned as is, keeping its own font size and padding.
        if (buttons.Count == 1)
            return buttons[0];
        // Only a TextBlock content is resized. Other content keeps its size.
        foreach (var button in buttons)
            if (button.Content is TextBlock words) words.FontSize = 13;

        var row = new Grid { ColumnSpacing = 8 };
        for (var index = 0; index < buttons.Count; index++)
        {
            // The earlier buttons get auto columns with 18 of side padding, and the last takes the
            // star column. With two buttons, column 0 fits its label and column 1 stretches to the
            // row's end.
            var last = index == buttons.Count - 1;
            if (!last) buttons[index].Padding = new(18, 0, 18, 0);
            row.ColumnDefinitions.Add(new()
            {
                Width = last ? new(1, GridUnitType.Star) : GridLength.Auto,
            });
            Grid.SetColumn(buttons[index], index);
            row.Children.Add(buttons[index]);
        }
        return row;
    }

    private PostLine PlaceView(ChatLine line, PlaceCard place, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner)
    {
        // _runFace is read once here, when the line is built, so the builder uses that value even
        // if it runs later.
        var face = _runFace;
        return CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            var width = CardWidth(260);
            // PlaceTop supplies the map picture and the fill that the frame shows in its MapHeight
            // top area.
            var (picture, fill) = PlaceTop(line.Id, place, width, face);
            // Coordinates and title are copied to locals for the tap handler.
            var lat = place.Latitude;
            var lon = place.Longitude;
            var title = place.Title;

            var body = CardBody(0, 16, 10, 12);
            // The second line prefers LiveLabel and falls back to Address when LiveLabel is null.
            body.Children.Add(CardParts.Words(place.Title, place.LiveLabel ?? place.Address, 15, 12));
            // The sent note is optional, wraps to at most two lines and sits 4 below the title
            // block.
            if (place.SentNote is { Length: > 0 } note)
            {
                var words = Pieces.Words(note, 12, Theme.TextTertiary, 400, null, true);
                words.MaxLines = 2;
                words.Margin = new(0, 4, 0, 0);
                body.Children.Add(words);
            }

            var card = new CardFrame(width, mine, joinAbove, below, body,
                Theme.MapHeight, fill, picture);
            // A tap on the map opens it in Maps; a double tap there is swallowed so it
            // goes no further than the map.
            if (card.Top is { } top)
            {
                // This runs only when the frame created a top area, so a card without one has no
                // tooltip or map handlers.
                ToolTipService.SetToolTip(top, place.OpenLabel);
                // Marking the tap handled keeps it from also reaching the line's own tap handling.
                top.Tapped += (_, e) => { e.Handled = true; OpenMap(lat, lon, title); };
                top.DoubleTapped += (_, e) => e.Handled = true;
            }
            // The spoken name uses the same LiveLabel-or-Address choice as the visible second
            // line, with empty parts dropped.
            Name(card, string.Join(". ",
                new[] { place.Title, place.LiveLabel ?? place.Address }
                    .Where(s => s is { Length: > 0 })));
            return card;
        });
    }
}
