/*
 * Builds the timeline's views for rich lines: rabbit cards, link or media post cards with an
 * optional caption bubble, nested reply quotes, and photo frames. Each builder reads a Core record
 * and assembles XAML elements top to bottom, adding an optional section only when its data is
 * present. Taps either call the partial class's handlers (ChooseOnCard, PressCardButton,
 * OpenFromCard) or send Core.Action messages through _core, tagged with the shared _roomId and
 * _root. The mine flag selects the on-light palette for the user's own bubbles, and _maxBubble
 * caps widths throughout.
 */
namespace FenteLix.Screens;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Numerics;
using Windows.Foundation;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using FenteLix.Host;
using FenteLix.Kit;
using Bubble = FenteLix.Kit.Bubble;
using Pieces = FenteLix.Kit.Pieces;
using RichText = FenteLix.Kit.RichText;
using PlaceIcons = FenteLix.Kit.PlaceIcons;
using Theme = FenteLix.Kit.Theme;

/// <summary>Trim, group, and lay out the events. The rules from the spec.</summary>
internal sealed partial class Timeline
{
    /// <summary>
    /// Sections go in a fixed order: header, body, place, time, choices, progress rail, then
    /// buttons. The result is a Bubble around that stack, and above, below and faced are passed
    /// straight to it.
    /// </summary>
    private Bubble RabbitCardView(Core.RabbitCard card, bool mine, bool above, bool below, bool faced)
    {
        var text = mine ? Theme.OnLight : Theme.Text;
        var sub = mine ? Theme.OnLightSecondary : Theme.TextSecondary;
        var opens = card.OpenRoom;

        // Clamping to _maxBubble keeps the card's minimum width from exceeding the bubble limit on
        // a narrow timeline.
        var stack = new StackPanel { Spacing = 6, MinWidth = Math.Min(Theme.RabbitCardMinWidth, _maxBubble) };
        var header = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        if (card.Avatar is { } avatar)
        {
            var face = Pieces.Face(avatar, Theme.RabbitCardFace);
            face.VerticalAlignment = VerticalAlignment.Center;
            header.Children.Add(face);
        }
        if (card.Bridge is { } bridge)
        {
            var logo = Pieces.BrandLogo(bridge, Theme.RabbitCardLogo);
            logo.VerticalAlignment = VerticalAlignment.Center;
            header.Children.Add(logo);
        }
        var label = Pieces.Words(card.Label, Theme.RabbitCardLabel, sub, 600);
        label.TextTrimming = TextTrimming.CharacterEllipsis;
        label.VerticalAlignment = VerticalAlignment.Center;
        header.Children.Add(label);
        // Only the Sent status adds the green check glyph; every other status leaves the header
        // with just face, logo and label.
        if (card.Status == Core.RabbitCardStatus.Sent)
        {
            header.Children.Add(new FontIcon { Glyph = "\uE73E", FontFamily = Theme.Icons, FontSize = 11,
                FontWeight = FontWeights.Bold, Foreground = Theme.Brush(Theme.Green), VerticalAlignment = VerticalAlignment.Center });
        }
        stack.Children.Add(header);

        if (card.Text.Length > 0)
        {
            var body = Pieces.Words(card.Text, Theme.BubbleText, text, 400, Theme.BubbleLine);
            // Text is selectable only when the card has no room to open, because a live card with
            // OpenRoom takes taps on the whole bubble further down.
            body.IsTextSelectionEnabled = opens is null;
            stack.Children.Add(body);
        }

        if (card.Place is { } place)
            stack.Children.Add(RabbitPlace(card.Id, place, Math.Min(Theme.RabbitCardMinWidth, _maxBubble), text, sub));

        // The pattern skips both a null and an empty time string.
        if (card.When is { Length: > 0 } when)
        {
            var whenWords = Pieces.Words(when, 13, sub, 500);
            whenWords.IsTextSelectionEnabled = true;
            stack.Children.Add(whenWords);
        }

        if (card.Choices.Length > 0)
        {
            // The negative side margins cancel each row's 6-unit Padding, so faces and names line
            // up with the header while the row's rounded tap area reaches past them.
            var options = new StackPanel { Spacing = 2, Margin = new Thickness(-6, 2, -6, 0) };
            foreach (var choice in card.Choices)
            {
                var row = new Grid
                {
                    ColumnSpacing = 10,
                    Padding = new Thickness(6),
                    CornerRadius = new CornerRadius(10),
                    Background = Theme.Brush(Microsoft.UI.Colors.Transparent),
                };
                // Three columns: face sized to content, name taking the remaining space and
                // trimmed with an ellipsis, and network badges sized to content.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var face = Pieces.Face(choice.Avatar, Theme.RabbitChoiceFace);
                face.VerticalAlignment = VerticalAlignment.Center;
                row.Children.Add(face);

                var name = Pieces.Words(choice.Name, 15, text, 600);
                name.TextTrimming = TextTrimming.CharacterEllipsis;
                name.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(name, 1);
                row.Children.Add(name);

                var badges = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4,
                    VerticalAlignment = VerticalAlignment.Center };
                foreach (var network in choice.Networks)
                {
                    var badge = Pieces.BrandLogo(network.Bridge, Theme.RabbitCardLogo);
                    // Each badge's tooltip and accessible name come from the network label,
                    // because the logo alone carries no text.
                    ToolTipService.SetToolTip(badge, network.Label);
                    AutomationProperties.SetName(badge, network.Label);
                    badges.Children.Add(badge);
                }
                Grid.SetColumn(badges, 2);
                row.Children.Add(badges);

                AutomationProperties.SetName(row, choice.Name);
                // These locals are declared inside the loop body, so each row's tap handler calls
                // ChooseOnCard with its own card and choice ids.
                var cardId = card.Id; var choiceId = choice.Id;
                Pieces.Tappable(row, () => ChooseOnCard(cardId, choiceId));
                options.Children.Add(row);
            }
            stack.Children.Add(options);
        }

