using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>The cards the other Timeline files call for and no file drew: a place's map, an
/// invite, a profile, a document, and the link items of the message menu.</summary>
internal sealed partial class Timeline
{
    /// The map over a place card: the map picture (or the map ground), the pin where the place
    /// sits on it, and the map's credit. The brush fills the card's top; the grid lies over it.
    private (Grid picture, Brush fill) PlaceTop(string lineId, PlaceCard place, double width, Avatar? face)
    {
        var height = Theme.MapHeight;
        Brush fill = CardParts.Local(place.Map!) is { } map
            ? CardParts.Image(map, width)
            : Theme.Brush(Theme.MapGround);
        var picture = new Grid { Width = width, Height = height, Tag = lineId };

        // A live share wears the sharer's face as its pin; a place of a known kind its mark; any
        // other place a plain dot.
        FrameworkElement pin;
        double pinSize;
        if (place.Live != LiveKind.None && face is not null)
        {
            pinSize = Theme.MapFacePin;
            pin = new Border
            {
                Width = pinSize,
                Height = pinSize,
                CornerRadius = new CornerRadius(pinSize / 2),
                Background = Theme.Brush(place.LiveEnded ? Theme.LiveDotEnded : Theme.Text),
                Padding = new Thickness(Theme.MapFaceRing),
                Child = Pieces.Face(face, pinSize - Theme.MapFaceRing * 2),
            };
        }
        else if (place.Kind is { } kind)
        {
            pinSize = Theme.MapKindPin;
            pin = PlaceIcons.Disc(kind, pinSize, Theme.OnLight, Theme.Text);
        }
        else
        {
            pinSize = Theme.MapPin;
            pin = new Border
            {
                Width = pinSize,
                Height = pinSize,
                CornerRadius = new CornerRadius(pinSize / 2),
                Background = Theme.Brush(Theme.C(0xFF000000)),
                BorderBrush = Theme.Brush(Theme.Text),
                BorderThickness = new Thickness(2),
            };
        }
        pin.HorizontalAlignment = HorizontalAlignment.Left;
        pin.VerticalAlignment = VerticalAlignment.Top;
        pin.IsHitTestVisible = false;
        // PinX and PinY place the pin's centre as fractions of the map.
        pin.Margin = new Thickness(place.PinX * width - pinSize / 2, place.PinY * height - pinSize / 2, 0, 0);
        picture.Children.Add(pin);

        if (place.MapCredit.Length > 0)
        {
            picture.Children.Add(new Border
            {
                Background = Theme.Brush(Theme.MapCreditScrim),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(4, 1, 4, 1),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin = new Thickness(Theme.MapCreditInset),
                IsHitTestVisible = false,
                Child = Pieces.Words(place.MapCredit, Theme.MapCreditSize, Theme.MapCreditInk, 500, wrap: false),
            });
        }
        return (picture, fill);
    }

    /// A place inside a rabbit card: its map, rounded, over the title and address; a tap opens it
    /// in the maps.
    private FrameworkElement RabbitPlace(string cardId, PlaceCard place, double width, Windows.UI.Color ink, Windows.UI.Color sub)
    {
        var (picture, fill) = PlaceTop(cardId, place, width, null);
        var map = new Grid
        {
            Width = width,
            Height = Theme.MapHeight,
            CornerRadius = new CornerRadius(12),
            Background = fill,
            Children = { picture },
        };
        var stack = new StackPanel { Spacing = 4 };
        stack.Children.Add(map);
        stack.Children.Add(Pieces.Words(place.Title, 15, ink, 600));
        if ((place.LiveLabel ?? place.Address) is { Length: > 0 } detail)
            stack.Children.Add(Pieces.Words(detail, 13, sub));
        var lat = place.Latitude;
        var lon = place.Longitude;
        var title = place.Title;
        ToolTipService.SetToolTip(map, place.OpenLabel);
        map.Tapped += (_, e) => { e.Handled = true; OpenMap(lat, lon, title); };
        map.DoubleTapped += (_, e) => e.Handled = true;
        return stack;
    }

