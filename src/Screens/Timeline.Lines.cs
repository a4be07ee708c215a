using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using static FenteLix.Kit.Pieces;
using FontStyle = Windows.UI.Text.FontStyle;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

internal sealed partial class Timeline
{
    private Microsoft.UI.Xaml.Controls.StackPanel Line(
        ChatLine line, bool mine,
        bool above, bool below, bool group = false,
        Core.Avatar face = null)
    {
        // a bubble aligns to its sender, and so does everything hanging off one
        var column = new StackPanel
        {
            HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left,
            Tag = line.Id
        };
        Register(line.Id, column);
        var body = Body(line, mine, above, below, group);
        // the line is being taken back: the burn is drawn over the old body, above its neighbours
        var burning = _burns?.For(line.Id);
        if (burning != null)
        {
            // The old body is built with the same mine, above, below and group flags, so the burn
            // covers a shape that matches the new one.
            body = burning.View(body, Body(burning.Old, mine, above, below, group), mine);
            Canvas.SetZIndex(column, 1);
        }
        // a send still in flight shows faded, a dimmed line fainter still
        body.Opacity = line.Send == SendStatus.Sending ? Theme.SendingOpacity : Dimmed(line) ? Theme.RabbitCardDimmed : 1;
        // ordinary lines carry the carrot; a rabbit card is not one line — the carrots ride on the
        // sentences inside it — so it keeps its gesture to itself and the card's own background
        if (line.Kind is not LineKind.RabbitCard)
            body.DoubleTapped += (_, e) =>
            {
                e.Handled = true; // the carrot IS the answer; the chat behind it does not also scroll
                // A line without an EventId still swallows the double-tap but gives no carrot.
                if (line.EventId != null) GiveCarrot(line);
            };
        // The flyout is set before any wrapping Grid, so it belongs to the bubble itself and not
        // to the wrapper.
        body.ContextFlyout = Menu(line, body, mine);
        // the taps over the bubble and the cuts they leave in it — not while the line burns
        if (burning == null)
        {
            var pulp = Taps(line, mine, out var cuts);
            if (pulp != null)
            {
                // For others' lines the cuts are moved right by the bubble's measured width, so a
                // cut at x 10 on a 200-wide bubble lands at 210. Mine pass through unchanged. The
                // size arrives at layout, not now.
                if (body is ICuttable cuttable)
                    cuttable.SetCuts(size => mine ? cuts
                        : [.. cuts.Select(c => c.Offset(size.Width, 0))]);
                // A host that fans the pulp itself keeps its own tree. Otherwise one Grid cell
                // layers the pulp over the body, and the alignment is repeated so the Grid doesn't
                // stretch.
                if (body is IFanHost host) host.Host(pulp);
                else body = new Grid
                {
                    HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                    Children = { body, pulp }
                };
                // a hole has sides: the room around it is thicker so it reads as its own thing
                // instead of as the last pixel of the bubble above it
                column.Margin = new Thickness(0, 20, 0, 0);
                Canvas.SetZIndex(column, 1);
            }
        }
        // a send that did not take gets the same word back: the failure, in the voice of the
        // library, and a mark that is itself the button — touch it and the message is sent again
        if (line.Send == SendStatus.Failed)
        {
            var notSent = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            var mark = new Border
            {
                Width = 22, Height = 22, CornerRadius = new CornerRadius(11),
                Background = Theme.Brush(Theme.Orange), VerticalAlignment = VerticalAlignment.Center,
                Child = new TextBlock { Text = "!", FontWeight = FontWeights.Bold,
                    Foreground = Theme.Brush(Theme.OnLight), HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center }
            };
            mark.Tapped += (_, _) => Resend(line);
            // The tap is handled here so it resends and goes no further up the tree.
            body.Tapped += (_, e) => { e.Handled = true; Resend(line); };
            notSent.Children.Add(mark);
            // The body moves into the failure row, so a failed line never gets the group face row.
            // The branches below are exclusive.
            notSent.Children.Add(body);
            column.Children.Add(notSent);
            // A null or empty error adds nothing under the row.
            if (line.SendError is { Length: > 0 })
            {
                var error = Words(line.SendError, 12, Theme.TextSecondary, 500);
                error.HorizontalAlignment = HorizontalAlignment.Right;
                error.TextAlignment = TextAlignment.Right;
                // A long error wraps at the bubble's width instead of running across the timeline.
                error.MaxWidth = _maxBubble;
                error.Margin = new Thickness(0, 3, 11, 0);
                column.Children.Add(error);
            }
        }
        else if (group)
        {
            var row = new Grid { ColumnSpacing = 1.5 };
            // in a group every bubble owns its own left area: the face of THIS bubble's sender, then the bubble
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Theme.SenderFace) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Without a face the 34 column still stands empty, so consecutive bubbles from one
            // sender stay in line.
            if (face != null)
            {
                var senderFace = Pieces.Face(face, size: Theme.SenderFace);
                senderFace.VerticalAlignment = VerticalAlignment.Bottom; // pegged to the bottom of THIS bubble's slot
                row.Children.Add(senderFace);
            }
            Grid.SetColumn(body, 1);
            row.Children.Add(body);
            column.Children.Add(row);
        }
        else column.Children.Add(body);
        // the rabbit hole this line leads into: a chip under the bubble that opens it
        if (line.RabbitHole is { } hole && line.EventId is { } target)
        {
            var note = FenteLix.Kit.Pieces.RabbitHoleChip(hole.Label, FenteLix.Kit.Theme.Text);
            double indent = group ? 35.5 : 0;              // aligns with the bubble above, gutter included
            // In a group this comes to 35.5 + 7 + 6 = 48.5 from the left; otherwise 13.
            note.Margin = new Thickness(indent + 7 + 6, 4, 13, 0);
            note.HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            note.Tapped += (_, _) => _openHole(line, target);
            column.Children.Add(note);
        }
        return column;
    }

    /// <summary>the bubble by its kind — separate because the bubbles
    /// that have one of these shapes are not the same thing as the rest</summary>
    private FrameworkElement Body(ChatLine line, bool mine, bool above, bool below, bool faced = false)
    {
        var ink = mine ? Theme.OnLight : Theme.Text;
        var quiet = mine ? Theme.OnLightSecondary : Theme.TextSecondary;
        // The column a bubble's content starts from, and the bubble around it (the row voice for
        // what unsend leaves behind).
        StackPanel Block() => QuoteStack(line, mine);
        FrameworkElement Shell(UIElement content, bool row = false) => WrapBubble(content, line, mine, above, below, faced, ghost: row);
        switch (line.Kind)
        {
            // Emoji at line size, no bubble: how Messenger shows a
            // "thumbs up" and what a lone 🥕 reads like.
            // Only a message that is nothing BUT emoji qualifies: put text beside it
            // and it is back in a bubble.
            case LineKind.Text o when o.OnlyEmoji && line.Reply == null:
                return Words(o.Body, Theme.EmojiOnly, Theme.Text);
            case LineKind.Text o:
            {
                var column = Block();
                // Rich content wins whenever it is non-empty. The emote italic applies only to the
                // plain path.
                if (o.Rich.Length > 0)
                    column.Children.Add(RichText.Build(o.Rich, ink, mine, size: Theme.BubbleText, line: Theme.BubbleLine));
                else
                {
                    var body = Words(o.Body, Theme.BubbleText, ink, lineHeight: Theme.BubbleLine);
                    body.IsTextSelectionEnabled = true; // keyboard users get a text range to select; no effect on mouse drag, which stays the timeline scroll — on every text surface, not only markdown
                    if (o.IsEmote) body.FontStyle = FontStyle.Italic;
                    column.Children.Add(body);
                }
                if (line.Edited) column.Children.Add(Words(_core.Word(l => l.Edited), 11, quiet, 500, null, false));
                return Shell(column);
            }
            case LineKind.Image i: return Picture(line, i.Media, i.Caption, mine);
            // A one-item gallery is drawn as a single picture at index 0. This must precede the
            // general Gallery arm.
            case LineKind.Gallery g when g.Items.Length == 1:
                return Picture(line, g.Items[0], g.Caption, mine, galleryItem: 0);
            case LineKind.Gallery g: return Stack(line, g, mine, above, below, faced);
            case LineKind.Sticker k: return Picture(line, k.Media, null, mine);
            case LineKind.Video v: return Picture(line, v.Media, v.Caption, mine, v.Duration);
            case LineKind.Audio a:
            {
                var column = Block();
                var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
                row.Children.Add(new FontIcon
                    { Glyph = "\uE768", FontFamily = Theme.Icons, FontSize = 16, Foreground = Theme.Brush(ink) });
                row.Children.Add(Waveform(a.Waveform, ink));
                if (a.Duration is { } d) row.Children.Add(Words(d, 13, quiet, 500, null, false));
                column.Children.Add(row);
                var shell = Shell(column);
                shell.Tapped += (_, _) => OpenLineMedia(line);
                return shell;
            }
            // Documents are caught first; every other file falls through to the generic file row.
            case LineKind.File f when IsDocument(f):
                return DocumentView(line, f, mine, above, below, faced, Block);
            case LineKind.File f:
            {
                var column = Block();
                var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
                row.Children.Add(new FontIcon
                    { Glyph = "\uE8A5", FontFamily = Theme.Icons, FontSize = 20, Foreground = Theme.Brush(ink) });
                var text = new StackPanel();
                text.Children.Add(Words(f.Name, 15, ink, 600));
                if (f.Size is { } s) text.Children.Add(Words(s, 12, quiet, 400, null, false));
                row.Children.Add(text);
                column.Children.Add(row);
                var shell = Shell(column);
                shell.Tapped += (_, _) => OpenLineMedia(line);
                return shell;
            }
            // the minor types that are more than their words — one Kind each, one proper card each
            case LineKind.Call c: return CallView(line, c.CallValue, mine, above, below, faced, Block);
            case LineKind.Story s: return StoryView(line, s.StoryValue, mine, above, below, faced, Block);
            case LineKind.Link k: return LinkView(line, k.LinkValue, mine, above, below, faced, Block);
            case LineKind.Music m: return MusicView(line, m.MusicValue, mine, above, below, faced, Block);
            case LineKind.Contact c: return ContactView(line, c.ContactValue, mine, above, below, faced, Block);
            case LineKind.Place p: return PlaceView(line, p.PlaceValue, mine, above, below, faced, Block);
            case LineKind.Invite v: return InviteView(line, v.InviteValue, mine, above, below, faced, Block);
            case LineKind.Profile p: return ProfileView(line, p.ProfileValue, mine, above, below, faced, Block);
            case LineKind.Poll p: return Shell(Poll(line, p.PollValue, mine, ink, quiet));
            // the gift card: the mark, title, line and, where it opens something, an Open button
            case LineKind.Gift g: return GiftCardView(g.Card);
            // a wall post
            case LineKind.Post post: return PostView(line, post.PostValue, mine, above, below, faced, Block);
            // the words unsend leaves behind — set in the row voice, not the bubble one
            case LineKind.Deleted d:
            {
                var words = Words(d.Words, 17, Theme.TextSecondary, 400);
                words.FontStyle = FontStyle.Italic;
                return Shell(words, row: true);
            }
            // end-to-end ciphertext — or the envelope of a protocol this client has no decryptor
            // for, which is the same bluntness from the reader's seat. Never silent.
            case LineKind.Encrypted e:
            {
                var words = Words(e.Words, 17, quiet, 400);
                words.FontStyle = FontStyle.Italic;
                return Shell(words);
            }
            // a kind Facebook has sent that this client has no body for yet: what arrived, in
            // words — a card that swallows a message is worse than one that says what it found
            case LineKind.Unsupported u:
            {
                var words = Words(u.Words, 17, quiet, 400);
                words.FontStyle = FontStyle.Italic;
                return Shell(words);
            }
            // a rabbit hole's reminder card
            case LineKind.RabbitCard rc: return RabbitCardView(rc.Card, mine, above, below, faced);
            // An unrecognised kind renders as an empty Grid rather than throwing.
            default: return new Grid();
        }
    }

    /// <summary>a gift card: title and line, and an Open button unless the card opens
    /// nothing for this account</summary>
    private Microsoft.UI.Xaml.Controls.Border GiftCardView(GiftCard card)
    {
        var column = new StackPanel { Spacing = 6, Padding = new Thickness(16),
            Width = Math.Min(260, _maxBubble) };
        column.Children.Add(new Kit.RabbitMark(28) { HorizontalAlignment = HorizontalAlignment.Left });
        column.Children.Add(Words(card.Title, 17, Theme.Text, 600));
        column.Children.Add(Words(card.Line, 13, Theme.TextSecondary));
        // The button appears only with a label and a destination; either missing leaves the card
        // without one.
        if (card.Button is { } label && card.Opens != GiftCardOpens.Nothing)
        {
            // The handler uses the value read here when the card is built.
            var opens = card.Opens;
            var button = Plastic(label, true, () => OpenGift?.Invoke(opens), 40, true, 14);
            button.Margin = new Thickness(0, 6, 0, 0);
            column.Children.Add(button);
        }
        var border = new Border
        {
            Child = column, CornerRadius = new CornerRadius(16),
            Background = Theme.Brush(Theme.Surface), BorderBrush = Theme.Brush(Theme.Ink14),
            BorderThickness = new Thickness(1)
        };
        // the shape's meaning, said once for assistive technology: the button below is the control
        AutomationProperties.SetName(border, card.Title + ". " + card.Line);
        return border;
    }
}
