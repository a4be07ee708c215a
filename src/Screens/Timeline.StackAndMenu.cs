/*
 * Builds a partial Timeline's message cards: a gallery drawn as a fanned stack of thumbnails that
 * opens a gallery viewer, a poll card whose rows can cast votes, a 32-bar voice waveform, and each
 * message's MenuFlyout. Menu entries appear only when the ChatLine's flags allow them, and the
 * report and forward entries open dialogs on the menu's XamlRoot. Those dialogs send their core
 * Action only when the primary button is pressed. Every Action sent here is built from the class's
 * _roomId, and most also from _root. CardLine pairs an optional text bubble with a card and tells
 * the card whether something sits above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

/// <summary>The timeline's cards and menus: a gallery's stacked pictures, a poll's answers, a voice
/// note's waveform, and the message menu with its report and forward dialogs.</summary>
internal sealed partial class Timeline
{
    public Action<string>? OpenRoom { get; init; } // a call's one button: the room it's having

    /// <summary>
    /// Width w is the stack size capped by _maxBubble. Height follows the front picture's aspect
    /// ratio, clamped between 0.6w and PhotoMaxHeight, or is 0.75w when its size is unknown. For
    /// example, w=240 with a 1000x500 front gives 120, raised to 144.
    /// </summary>
    private FrameworkElement Stack(ChatLine line, LineKind.Gallery gallery, bool mine, bool above, bool below, bool faced) {
        var items = gallery.Items;
        var w = Math.Min(Theme.PhotoStack, _maxBubble);
        // Returns before any thumbnail access, so the indexing below always has at least one item.
        if (items.Length == 0) // a caption without a picture: as plain as a message
        {
            var t = Pieces.Words(gallery.Caption ?? "", Theme.BubbleText, mine ? Theme.OnLight : Theme.Text, line: Theme.BubbleLine);
            t.IsTextSelectionEnabled = true;
            return new Bubble(t, mine, above, below, false, false, faced) { MaxWidth = _maxBubble, HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left };
        }
        var front = items[0];
        var h = front.Width > 0 && front.Height > 0 ? Math.Clamp(w * front.Height / front.Width, w * 0.6, Theme.PhotoMaxHeight) : w * 0.75;
        // Extra height makes room for the back cards' downward offset plus half the vertical reach
        // of their tilt, w·sin(fan)/2, and 4 more, so tilted corners are not clipped.
        var p = new CutForward {
            Width = w, Height = h + Theme.PhotoStackOffset + w * Math.Sin(Theme.PhotoStackFan * Math.PI / 180) / 2 + 4,
            Margin = new Thickness(mine ? 0 : bodyIndent, 0, mine ? bodyIndent : 0, 0),
            HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left,
        };
        // Yields the path only when it is non-empty and the file exists on disk; otherwise null,
        // and a plastic plate is drawn instead.
        string? Thumb(uint index) { var s = items[index].ThumbnailPath; return s is { Length: > 0 } && System.IO.File.Exists(s) ? s : null; }
        // Runs from the farthest card down to index 1 and is added before the front card, so later
        // children cover earlier ones. With two items only one card sits behind; with one item the
        // loop body never runs.
        for (int i = Math.Min(2, items.Length - 1); i >= 1; i--) // the two behind, tilted
        {
            var under = Thumb((uint)i);
            var far = new Border {
                Width = w, Height = h, VerticalAlignment = VerticalAlignment.Top,
                CornerRadius = new CornerRadius(Theme.PhotoRadius),
                Background = under is null ? (mine ? Theme.PlasticWhite() : Theme.PlasticDark()) : new ImageBrush { ImageSource = new BitmapImage(new Uri(under)) { DecodePixelWidth = (int)(w * 2) }, Stretch = Stretch.UniformToFill },
                BorderBrush = Theme.Brush(Theme.Hairline), BorderThickness = new Thickness(1),
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = new TransformGroup { Children = { new RotateTransform { Angle = (i == 1 ? 1 : -1) * Theme.PhotoStackFan }, new TranslateTransform { Y = Theme.PhotoStackOffset } } },
            };
            p.Children.Add(far);
        }
        var frontThumb = Thumb(0);
        var top = new PhotoCard(w, h, mine ? Theme.PlasticWhite() : Theme.PlasticDark(), frontThumb) { VerticalAlignment = VerticalAlignment.Top };
        // Without a front thumbnail, a centred glyph marks the plate as a picture.
        if (frontThumb is null)
        {
            var glyph = Pieces.Glyph("\uE91B", 28, Theme.TextSecondary);
            glyph.HorizontalAlignment = HorizontalAlignment.Center; glyph.VerticalAlignment = VerticalAlignment.Center;
            top.Children.Add(glyph);
        }
        var count = Pieces.Words(gallery.CountLabel, 12, Theme.Text, 600);
        // The count label sits in a glass pill at the card's bottom-left corner.
        top.Children.Add(new Border { Child = count, Padding = new Thickness(9, 4, 9, 4), CornerRadius = new CornerRadius(11), Background = Theme.Glass(), BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom, Margin = new Thickness(8) });
        p.Children.Add(top);
        p.Target = top; // the opening lands ON this picture, not a blank plate
        AutomationProperties.SetName(p, gallery.CountLabel);
        var lineId = line.Id;
        // The viewer opens from the front card; its callback reports the index the viewer passes
        // to it as an OpenMediaItem action for this line.
        p.Tapped += (_, _) => { // Android's picture viewer, grown from the picture
            Sounds.Tap();
            GalleryGrid.Current?.Show(top, items, mine, i => _core.Send(new Action.OpenMediaItem(_roomId, _root, lineId, (uint)i)),
                _core.Word(l => l.PhotoNOfM), _core.Word(l => l.Close));
        };
        // With a caption, it goes in a bubble under the stack, marked as joined above so it reads
        // as part of the pictures, and widened by bodyIndent to match the stack's margin.
        if (string.IsNullOrEmpty(gallery.Caption)) return p;
        var stack = new StackPanel { Spacing = 4, HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left };
        stack.Children.Add(p);
        var capt = Pieces.Words(gallery.Caption, Theme.BubbleText, mine ? Theme.OnLight : Theme.Text, line: Theme.BubbleLine);
        capt.IsTextSelectionEnabled = true;
        stack.Children.Add(new Bubble(capt, mine, true, below, false, false, faced) { MaxWidth = w + bodyIndent, HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left });
        return stack;
    }

    // The hosted column's left edge moved in from 0 so the tail can sit on it; anything laid
    // against that left edge needs the same nudge, or it stops lining up with its own bubble
    // (a bare image, a reply to one — both reported as wrongly indented).
    private const double bodyIndent = 7;

    /// <summary>Android's voice message waveform: one bar per segment, in the bubble's own
    /// ink. Falls back to a flat 30% line for notes recorded before the bars were kept.</summary>
    private static StackPanel Waveform(ushort[] bars, Windows.UI.Color ink)
    {
        // Always draws exactly 32 bars, whatever the number of stored bars.
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        const int n = 32;
        for (int i = 0; i < n; i++)
        {
            // Bars are picked by nearest index: with 100 bars, bar 31 reads index 31·100/32 = 96.
            // With fewer than 32 stored, some are repeated. Heights run from 4 (silent) to 24
            // (Full); with no bars stored every bar is 10.
            var h = bars.Length == 0 ? 0.30 : bars[i * bars.Length / n] / (double)VoiceRecorder.Full;
            row.Children.Add(new Border { Width = 3, Height = 4 + h * 20, CornerRadius = new CornerRadius(1.5), Background = Theme.Brush(ink), VerticalAlignment = VerticalAlignment.Center });
        }
        return row;
    }

    /// <summary>
    /// Builds the header, the question, one row per answer, and the summary, in that order.
    /// </summary>
    private StackPanel Poll(ChatLine line, Poll poll, bool mine, Windows.UI.Color ink, Windows.UI.Color inkSecondary)
    {
        var card = new StackPanel { Spacing = 8, MinWidth = 240 };
        card.Children.Add(Pieces.Words(_core.Word(l => l.Poll).ToUpperInvariant(), 11, inkSecondary, 600));
        card.Children.Add(Pieces.Words(poll.Question, 17, ink, 600, null, true));
        foreach (var answer in poll.Answers)
        {
            var row = new Grid { Height = 40 };
            row.Children.Add(new Border { CornerRadius = new CornerRadius(10), Background = Theme.Brush(mine ? Theme.C(0x0F000000) : Theme.Ink6) });
            // The fill is the answer's share of a 240-wide track: a share of 0.5 gives 120, and a
            // negative share gives 0.
            row.Children.Add(new Border { CornerRadius = new CornerRadius(10), HorizontalAlignment = HorizontalAlignment.Left,
                Width = Math.Max(0, answer.Share) * 240, Background = Theme.Brush(mine ? Theme.C(0x1A000000) : Theme.Ink10) });
            // The three columns are the mark, the answer text taking the remaining width, and the
            // vote count.
            var cell = new Grid { Margin = new Thickness(12, 0, 12, 0), ColumnSpacing = 8 };
            cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cell.Children.Add(new FontIcon { Glyph = answer.Mine ? "\uE73E" : "\uEA3A", FontFamily = Theme.Icons, FontSize = 14, Foreground = Theme.Brush(ink), VerticalAlignment = VerticalAlignment.Center });
            var label = Pieces.Words(answer.Text, 15, ink, answer.Winning ? 700 : 500);
            label.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(label, 1); cell.Children.Add(label);
            var votes = Pieces.Words(answer.Votes.ToString(System.Globalization.CultureInfo.CurrentCulture), 13, inkSecondary, 500);
            votes.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(votes, 2); cell.Children.Add(votes);
            row.Children.Add(cell);
            // Rows take taps only while the poll accepts votes. Each row's handler captures its
            // own answer, because foreach makes a fresh variable per iteration.
            if (poll.CanVote) row.Tapped += (_, _) => _core.Send(new Action.VotePoll(_roomId, _root, line.Id, answer.Id));
            card.Children.Add(row);
        }
        card.Children.Add(Pieces.Words(poll.Summary, 12, inkSecondary, 500));
        return card;
    }

    /// <summary>
    /// Entries are added in a fixed order, which is the order the menu shows; each is included only
    /// when its condition on the line holds.
    /// </summary>
    private MenuFlyout Menu(ChatLine line, FrameworkElement anchor, bool mine)
    {
        var menu = new MenuFlyout();
        void Item(string text, string glyph, System.Action onClick)
        {
            var item = new MenuFlyoutItem { Text = text, Icon = new FontIcon { Glyph = glyph, FontFamily = Theme.Icons } };
            item.Click += (_, _) => onClick();
            menu.Items.Add(item);
        }
        if (line.CanReply) Item(_core.Word(l => l.Reply), "\uE97A", () => ReplyToLine(line));
        if (line.EventId is not null) { // the timeline's own row, a picture for a picture
            // React opens the reaction row at the anchor instead of running an action itself.
            var react = new MenuFlyoutItem { Text = _core.Word(l => l.React) + "  ›", Icon = new FontIcon { Glyph = "\uE76E", FontFamily = Theme.Icons } };
            react.Click += (_, _) => ShowReactionRow(anchor, line);
            menu.Items.Add(react);
        }
        if (line.CanEdit) Item(_core.Word(l => l.Edit), "\uE70F", () => EditOwnLine(line));
        if (line.Kind is LineKind.Text text) Item(_core.Word(l => l.Copy), "\uE8C8", () => CopyBody(text));
        if (line.Send == SendStatus.Failed) Item(_core.Word(l => l.SendAgain), "\uE72C", () => RetryLine(line));
        if (line.CanSendAnyway) Item(_core.Word(l => l.SendAnyway), "\uEA18", () => SendLineAnyway(line));
        switch (CardLink(line))
        {
            // Copy and open entries are added only when CardLink's result matches this three-part
            // pattern. Copy puts the URL on the clipboard as text.
            case (var url, var copy, var open):
                Item(copy, "\uE71B", () =>
                {
                    var package = new DataPackage();
                    package.SetText(url);
                    Clipboard.SetContent(package);
                });
                Item(open + " ↗", "\uE8A7", () => ShellView.OpenLink(url, false));
                break;
        }
        if (line.CanForward) Item(_core.Word(l => l.Forward), "\uE72A", () => Forward(menu, line));
        if (line.CanPin)
        {
            // The pin state is read when the menu is built, so TogglePin gets the state the menu
            // showed.
            var pinned = line.Pinned;
            Item(_core.Word(pinned ? l => l.Unpin : l => l.Pin), "\uE718", () => TogglePin(line, pinned));
        }
        if (line.Kind is LineKind.Poll { PollValue: { CanEnd: true } }) Item(_core.Word(l => l.EndPoll), "\uE9D2", () => EndLinePoll(line));
        if (line.CanDelete) Item(_core.Word(l => l.Delete), "\uE74D", () => DeleteOwnLine(line));
        // Report is offered only for sent events that are not the user's own and cannot be edited
        // by them.
        if (line.EventId is not null && !mine && !line.CanEdit) Item(_core.Word(l => l.Report), "\uE7BA", () => Report(menu, line));
        return menu;
    }

    /// <summary>
    /// async void, so nothing awaits it. Without a XamlRoot on the menu no dialog can be shown, and
    /// it returns silently.
    /// </summary>
    private async void Report(MenuFlyout menu, ChatLine line)
    {
        var xaml = menu.XamlRoot; if (xaml is null) return;
        var reason = Pieces.Field(_core.Word(l => l.ReportReasonHint), "", true);
        var block = Pieces.Switch(false, _core.Word(l => l.ReportBlock));
        var body = new StackPanel { Spacing = 12, MinWidth = 340 };
        body.Children.Add(reason);
        body.Children.Add(Pieces.ControlRow(_core.Word(l => l.ReportBlock), block));
        if (await Pieces.Show(Pieces.Dialog(xaml, _core.Word(l => l.Report), body, _core.Word(l => l.Report), _core.Word(l => l.Cancel))) != ContentDialogResult.Primary) return;
        // The reason is trimmed, and the block switch starts off, so blocking happens only when
        // the user turns it on.
        _core.Send(new Action.ReportLine(_roomId, line.Id, reason.Text.Trim(), block.IsOn));
    }

    /// <summary>
    /// Needs both the menu's XamlRoot and a loaded chat list; without either it does nothing.
    /// </summary>
    private async void Forward(MenuFlyout menu, ChatLine line)
    {
        var xaml = menu.XamlRoot;
        if (xaml is null) return;
        var list = _core.ChatList;
        if (list is null) return;
        var chosen = new HashSet<string>();
        var rows = new StackPanel();
        // Typing in the search box thins the rooms down.
        var search = Pieces.Field(_core.Word(l => l.SearchChats));
        // The same chosen set is handed to every refill, so search text only changes which rows
        // are listed.
        search.TextChanged += (_, _) => FillForwardRows(rows, search, list, chosen);
        FillForwardRows(rows, search, list, chosen);
        var body = new StackPanel { Spacing = 10, MinWidth = 360 };
        body.Children.Add(search);
        body.Children.Add(new ScrollViewer { Content = rows, Height = 360, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        var dialog = Pieces.Dialog(xaml, _core.Word(l => l.Forward), body, _core.Word(l => l.Send), _core.Word(l => l.Cancel));
        // Nothing is sent on cancel or when no room was chosen; the chosen set is copied to an
        // array at send time.
        if (await Pieces.Show(dialog) != ContentDialogResult.Primary || chosen.Count == 0) return;
        _core.Send(new Action.Forward(_roomId, _root, line.Id, chosen.ToArray()));
    }


    /// <summary>
    /// Caps a card's width at the widest a bubble may be.
    /// </summary>
    private double CardWidth(double width) => Math.Min(width, _maxBubble);

    private PostLine CardLine(ChatLine line, bool mine, bool above, bool faced,
        Func<StackPanel> inner, Func<bool, FrameworkElement> card,
        FenteLix.Core.TextBlock[]? text = null, string? textPlain = null)
    {
        // A reply alone is enough to need a bubble, even with no text, so the quoted reply has
        // somewhere to sit.
        var hasText = (text is { Length: > 0 }) || (textPlain is { Length: > 0 }) || line.Reply is not null;
        FrameworkElement? bubble = null;
        // inner is called only here, so a card without text never builds an unused body.
        if (hasText)
        {
            var body = inner();
            var ink = mine ? Theme.OnLight : Theme.Text;
            // Rich text wins over plain text when both are given; plain text is shown selectable.
            if (text is { Length: > 0 })
                body.Children.Add(RichText.Build(text, ink, mine, Theme.BubbleText, Theme.BubbleLine));
            else if (textPlain is { Length: > 0 })
            {
                var t = Pieces.Words(textPlain, Theme.BubbleText, ink, 400, Theme.BubbleLine, true);
                t.IsTextSelectionEnabled = true;
                body.Children.Add(t);
            }
            // The bubble is always marked as joined below, because the card follows it.
            bubble = new Bubble(body, mine, above, true, false, false, faced) { MaxWidth = _maxBubble + bodyIndent + 26 };
        }
        // The card is told it is joined above when an earlier line or this bubble sits on top of
        // it.
        return new PostLine(bubble, card(above || hasText), mine);
    }

    /// <summary>
    /// Gives card bodies a shared default padding and spacing that callers can override.
    /// </summary>
    private static StackPanel CardBody(double spacing = 12, double padH = 16, double padTop = 14, double padBottom = 14)
        => new StackPanel { Spacing = spacing, Padding = new Thickness(padH, padTop, padH, padBottom) };

    /// <summary>
    /// Sets the name screen readers announce for the card.
    /// </summary>
    private static void Name(FrameworkElement card, string name)
        => AutomationProperties.SetName(card, name);

}