        if (card.Progress is { } fraction)
        {
            // A rail and a fill: the fill's width is the whole fraction, as a star of its own track.
            var fillFraction = Math.Clamp(fraction, 0f, 1f);
            var rail = new Grid
            {
                Height = 3, CornerRadius = new CornerRadius(1.5),
                Background = Theme.Brush(mine ? Theme.C(0x1A000000u) : Theme.Ink14),
                Margin = new Thickness(0, 4, 0, 2),
            };
            // Both star weights stay positive through Math.Max, so a fraction of 0 or 1 still
            // gives valid columns. For example, 0.25 gives weights 0.25 and 0.75, and the fill
            // Border in column 0 takes a quarter of the rail. A value of 1.3 clamps to 1 and gives
            // weights 1 and 0.0001.
            rail.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(fillFraction, 0.0001), GridUnitType.Star) });
            rail.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(1 - fillFraction, 0.0001), GridUnitType.Star) });
            rail.Children.Add(new Border { CornerRadius = new CornerRadius(1.5), Background = Theme.Brush(text) });
            stack.Children.Add(rail);
        }

        if (card.Buttons.Length > 0)
        {
            // Each button adds one equal star column, so N buttons split the row evenly after the
            // 8-unit gaps.
            var buttons = new Grid { ColumnSpacing = 8, Margin = new Thickness(0, 6, 0, 0) };
            for (var i = 0; i < card.Buttons.Length; i++)
            {
                var button = card.Buttons[i];
                // These locals are declared per iteration, so each handler keeps its own button
                // id. The shared loop counter i is used only for the immediate Grid.SetColumn
                // call.
                var cardId = card.Id; var id = button.Id;
                Microsoft.UI.Xaml.Controls.Button widget;
                // Destructive is checked before Primary, so a button flagged as both gets the
                // destructive style. A button with neither flag becomes a glass pill.
                if (button.Destructive)
                {
                    widget = Pieces.DestructiveFilled(button.Label, () => PressCardButton(cardId, id), Theme.RabbitCardButton, true);
                    widget.Padding = new Thickness(10, 0, 10, 0);
                    // The label is forced to 14 only when the widget's content is a TextBlock; any
                    // other content keeps its own size.
                    if (widget.Content is TextBlock dl) dl.FontSize = 14;
                }
                else if (button.Primary)
                {
                    widget = Pieces.Plastic(button.Label, true,
                        () => PressCardButton(cardId, id), Theme.RabbitCardButton, true, 14.0);
                    widget.Padding = new Thickness(10, 0, 10, 0);
                    if (widget.Content is TextBlock bl) bl.FontSize = 14;
                }
                else
                {
                    widget = Pieces.GlassPill(
                        Pieces.Words(button.Label, 14, Theme.Text, 600),
                        () => PressCardButton(cardId, id), height: Theme.RabbitCardButton);
                    widget.HorizontalAlignment = HorizontalAlignment.Stretch;
                    widget.HorizontalContentAlignment = HorizontalAlignment.Center;
                    widget.Padding = new Thickness(10, 0, 10, 0);
                }
                // The 16 radius is applied after every branch, overriding whatever corner each
                // style sets.
                widget.CornerRadius = new CornerRadius(16);
                AutomationProperties.SetName(widget, button.Label);
                buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                Grid.SetColumn(widget, i);
                buttons.Children.Add(widget);
            }
            stack.Children.Add(buttons);
        }

        var cardKind = card.Kind;
        var bubble = new Bubble(stack, mine, above, below, faced: faced)
        {
            MaxWidth = _maxBubble + bodyIndent + 26,
        };
        // Screen readers hear the parts joined with periods, for example "Label. Text. Title,
        // Address. When". The address is included only when it is non-empty.
        AutomationProperties.SetName(bubble,
            $"{card.Label}. {card.Text}" +
            (card.Place is { } cardPlace ? $". {cardPlace.Title}" +
                (cardPlace.Address is { Length: > 0 } cardAddress ? ", " + cardAddress : "") : "") +
            (card.When is { } cardWhen ? $". {cardWhen}" : ""));

        // Whole-card tap: a live card opens its room (Element X's room-change pill)
        if (opens is not null && cardKind is Core.RabbitCardKind.Live)
        {
            // Whole-card taps need both an OpenRoom target and the Live kind. The handler passes
            // the room, OpenEvent and the tap args to OpenFromCard.
            var eventId = card.OpenEvent;
            bubble.Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
            bubble.Tapped += (_, e) => OpenFromCard(opens, eventId, e);
        }
        return bubble;
    }

    /// <summary>A rabbit card that is being edited or was cancelled.</summary>
    private static bool Dimmed(Core.ChatLine line) =>
        line.Kind is Core.LineKind.RabbitCard { Card: { Status:
            Core.RabbitCardStatus.Editing or Core.RabbitCardStatus.Cancelled } };

    /// <summary>
    /// Returns a PostLine that pairs the PostCardView with a caption Bubble, or with null when
    /// there is no text, plain text or reply. The inner factory is called only when a caption is
    /// built.
    /// </summary>
    private PostLine PostView(Core.ChatLine line, Core.PostCard post, bool mine, bool above, bool below, bool faced, Func<StackPanel> inner)
    {
        var lineId = line.Id;
        var url = post.Url;
        // Media captions hug the image above; nothing at all hugs when the card runs bare.
        var hasCaption = post.Text.Length > 0 || post.TextPlain.Length > 0 || line.Reply is not null;
        PostCardView? viewRef = null;
        // Passing above || hasCaption tells the card that something sits above it whenever a
        // caption exists.
        var view = new PostCardView(post, mine, _maxBubble, above || hasCaption, below)
        {
            OpenLink = () => ShellView.OpenLink(url, false),
            OpenItem = (index, source) =>
            {
                // A gallery of every item, opening at this one
                var items = post.Items;
                // When a viewer is open, it receives parallel arrays of media and video flags, the
                // starting index, and callbacks. These build each item's viewer post, send
                // OpenMediaItem, and show item i on the card before returning the tapped source
                // element. Without a viewer, only the OpenMediaItem action is sent for the tapped
                // index.
                if (PhotoViewer.Current is { } viewer)
                    viewer.BeginPost(items.Select(i => i.Media).ToArray(), items.Select(i => i.IsVideo).ToArray(),
                        index, i => PostCardView.ViewerPostOf(post, _roomId, _root, lineId, i),
                        i => _core.Send(new Core.Action.OpenMediaItem(_roomId, _root, lineId, (uint)i)),
                        i => { viewRef?.ShowItem(i); return source; });
                else
                    _core.Send(new Core.Action.OpenMediaItem(_roomId, _root, lineId, (uint)index));
            },
        };
        // The OpenItem closure is created inside view's initializer, before view exists, so it
        // reads viewRef, which is filled in here, at call time.
        viewRef = view;
        FrameworkElement? caption = null;
        if (hasCaption)
        {
            var body = inner();
            var ink = mine ? Theme.OnLight : Theme.Text;
            // Rich Text wins over TextPlain, so only one of them is shown. A reply-only caption
            // keeps whatever inner() already holds.
            if (post.Text.Length > 0)
                body.Children.Add(RichText.Build(post.Text, ink, mine, Theme.BubbleText, Theme.BubbleLine));
            else if (post.TextPlain.Length > 0)
            {
                var text = Pieces.Words(post.TextPlain, Theme.BubbleText, ink, 400, Theme.BubbleLine);
                text.IsTextSelectionEnabled = true;
                body.Children.Add(text);
            }
            // The caption bubble is always built with below set to true, so it joins the post card
            // underneath.
            caption = new Bubble(body, mine, above, true, faced: faced)
                { MaxWidth = _maxBubble + bodyIndent + 26 };
        }
        return new PostLine(caption, view, mine);
    }

    /// <summary>The nested bubble: name and the original's text, small.</summary>
    private Border Quote(Core.Quote quote, bool mine)
    {
        var border = QuoteView(quote, mine);
        // Marking the event handled keeps the tap from bubbling up to the enclosing bubble's
        // handlers. It then sends JumpTo for the quoted line.
        border.Tapped += (_, e) => { e.Handled = true; _core.Send(new Core.Action.JumpTo(_roomId, _root, quote.LineId)); };
        return border;
    }

    /// <summary>One source for the in-bubble quote and the composer's reply bar: the sender,
    /// the original's text, and a thumbnail of a photo or video original instead (Element X's <c>ReplyInfo</c>,
    /// a thumbnail in both renderers).</summary>
    private static Border QuoteView(Core.Quote quote, bool mine)
    {
        // The sender name and up to two ellipsised lines of text form the stack. QuoteView is
        // static and wires no handlers, so it can be reused wherever a quote is shown.
        var stack = new StackPanel();
        stack.Children.Add(Pieces.Words(quote.SenderName, 12, mine ? Theme.OnLight : Theme.Text, 600));
        var text = Pieces.Words(quote.Text, 13,
            mine ? Theme.OnLightSecondary : Theme.TextSecondary, 400);
        text.IsTextSelectionEnabled = true;
        text.MaxLines = 2; text.TextTrimming = TextTrimming.CharacterEllipsis;
        stack.Children.Add(text);
        FrameworkElement inner = stack;
        // A media thumbnail takes priority, then a place-kind disc, then nothing. Both the
        // thumbnail and the disc are 36 units.
        FrameworkElement? thumb = quote.Thumbnail is { } image ? PostCardView.QuoteThumb(image, 36, quote.ThumbnailIsVideo)
            : quote.PlaceKind is { } kind ? PlaceIcons.Disc(kind, 36, Theme.Text, Theme.SurfaceRaised) : null;
        if (thumb is not null)
        {
            // With a thumbnail, a grid puts it in an auto-sized first column and the text in a
            // star column beside it.
            var split = new Grid { ColumnSpacing = 8 };
            split.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            split.Children.Add(thumb);
            Grid.SetColumn(stack, 1);
            split.Children.Add(stack);
            inner = split;
        }
        return new Border
        {
            Child = inner, Padding = new Thickness(10, 6, 10, 6), CornerRadius = new CornerRadius(Theme.QuoteRadius),
            Margin = new Thickness(-Theme.QuoteOutset, 0, -Theme.QuoteOutset, 0),
            Background = Theme.Brush(mine ? Theme.C(0x0F000000u) : Theme.Ink6),
        };
    }

    /// <summary>A photo frame, sharp corners: the image, or its blurhash (or a muted photo glyph).</summary>
    private FrameworkElement Picture(Core.ChatLine line, Core.Media media, string? caption, bool mine, string? duration = null, int? galleryItem = null)
    {
        // The thumbnail path is used only when it is non-empty and the file exists at build time;
        // otherwise PhotoCard gets no image.
        var image = media.ThumbnailPath is { Length: > 0 } path && File.Exists(path) ? path : null;
        var width = Math.Min(Theme.PhotoWidth, _maxBubble);
        // Height follows the media aspect ratio, capped by PhotoMaxHeight. For example, width 300
        // and a 1600×800 photo give 150. Unknown dimensions fall back to 4:3, so 300 gives 225.
        var height = media.Width > 0 && media.Height > 0
            ? Math.Min(width * media.Height / media.Width, Theme.PhotoMaxHeight) : width * 0.75;
        var frame = new PhotoCard(width, height, mine ? Theme.PlasticWhite() : Theme.PlasticDark(), image);
        // The muted glyph appears only for someone else's still photo with no thumbnail file yet.
        // Videos get the play disc below instead.
        if (image is null && !mine && duration is null && line.Kind is not Core.LineKind.Video)
        {
            // Loading: the photo glyph, muted (Element X's ic_compound_image 32dp secondary)
            var muted = Pieces.Glyph("\uE91B", 28, Theme.TextSecondary);
            muted.HorizontalAlignment = HorizontalAlignment.Center; muted.VerticalAlignment = VerticalAlignment.Center;
            frame.Children.Add(muted);
        }

        // A duration or a Video line kind both count as video, and each overlays the centred play
        // disc.
        if (duration is not null || line.Kind is Core.LineKind.Video)
        {
            frame.Children.Add(new Border
            {
                Width = 48, Height = 48, CornerRadius = new CornerRadius(24), Background = Theme.Glass(),
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                Child = new FontIcon { Glyph = "\uE768", FontFamily = Theme.Icons, FontSize = 18, Foreground = Theme.Brush(Theme.Text) },
            });
        }

        frame.Tapped += (_, _) =>
        {
            // Only still photos animate into the viewer. The aspect ratio comes from the media
            // dimensions, or from the frame's own width over height when those are unknown.
            if (duration is null && line.Kind is not Core.LineKind.Video)
            {
                // Animate that frame into the fitted rect (videos play in their own surface)
                PhotoViewer.Current?.Begin(frame, media.ThumbnailPath,
                    media.Width > 0 && media.Height > 0 ? (double)media.Width / media.Height : width / height);
            }
            // A gallery index sends OpenMediaItem for that item; otherwise OpenMedia is sent for
            // the whole line.
            _core.Send(galleryItem is { } i
                ? new Core.Action.OpenMediaItem(_roomId, _root, line.Id, (uint)i)
                : new Core.Action.OpenMedia(_roomId, _root, line.Id));
        };
        // A null or empty caption returns the bare frame; otherwise the frame is stacked above
        // selectable caption text.
        if (caption is not { Length: > 0 })
            return frame;
        var captionWords = Pieces.Words(caption, 15, Theme.Text, 400);
        captionWords.IsTextSelectionEnabled = true;
        return new StackPanel { Spacing = 6, Children = { frame, captionWords } };
    }
}
