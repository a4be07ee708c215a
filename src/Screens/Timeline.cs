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
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Action = System.Action;

namespace FenteLix.Screens;

/// Turns thread items into views. A map remembers the control each tagged item
/// wears so you can jump to one without searching the tree for it, and
/// LastElements holds what the latest item registered.
internal sealed partial class Timeline
{
    private readonly AppCore _core;
    private readonly string _roomId;
    private readonly string _root;
    private readonly double _maxBubble;
    private readonly Action<ChatLine, string> _openHole;
    private readonly Burns? _burns;
    private Avatar? _runFace;

    // The glyph the carrot counter wears.
    private const string Carrot = "🥕";

    /// Reactions this person has sent lately, which lead the quick strip ahead of
    /// the everyday picks.
    public string[] RecentReactions { get; init; } = [];

    public Dictionary<string, FrameworkElement> Elements { get; } = [];
    public List<KeyValuePair<string, FrameworkElement>> LastElements { get; private set; } = [];

    public Timeline(AppCore core, string roomId, string root, double width,
                    Action<ChatLine, string> openHole, Burns? burns = null)
    {
        _burns = burns;
        _core = core;
        _roomId = roomId;
        _root = root;
        // Bubbles take 74% of the width but never more than 560, so a width of 600 gives 444 and a
        // width of 900 gives 560.
        _maxBubble = Math.Min(width * Theme.BubbleMaxWidthFraction, 560);
        _openHole = openHole;
    }

    /// Per line, the reactions already on a counter card, so when a fresh one
    /// arrives on the wire it gets a little pop that anything already there does not.
    /// Each key keeps its own record, otherwise a fan filling in would pop every
    /// chip already on it. Null turns the pop off.
    public HashSet<string>? KnownTapbacks { get; init; }
    public bool PopNew { get; init; }

    /// The face to fall back on when a run's sender has no avatar of its own.
    public Avatar? DmFace { get; init; }

    /// Where a verified Gift Card wrapper opens to. Null anywhere there is nowhere to
    /// open one to.
    public Action<GiftCardOpens>? OpenGift { get; init; }

    private void Register(string id, FrameworkElement view)
    {
        // A repeated id replaces the earlier control here, but LastElements still gets every
        // registration.
        Elements[id] = view;
        LastElements.Add(new KeyValuePair<string, FrameworkElement>(id, view));
    }

    // --- views / how a thread item paints itself ---------------------------------

    public FrameworkElement Item(ThreadItem item)
    {
        // A new list rather than a cleared one, so a list read after an earlier call keeps that
        // item's entries.
        LastElements = [];
        FrameworkElement e = item switch
        {
            ThreadItem.DateDivider d => Centred(d.Id, d.Label, Theme.DividerText, 600,
                new Thickness(0, Theme.DividerTop, 0, Theme.DividerBottom)),
            ThreadItem.Notice n => Centred(n.Id, n.Text, 12, 400,
                new Thickness(24, 6, 24, 6)),
            ThreadItem.Start s => Centred(s.Id, s.Text, 12, 400,
                new Thickness(24, 16, 24, 8)),
            ThreadItem.ReadMarker m => ReadMarker(m.Id, m.Text),
            ThreadItem.Run r => Run(r.RunValue),
            _ => new Grid(),
        };
        // Only views tagged with a string id get registered, so the untagged fallback Grid never
        // enters the map.
        if (e.Tag is string tag) Register(tag, e);
        return e;
    }

    private static Grid ReadMarker(string id, string text)
    {
        // A faint rule either side of the chip, so it reads as a divider to pass
        // through rather than something to act on.
        var grid = new Grid
        {
            ColumnSpacing = 10,
            Margin = new Thickness(16, 18, 16, 8),
            Tag = id,
        };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        var left = Pieces.Hairline(false);
        left.VerticalAlignment = VerticalAlignment.Center;
        grid.Children.Add(left);
        var chip = Pieces.Words(text, 12, Theme.TextSecondary, 600);
        Grid.SetColumn(chip, 1);
        grid.Children.Add(chip);
        var right = Pieces.Hairline(false);
        right.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(right, 2);
        grid.Children.Add(right);
        return grid;
    }

    private static TextBlock Centred(string id, string text, double size, int weight, Thickness margin)
    {
        var chip = Pieces.Words(text, size, Theme.TextSecondary, weight, null, true);
        chip.TextAlignment = Microsoft.UI.Xaml.TextAlignment.Center;
        chip.HorizontalAlignment = HorizontalAlignment.Center;
        chip.Margin = margin;
        chip.Tag = id;
        return chip;
    }

