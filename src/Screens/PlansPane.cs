/*
 * Builds the plans and billing page from the core's plan state and sends the user's choices back
 * to the core as actions. Render clears and rebuilds the whole page on each pass from Core.Plans,
 * either as the post-purchase success view or as the hero, current-plan card, period switch, plan
 * and overage cards, gift row and legal links. The overage cards keep their chosen accounts in
 * _keep, which outlives every rebuild. The gift dialog is a single ContentDialog whose body panel
 * is refilled on each render. Looping animations (the hero's bobbing discs and the shared timer
 * that reshuffles lit logos) are tracked so that re-rendering or leaving the page stops them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation;
using Windows.Foundation;
using Windows.UI.ViewManagement;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>
/// Plans and billing: the current plan and what it uses, the plans on offer, the accounts over
/// the limit, gifting a plan, and the success view after a purchase.
/// </summary>
internal sealed class PlansPane : ListPage
{
    // The width of the page's column.
    private const double Column = 480;
    /// <summary>
    /// Bounds for a logo disc's size in a plan card's logo row: the full size for one row, and the
    /// floor the discs may shrink to when they wrap into two rows.
    /// </summary>
    private const double LogoMax = 28;
    private const double LogoMin = 20;

    /// <summary>
    /// Read once, when the type is first used, so every instance and every render agrees on whether
    /// to animate; a change to the system setting while the app runs is not seen here.
    /// </summary>
    private static readonly bool Motion = new UISettings().AnimationsEnabled;

    /// <summary>
    /// The only child of Page that Render fills; Render clears it on every pass and builds it
    /// again.
    /// </summary>
    private readonly StackPanel _body = new() { Spacing = 14 };

    /// <summary>
    /// Set after the first full render, so the cards rise in only when the page first arrives and
    /// not on every later rebuild.
    /// </summary>
    private bool _risen;
    /// <summary>
    /// The tier whose success view has already been shown with its celebration; Render resets it to
    /// null once the purchase view is gone.
    /// </summary>
    private PlanTier? _celebrated;

    /// <summary>
    /// The accounts kept per network, chosen when the overage card first shows; after that the
    /// choice is this screen's business alone. A set, as a plan may keep more than one account
    /// of a network.
    /// </summary>
    private readonly Dictionary<BridgeNetwork, HashSet<string>> _keep = new();

    /// <summary>
    /// Every Plans page hands its topic and the connections opener to the base page; the column
    /// width is capped before anything is added to it.
    /// </summary>
    public PlansPane(AppCore core, MainView main) : base(core, main, new Topic.Plans(), main.OpenConnections)
    {
        Page.MaxWidth = Column;
        Page.Children.Add(_body);
        // The refresh is requested before the first render, so the page first draws whatever plan
        // state the core already holds, and a later state update re-renders with the fetched
        // values.
        core.Send(new Action.RefreshPlan());
        Render();   // the cached prices draw instantly; the fetch corrects them
        if (Motion)   // with animations off the lit logos stay as they are
        {
            // One timer for the whole page reshuffles every Lighter in _lighters every 1600 ms;
            // Render refills that list, so the timer always acts on the current cards.
            _lightTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(LightMs) };
            _lightTimer.Tick += (_, _) => { foreach (var lighter in _lighters) lighter.Shuffle(); };
            _lightTimer.Start();
            // Without this the timer keeps firing into a page no longer mounted.
            Unloaded += (_, _) => _lightTimer?.Stop();
        }
        // A hero animation still running when the page goes away must not keep going.
        Unloaded += (_, _) => StopBobs();
    }

    // Leaving the page ends the looping animations, so they do not keep working off screen.
    protected override void Closing() { _lightTimer?.Stop(); StopBobs(); }

    /// <summary>
    /// Stops the hero's looping animations before the page is rebuilt or left.
    /// </summary>
    private void StopBobs()
    {
        foreach (var storyboard in _bobs) storyboard.Stop();
        _bobs.Clear();
    }

    /// <summary>
    /// Only State.Plans counts as this page's state.
    /// </summary>
    protected override bool Mine(State state) => state is State.Plans;

    /// <summary>
    /// Each call rebuilds everything from Core.Plans, so UI state that must survive a rebuild lives
    /// in fields (_keep, _risen, _celebrated, the gift dialog), not in the controls.
    /// </summary>
    protected override void Render()
    {
        // The hero's bob storyboards target discs that are about to be thrown away, so they are
        // stopped before the tree is cleared.
        StopBobs();
        _body.Children.Clear();
        // With no plan state yet there is only a busy indicator; nothing else is drawn and the
        // gift dialog is left untouched.
        if (Core.Plans is not { } plans) { _body.Children.Add(Pieces.Busy()); return; }
        // A purchase replaces the whole page with the success view. The gift dialog is still
        // synced, so a dialog the core has closed is hidden here as well.
        if (plans.Purchased is { } bought) { Success(bought); GiftDialog(plans.Gift); return; }
        // Leaving the success view forgets the celebrated tier, so a later purchase of the same
        // tier celebrates again. The lighters are cleared here because Option adds a new one per
        // card.
        _celebrated = null;
        _lighters.Clear();
        _body.Children.Add(OrbitHero(plans));

        if (plans.Error is { } error)
            _body.Children.Add(Pieces.Words(error, 14, Theme.Orange, 500));
        if (plans.Loading)
            _body.Children.Add(Pieces.Busy());
        _body.Children.Add(YourPlan(plans));
        if (plans.Purchase != PurchaseChannel.Nothing)
            _body.Children.Add(PeriodSwitch(plans));
        // Plan and overage cards are gathered first so the entrance animation can stagger them in
        // order.
        var cards = new List<FrameworkElement>();
        foreach (var option in plans.Options)
            cards.Add(Option(plans, option));
        foreach (var overage in plans.Overage)
            cards.Add(Overage(overage));
        foreach (var card in cards) _body.Children.Add(card);
        if (plans.GiveButton is { } give)
        {
            var tap = Pieces.Section(Pieces.TapRow(give, null, Theme.Text, () => Core.Send(new Action.GiftOpen(null))));
            tap.CornerRadius = new CornerRadius(8);
            _body.Children.Add(tap);
        }
        _body.Children.Add(Legal(plans));
        GiftDialog(plans.Gift);
        // Card i starts rising after i * 60 ms; the third card, for example, begins at 120 ms.
        // Later renders set no transform and opacity, so the cards appear at once.
        if (!_risen && Motion)   // first arrival only
            for (var i = 0; i < cards.Count; i++) Rise(cards[i], i * 60);
        _risen = true;
    }

    /// <summary>
    /// The page's top hero: the user's face at 80 or the rabbit mark at 64, orbited by the hero
    /// networks, with the title and body centred below it.
    /// </summary>
    private static StackPanel OrbitHero(PlansState plans)
    {
        var hero = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Stretch };
        // A face is drawn larger than the rabbit mark; the same size is passed to Orbit so the
        // ring is laid out around the centre piece.
        var size = plans.HeroAvatar is null ? 64 : 80;
        FrameworkElement center =
            plans.HeroAvatar is { } mine ? Pieces.Face(mine, size)
            : new RabbitMark(size);
        hero.Children.Add(new Orbit(center, size, plans.HeroNetworks, 380, 150, 40, false)
            { HorizontalAlignment = HorizontalAlignment.Center });
        var title = Pieces.Words(plans.HeroTitle, 24, Theme.Text, 700);
        title.TextAlignment = TextAlignment.Center;
        title.HorizontalAlignment = HorizontalAlignment.Center;
        hero.Children.Add(title);
        var body = Pieces.Words(plans.HeroBody, 14, Theme.TextSecondary);
        body.TextAlignment = TextAlignment.Center;
        body.HorizontalAlignment = HorizontalAlignment.Center;
        body.MaxWidth = 360;
        hero.Children.Add(body);
        return hero;
    }

    /// <summary>
    /// The success-view hero, drawn on a fixed 380 × 150 canvas with absolute positions. The
    /// celebrate flag swaps the dotted ring for falling carrots, a hopping centre and discs that
    /// pop in.
    /// </summary>
    private StackPanel Hero(string title, string body, bool celebrate, Avatar? avatar)
    {
        var hero = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Stretch };
        var art = new Canvas { Width = 380, Height = 150, HorizontalAlignment = HorizontalAlignment.Center };
        if (!celebrate)   // the dotted ring, only when there is nothing to celebrate
        {
            art.Children.Add(new Ellipse
            {
                Width = 320, Height = 74,
                Stroke = Theme.Brush(Theme.Ink40), StrokeThickness = 1.5,
                StrokeDashArray = [0.1, 3], StrokeDashCap = PenLineCap.Round
            });
            // The 320 × 74 ring at (30, 46) has its centre at (190, 83), the middle of the
            // 380-wide canvas.
            Canvas.SetLeft(art.Children[^1], 30);
            Canvas.SetTop(art.Children[^1], 46);
        }
        FrameworkElement center;
        if (avatar is { } mine)
        {
            // The face is 68 wide at left 156, so its centre falls at x = 190, on the ring's
            // centre line.
            center = Pieces.Face(mine, 68);
            Canvas.SetLeft(center, 156);
            Canvas.SetTop(center, 23);
        }
        else
        {
            center = new RabbitMark(64);
            Canvas.SetLeft(center, 162);
            Canvas.SetTop(center, 25);
        }
        art.Children.Add(center);
        // four network discs around it, clear of the title
        (BridgeNetwork network, double left, double top)[] points =
            [(BridgeNetwork.Whatsapp, 34, 85), (BridgeNetwork.Webpunk, 105, 30), (BridgeNetwork.Signal, 330, 46), (BridgeNetwork.Telegram, 260, 122)];
        var i = 0;
        // Each point is a disc's centre; the 40-wide disc is offset by half its size so it is
        // centred on that point.
        foreach (var point in points)
        {
            var disc = Disc(point.network, 40);
            Canvas.SetLeft(disc, point.left - 20);
            Canvas.SetTop(disc, point.top - 20);
            art.Children.Add(disc);
            // The index only advances when animating, so it serves purely as each disc's phase and
            // pop order in Bob.
            if (Motion) Bob(disc, i++, pop: celebrate);
        }
        if (celebrate && Motion)
        {
            // It arrives only when there is something to celebrate — the Free hero is
            // chrome, and falling carrots behind a card of prices would compete with it.
            Carrots(art, 380, 150);
            Hop(center);
        }
        hero.Children.Add(art);
        var titleText = Pieces.Words(title, 24, Theme.Text, 700);
        titleText.TextAlignment = TextAlignment.Center;
        titleText.HorizontalAlignment = HorizontalAlignment.Center;
        hero.Children.Add(titleText);
        var bodyText = Pieces.Words(body, 14, Theme.TextSecondary);
        bodyText.TextAlignment = TextAlignment.Center;
        bodyText.HorizontalAlignment = HorizontalAlignment.Center;
        bodyText.MaxWidth = 360;
        hero.Children.Add(bodyText);
        return hero;
    }

    /// The renewal note, then Terms and Privacy in a centred row.
    private static StackPanel Legal(PlansState plans)
    {
        var legal = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 6, 0, 0) };
        // The renewal note is optional; an empty note adds no line and leaves only the Terms and
        // Privacy row.
        if (plans.RenewalNote.Length > 0)
        {
            var note = Pieces.Words(plans.RenewalNote, 12, Theme.TextSecondary);
            note.TextAlignment = TextAlignment.Center;
            note.HorizontalAlignment = HorizontalAlignment.Center;
            legal.Children.Add(note);
        }
        var link = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
        link.Children.Add(LegalLink(plans.Legal.Terms, plans.Legal.TermsUrl));
        link.Children.Add(Pieces.Words("·", 13, Theme.TextSecondary, 600, null, false));
        link.Children.Add(LegalLink(plans.Legal.Privacy, plans.Legal.PrivacyUrl));
        legal.Children.Add(link);
        return legal;
    }

    private static TextBlock LegalLink(string label, string url)
    {
        var text = Pieces.Words(label, 13, Theme.Text, 600, null, false);
        // The tap is marked handled so it does not also reach a tappable parent, then plays the
        // tap sound and opens the URL.
        text.Tapped += (_, e) => { e.Handled = true; Sounds.Tap(); ShellView.OpenLink(url); };
        return text;
    }

    /// A network's logo as a badge.
    private static FrameworkElement Disc(BridgeNetwork network, double size) =>
        ChatListPane.BridgeBadge(new Bridge(network, ""), size, false);

    /// The floating discs — a barely-there bob, out of phase per disc so they do not nod in time.
    private readonly List<Storyboard> _bobs = [];

    /// <summary>
    /// Starts a disc's endless ±3 px bob, staggered by index, and with pop also scales it in from
    /// nothing. The storyboard goes into _bobs so StopBobs can end it.
    /// </summary>
    private void Bob(FrameworkElement disc, int index, bool pop)
    {
        // The transform is centred on the disc so the pop scales it about its middle; the bob
        // moves it along TranslateY.
        var transform = new CompositeTransform { CenterX = disc.Width / 2, CenterY = disc.Height / 2 };
        disc.RenderTransform = transform;
        var storyboard = new Storyboard();
        var bob = new DoubleAnimation
        {
            From = -3, To = 3,
            Duration = TimeSpan.FromMilliseconds(1800),
            AutoReverse = true,
            RepeatBehavior = RepeatBehavior.Forever,
            BeginTime = TimeSpan.FromMilliseconds(index * Theme.PlansHeroLoopMs / 4.0),
            EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut }
        };
        Storyboard.SetTarget(bob, transform);
        Storyboard.SetTargetProperty(bob, "TranslateY");
        storyboard.Children.Add(bob);
        // Disc i grows over 420 ms starting at 200 + i * 90 ms, so the fourth disc (index 3)
        // starts at 470 ms and is full size at 890 ms.
        if (pop)   // each disc pops in, one after another
        {
            foreach (var axis in new[] { "ScaleX", "ScaleY" })
            {
                var grow = new DoubleAnimation
                {
                    From = 0, To = 1,
                    Duration = TimeSpan.FromMilliseconds(420),
                    BeginTime = TimeSpan.FromMilliseconds(200 + index * 90),
                    EasingFunction = new BackEase { Amplitude = 0.6, EasingMode = EasingMode.EaseOut }
                };
                // Scale is zeroed before the storyboard begins, so a disc stays invisible while it
                // waits for its BeginTime instead of showing at full size first.
                transform.ScaleX = 0;
                transform.ScaleY = 0;
                Storyboard.SetTarget(grow, transform);
                Storyboard.SetTargetProperty(grow, axis);
                storyboard.Children.Add(grow);
            }
        }
        // Only the looping bobs are tracked; carrots and the hop run once and then end on their
        // own.
        _bobs.Add(storyboard);
        storyboard.Begin();
    }

    /// Carrots falling and spinning across the hero.
    private static void Carrots(Canvas art, double w, double h)
    {
        // A fixed seed gives the same carrot layout and timing on every celebration.
        var random = new Random(14);
        for (var i = 0; i < 14; i++)
        {
            var carrot = new TextBlock { Text = "🥕", FontFamily = Theme.Emoji, FontSize = 14, IsHitTestVisible = false };
            // Each carrot starts 20 px above the canvas at an x kept 10 px inside either edge;
            // with w = 380, that is between 10 and 360.
            var left = 10 + random.NextDouble() * (w - 20);
            Canvas.SetLeft(carrot, left);
            Canvas.SetTop(carrot, -20);
            var transform = new CompositeTransform { CenterX = 8, CenterY = 8 };
            carrot.RenderTransform = transform;
            art.Children.Add(carrot);
            var storyboard = new Storyboard();
            // Each carrot falls 60% to 110% of the canvas height (90 to 165 px for h = 150) over
            // 1.3 to 2 s, after a random delay of up to 0.5 s, speeding up as it goes.
            var fall = new DoubleAnimation
            {
                From = 0, To = h * (0.6 + random.NextDouble() * 0.5),
                Duration = TimeSpan.FromMilliseconds(1300 + random.Next(700)),
                BeginTime = TimeSpan.FromMilliseconds(random.Next(500)),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn }
            };
            // The spin shares the fall's timing and turns through at least a full circle, ending
            // at a random angle up from the starting one.
            var spin = new DoubleAnimation
            {
                From = random.Next(360), To = random.Next(360) + 360,
                Duration = fall.Duration,
                BeginTime = fall.BeginTime
            };
            Storyboard.SetTarget(fall, transform);
            Storyboard.SetTargetProperty(fall, "TranslateY");
            Storyboard.SetTarget(spin, transform);
            Storyboard.SetTargetProperty(spin, "Rotation");
            storyboard.Children.Add(fall);
            storyboard.Children.Add(spin);
            storyboard.Begin();
        }
    }

    /// Two hops of the rabbit: a squash, a jump, a landing.
    private static void Hop(FrameworkElement rabbit)
    {
        // Adds an eased key frame at the given millisecond offset; rise and squash both use it, so
        // their frames line up in time.
        void Key(DoubleAnimationUsingKeyFrames frames, double ms, double value) =>
            frames.KeyFrames.Add(new EasingDoubleKeyFrame
            {
                KeyTime = TimeSpan.FromMilliseconds(ms),
                Value = value,
                EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut }
            });

        // The centre sits at the bottom middle of the 64-wide rabbit mark, so the squash and
        // stretch keep its feet on the ground.
        var transform = new CompositeTransform { CenterX = 32, CenterY = 64 };
        rabbit.RenderTransform = transform;
        // Both tracks wait 300 ms, so the hop starts after the canvas has appeared.
        var rise = new DoubleAnimationUsingKeyFrames { BeginTime = TimeSpan.FromMilliseconds(300) };
        var squash = new DoubleAnimationUsingKeyFrames { BeginTime = TimeSpan.FromMilliseconds(300) };
        double start = 0;
        // Each 600 ms hop goes as follows: squash to 0.88 by 80 ms, rise 26 px while stretching to
        // 1.08 by 260 ms, land with a 0.9 squash at 480 ms, and recover to 1 at 580 ms. The second
        // hop repeats this from 600 ms.
        for (var i = 0; i < 2; i++)
        {
            Key(rise, start, 0);
            Key(squash, start, 1);
            Key(squash, start + 80, 0.88);
            Key(rise, start + 260, -26);
            Key(squash, start + 260, 1.08);
            Key(rise, start + 480, 0);
            Key(squash, start + 480, 0.9);
            Key(squash, start + 580, 1);
            start += 600;
        }
        Storyboard.SetTarget(rise, transform);
        Storyboard.SetTargetProperty(rise, "TranslateY");
        Storyboard.SetTarget(squash, transform);
        Storyboard.SetTargetProperty(squash, "ScaleY");
        var storyboard = new Storyboard();
        storyboard.Children.Add(rise);
        storyboard.Children.Add(squash);
        storyboard.Begin();
    }

    /// A card rises into place and fades in, after the given delay.
    private static void Rise(FrameworkElement card, int delay)
    {
        // The card starts 24 px low and fully transparent, and reaches its place through the
        // storyboard below.
        var transform = new TranslateTransform { Y = 24 };
        card.RenderTransform = transform;
        card.Opacity = 0;
        // The slide's curve takes its four control values from Theme.PlansRise, as two points.
        var spline = new KeySpline
        {
            ControlPoint1 = new Point(Theme.PlansRise[0], Theme.PlansRise[1]),
            ControlPoint2 = new Point(Theme.PlansRise[2], Theme.PlansRise[3])
        };
        var storyboard = new Storyboard();
        // A key-frame animation with no From starts from the current Y of 24 and lands on 0 at
        // Theme.PlansCardRiseMs, both delayed by the card's stagger.
        var slide = new DoubleAnimationUsingKeyFrames { BeginTime = TimeSpan.FromMilliseconds(delay) };
        slide.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(Theme.PlansCardRiseMs), Value = 0, KeySpline = spline });
        var fade = new DoubleAnimation
        {
            To = 1,
            Duration = TimeSpan.FromMilliseconds(330),
            BeginTime = TimeSpan.FromMilliseconds(delay)
        };
        Storyboard.SetTarget(slide, transform);
        Storyboard.SetTargetProperty(slide, "Y");
        Storyboard.SetTarget(fade, card);
        Storyboard.SetTargetProperty(fade, "Opacity");
        storyboard.Children.Add(slide);
        storyboard.Children.Add(fade);
        storyboard.Begin();
    }

    /// The current plan: its summary and notes on the left, the networks in use on the right.
    private static Border YourPlan(PlansState plans)
    {
        // The star column takes the plan's words; the auto column on the right holds the logos of
        // networks in use and their caption.
        var grid = new Grid { ColumnSpacing = 12, Padding = new Thickness(14, 12, 14, 12) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var words = new StackPanel { Spacing = 2 };
        words.Children.Add(Pieces.Words(plans.Summary, 14, Theme.Text, 600));
        // Only the non-empty renewal and source strings are kept, joined by " · ". With neither,
        // the line is left out.
        var details = string.Join(" · ", new[] { plans.Renews, plans.SourceWords }.Where(s => s is { Length: > 0 }));
        if (details.Length > 0)
            words.Children.Add(Pieces.Words(details, 11, Theme.TextSecondary));
        if (plans.GiftLine is { } giftLine)
            words.Children.Add(Pieces.Words(giftLine, 11, Theme.TextSecondary));
        foreach (var saved in plans.SavedGifts)
            words.Children.Add(Pieces.Words(saved, 11, Theme.TextSecondary));
        if (plans.Warning is { } warning)
            words.Children.Add(Pieces.Words(warning, 11, Theme.Orange, 500));
        grid.Children.Add(words);
        var usage = new StackPanel { Spacing = 4, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Right };
        // More than six logos overlap, each bitten where the next one lies over it.
        var crowded = plans.InUseNetworks.Length > 6;
        // With more than six logos, the spacing of -3.6 (a fifth of the 18 px badge) makes them
        // overlap; otherwise they sit 2 px apart.
        var logos = new StackPanel { Orientation = Orientation.Horizontal, Spacing = crowded ? -3.6 : 2, HorizontalAlignment = HorizontalAlignment.Right };
        for (var i = 0; i < plans.InUseNetworks.Length; i++)
        {
            // Logos at positions at or past the limit get an orange ring. With Limit 3 and five
            // networks, the fourth and fifth (indices 3 and 4) are ringed; without Over, none is.
            var over = plans.Over && plans.Limit is { } limit && i >= limit;   // the ones past the limit get an orange ring
            var badge = ChatListPane.BridgeBadge(new Bridge(plans.InUseNetworks[i], ""), 18, true);
            if (over && badge is Border border)
            {
                border.BorderBrush = Theme.Brush(Theme.Orange);
                border.BorderThickness = new Thickness(1.5);
            }
            // In a crowded row every logo but the last is bitten at 14.4 px, which is 18 - 3.6,
            // where the next one begins.
            logos.Children.Add(crowded && i < plans.InUseNetworks.Length - 1 ? CutUnder(badge, 18, 14.4) : badge);
        }
        if (logos.Children.Count > 0)
            usage.Children.Add(logos);
        var inUse = Pieces.Words(plans.InUseWords, 11, plans.Over ? Theme.Orange : Theme.TextSecondary, 500, null, false);
        inUse.HorizontalAlignment = HorizontalAlignment.Right;
        usage.Children.Add(inUse);
        Grid.SetColumn(usage, 1);
        grid.Children.Add(usage);
        var surface = Pieces.Section(grid);
        surface.CornerRadius = new CornerRadius(8);
        if (plans.Over)
            surface.BorderBrush = Theme.Brush(Theme.Orange);
        return surface;
    }

    /// The timer that reshuffles the lit logos, running only while the page is shown.
    private DispatcherTimer? _lightTimer;
    /// <summary>
    /// The gift dialog shown now, or null. GiftDialog compares against it to tell its own closing
    /// apart from the user's.
    /// </summary>
    private ContentDialog? _giftDialog;
    /// <summary>
    /// Kept across refills of one dialog so typing into it survives each render; reset when a new
    /// dialog opens.
    /// </summary>
    private TextBox? _giftSearch;

    /// <summary>
    /// The logo rows whose lit discs reshuffle; the clock that drives them is the page's, shared.
    /// </summary>
    private readonly List<Lighter> _lighters = [];
    /// <summary>
    /// Time between reshuffles of the lit logos, in milliseconds.
    /// </summary>
    private const int LightMs = 1600;
    /// <summary>
    /// Opacity of a logo that is not lit.
    /// </summary>
    private const double Dim = 0.22;

    /// <summary>
    /// Which of a row's logos are lit: a given number of them at full opacity, the rest dimmed.
    /// Each shuffle picks a new set and fades the discs that changed.
    /// </summary>
    private sealed class Lighter
    {
        /// <summary>
        /// Shared by every Lighter; it only feeds the random order in Choose.
        /// </summary>
        private static readonly Random Pick = new();
        private readonly int _count, _total;
        private readonly Dictionary<int, FrameworkElement> _placed = [];
        /// <summary>
        /// The indices lit right now; Shuffle replaces it with a new set.
        /// </summary>
        private HashSet<int> _lit;

        public Lighter(int count, int total)
        {
            _count = count;
            _total = total;
            _lit = Choose(count, total, null);
        }

        /// <summary>
        /// `not` carries the last set over, so the same set does not come back to back. It retries
        /// a handful of times, then lets one repeat.
        /// </summary>
        private static HashSet<int> Choose(int count, int total, HashSet<int>? not)
        {
            // With no more logos than the number to light, all are lit and the set never changes.
            if (total <= count) return Enumerable.Range(0, total).ToHashSet();
            for (var tries = 0; ; tries++)
            {
                // Ordering the indices by random keys shuffles them; the first count of the
                // shuffled list become lit.
                var picks = Enumerable.Range(0, total).OrderBy(_ => Pick.Next()).Take(count).ToHashSet();
                // A draw equal to the previous set is drawn again, up to ten draws in all; the
                // tenth is returned even if it repeats.
                if (not is null || !picks.SetEquals(not) || tries > 8) return picks;
            }
        }

        /// Called as the row is laid out; keeps the last reference.
        public void Place(int index, FrameworkElement disc) { _placed[index] = disc; disc.Opacity = _lit.Contains(index) ? 1 : Dim; }

        /// <summary>
        /// Picks the next lit set and fades only the placed discs whose target opacity differs from
        /// their current one.
        /// </summary>
        public void Shuffle()
        {
            _lit = Choose(_count, _total, _lit);
            foreach (var (index, disc) in _placed)
            {
                var lit = _lit.Contains(index);
                var want = lit ? 1 : Dim;
                // A disc already within 0.01 of its target is left alone, so unchanged discs start
                // no animation.
                if (Math.Abs(disc.Opacity - want) < 0.01) continue;   // this disc did not change
                // Each changed disc gets its own 400 ms storyboard with no From, so it fades from
                // wherever its opacity is now.
                var fade = new DoubleAnimation { To = want, Duration = TimeSpan.FromMilliseconds(400), EnableDependentAnimation = true };
                Storyboard.SetTarget(fade, disc);
                Storyboard.SetTargetProperty(fade, "Opacity");
                new Storyboard { Children = { fade } }.Begin();
            }
        }
    }

    /// <summary>
    /// The logos in one row while they fit at full size; otherwise in two rows, the discs shrunk
    /// toward the floor to fit the width.
    /// </summary>
    private static StackPanel LogoRow(List<Func<double, FrameworkElement>> discs,
        Action<int, FrameworkElement>? placed = null)
    {
        // Builds the rows from disc factories rather than finished discs, because a change in
        // width rebuilds them at a new size.
        var lines = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
        // The width one row needs at full size, with 8 between discs.
        var fitsOnOne = discs.Count * LogoMax + (discs.Count - 1) * 8.0;
        (bool Two, double Size) drawn = (false, -1);
        // Builds one centred row of the given discs at one size. start is the index of the row's
        // first disc in the whole list, so placed receives indices that count across both rows.
        void Fill(IEnumerable<Func<double, FrameworkElement>> part, double size, int start)
        {
            // At 28 px the overlap is -5.6; at 23 px it is -4.6.
            var overlap = -size * 0.2;   // the logo circles overlap by a fifth
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = overlap, HorizontalAlignment = HorizontalAlignment.Center };
            var built = part.Select(disc => disc(size)).ToList();
            for (var i = 0; i < built.Count; i++)
            {
                // Each disc but the last is bitten where the next one lies over it.
                var shown = overlap < 0 && i < built.Count - 1 ? CutUnder(built[i], size, size + overlap) : built[i];
                // The element handed on is the one shown, which may be the CutUnder wrapper rather
                // than the factory's disc.
                placed?.Invoke(start + i, shown);
                row.Children.Add(shown);
            }
            lines.Children.Add(row);
        }
        // Lays the row out again for the given width, wrapping when one full-size row would not
        // fit.
        void Draw(double width)
        {
            // A zero width is ignored, so a hidden or collapsed panel keeps its last layout.
            if (width <= 0) return;
            // One row needs n * 28 + (n - 1) * 8, which is 244 for seven discs; anything narrower
            // wraps.
            var two = width < fitsOnOne;
            // The first row takes the extra disc when the count is odd; for seven discs the rows
            // hold four and three. The size below is the width divided by half * 0.8 + 0.2,
            // because half discs overlapping by a fifth span size * (0.8 * half + 0.2). For
            // example, a width of 80 gives 80 / 3.4 = 23.5, so 23; a width of 200 gives 58.8,
            // clamped to 28.
            var half = (discs.Count + 1) / 2;
            // Floored, so the discs keep a whole-pixel size.
            var size = two ? Math.Floor(Math.Clamp(width / (half * 0.8 + 0.2), LogoMin, LogoMax)) : LogoMax;
            // When the row count and the size have not changed, the existing discs are kept, so
            // layout passes that only shift the width slightly do not rebuild them.
            if (drawn == (two, size)) return;
            drawn = (two, size);
            lines.Children.Clear();
            // A single row always uses the full size.
            if (!two) { Fill(discs, LogoMax, 0); return; }
            // The second row's indices continue from half, so each disc keeps its index in the
            // whole list when the row wraps.
            Fill(discs.Take(half), size, 0);
            Fill(discs.Skip(half), size, half);
        }
        // The first pass is called with exactly the one-row width, which does not count as too
        // narrow, so the row starts as one line at full size.
        Draw(fitsOnOne);   // first pass at full size; the layout corrects it
        // Every later size change goes through Draw, whose check on the last layout avoids
        // needless rebuilds.
        lines.SizeChanged += (_, e) => Draw(e.NewSize.Width);
        return lines;
    }

    /// Bites a disc away where the next one lies over it — the part behind is not drawn — and draws a
    /// ring along the bite where the surface's border was, so an outlined logo keeps its edge.
    private static FrameworkElement CutUnder(FrameworkElement disc, double size, double step)
    {
        // Only Border badges are reshaped; any other disc is returned as it is.
        if (disc is not Border badge) return disc;   // a letter disc keeps its full circle
        // The gap, in pixels, left between the bitten edge and the disc that overlaps it.
        const double line = 2;
        // The shape is built from the disc's own circle of radius r, less a circle centred step to
        // the right and widened by the line, bounded by the disc's square. It takes on the badge's
        // fill and, if it has one, its border.
        var r = size / 2;
        var grid = new Grid { Width = size, Height = size };
        var bite = new Rect(0, 0, size, size);
        // The badge's left border thickness stands for the whole ring's thickness.
        grid.Children.Add(new Microsoft.UI.Xaml.Shapes.Path
        {
            Data = Cutout.Subtract(Cutout.Circle(r, r, r), [Cutout.Circle(step + r, r, r + line)], bite),
            Fill = badge.Background,
            Stroke = badge.BorderThickness.Left > 0 ? badge.BorderBrush : null,
            StrokeThickness = badge.BorderThickness.Left
        });
        // The badge's content is moved into this grid, clipped so it stops short of the bite.
        if (badge.Child is { } inner)
        {
            badge.Child = null;   // one parent only
            // The clip ends line pixels before step, so the content stays clear of the gap;
            // Math.Max keeps the width from going negative at tiny steps.
            var clip = new Grid { Clip = new RectangleGeometry { Rect = new Rect(0, 0, Math.Max(0, step - line), size) } };
            clip.Children.Add(inner);
            grid.Children.Add(clip);
        }
        // The badge's accessible name carries over, since the badge itself is no longer in the
        // tree.
        AutomationProperties.SetName(grid, AutomationProperties.GetName(badge));
        return grid;
    }

    /// The "∞" disc: a white circle with the sign on it.
    private static Grid Infinity(double size)
    {
        // Matches the factory shape LogoRow expects, so it can be added to a plan card's disc
        // list.
        var grid = new Grid { Width = size, Height = size };
        grid.Children.Add(new Ellipse { Fill = Theme.PlasticWhite() });
        // The sign is sized to 60% of the disc and rounded, for example 17 at 28 px and 14 at 23
        // px.
        var mark = Pieces.Words("∞", Math.Round(size * 0.6), Theme.OnLight, 700, null, false).Centred();
        mark.HorizontalAlignment = HorizontalAlignment.Center;
        grid.Children.Add(mark);
        return grid;
    }

    /// One shown plan as a card: the name with the current tag beside it, the price, the logo row
    /// with its caption, the bullet rows, and the Manage or Buy button.
    private Border Option(PlansState plans, PlanOption option)
    {
        // Builds a card from the plan option and the shared plan state. It also registers the
        // card's Lighter with the page, so it has a side effect on _lighters.
        var card = new StackPanel { Spacing = 10, Padding = new Thickness(20) };
        var titles = new Grid { ColumnSpacing = 10 };
        titles.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        titles.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        titles.Children.Add(Pieces.Words(option.Title, 17, Theme.Text, 600, null, false).Centred());
        // The current-plan tag sits in the auto column, to the right of the title.
        if (option.Current)
        {
            var tag = new Border
            {
                Padding = new Thickness(7, 2, 7, 3),
                CornerRadius = new CornerRadius(4),
                // Inverse fill
                Background = Theme.PlasticWhite(),
                Child = Pieces.Words(plans.CurrentTag, 11, Theme.OnLight, 600, null, false),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(tag, 1);
            titles.Children.Add(tag);
        }
        card.Children.Add(titles);
        // The price line is left out when the option has no price; the period goes after it in a
        // smaller, secondary run.
        if (option.Price.Length > 0)
        {
            var price = new TextBlock { TextWrapping = TextWrapping.NoWrap };
            price.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run
            {
                Text = option.Price, FontSize = 20, FontWeight = Microsoft.UI.Text.FontWeights.SemiBold,
                Foreground = Theme.Brush(Theme.Text)
            });
            // The period is added with a leading space, so it reads as, for example, "price per
            // month".
            if (option.Period.Length > 0)
                price.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run
                {
                    Text = " " + option.Period, FontSize = 13,
                    Foreground = Theme.Brush(Theme.TextSecondary)
                });
            card.Children.Add(price);
        }
        // The per-month note and the saving badge share one row, added only when either is
        // present.
        if (option.PerMonthNote is not null || option.Save is not null)
        {
            var effective = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            if ((option.PerMonthNote) is { } perMonth)
                effective.Children.Add(Pieces.Words(perMonth, 12, Theme.TextSecondary, 400, null, false).Centred());
            if ((option.Save) is { } save)
                effective.Children.Add(new Border
                {
                    Padding = new Thickness(7, 2, 7, 3),
                    CornerRadius = new CornerRadius(9),
                    Background = Theme.PlasticWhite(),
                    VerticalAlignment = VerticalAlignment.Center,
                    Child = Pieces.Words(save, 11, Theme.OnLight, 600, null, false)
                });
            card.Children.Add(effective);
        }
        if (option.Body.Length > 0)
            card.Children.Add(Pieces.Words(option.Body, 13, Theme.TextSecondary));
        // The inner panel on the ground color holds the logo row and its caption.
        var plan = new StackPanel { Spacing = 8, Padding = new Thickness(12, 12, 12, 10) };
        var figure = option.Tier == PlanTier.Tier3;
        // Each logo becomes a factory so LogoRow can rebuild it at whatever size the width allows.
        var discs = option.Logos.Select<BridgeNetwork, Func<double, FrameworkElement>>(network => (size) => ChatListPane.BridgeBadge(new Bridge(network, ""), size, true)).ToList();
        // Tier3 gets one extra "∞" disc at the end of its row when it shows any logos.
        if (figure && option.Logos.Length > 0) discs.Add(Infinity);   // the "∞" disc stands in for the networks beyond the ones shown
        // Free lights one logo at a time and Tier2 three; every other tier lights none and stays
        // at full opacity.
        var lighter = option.Tier switch { PlanTier.Free => new Lighter(1, option.Logos.Length), PlanTier.Tier2 => new Lighter(3, option.Logos.Length), _ => null };
        if (lighter is not null) _lighters.Add(lighter);
        // Only the option's real logos are placed, so the "∞" disc never dims.
        if (discs.Count > 0)
            plan.Children.Add(LogoRow(discs, lighter is null ? null : (i, disc) => { if (i < option.Logos.Length) lighter.Place(i, disc); }));
        var caption = Pieces.Words(option.Caption, 11, Theme.TextSecondary);
        caption.HorizontalAlignment = HorizontalAlignment.Center;
        caption.TextAlignment = TextAlignment.Center;
        plan.Children.Add(caption);
        card.Children.Add(new Border { Child = plan, CornerRadius = new CornerRadius(8), Background = Theme.Brush(Theme.Ground) });
        foreach (var point in option.Points)
        {
            var grid = new Grid { ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.Children.Add(new FontIcon
            {
                Glyph = "\uE73E", FontFamily = Theme.Icons, FontSize = 11,
                Foreground = Theme.Brush(Theme.TextSecondary), VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 3, 0, 0)
            });
            var text = Pieces.Words(point, 13, Theme.Text);
            Grid.SetColumn(text, 1);
            grid.Children.Add(text);
            card.Children.Add(grid);
        }
        // One corner shape from Theme.Concentric is shared by the card's button.
        var button = Theme.Concentric(26, 20);
        // The current plan offers Manage when the state supplies its label. A purchasable option
        // shows Buy only when the state's purchase channel is not Nothing.
        if (option.Current && plans.ManageButton is { } manage)
            card.Children.Add(Pieces.Plastic(manage, primary: false, () => Core.Send(new Action.ManagePlan()), 42, true, button));
        else if (option.Buyable && plans.Purchase != PurchaseChannel.Nothing)
        {
            var tier = option.Tier;   // captured — the action hands the plan back per tier
            if (option.TrialLine is { } trial)
            {
                var trialText = Pieces.Words(trial, 12, Theme.TextSecondary);
                trialText.TextAlignment = TextAlignment.Center;
                trialText.HorizontalAlignment = HorizontalAlignment.Center;
                card.Children.Add(trialText);
            }
            // An option without its own label falls back to the shared choose label.
            var cta = option.Button.Length > 0 ? option.Button : plans.ChooseButton;
            card.Children.Add(Pieces.Plastic(cta, primary: true,
                () => Core.Send(new Action.BuyPlan(tier)), 42, true, button));
        }
        var surface = Pieces.Section(card);
        surface.CornerRadius = new CornerRadius(26);
        surface.Background = Theme.Brush(Theme.Surface);
        // When over the limit, the Tier3 card is outlined in the text color as the way out.
        // Otherwise only the current plan gets a faint outline.
        if (plans.Over && figure) surface.BorderBrush = Theme.Brush(Theme.Text);
        else if (option.Current) surface.BorderBrush = Theme.Brush(Theme.Ink25);
        AutomationProperties.SetName(surface, option.Title);
        return surface;
    }

    /// The Monthly / Yearly switch, above the plans — a two-option pill, the selected half inverse, the
    /// yearly half carrying its saving badge.
    private Border PeriodSwitch(PlansState plans)
    {
        // Builds one half of the pill. The chosen half gets the light fill, and its text and badge
        // colors are swapped for contrast.
        FrameworkElement Half(string label, PlanPeriod period, string? save)
        {
            // The selection comes from the state, not from the control, so the switch shows what
            // the core has set after each render.
            var chosen = plans.Period == period;
            var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            content.Children.Add(Pieces.Words(label, 13, chosen ? Theme.OnLight : Theme.Text, 600, null, false).Centred());
            if (save is { Length: > 0 })
                content.Children.Add(new Border
                {
                    Padding = new Thickness(6, 1, 6, 2),
                    CornerRadius = new CornerRadius(8),
                    Background = chosen ? Theme.Brush(Theme.OnLight) : Theme.PlasticWhite(),
                    VerticalAlignment = VerticalAlignment.Center,
                    Child = Pieces.Words(save, 11, chosen ? Theme.Text : Theme.OnLight, 600, null, false)
                });
            // With a saving badge, the right padding drops from 14 to 7, so the badge sits nearer
            // the pill's edge.
            var half = new Grid
            {
                Padding = new Thickness(14, 6, save is { Length: > 0 } ? 7 : 14, 6),
                CornerRadius = new CornerRadius(15),
                Background = chosen ? Theme.PlasticWhite() : Theme.Brush(Colors.Transparent)
            };
            half.Children.Add(content);
            AutomationProperties.SetName(half, label);
            // Tapping the half that is already chosen sends nothing.
            Pieces.Tappable(half, () => { if (!chosen) Core.Send(new Action.SetPlanPeriod(period)); });
            return half;
        }
        var segments = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2 };
        segments.Children.Add(Half(plans.PeriodMonthly, PlanPeriod.Monthly, null));
        segments.Children.Add(Half(plans.PeriodYearly, PlanPeriod.Yearly, plans.PeriodSave));
        return new Border
        {
            Child = segments, Padding = new Thickness(3), CornerRadius = new CornerRadius(18),
            Background = Theme.Brush(Theme.Surface), BorderBrush = Theme.Brush(Theme.Ink14), BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center
        };
    }

    /// The gift dialog — one dialog, its body refilled per step. Opened by the row below the
    /// plans; closing it tells the core the gift is off.
    private void GiftDialog(GiftSheet? gift)
    {
        // A null sheet means the gift flow is off. The field is cleared before Hide, so the Closed
        // handler sees a different dialog and does not report a close the core already knows
        // about.
        if (gift is null)
        {
            var open = _giftDialog;
            if (open is not null)
            {
                _giftDialog = null;
                open.Hide();
            }
            return;
        }
        // Without a XamlRoot the dialog cannot be shown yet; the sheet stays in the core's state,
        // so a later render opens it.
        if (XamlRoot is null) return;   // no tree to show it in yet — the next render will
        // A new dialog is created only when none is open; later renders of the same flow keep the
        // dialog and refill its body.
        if (_giftDialog is null)
        {
            // Fresh per open: the search box of an earlier opening is not reused
            _giftSearch = null;
            var dialog = Pieces.Dialog(XamlRoot, gift.Title, _giftBody, primary: null, close: gift.Done);
            // Only the dialog that is still current reports its closing to the core. A closed
            // dialog that has since been replaced, or hidden by GiftDialog, does nothing.
            dialog.Closed += (_, _) => { if (_giftDialog != dialog) return; _giftDialog = null; Core.Send(new Action.GiftClose()); };
            _giftDialog = dialog;
            Pieces.Show(dialog);
        }
        // The title is set on every pass, because the step, and with it the title, can change
        // while the dialog stays open.
        _giftDialog.Title = gift.Title;   // every step names itself
        FillGift(gift);
    }

    /// <summary>
    /// One body panel, created with the page and shown in every gift dialog; FillGift empties and
    /// refills it.
    /// </summary>
    private readonly StackPanel _giftBody = new() { Spacing = 10, MinWidth = 360 };

    /// <summary>
    /// Refills the body for the sheet's step. The search box is the only control carried from one
    /// fill to the next.
    /// </summary>
    private void FillGift(GiftSheet gift)
    {
        _giftBody.Children.Clear();
        switch (gift.Step)
        {
            case GiftStep.Person:
                // The box is built once per opening and reused, so its text and caret survive the
                // refills that each search result causes.
                _giftSearch ??= NewGiftSearch(gift);
                _giftBody.Children.Add(_giftSearch);
                if (gift.Searching) _giftBody.Children.Add(Pieces.Busy());
                var rows = new StackPanel();
                foreach (var person in gift.People)
                {
                    // The id is copied so each row's tap sends its own person.
                    var id = person.UserId;
                    rows.Children.Add(Pieces.PersonRow(person.Avatar, person.Name, null,
                        () => Core.Send(new Action.GiftPick(id))));
                }
                _giftBody.Children.Add(new ScrollViewer { Content = rows, MaxHeight = 320 });
                break;
            // Plan and Paying share the layout. In Paying, the recipient row and the length rows
            // do not respond to taps, and a busy indicator replaces the give button.
            case GiftStep.Plan or GiftStep.Paying:
                if (gift.Recipient is { } to)
                    _giftBody.Children.Add(Pieces.PersonRow(to.Avatar, to.Name, null,
                        gift.Step == GiftStep.Plan ? () => Core.Send(new Action.GiftBack()) : null));
                // Two rows of choices: the plan, then the length
                var tier = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, HorizontalAlignment = HorizontalAlignment.Center };
                // With no length chosen, a plan pick goes with three months
                var months = gift.Lengths.FirstOrDefault(l => l.Chosen)?.Months ?? 3;
                // A tier tap sends the tapped tier together with the current length. With no
                // length chosen, it sends 3 months.
                foreach (var offer in gift.Tiers)
                {
                    var cell = new Grid
                    {
                        Padding = new Thickness(14, 6, 14, 6),
                        CornerRadius = new CornerRadius(15),
                        Background = offer.Chosen ? Theme.PlasticWhite() : Theme.Brush(Colors.Transparent)
                    };
                    cell.Children.Add(Pieces.Words(offer.Label, 13, offer.Chosen ? Theme.OnLight : Theme.Text, 600, null, false));
                    // The tap sends GiftChoose even for the tier already chosen.
                    Pieces.Tappable(cell, () => Core.Send(new Action.GiftChoose(offer.Tier, months)));
                    tier.Children.Add(cell);
                }
                _giftBody.Children.Add(new Border { Child = tier, Padding = new Thickness(3),
                    CornerRadius = new CornerRadius(18), Background = Theme.Brush(Theme.Surface), HorizontalAlignment = HorizontalAlignment.Center });
                {
                    // A length tap pairs the tapped length with the chosen tier. With no tier
                    // chosen, it pairs it with Tier2.
                    var length = new StackPanel();
                    // With no plan chosen, a length pick goes with Tier2
                    var chosenTier = gift.Tiers.FirstOrDefault(t => t.Chosen)?.Tier ?? PlanTier.Tier2;
                    foreach (var choice in gift.Lengths)
                    {
                        // The months are copied into a local so each row's tap sends its own
                        // length.
                        var m = choice.Months;
                        var row = new Grid
                        {
                            Padding = new Thickness(14, 10, 14, 10),
                            Background = Theme.Brush(Colors.Transparent)
                        };
                        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        row.Children.Add(Pieces.Words(choice.Label, 14, Theme.Text, 500, null, false).Centred());
                        var priced = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
                        if (choice.Save is { } save)
                            priced.Children.Add(new Border
                            {
                                Padding = new Thickness(7, 2, 7, 3),
                                CornerRadius = new CornerRadius(9),
                                Background = Theme.PlasticWhite(), VerticalAlignment = VerticalAlignment.Center,
                                Child = Pieces.Words(save, 11, Theme.OnLight, 600, null, false)
                            });
                        if (choice.Price.Length > 0) priced.Children.Add(Pieces.Words(choice.Price, 14, Theme.Text, 500, null, false).Centred());
                        // An unchosen length shows an empty ring; the chosen one shows a glyph
                        // from the icon font.
                        priced.Children.Add(!choice.Chosen
                            ? new Ellipse { Width = 16, Height = 16, Stroke = Theme.Brush(Theme.TextSecondary), StrokeThickness = 1.5, VerticalAlignment = VerticalAlignment.Center }
                            : new FontIcon { Glyph = "\uE73E", FontFamily = Theme.Icons, FontSize = 14,
                                Foreground = Theme.Brush(Theme.Text), VerticalAlignment = VerticalAlignment.Center });
                        Grid.SetColumn(priced, 1);
                        row.Children.Add(priced);
                        AutomationProperties.SetName(row, choice.Label);
                        // Length rows respond to taps only in the Plan step.
                        if (gift.Step == GiftStep.Plan)
                            Pieces.Tappable(row, () => Core.Send(new Action.GiftChoose(chosenTier, m)));
                        // A hairline goes between rows but not before the first one.
                        if (length.Children.Count > 0) length.Children.Add(Pieces.Hairline());
                        length.Children.Add(row);
                    }
                    var priceTable = Pieces.Section(length);
                    priceTable.CornerRadius = new CornerRadius(8);
                    _giftBody.Children.Add(priceTable);
                    _giftBody.Children.Add(Pieces.Words(gift.Note, 12, Theme.TextSecondary));
                    // The give button is replaced by a busy indicator while paying or busy, so it
                    // cannot be sent twice from here.
                    if (gift.Step == GiftStep.Paying || gift.Busy)
                        _giftBody.Children.Add(Pieces.Busy());
                    else
                        _giftBody.Children.Add(Pieces.Plastic(gift.Button, true, () => Core.Send(new Action.GiftGive()), 42));
                    break;
                }
            // The face is shown only when the sheet names a recipient; the title and body are
            // always shown.
            case GiftStep.Sent:
                if (gift.Recipient is { } done)
                {
                    var face = Pieces.Face(done.Avatar, 80);
                    face.HorizontalAlignment = HorizontalAlignment.Center;
                    _giftBody.Children.Add(face);
                }
                var title = Pieces.Words(gift.SentTitle, 20, Theme.Text, 700);
                title.TextAlignment = TextAlignment.Center;
                title.HorizontalAlignment = HorizontalAlignment.Center;
                _giftBody.Children.Add(title);
                var body = Pieces.Words(gift.SentBody, 13, Theme.TextSecondary);
                body.TextAlignment = TextAlignment.Center;
                body.HorizontalAlignment = HorizontalAlignment.Center;
                _giftBody.Children.Add(body);
                // Open that chat and close the dialog with it.
                var room = gift.RoomId;
                // Without a room id there is no open-chat button, only the dialog's close button.
                if (room is not null)
                    _giftBody.Children.Add(Pieces.Plastic(gift.OpenChat, true, () =>
                    {
                        // The core is told the gift is closed before the room opens, so the next
                        // render hides the dialog.
                        Core.Send(new Action.GiftClose());
                        Main.OpenRoom(room);
                    }, 42));
                break;
        }
        // An error is shown at the bottom, whatever the step.
        if (gift.Error is { } error)
            _giftBody.Children.Add(Pieces.Words(error, 12, Theme.Orange, 500));
    }

    /// The recipient search field; each change is sent as a search.
    private TextBox NewGiftSearch(GiftSheet gift)
    {
        // The field starts with the sheet's current query, so a new dialog shows the search text
        // the core still holds.
        var box = Pieces.Field(gift.SearchPlaceholder, gift.Query);
        // Every text change sends the whole current text as a new search.
        box.TextChanged += (_, _) => Core.Send(new Action.GiftSearch(box.Text));
        return box;
    }

    /// <summary>
    /// One network's accounts beyond what the plan pays for — pick which stay, then confirm.
    /// </summary>
    private Border Overage(PlanOverage overage)
    {
        // The limit is at least 1, so an account can always be kept even when the reported limit
        // is zero.
        var limit = Math.Max(1, (int)overage.Limit);
        // The login ids in this overage now. Kept ids not among them are dropped below.
        var live = overage.Accounts.Select(a => a.LoginId).ToHashSet();
        // The first time a network's overage shows, the kept set is seeded. After that the set
        // lives in _keep and only taps change it. For example, with limit 2 and accounts A
        // (paused), B and C, B and C are kept. If all three were paused, A and B would be kept.
        if (!_keep.TryGetValue(overage.Network, out var keep))
        {
            // The unpaused accounts are kept first
            keep = overage.Accounts.Where(a => !a.Paused).Select(a => a.LoginId).Take(limit).ToHashSet();
            // Paused accounts are added only when too few unpaused ones fill the limit, in list
            // order.
            if (keep.Count < limit)   // too few unpaused: fill up with the rest
                keep.UnionWith(overage.Accounts.Select(a => a.LoginId).Where(id => !keep.Contains(id)).Take(limit - keep.Count));
            _keep[overage.Network] = keep;
        }
        // Accounts that have left the list are removed from the saved set, so it cannot hold ids
        // the card no longer shows.
        keep.IntersectWith(live);
        var card = new StackPanel();
        var head = new Grid { ColumnSpacing = 12, Padding = new Thickness(14, 12, 14, 10) };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        var logo = Disc(overage.Network, 28);
        logo.VerticalAlignment = VerticalAlignment.Top;
        head.Children.Add(logo);
        var words = new StackPanel { Spacing = 2 };
        words.Children.Add(Pieces.Words(overage.Label, 14, Theme.Text, 600, null, false));
        if (overage.LogoutOn is { } out_)
            words.Children.Add(Pieces.Words(out_, 11, Theme.Orange, 500, null, false));
        words.Children.Add(Pieces.Words(overage.Hint, 11, Theme.TextSecondary));
        Grid.SetColumn(words, 1);
        head.Children.Add(words);
        card.Children.Add(head);
        // Each account gets a row marked kept or not. The warning about pausing replaces the
        // status line only on accounts that are not kept.
        foreach (var account in overage.Accounts)
        {
            var id = account.LoginId;
            var kept = keep.Contains(id);
            card.Children.Add(Pieces.Hairline());
            // One row per account, a mark for kept or not; the limit caps the choice
            var row = new Grid { ColumnSpacing = 12, Padding = new Thickness(14, 10, 14, 10), Background = Theme.Brush(Colors.Transparent) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var names = new StackPanel { Spacing = 1 };
            names.Children.Add(Pieces.Words(account.Name, 14, Theme.Text, 500, null, false));
            // With no WillPause text, every row shows its normal status.
            names.Children.Add(kept || overage.WillPause is null
                ? Pieces.Words(account.StatusWords, 11, Theme.TextSecondary, 400, null, false)
                : Pieces.Words(overage.WillPause, 11, Theme.Orange, 500, null, false));
            row.Children.Add(names);
            Ellipse mark;
            if (!kept)
                mark = new Ellipse { Width = 18, Height = 18, Stroke = Theme.Brush(Theme.TextSecondary), StrokeThickness = 1.5 };
            else
                mark = new Ellipse { Width = 18, Height = 18, Fill = Theme.Brush(Theme.Green) };
            mark.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(mark, 1);
            row.Children.Add(mark);
            AutomationProperties.SetName(row, account.Name);
            // Tapping a kept account unkeeps it. Tapping another keeps it, and when the set is
            // already full, one kept account is dropped to make room. The page then re-renders to
            // show the change.
            Pieces.Tappable(row, () => { if (!keep.Remove(id)) { if (keep.Count >= limit) keep.Remove(keep.First()); keep.Add(id); } Render(); });
            card.Children.Add(row);
        }
        card.Children.Add(Pieces.Hairline());
        // Save works only when the kept count equals the limit, or all accounts when there are
        // fewer. With limit 2 and three accounts, one kept account leaves the row without an
        // action.
        var confirm = Pieces.TapRow(overage.SaveButton, null, Theme.Text,
            keep.Count == Math.Min(limit, live.Count)
                ? () => Core.Send(new Action.KeepAccounts(overage.Network, [.. keep]))
                : null);
        card.Children.Add(confirm);
        var surface = Pieces.Section(card);
        surface.CornerRadius = new CornerRadius(8);
        surface.BorderBrush = Theme.Brush(Theme.Orange);
        return surface;
    }

    /// Success — the hero and a Connect-a-network call to action: Connect opens bridge setup,
    /// Done closes.
    private void Success(PlanPurchased bought)
    {
        // The celebration belongs to the first render of this purchase — later re-renders
        // show the hero without it
        var celebratory = _celebrated != bought.Tier;
        // Comparing with the last celebrated tier means only the first render of a purchase
        // celebrates. Re-renders while the success view stays up show a still hero.
        _celebrated = bought.Tier;
        // The success view replaces the page's usual content and sits 60 px below the top.
        var column = new StackPanel { Spacing = 14, Margin = new Thickness(0, 60, 0, 0) };
        // The hero reads the avatar from the current state, so it shows the user's face when there
        // is one.
        column.Children.Add(Hero(bought.Title, bought.Body, celebratory, Core.Plans?.HeroAvatar));
        var actions = new StackPanel { Spacing = 12, Width = 300, HorizontalAlignment = HorizontalAlignment.Center };
        // Connect goes to bridge setup through the page's connection opener. Done tells the core
        // to leave the success view.
        actions.Children.Add(Pieces.Plastic(bought.Connect, primary: true, Main.OpenConnections, 46));
        actions.Children.Add(Pieces.Plastic(bought.Done, primary: false,
            () => Core.Send(new Action.PlanSuccessDone()), 46));
        column.Children.Add(actions);
        _body.Children.Add(column);
    }
}
