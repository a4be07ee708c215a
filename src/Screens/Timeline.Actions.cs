/*
 * Turns gestures on timeline lines into Action records sent through _core, and builds the cards
 * and rows those gestures come from. Most senders pass the room id, _root and the line's id, so
 * the core finds the rest of the message itself. Card actions carry only the card's own ids, and
 * pinning leaves out _root. The story and file card builders assemble Theme-styled elements and
 * hand them to CardFrame. The forward picker's rows keep their ticks in a set owned by the caller,
 * so the rows can be rebuilt freely.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using FenteLix.Core;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

#pragma warning disable CA1416

namespace FenteLix.Screens;

internal sealed partial class Timeline
{
    // One round emoji in the quick-reaction row; a pick closes the flyout before it acts.
    private static void AddQuickReaction(Flyout flyout, StackPanel row, string key, System.Action act)
    {
        // A 34 by 34 button with a corner radius of 17, half its side, comes out as a circle.
        var button = new Button
        {
            Width = 34,
            Height = 34,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(17),
            Background = Theme.Brush(Colors.Transparent),
            BorderThickness = new Thickness(0),
            Content = new TextBlock
            {
                Text = key,
                FontFamily = Theme.Emoji,
                FontSize = 19,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
        Pieces.GlassStates(button);
        // ButtonBackground is the resource the button template reads for its resting fill, so
        // setting it to transparent keeps the round button clear until the pointer is over it.
        button.Resources["ButtonBackground"] = Theme.Brush(Colors.Transparent);
        button.Click += (_, _) =>
        {
            flyout.Hide();
            act();
        };
        row.Children.Add(button);
    }

    /// <summary>
    /// The reaction key goes out as a toggle, so the core decides whether the key is added or
    /// removed.
    /// </summary>
    private void SendReaction(ChatLine line, string key) =>
        _core.Send(new Action.ToggleReaction(_roomId, _root, line.Id, key));

    /// <summary>
    /// The width cap adds a fixed margin to the bubble limit: with _maxBubble 400 and bodyIndent
    /// 40, MaxWidth is 466. A failed send is passed on as a flag taken from line.Send.
    /// </summary>
    private FrameworkElement WrapBubble(UIElement content, ChatLine line, bool mine, bool above, bool below,
                                        bool faced, bool ghost = false) =>
        new Kit.Bubble(content, mine, above, below, ghost, line.Send == SendStatus.Failed, faced)
        {
            MaxWidth = _maxBubble + bodyIndent + 26,
        };

    // The column a bubble's content starts from: the quoted reply, when there is one.
    private StackPanel QuoteStack(ChatLine line, bool mine)
    {
        var stack = new StackPanel { Spacing = 4 };
        // With no reply the stack comes back empty, so callers can still append the body to it.
        if (line.Reply is { } reply)
            stack.Children.Add(Quote(reply, mine));
        return stack;
    }

    private void OpenLineMedia(ChatLine line) =>
        _core.Send(new Action.OpenMedia(_roomId, _root, line.Id));

    private void ChooseOnCard(string cardId, string choiceId) =>
        _core.Send(new Action.RabbitChoose(cardId, choiceId));

    private void PressCardButton(string cardId, string id) =>
        _core.Send(new Action.RabbitCardButton(cardId, id));

    // Tapping a card's link opens its room and, when it points at one message, jumps there.
    private void OpenFromCard(string opens, string? eventId, TappedRoutedEventArgs e)
    {
        // Marking the tap handled keeps it from also reaching the bubble underneath. The room
        // opens first, and the jump then targets that room with a null thread root.
        e.Handled = true;
        Sounds.Tap();
        OpenRoom?.Invoke(opens);
        if (eventId != null)
            _core.Send(new Action.JumpTo(opens, null, eventId));
    }

    // Photos open in the gallery over the window; paging to one asks the core for it.
    private void ShowGallery(PhotoCard top, Core.Media[] items, bool mine, string lineId)
    {
        Sounds.Tap();
        // When no gallery is current, nothing opens, though the tap sound has already played. Each
        // page turn casts the index to uint for OpenMediaItem.
        GalleryGrid.Current?.Show(top, items, mine,
            index => _core.Send(new Action.OpenMediaItem(_roomId, _root, lineId, (uint)index)),
            _core.Word(l => l.PhotoNOfM), _core.Word(l => l.Close));
    }

    private static void AddMenuItem(MenuFlyout menu, string text, string glyph, System.Action act)
    {
        var item = new MenuFlyoutItem
        {
            Text = text,
            Icon = new FontIcon { Glyph = glyph, FontFamily = Theme.Icons },
        };
        item.Click += (_, _) => act();
        menu.Items.Add(item);
    }

    private void ReplyToLine(ChatLine line) =>
        _core.Send(new Action.ReplyTo(_roomId, _root, line.Id));

    private void ShowReactionRow(FrameworkElement anchor, ChatLine line)
    {
        // An anchor with no XamlRoot is not in a live visual tree, so the flyout is skipped
        // instead of being shown with nothing to attach to.
        if (anchor.XamlRoot is null)
            return;
        ReactionRow(line).ShowAt(anchor, new FlyoutShowOptions
        {
            Placement = FlyoutPlacementMode.RightEdgeAlignedTop,
            ShowMode = FlyoutShowMode.Standard,
        });
    }

    private void EditOwnLine(ChatLine line) =>
        _core.Send(new Action.EditLine(_roomId, _root, line.Id));

    /// <summary>
    /// Only text lines have a body to copy. The whole body goes onto the clipboard as plain text.
    /// </summary>
    private static void CopyBody(LineKind.Text t)
    {
        var data = new DataPackage();
        data.SetText(t.Body);
        Clipboard.SetContent(data);
    }

    private void RetryLine(ChatLine line) =>
        _core.Send(new Action.RetrySend(_roomId, _root, line.Id));

    private void SendLineAnyway(ChatLine line) =>
        _core.Send(new Action.SendAnyway(_roomId, _root, line.Id));

    private void EndLinePoll(ChatLine line) =>
        _core.Send(new Action.EndPoll(_roomId, _root, line.Id));

    private void DeleteOwnLine(ChatLine line) =>
        _core.Send(new Action.DeleteLine(_roomId, _root, line.Id));

    /// <summary>
    /// The request asks for the opposite of the current state. Pinning is per room, so _root is not
    /// sent.
    /// </summary>
    private void TogglePin(ChatLine line, bool pinned) =>
        _core.Send(new Action.SetPinned(_roomId, line.Id, !pinned));

    // The forward picker's rooms, filtered by the search box; ticks survive a refilter.
    private static void FillForwardRows(StackPanel rows, TextBox search, ChatListState list, HashSet<string> chosen)
    {
        // Every refilter rebuilds all rows. The ticks come back because each box reads its state
        // from chosen, which outlives the rows.
        rows.Children.Clear();
        var query = search.Text.Trim();
        // Invites never appear. An empty or all-space query shows every other room, and names
        // match without regard to case under the current culture.
        foreach (var room in list.Rows.Where(r => !r.IsInvite
            && (query.Length == 0 || r.Name.Contains(query, StringComparison.CurrentCultureIgnoreCase))))
        {
            var tick = new CheckBox { IsChecked = chosen.Contains(room.RoomId), MinWidth = 0 };
            // The room id is copied into a local so each row's handlers add and remove their own
            // room.
            var id = room.RoomId;
            tick.Checked += (_, _) => chosen.Add(id);
            tick.Unchecked += (_, _) => chosen.Remove(id);

            // Tapping anywhere on the row flips the box, which raises Checked or Unchecked and so
            // updates chosen. A null state counts as unticked.
            rows.Children.Add(Pieces.PersonRow(
                room.Avatar, room.Name, null, () => tick.IsChecked = !(tick.IsChecked ?? false),
                tick, !room.IsDm, null, null));
        }
    }

    private CardFrame? StoryCard(StoryCard story, bool mine, bool joinAbove, bool below)
    {
        var body = CardBody(8, 12, 12, 12);
        var mark = CardParts.NetworkMark(story.Network, 14);
        ToolTipService.SetToolTip(mark, story.NetworkName);
        body.Children.Add(CardParts.Marked(mark, story.Label, 12));

        // A non-empty Expired text replaces the picture with a note of the same width. An empty
        // string is treated as still live.
        if (story.Expired is { Length: > 0 } gone)
        {
            var note = Pieces.Words(gone, 11, Theme.TextSecondary);
            note.HorizontalAlignment = HorizontalAlignment.Center;
            note.VerticalAlignment = VerticalAlignment.Center;
            body.Children.Add(new Border
            {
                Width = Theme.StoryPictureWidth,
                Height = Theme.StoryExpiredHeight,
                CornerRadius = new CornerRadius(12),
                HorizontalAlignment = HorizontalAlignment.Left,
                Background = Theme.Brush(Theme.CardWell),
                Child = note,
            });
        }
        else
        {
            var media = CardParts.Picture(story.Media, Theme.StoryPictureWidth, Theme.StoryPictureHeight, 12, "\uEB9F", 26);
            media.HorizontalAlignment = HorizontalAlignment.Left;

            var stack = new Grid { HorizontalAlignment = HorizontalAlignment.Left };
            // While loading, the picture is drawn at half opacity under a paw-print badge.
            if (story.Loading)
                media.Opacity = 0.5;
            stack.Children.Add(media);

            // The badge is not hit-testable, so taps pass through it to the stack and its link
            // handler.
            if (story.IsVideo || story.Loading)
            {
                stack.Children.Add(new Border
                {
                    Width = 40,
                    Height = 40,
                    CornerRadius = new CornerRadius(20),
                    Background = Theme.Glass(),
                    BorderBrush = Theme.GlassRim(),
                    BorderThickness = new Thickness(1),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    IsHitTestVisible = false,
                    Child = story.Loading
                        ? new Kit.PawPrints(Theme.Text, 6) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
                        : (FrameworkElement)new FontIcon
                        {
                            Glyph = "\uE768",
                            FontFamily = Theme.Icons,
                            FontSize = 15,
                            Foreground = Theme.Brush(Theme.Text),
                        },
                });
            }

            // Only stories with a non-empty Url become tappable. A double tap is swallowed so it
            // does not reach the bubble's own handlers.
            if (story.Url is { Length: > 0 } storyLink)
            {
                Name(stack, story.OpenA11y);
                ToolTipService.SetToolTip(stack, $"{story.OpenA11y} ↗");
                stack.Tapped += (_, e) =>
                {
                    e.Handled = true;
                    ShellView.OpenLink(storyLink, false);
                };
                stack.DoubleTapped += (_, e) => { e.Handled = true; };
            }

            body.Children.Add(stack);
        }

        var ink = Theme.Text;
        // Rich text wins when both forms exist. The plain caption is shown only when there is no
        // rich text, and it is selectable.
        if (story.Text.Length != 0)
            body.Children.Add(RichText.Build(story.Text, ink, false, 17, 22));
        else if (story.TextPlain.Length > 0)
        {
            var caption = Pieces.Words(story.TextPlain, 17, ink, 400, 22, true);
            caption.IsTextSelectionEnabled = true;
            body.Children.Add(caption);
        }

        var frame = new CardFrame(width: CardWidth(Theme.StoryCardWidth), mine,
            joinAbove: joinAbove, joinBelow: below, body: body);
        // The card is named as one unit: its label, then the plain text after a full stop when
        // there is any.
        Name(frame, story.Label + (story.TextPlain.Length > 0 ? ". " + story.TextPlain : ""));
        return frame;
    }

    // A file arrives as its name plus a count and a size; the first page (or
    // image) is the lead, and tapping the card opens it.
    private Microsoft.UI.Xaml.UIElement? FileCard(LineKind.File file, ChatLine line,
        bool mine, bool joinAbove, bool below)
    {
        var width = CardWidth(260);
        // A cached first page is used only if its file still exists on disk. Otherwise the preview
        // is resolved through CardParts.Local, which may leave no image at all.
        string? background = Documents.For(line.Id)?.FirstPage is { } first && File.Exists(first)
            ? first
            : CardParts.Local(file.Preview);

        // Page counts sent with the file take priority over counts cached for this line.
        var pages = file.Pages ?? Documents.For(line.Id)?.Pages;

        var lead = new Grid();
        var page = new Border
        {
            Width = Theme.DocPageWidth,
            Height = Theme.DocPageHeight,
            CornerRadius = new CornerRadius(3),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, Theme.DocPageTop, 0, 0),
            Background = background is null ? Theme.Brush(Theme.DocPage) : new ImageBrush
            {
                ImageSource = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(new Uri(background))
                    { DecodePixelWidth = 300 },
                Stretch = Microsoft.UI.Xaml.Media.Stretch.UniformToFill,
                AlignmentY = Microsoft.UI.Xaml.Media.AlignmentY.Top,
            },
        };
        // With no image the page keeps its plain fill, and a document glyph is placed near its top
        // instead.
        if (background is null)
        {
            var blank = Pieces.Glyph("\uE8A5", 28, Theme.C(0xFFBFBFBF));
            blank.HorizontalAlignment = HorizontalAlignment.Center;
            blank.VerticalAlignment = VerticalAlignment.Top;
            blank.Margin = new Thickness(0, 46, 0, 0);
            page.Child = blank;
        }
        lead.Children.Add(page);

        // Name on one line, page count and size under it — the count only when it's known.
        var stats = string.Join(" · ", new[] { pages is { } count ? Core.FentelixCoreMethods.DocumentPagesText(count) : null,
            file.Size }.Where(s => s is { Length: > 0 }));

        var filePage = Pieces.Glyph("\uE8A5", 18, Theme.Text);
        // The pill and the tapped page do the same thing. Documents.Expect records the line and
        // file name before OpenMedia is sent.
        var open = CardParts.Pill(file.OpenLabel, () =>
        {
            Documents.Expect(line.Id, file.Name);
            _core.Send(new Action.OpenMedia(_roomId, _root, line.Id));
        });
        var body = CardBody();
        body.Padding = new Thickness(12, 0, 16, 10);
        // The detail line joins only the parts that are present: 3 pages and a size of 1.2 MB give
        // the page text, a dot, then the size. A missing count leaves just the size, and with
        // neither the detail is an empty string.
        body.Children.Add(CardParts.Row(filePage,
            CardParts.Words(file.Name, stats, detailSize: 12, titleLines: 2), open, gap: 10));

        // The lead page is handed over as the frame's top. The frame exposes it as Top, which the
        // tap wiring checks for null.
        var frame = new CardFrame(width, mine, joinAbove, below, body,
            topHeight: Theme.DocPreviewHeight, topFill: Theme.Brush(Theme.DocGround), top: lead);

        // The frame's lead is the tappable page — that's what opens the document.
        if (frame.Top is { } top)
        {
            void Open()
            {
                Documents.Expect(line.Id, file.Name);
                _core.Send(new Action.OpenMedia(_roomId, _root, line.Id));
            }

            // Both taps are marked handled, and only the single tap opens the document, so a
            // double tap does not also reach the bubble.
            top.Tapped += (_, e) => { e.Handled = true; Open(); };
            top.DoubleTapped += (_, e) => { e.Handled = true; };
        }
        // One name for the whole card instead of its parts.
        Name(frame, file.Name + (stats.Length > 0 ? ". " + stats : ""));
        return frame;
    }
}