    private StackPanel Run(Core.Run run)
    {
        var own = run.IsOwn;
        var rail = own ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        var showsRunAvatar = !own && run.SenderAvatar is not null;
        // Own runs clear the face. Other runs fall back to DmFace, but showsRunAvatar stays false
        // then, so no space is set aside for it.
        _runFace = own ? null : run.SenderAvatar ?? DmFace;
        // The name and foot offsets build on this: with an avatar the name starts at 35.5 + 7 + 13
        // = 55.5 and the foot at 46.5, and without one at 20 and 11.
        var box = showsRunAvatar ? 35.5 : 0;

        var stack = new StackPanel
        {
            Spacing = 2,
            Margin = new Thickness(12, 6, 12, 6),
            Tag = run.Id,
        };
        // A counter's fan hangs below its card over the next run, so a run that
        // carries a counter stays above that spill.
        if (_burns is not null && run.Lines.Any(l => _burns.For(l.Id) is not null)) Canvas.SetZIndex(stack, 1);
        TextBlock? senderName = null;

        if (!own && run.SenderName.Length > 0)
        {
            senderName = Pieces.Words(run.SenderName, Theme.SenderName, Theme.TextSecondary, 500);
            senderName.Margin = new Thickness(box + 7 + 13, 0, 0, 2);
            stack.Children.Add(senderName);
        }
        for (int i = 0; i < run.Lines.Length; i++)
        {
            var line = run.Lines[i];
            // A row joins the one above unless that line was bare, because a bare line has no
            // bubble to join to.
            var close = i > 0 && !Bare(run.Lines[i - 1]);
            var bot = i < run.Lines.Length - 1;
            // Only the last line of the run gets the sender's avatar.
            var row = Line(line, own, close, bot, showsRunAvatar, showsRunAvatar && !bot ? run.SenderAvatar : null);
            row.HorizontalAlignment = rail;
            // The first row's top margin moves onto the name above it.
            if (i == 0 && senderName is not null && row.Margin.Top > 0)
            {
                senderName.Margin = new Thickness(senderName.Margin.Left, row.Margin.Top, 0, senderName.Margin.Bottom);
                row.Margin = new Thickness(0);
            }
            stack.Children.Add(row);
        }
        var time = Pieces.Words(run.Time, Theme.TimeText, Theme.TextSecondary);
        time.VerticalAlignment = VerticalAlignment.Center;

        // The network a run came over: the first line that carries a mark speaks
        // for the run.
        FrameworkElement? over = null;
        var onBridge = run.Lines.Select(l => l.NetworkMark).FirstOrDefault(m => m is not null);
        if (onBridge is not null)
        {
            over = Pieces.BrandLogo(onBridge.Network, Theme.NetworkMark);
            over.VerticalAlignment = VerticalAlignment.Center;
            ToolTipService.SetToolTip(over, onBridge.Label);
            AutomationProperties.SetName(over, onBridge.Label);
        }

        var foot = new StackPanel
        {
            Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Horizontal,
            Spacing = 6,
            HorizontalAlignment = rail,
            Margin = new Thickness(own ? 0 : box + 7 + 4, 3, own ? 11 : 0, 0),
        };
        // Only own lines can be sending. Other runs never show the paws, and the read mark always
        // shows for them.
        var sending = own && run.Lines.Any(l => l.Send == SendStatus.Sending);
        if (sending)
            foot.Children.Add(new PawPrints(null, 7) { VerticalAlignment = VerticalAlignment.Center });

        // While any line is still sending, the paws stand in for the read mark.
        if (run.Seen is { } seen && !sending)
        {
            var mark = SeenMark(seen);
            if (seen.Names.Length > 0)
            {
                // A transparent background lets the whole mark take the tap, not
                // just its text and faces.
                mark.Background = Theme.Brush(Colors.Transparent);
                var names = Names(_core.Word(l => l.SeenBy), seen.Names);
                // Handled stops the tap from reaching the line and bubble beneath.
                mark.Tapped += (_, e) => { e.Handled = true; names.ShowAt(mark); };
            }
            foot.Children.Add(mark);
        }
        // On other people's runs the logo comes before the time, with tighter spacing. On own runs
        // it goes after.
        if (over is not null && !own) { foot.Children.Add(over); foot.Spacing = 4; }
        foot.Children.Add(time);
        if (over is not null && own) foot.Children.Add(over);

        stack.Children.Add(foot);
        return stack;
    }