    // An invite to a room of a bridged network: the room's face, its name and members, the line
    // that came with it, and a button that joins it (or opens it once joined).
    private PostLine InviteView(ChatLine line, InviteCard invite, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            var lineId = line.Id;
            FrameworkElement face = invite.Photo is { } photo
                ? CardParts.Round(photo, 44)
                : ChatListPane.BridgeBadge(invite.Bridge, 44, true);
            var body = CardBody(12, 16, 14, 14);
            body.Children.Add(CardParts.Row(face, CardParts.Words(invite.Group, invite.Members ?? invite.Bridge.Label, 16, 13)));
            if (invite.Line.Length > 0)
                body.Children.Add(Pieces.Words(invite.Line, 13, Theme.TextSecondary));

            var buttons = new List<Button>();
            if (invite.Joined && invite.JoinedRoomId is { } joined)
                buttons.Add(CardParts.Button(invite.JoinLabel, CardParts.ButtonLook.Glass, () => OpenRoom?.Invoke(joined)));
            else if (invite.CanJoin)
                buttons.Add(CardParts.Button(invite.JoinLabel, CardParts.ButtonLook.Primary,
                    () => _core.Send(new Core.Action.JoinInvite(_roomId, _root, lineId))));
            if (invite.Url is { Length: > 0 } url)
                buttons.Add(CardParts.Button(invite.OpenLabel + " ↗", CardParts.ButtonLook.Glass, () => ShellView.OpenLink(url)));
            if (buttons.Count > 0)
                body.Children.Add(Buttons(buttons));

            var card = new CardFrame(CardWidth(260), mine, joinAbove, below, body);
            Name(card, invite.Group + (invite.Line.Length > 0 ? ". " + invite.Line : ""));
            return card;
        });

    // A person's profile on a network: photo, name and handle, the network, and buttons to message
    // them here or open the profile there.
    private PostLine ProfileView(ChatLine line, ProfileCard profile, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            var lineId = line.Id;
            var url = profile.Url;
            var body = CardBody(12, 16, 14, 14);
            body.Children.Add(CardParts.Row(CardParts.Round(profile.Photo, 44),
                CardParts.Words(profile.Name, profile.Handle, 16, 13)));
            var mark = CardParts.NetworkMark(profile.Network, 12);
            body.Children.Add(CardParts.Marked(mark, profile.NetworkName));

            var buttons = new List<Button>();
            if (profile.CanMessage)
                buttons.Add(CardParts.Button(profile.MessageLabel, CardParts.ButtonLook.Primary,
                    () => _core.Send(new Core.Action.MessagePerson(_roomId, _root, lineId))));
            if (url.Length > 0)
                buttons.Add(CardParts.Button(profile.OpenLabel + " ↗", CardParts.ButtonLook.Glass,
                    () => ShellView.OpenLink(url), profile.OpenA11y));
            if (buttons.Count > 0)
                body.Children.Add(Buttons(buttons));

            var card = new CardFrame(CardWidth(260), mine, joinAbove, below, body);
            Name(card, profile.Name + ". " + profile.Handle + ". " + profile.NetworkName);
            return card;
        });

    /// A file that reads as a document: one with pages, or a PDF.
    private static bool IsDocument(LineKind.File file) =>
        file.Pages is not null || file.Media.Mime == "application/pdf";

    // A document: its card, with the quoted reply above it when there is one.
    private PostLine DocumentView(ChatLine line, LineKind.File file, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove => (FrameworkElement)FileCard(file, line, mine, joinAbove, below)!);

    /// The link a card carries, its copy label and its open label; null for lines without one.
    private static (string url, string copy, string open)? CardLink(ChatLine line) => line.Kind switch
    {
        LineKind.Link { LinkValue: var link } when link.Url.Length > 0 => (link.Url, link.CopyLink, link.OpenLabel),
        LineKind.Music { MusicValue: var music } when music.Url.Length > 0 => (music.Url, music.CopyLink, music.OpenLabel),
        LineKind.Post { PostValue: var post } when post.Url.Length > 0 => (post.Url, post.CopyLink, post.OpenLabel),
        _ => null,
    };
}