    private static StackPanel SeenMark(Seen seen)
    {
        var row = new StackPanel
        {
            Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Horizontal,
            Spacing = 4,
            VerticalAlignment = VerticalAlignment.Center,
        };
        var word = Pieces.Words(seen.Label, Theme.SeenText, Theme.TextSecondary);
        word.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(word);

        // The tick, then the overlapping faces.
        row.Children.Add(new FontIcon
        {
            Glyph = "\uE73E",
            FontFamily = Theme.Icons,
            FontSize = 9,
            FontWeight = FontWeights.Bold,
            Foreground = Theme.Brush(Theme.Green),
            VerticalAlignment = VerticalAlignment.Center,
        });
        var pile = new StackPanel
        {
            Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Horizontal,
            Spacing = -4,
            Margin = new Thickness(2, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        // At most five faces are shown. A reader beyond the fifth appears only in the names
        // flyout.
        var shown = seen.Avatars.Take(5).ToList();
        var size = Theme.SeenFace;
        for (int i = 0; i < shown.Count; i++)
        {
            var face = shown[i];
            // Every face but the last gets a cut where its neighbour overlaps. With size 14 and
            // spacing -4, the next face's centre sits at 10 + 7 = 17 = 14 × 1.5 − 4, and the cut
            // radius is 7 + 1.5.
            FrameworkElement elem = i + 1 < shown.Count
                ? Pieces.Face(face, size, false,
                    [Cutout.Circle(size * 1.5 - 4, size / 2, size / 2 + 1.5)])
                : Pieces.Face(face, size);
            elem.VerticalAlignment = VerticalAlignment.Center;
            pile.Children.Add(elem);
        }
        // An empty avatar list leaves no pile, so no stray margin follows the tick.
        if (pile.Children.Count > 0) row.Children.Add(pile);
        return row;
    }

    // --- gestures ----------------------------------------------------------------

    private void GiveCarrot(ChatLine line)
    {
        // Only a carrot you have not given yet makes a sound.
        if (!line.ICarroted) Sounds.Carrot();
        _core.Send(new Core.Action.Carrot(_roomId, _root, line.Id));
    }

    /// The counters under a line: the carrot when it has any, then each reaction,
    /// busiest first. Null when the line has no reaction, so the row does not exist
    /// when there is nothing to show.
    private Canvas? Taps(ChatLine line, bool mine, out List<Cut> cuts)
    {
        cuts = [];
        var items = new List<Tapbacks.Item>();
        if (line.Carrots > 0)
        {
            items.Add(new Tapbacks.Item(Carrot, Carrot, line.Carrots, line.ICarroted,
                () => GiveCarrot(line), []));
        }
        foreach (var chip in line.Reactions)
        {
            var key = chip.Key;
            items.Add(new Tapbacks.Item(
                key,
                Tapbacks.EmojiOf(chip.Text, chip.Count),
                chip.Count,
                chip.Mine,
                () => _core.Send(new Core.Action.ToggleReaction(_roomId, _root, line.Id, key)),
                chip.Names));
        }
        // With no items the out list stays empty, so callers get no cuts either.
        if (items.Count == 0) return null;
        var known = KnownTapbacks;
        // OrderByDescending is stable, so equal counts keep the carrot first and the reactions in
        // the order they arrived.
        return Tapbacks.Fan(items.OrderByDescending(i => i.Count).ToList(), !mine,
            item => known is not null && known.Add(line.Id + "\n" + item.Key) && PopNew,
            _core.Word(l => l.WhoReacted),
            out cuts);
    }

    /// The quick strip of reactions for one line, in a flyout with tight padding
    /// and round corners.
    private Flyout ReactionRow(ChatLine line)
    {
        var flyout = new Flyout();
        var row = new StackPanel { Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 2 };

        void Add(string key, Action send) => AddQuickReaction(flyout, row, key, send);

        Add(Carrot, () => GiveCarrot(line));
        // Recent picks first, then the everyday ones, without repeats, six in all.
        var keys = RecentReactions.Concat(_core.Shell?.Labels.QuickReactions ?? [])
            .Where(k => k != Carrot).Distinct().Take(6);
        foreach (var key in keys)
            Add(key, () => _core.Send(new Core.Action.ToggleReaction(_roomId, _root, line.Id, key)));

        flyout.Content = PopupScale.Content(row);
        var presenter = new Style(typeof(FlyoutPresenter));
        presenter.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(3)));
        // Zeroing the presenter's minimum size lets the flyout shrink to fit the strip.
        presenter.Setters.Add(new Setter(FrameworkElement.MinWidthProperty, 0d));
        presenter.Setters.Add(new Setter(FrameworkElement.MinHeightProperty, 0d));
        presenter.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(20)));
        flyout.FlyoutPresenterStyle = presenter;
        return flyout;
    }

    /// A flyout listing names under a title.
    private static Flyout Names(string title, string[] names)
    {
        var list = new StackPanel { Spacing = 6, MinWidth = 180 };
        list.Children.Add(Pieces.Words(title, 13, Theme.TextSecondary, 600));
        foreach (var name in names) list.Children.Add(Pieces.Words(name, 15, Theme.Text, 500));
        return new Flyout { Content = PopupScale.Content(new ScrollViewer
        {
            Content = list, MaxHeight = 320, VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        }) };
    }

    private void Resend(ChatLine line)
    {
        // A line that may be sent anyway skips the plain retry.
        if (line.CanSendAnyway) _core.Send(new Core.Action.SendAnyway(_roomId, _root, line.Id));
        else _core.Send(new Core.Action.RetrySend(_roomId, _root, line.Id));
    }

    /// An emoji-only line with no quote stands without a bubble's padding.
    private static bool Bare(ChatLine line) =>
        line.Kind is Core.LineKind.Text t && t.OnlyEmoji && line.Reply is null;
}
