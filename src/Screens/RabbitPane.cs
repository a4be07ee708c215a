/*
 * Builds the rabbit's pane from a scrolling thread, two fades, a canvas carrying the rabbit,
 * status, greeting, composer dock and suggestion chips, a sliding side menu and two corner
 * buttons. Render reads the rabbit state from AppCore on each Rabbit change, rebuilds only what
 * differs and sets targets for two progress values, the conversation and the menu. Animate hooks a
 * per-frame Tick that moves them, a damped spring for one and a linear step for the other, and
 * Layout positions every piece from both. User actions return to AppCore as messages, and a typing
 * hop moves the rabbit into the thread while it answers.
 */
using System.Diagnostics;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using FenteLix.Core;
using static FenteLix.Core.Action;
using FenteLix.Host;
using FenteLix.Kit;
using Windows.Foundation;
using Windows.System;
using Windows.UI.ViewManagement;
using Canvas = Microsoft.UI.Xaml.Controls.Canvas;
using Colors = Microsoft.UI.Colors;
using Thickness = Microsoft.UI.Xaml.Thickness;
using Visibility = Microsoft.UI.Xaml.Visibility;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Action = System.Action;

namespace FenteLix.Screens;

/// <summary>
/// The rabbit's own pane.
///
/// At rest the rabbit greets the user over a composer and a few suggestions. Once a conversation
/// opens, the rabbit shrinks to the top, the composer drops to the bottom and the thread fills the
/// space between them. A side menu slides in from the right.
/// </summary>
internal sealed class RabbitPane : Grid
{
    /// <summary>
    /// Shared by every pane; Motion reads it afresh each time, so the system's animation setting is
    /// checked on every render and frame.
    /// </summary>
    private static readonly UISettings Settings = new();

    private static bool Motion => Settings.AnimationsEnabled;

    private readonly AppCore _core;
    private readonly MainView _main;

    // The rabbit at rest, or nothing while a conversation is open or it has not been laid out yet.
    public FrameworkElement? Mark => _conv == 0 && _convTo == 0 && _rabbit.ActualWidth > 0 ? _rabbit : null;

    /// <summary>
    /// Holds the pieces that Layout places by absolute coordinates; Layout also clips it to the
    /// pane.
    /// </summary>
    private readonly Canvas _layer = new();
    private readonly RabbitMark _rabbit = new(Theme.RabbitHomeMark);
    /// <summary>
    /// Shrinks the rabbit from 1 at rest toward measureRatio as the conversation opens; Layout sets
    /// its centre.
    /// </summary>
    private readonly ScaleTransform _rabbitScale = new();
    private readonly TextBlock _status = Pieces.Words("",
        size: Theme.RabbitStatus, Theme.TextSecondary, weight: 500);
    private readonly TextBlock _greeting = Pieces.Words("",
        size: Theme.RabbitGreeting, Theme.Text, weight: 600);
    private readonly StackPanel _chips = new() { Spacing = 8 };
    private readonly ScrollViewer _scroll = new() { VerticalScrollBarVisibility = ScrollBarVisibility.Hidden };
    private readonly StackPanel _thread = new() { HorizontalAlignment = HorizontalAlignment.Center };
    private readonly BottomFade _bottomFade = new();
    private readonly Border _fade = new()
    {
        VerticalAlignment = VerticalAlignment.Top,
        IsHitTestVisible = false,
    };
    /// <summary>
    /// Moves the side menu sideways: X equals the menu width when closed, pushing it past the right
    /// edge, and 0 when fully open.
    /// </summary>
    private readonly TranslateTransform _menuAt = new();

    private readonly RabbitDock _dock;
    private readonly Button _back;
    private readonly RabbitSideMenu _menu;
    private readonly Button _menuButton;

    /// <summary>
    /// Spring for the conversation's flight: FlightResponse is the undamped period in seconds and
    /// FlightDamping the damping ratio, below 1, so the motion overshoots a little before it
    /// settles.
    /// </summary>
    private const double FlightResponse = 0.5;
    private const double FlightDamping = 0.82;

    // 0 at rest, 1 on the conversation.
    private double _conv;
    /// <summary>
    /// Target of _conv set by Render: 1 while a conversation exists, 0 otherwise.
    /// </summary>
    private double _convTo;
    /// <summary>
    /// Rate of change of _conv per second, integrated by Fly and zeroed whenever _conv snaps.
    /// </summary>
    private double _convSpeed;
    /// <summary>
    /// Menu progress from 0 closed to 1 open, stepped linearly toward _menuTo; only Layout eases
    /// it.
    /// </summary>
    private double _menuOpen;
    private double _menuTo;

    /// <summary>
    /// Set on unload so Animate will not attach the frame handler to a pane off the tree; cleared
    /// on load.
    /// </summary>
    private bool _disposed;
    /// <summary>
    /// True while Tick is attached to CompositionTarget.Rendering, so it is never attached twice.
    /// </summary>
    private bool _ticking;
    /// <summary>
    /// Clock time of the previous tick, reset when ticking starts so the first frame measures from
    /// that moment.
    /// </summary>
    private double _last;
    private readonly Stopwatch _clock = Stopwatch.StartNew();

    /// <summary>
    /// Together with _drawnLabels and _drawnWidth, decides whether DrawThread must rebuild;
    /// _drawnWidth starts as NaN, which compares equal to no width.
    /// </summary>
    private RabbitConversation? _drawn;
    private RabbitLabels? _drawnLabels;
    private double _drawnWidth = double.NaN;
    /// <summary>
    /// Lines from the other side at the last draw; -1 means nothing is counted yet, so the first
    /// draw of a conversation never pulses.
    /// </summary>
    private int _theirLines = -1;
    /// <summary>
    /// Suggestions last turned into chips, compared element by element so the same list does not
    /// rebuild them.
    /// </summary>
    private RabbitSuggestion[]? _chipsDrawn;

    private readonly RabbitTypingHop _hop = new();
    /// <summary>
    /// Snapshot that ShowHop last applied; diffing it against the current one plays only
    /// transitions.
    /// </summary>
    private RabbitTypingHop.Snapshot _hopShown;
    /// <summary>
    /// Row with the in-thread rabbit and typing bubble; exists only while the hop reports typing or
    /// beside.
    /// </summary>
    private StackPanel? _typingRow;
    private RabbitMark? _beside;
    private Bubble? _typingBubble;

    /// <summary>
    /// Adds one DoubleAnimation taking the named property of target to value over the given
    /// seconds; starting the storyboard is up to the caller.
    /// </summary>
    private static void To(Storyboard story, DependencyObject target, string property, double value, double seconds, EasingFunctionBase? ease)
    {
        DoubleAnimation animation = new() { To = value, Duration = TimeSpan.FromSeconds(seconds), EasingFunction = ease };
        Storyboard.SetTarget(animation, target);
        Storyboard.SetTargetProperty(animation, property);
        story.Children.Add(animation);
    }

    /// <summary>
    /// Children go in paint order: scroller, top fade, bottom fade, canvas layer, side menu, then
    /// the corner buttons, so each later one draws over the earlier ones and the buttons stay on
    /// top.
    /// </summary>
    public RabbitPane(AppCore core, MainView main)
    {
        _core = core;
        _main = main;
        Background = Theme.Brush(Theme.Ground);
        // State can be absent here, so labels fall back to empty until Render sets them from
        // state.Labels.
        RabbitLabels? strings = core.Rabbit?.Labels;

        _scroll.Content = _thread;
        Children.Add(_scroll);

        // The thread dissolves into the ground under the rabbit at the top: fading the scroller's own
        // edge would dim what someone reads, so a ground-coloured layer lies over it instead.
        _fade.Background = new LinearGradientBrush
        {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
            GradientStops =
            {
                new GradientStop { Color = Theme.Ground, Offset = 0 },
                new GradientStop { Color = Theme.Ground, Offset = 0.55 },
                new GradientStop { Color = Theme.C(0), Offset = 1 },
            },
        };
        Children.Add(_fade);
        Children.Add(_bottomFade);

        _rabbit.RenderTransform = _rabbitScale;
        _rabbit.Background = Theme.Brush(Colors.Transparent);
        _rabbit.SetMood(RabbitMood.Idle);
        AutomationProperties.SetName(_rabbit, strings?.Name ?? "");
        // Handling the tap keeps it from parent handlers; the message sent is the same
        // RabbitOpen(null) the menu's new-chat action sends.
        _rabbit.Tapped += (_, e) => { e.Handled = true; _rabbit.Perk(); Sounds.Rabbit(); _core.Send(new RabbitOpen(null)); };
        _rabbit.Loaded += (_, _) => _rabbit.PopOutIfPending();
        _hop.Changed += ShowHop;
        _layer.Children.Add(_rabbit);
        _status.TextAlignment = TextAlignment.Center;
        _layer.Children.Add(_status);
        _greeting.TextAlignment = TextAlignment.Center;
        _layer.Children.Add(_greeting);

        _dock = new RabbitDock();
        _dock.Sent += text => _core.Send(new RabbitSend(text));
        _dock.StopEditing += () => _core.Send(new RabbitStopEditing());
        _dock.Attention += Mood;
        _dock.Cursor += LookAtCursor;
        _dock.Word += _rabbit.Nod;
        // Layout sets the dock's width itself, so only a height change of more than half a pixel
        // calls for a new layout of the pieces placed around the dock.
        _dock.SizeChanged += (_, e) =>
        {
            if (Math.Abs(e.NewSize.Height - e.PreviousSize.Height) > 0.5) Layout();
        };
        _layer.Children.Add(_dock);
        _layer.Children.Add(_chips);

        Children.Add(_layer);

        _menu = new RabbitSideMenu(core)
        {
            Width = Theme.RabbitMenuWidth,
            HorizontalAlignment = HorizontalAlignment.Right,
            RenderTransform = _menuAt,
            Visibility = Visibility.Collapsed,
        };
        // Starting a new chat from the menu also closes the menu.
        _menu.NewChat += () => { _core.Send(new RabbitOpen(null)); OpenMenu(false); };
        Children.Add(_menu);

        _back = Pieces.GlassCircle("\uE72B", strings?.Back ?? "", () => _core.Send(new RabbitClose()));
        _back.HorizontalAlignment = HorizontalAlignment.Left;
        _back.VerticalAlignment = VerticalAlignment.Top;
        _back.Margin = new Thickness(Theme.RabbitCornerInset, Theme.RabbitCornerInset, 0, 0);
        Children.Add(_back);

        // Toggles: opens when the menu's target is closed and closes otherwise, even mid-slide.
        _menuButton = IconButton(MenuIcon(), strings?.Menu ?? "", () => OpenMenu(_menuTo == 0));
        _menuButton.HorizontalAlignment = HorizontalAlignment.Right;
        _menuButton.VerticalAlignment = VerticalAlignment.Top;
        _menuButton.Margin = new Thickness(0, Theme.RabbitCornerInset, Theme.RabbitCornerInset, 0);
        Children.Add(_menuButton);

        // Escape closes the menu first if it is open or opening, otherwise the open conversation;
        // with neither, the key stays unhandled for other handlers.
        KeyDown += (_, e) =>
        {
            if (e.Key != VirtualKey.Escape) return;
            if (_menuTo > 0) OpenMenu(false);
            else if (_core.Rabbit?.Conversation is not null) _core.Send(new RabbitClose());
            else return;
            e.Handled = true;
        };

        SizeChanged += (_, _) => Layout();
        // Removing before adding keeps exactly one subscription when the pane is loaded again;
        // Render(true) then snaps to the current state instead of animating.
        Loaded += (_, _) => { _disposed = false; _core.Changed -= OnChanged; _core.Changed += OnChanged; Render(true); };
        Unloaded += (_, _) =>
        {
            // Stops listening and detaches the frame handler; _disposed keeps Animate from
            // reattaching it until the next load.
            _disposed = true;
            _core.Changed -= OnChanged;
            if (_ticking) CompositionTarget.Rendering -= Tick;
            _ticking = false;
        };

        // Draws once at construction so the pane has content before it is loaded.
        Render(true);
    }

    private void OnChanged(State state)
    {
        // Only Rabbit changes redraw, and they animate rather than jump.
        if (state is State.Rabbit) Render(false);
    }

    // Slides the side menu in or out.
    public void OpenMenu(bool open)
    {
        // Opening shows the menu at once; closing leaves it visible so it can slide out, and Tick
        // collapses it when progress reaches 0.
        _menuTo = open ? 1 : 0;
        if (open) _menu.Visibility = Visibility.Visible;
        else _menu.Closed();
        Animate();
    }

    // Fills the first suggestion into the composer, as a chip does when someone presses it.
    public void DemoFocus()
    {
        RabbitSuggestion? suggestion = _core.Rabbit?.Suggestions.FirstOrDefault();
        if (suggestion is not null) _dock.Fill(suggestion.Fill);
    }

    /// <summary>
    /// With jump, or when system motion is off, the conversation progress snaps to its target; the
    /// chips and thread skip rebuilding when their inputs match what was last drawn.
    /// </summary>
    private void Render(bool jump)
    {
        RabbitState? state = _core.Rabbit;
        if (state is null) return;
        RabbitLabels labels = state.Labels;

        _greeting.Text = state.Greeting;
        _status.Text = state.Status ?? "";
        _status.Visibility = state.Status is null ? Visibility.Collapsed : Visibility.Visible;

        _dock.Update(state, _core.Word(l => l.Cancel));
        Chips(state.Suggestions);
        Mood();

        _menu.Render(state);

        Label(_menuButton, labels.Menu);
        Label(_back, labels.Back);
        AutomationProperties.SetName(_rabbit, labels.Name);

        // Rebuilding the thread comes before the hop update; DrawThread appends an existing typing
        // row again, so the row survives the rebuild.
        DrawThread(state.Conversation, state.Labels);

        RabbitConversation? conversation = state.Conversation;
        if (conversation is not null)
        {
            _beside?.SetMood(state.Mood);
            // The hop gets whether the rabbit is thinking, the item count and whether to skip
            // motion.
            _hop.Update(state.Mood == RabbitMood.Thinking, conversation.Items.Length, !Motion);
        }
        else _hop.Reset();

        _convTo = state.Conversation is null ? 0 : 1;
        if (jump || !Motion) { _conv = _convTo; _convSpeed = 0; }
        Animate();
        Layout();
    }

    private static void Label(Button button, string label)
    {
        ToolTipService.SetToolTip(button, label);
        AutomationProperties.SetName(button, label);
    }

    /// <summary>
    /// An idle rabbit turns attentive while the dock says it is; any other mood stops it following
    /// the cursor.
    /// </summary>
    private void Mood()
    {
        RabbitMood mood = _core.Rabbit?.Mood ?? RabbitMood.Idle;
        if (mood == RabbitMood.Idle && _dock.Attentive) mood = RabbitMood.Attentive;
        _rabbit.SetMood(mood);
        if (mood != RabbitMood.Attentive) _rabbit.LookAt(null);
    }

    private void LookAtCursor(FrameworkElement from, Point at)
    {
        // Turns the dock's point into the rabbit's coordinates so it can look at it, only while
        // attentive.
        if (_rabbit.Mood != RabbitMood.Attentive) return;

        try { _rabbit.LookAt(from.TransformToVisual(_rabbit).TransformPoint(at)); }
        catch (ArgumentException) { /* between one layout and the next */ }
    }

    // Suggestions are split over two lines, the first taking the odd one.
    private void Chips(RabbitSuggestion[] suggestions)
    {
        // An equal list in the same order keeps the current chips.
        if (_chipsDrawn is not null && _chipsDrawn.AsSpan().SequenceEqual(suggestions)) return;

        _chipsDrawn = suggestions;
        _chips.Children.Clear();

        // perLine rounds up: 5 suggestions give rows of 3 and 2; 1 gives 1 and an empty second
        // row, which is not added; 0 gives no rows and the panel collapses.
        int perLine = (suggestions.Length + 1) / 2;
        foreach (IEnumerable<RabbitSuggestion> line in new[]
        {
            suggestions.Take(perLine), suggestions.Skip(perLine),
        })
        {
            StackPanel row = new()
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                HorizontalAlignment = HorizontalAlignment.Center,
            };

            foreach (RabbitSuggestion suggestion in line)
            {
                RabbitSuggestion captured = suggestion;
                Button chip = Pieces.GlassPill(Pieces.Words(captured.Label, 14, Theme.Text, weight: 600), () =>
                {
                    // A chip only fills the composer; nothing is sent until the dock sends it.
                    _dock.Fill(captured.Fill);
                });
                chip.Padding = new Thickness(14, 0, 14, 0);
                row.Children.Add(chip);
            }

            if (row.Children.Count > 0) _chips.Children.Add(row);
        }

        _chips.Visibility = suggestions.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
    }

    private void DrawThread(RabbitConversation? conversation, RabbitLabels labels)
    {
        // Without a conversation only the pulse count resets; the drawn thread stays so it can be
        // seen while the pane flies back, and Tick clears it at rest.
        if (conversation is null) { _theirLines = -1; return; }

        // Measured against the pane until the thread has been given a width of its own.
        double width = double.IsNaN(_thread.Width)
            ? Math.Min(Math.Max(ActualWidth, 320), Theme.RabbitThreadMaxWidth)
            : _thread.Width;
        // Rebuilds only when the conversation or labels differ structurally or the width has
        // changed.
        if (_drawn is not null && Structural.Equal(_drawn, conversation) &&
            _drawnLabels is not null && Structural.Equal(_drawnLabels, labels) && _drawnWidth == width) return;

        // Fresh means a first draw, a different room, or more items or pending messages than
        // before; such redraws scroll to the end, and others keep the offset unless the reader was
        // within 24 pixels of it.
        bool fresh = _drawn is null || _drawn.RoomId != conversation.RoomId ||
            conversation.Items.Length > _drawn.Items.Length ||
            conversation.Pending.Length > _drawn.Pending.Length;
        // Keep the readers where they were unless they were already at the end.
        bool atFoot = _scroll.ScrollableHeight - _scroll.VerticalOffset < 24;
        double keptAt = _scroll.VerticalOffset;

        _drawn = conversation;
        _drawnLabels = labels;
        _drawnWidth = width;

        // The rabbit pulses when new lines arrive from the other side.
        int theirLines = conversation.Items.OfType<ThreadItem.Run>().Where(r => !r.RunValue.IsOwn).Sum(r => r.RunValue.Lines.Length);
        // Going from 4 to 6 lines pulses once; a smaller count, as after switching rooms, only
        // resets the count.
        if (_theirLines >= 0 && theirLines > _theirLines) _rabbit.Pulse();
        _theirLines = theirLines;

        // The conversation is drawn by a room's own timeline.
        Timeline rendered = new(_core, conversation.RoomId ?? "", null, width, (_, _) => { })
        {
            OpenRoom = room => _main.OpenRoom(room),
        };

        // Order in the thread: busy indicator while loading, items, pending messages, then the
        // typing row.
        _thread.Children.Clear();
        if (conversation.Loading) _thread.Children.Add(Pieces.Busy());
        foreach (ThreadItem item in conversation.Items) _thread.Children.Add(rendered.Item(item));
        if (conversation.Pending.Length > 0) _thread.Children.Add(Pending(conversation, labels, width));
        if (_typingRow is not null) _thread.Children.Add(_typingRow);

        // Both layouts are forced so ScrollableHeight reflects the new children before the jump to
        // it.
        _thread.UpdateLayout();
        _scroll.UpdateLayout();
        _scroll.ChangeView(null, fresh || atFoot ? _scroll.ScrollableHeight : keptAt, null, disableAnimation: true);
    }

    // Messages sent and not yet answered, dimmed while they wait. Paw prints sit under them while
    // they do; if sending failed, a line says so and offers to try again.
    private StackPanel Pending(RabbitConversation conversation, RabbitLabels labels, double width)
    {
        StackPanel column = new() { Spacing = 2, Margin = new Thickness(12, 6, 12, 6) };

        for (int i = 0, n = conversation.Pending.Length; i < n; i++)
        {
            bool last = i == n - 1;
            TextBlock words = Pieces.Words(conversation.Pending[i], size: Theme.BubbleText, Theme.OnLight, lineHeight: Theme.BubbleLine);
            // Text may use the bubble fraction of the thread width less 33 pixels; at 600 wide and
            // a fraction of 0.75 that is 417.
            words.MaxWidth = width * Theme.BubbleMaxWidthFraction - 26 - 7;
            // Every pending bubble but the first joins the one above and every one but the last the one below.
            // A failure marks only the last.
            Bubble bubble = new(words, mine: true, joinAbove: i > 0, joinBelow: !last, failed: last && conversation.Failed)
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Opacity = conversation.Failed ? 1 : Theme.SendingOpacity,
            };
            // Waiting bubbles stay dimmed to SendingOpacity; after a failure all are fully opaque.
            column.Children.Add(bubble);
        }

        if (conversation.Failed)
        {
            StackPanel line = new() { Orientation = Orientation.Horizontal, Spacing = 10, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 4, 11, 0) };
            TextBlock said = Pieces.Words(labels.NotSent, size: 12, Theme.TextSecondary, weight: 500);
            said.VerticalAlignment = VerticalAlignment.Center;
            line.Children.Add(said);
            line.Children.Add(Pieces.Small(labels.Retry, false, () => _core.Send(new RabbitRetry())));
            column.Children.Add(line);
        }
        else
        {
            PawPrints prints = new() { HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 3, 11, 0) };
            column.Children.Add(prints);
        }

        return column;
    }

    // While the rabbit answers, it leaves the top of the pane and shows up beside a typing bubble in
    // the thread, and goes back once the answer is in. Without motion it simply appears and disappears.
    private void ShowHop()
    {
        // Applies only what changed since the last snapshot: adds the row when first needed, shows
        // or hides the typing bubble, moves the top rabbit away or back, shows or hides the
        // in-thread rabbit, and drops the row once neither typing nor beside holds.
        RabbitTypingHop.Snapshot now = _hop.Now;
        RabbitTypingHop.Snapshot shown = _hopShown;
        _hopShown = now;
        bool motion = Motion;

        if ((now.Typing || now.Beside) && _typingRow is null) AddTypingRow();

        if (now.Typing != shown.Typing) TypingBubble(now.Typing, motion);

        if (now.TopAway != shown.TopAway)
        {
            if (motion)
            {
                if (now.TopAway) _rabbit.Dive();
                else _rabbit.PopOut(0);
            }
            // With motion, Dive and PopOut do the hiding and opacity stays 1; without it, opacity
            // hides the rabbit. Hit testing follows TopAway either way, so a hidden rabbit takes
            // no taps.
            _rabbit.Opacity = !motion && now.TopAway ? 0 : 1;
            _rabbit.IsHitTestVisible = !now.TopAway;
        }
        // The status line follows the top rabbit away, set on every snapshot.
        _status.Opacity = now.TopAway ? 0 : 1;

        if (_beside is not null)
        {
            bool isShown = now.Beside && !now.BesideAway;
            bool wasShown = shown.Beside && !shown.BesideAway;
            if (motion && isShown != wasShown)
            {
                if (isShown) _beside.PopOut(0);
                else _beside.Dive();
            }
            // With motion, opacity follows Beside alone and BesideAway is shown by the dive;
            // without motion BesideAway hides it outright.
            _beside.Opacity = (motion ? now.Beside : isShown) ? 1 : 0;
        }

        if (!now.Typing && !now.Beside && _typingRow is not null)
        {
            _thread.Children.Remove(_typingRow);
            // Clearing all three references means the next typing starts with a fresh row.
            _typingRow = null;
            _beside = null;
            _typingBubble = null;
        }
    }

    private void AddTypingRow()
    {
        double size = Theme.RabbitTypingMark;
        // The size passed scales RabbitTypingMark by the rabbit paths' width-to-height ratio.
        _beside = new RabbitMark(size * RabbitPaths.BoundsWidth / RabbitPaths.BoundsHeight)
        {
            IsHitTestVisible = false,
            Opacity = 0,
            VerticalAlignment = VerticalAlignment.Bottom,
        };
        _beside.SetMood(_core.Rabbit?.Mood ?? RabbitMood.Thinking);
        PawPrints paws = new(Theme.TextSecondary, 7) { VerticalAlignment = VerticalAlignment.Center };
        Grid inside = new() { Height = 22, Children = { paws } };
        // Starts transparent at half scale, anchored at its bottom-left corner, so TypingBubble
        // grows it out of that corner.
        _typingBubble = new Bubble(inside, false)
        {
            VerticalAlignment = VerticalAlignment.Bottom,
            Opacity = 0,
            RenderTransformOrigin = new Point(0, 1),
            RenderTransform = new ScaleTransform { ScaleX = 0.5, ScaleY = 0.5 },
        };
        _typingRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 2,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(12, 6, 12, 6),
            Children = { _beside, _typingBubble },
        };
        // Raw view keeps the decorative row out of what assistive technology reads.
        AutomationProperties.SetAccessibilityView(_typingRow, AccessibilityView.Raw);
        _thread.Children.Add(_typingRow);
        _thread.UpdateLayout();
        _scroll.UpdateLayout();
        // The row is scrolled into sight at the end of the thread as soon as it appears.
        _scroll.ChangeView(null, _scroll.ScrollableHeight, null, disableAnimation: true);
    }

    private void TypingBubble(bool show, bool motion)
    {
        // Needs both the bubble and its ScaleTransform, so it does nothing before AddTypingRow.
        if (_typingBubble is not { } bubble || bubble.RenderTransform is not ScaleTransform scale) return;

        // Without motion the end state is set directly at full scale; only opacity tells shown
        // from hidden.
        if (!motion)
        {
            bubble.Opacity = show ? 1 : 0;
            scale.ScaleX = scale.ScaleY = 1;
            return;
        }

        Storyboard story = new();
        EasingFunctionBase? ease = show
            ? new BackEase { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            : new CubicEase { EasingMode = EasingMode.EaseIn };
        // Showing fades in over 0.2 s while growing from 0.5 to 1 over 0.35 s with a slight back
        // overshoot; hiding fades over 0.18 s while shrinking to 0.5 over 0.2 s.
        To(story, bubble, nameof(Opacity), show ? 1 : 0, show ? 0.2 : 0.18, new CubicEase { EasingMode = EasingMode.EaseOut });
        To(story, scale, nameof(ScaleTransform.ScaleX), show ? 1 : 0.5, show ? 0.35 : 0.2, ease);
        To(story, scale, nameof(ScaleTransform.ScaleY), show ? 1 : 0.5, show ? 0.35 : 0.2, ease);
        story.Begin();
    }

    private void Animate()
    {
        // Called while ticking it does nothing, since Tick reads the new targets itself.
        if (_ticking || _disposed) return;
        // With both values already on target, one Layout applies the current state and no frame
        // loop starts.
        if (_conv == _convTo && _menuOpen == _menuTo) { Layout(); return; }
        _ticking = true;
        _last = _clock.Elapsed.TotalSeconds;
        CompositionTarget.Rendering += Tick;
    }

    private void Tick(object? sender, object e)
    {
        double now = _clock.Elapsed.TotalSeconds;
        // Clamping to 0–0.05 s means a stalled frame advances at most 50 ms of motion instead of
        // leaping.
        double elapsed = Math.Clamp(now - _last, 0, 0.05);
        _last = now;
        bool motion = Motion;

        // Without motion, Fly(-1) and a step of 1 snap both values to their targets in a single
        // frame.
        Fly(motion ? elapsed : -1);
        // The menu advances elapsed × 1000 / RabbitMenuMs each frame, so a full slide takes
        // RabbitMenuMs milliseconds; Layout eases it.
        _menuOpen = Step(_menuOpen, _menuTo, motion ? elapsed * 1000 / Theme.RabbitMenuMs : 1);

        Layout();
        if (_conv == _convTo && _menuOpen == _menuTo)
        {
            CompositionTarget.Rendering -= Tick;
            _ticking = false;
            // Collapsing only at 0 lets the menu finish sliding out first.
            if (_menuOpen == 0) _menu.Visibility = Visibility.Collapsed;
            // The conversation goes once it has finished leaving, so it is still there for the rest
            // of the way back.
            if (_conv == 0) { _thread.Children.Clear(); _drawn = null; }
        }
    }

    /// <summary>
    /// Integrates a damped spring toward _convTo in substeps of 1/240 s, updating speed before
    /// position. With response 0.5 s, ω = 4π ≈ 12.57, k ≈ 157.9 and c ≈ 20.6; a clamped 0.05 s
    /// frame runs 12 substeps. A negative time snaps.
    /// </summary>
    private void Fly(double seconds)
    {
        if (seconds < 0) { _conv = _convTo; _convSpeed = 0; return; }

        double omega = 2 * Math.PI / FlightResponse;
        double k = omega * omega;
        double c = 2 * FlightDamping * omega;
        for (double remaining = seconds; remaining > 0;)
        {
            double step = Math.Min(1.0 / 240, remaining);
            _convSpeed += (-k * (_conv - _convTo) - c * _convSpeed) * step;
            _conv += _convSpeed * step;
            remaining -= step;
        }

        // Snapping once within 0.0005 of the target and slower than 0.005 lets Tick see exact
        // equality and stop.
        if (Math.Abs(_conv - _convTo) < 0.0005 && Math.Abs(_convSpeed) < 0.005) { _conv = _convTo; _convSpeed = 0; }
    }

    /// <summary>
    /// Moves from toward to by at most by without passing it: Step(0.9, 1, 0.2) is 1, Step(0.3, 0,
    /// 0.2) is 0.1.
    /// </summary>
    private static double Step(double from, double to, double by) =>
        from < to ? Math.Min(to, from + by) : Math.Max(to, from - by);

    /// <summary>
    /// Cubic ease-out: fast at first, slow at the end; Ease(0.5) is 0.875.
    /// </summary>
    private static double Ease(double x) => 1 - Math.Pow(1 - x, 3);

    /// <summary>
    /// Positions interpolate between a rest place and a conversation place by the unclamped _conv,
    /// so spring overshoot carries them slightly past; fades and hit testing use f, clamped to 0–1.
    /// Nothing happens until the pane has a size.
    /// </summary>
    private void Layout()
    {
        double pane = ActualWidth;
        double height = ActualHeight;
        if (pane <= 0 || height <= 0) return;

        // Nothing on the layer paints past the pane's own edges.
        _layer.Clip = new RectangleGeometry { Rect = new Rect(0, 0, pane, height) };

        double offset = Ease(_menuOpen) * Theme.RabbitMenuWidth;
        _menuAt.X = Theme.RabbitMenuWidth - offset;
        // The content column shrinks by the part the menu covers but never below 200.
        double column = Math.Max(200, pane - offset);

        double conv = _conv;
        double f = Math.Clamp(_conv, 0, 1);
        double center = column / 2;

        const double measureRatio = 0.5333333333333333;
        double sceneHeight = 160.34027574068642;
        const double railAt = 18.0;

        // The dock follows the column's width, within bounds.
        double dockWide = Math.Max(160, Math.Min(Theme.RabbitDockMaxWidth, column - 32));
        _dock.Width = dockWide;
        _dock.Measure(new Size(dockWide, double.PositiveInfinity));
        double dockHeight = _dock.DesiredSize.Height;
        double dockLeft = center - dockWide / 2;

        double lineWidth = Math.Max(100, column - 2 * 32.0);
        _greeting.Width = lineWidth;
        _greeting.Measure(new Size(lineWidth, double.PositiveInfinity));
        double greetingHeight = _greeting.DesiredSize.Height;

        _chips.Width = lineWidth;
        _chips.Measure(new Size(lineWidth, double.PositiveInfinity));
        double chipsHeight = _chips.Visibility == Visibility.Visible ? _chips.DesiredSize.Height : 0;

        _status.Width = lineWidth;
        _status.Measure(new Size(lineWidth, double.PositiveInfinity));
        double statusHeight = _status.Visibility == Visibility.Visible ? _status.DesiredSize.Height : 0;

        // At rest the rabbit, greeting, dock and suggestions are centred in the pane as one stack.
        double stack = sceneHeight + Theme.RabbitGreetingGap + greetingHeight + Theme.RabbitDockGap + dockHeight + (chipsHeight > 0 ? Theme.RabbitChipsGap + chipsHeight : 0);
        // The stack never starts above 66 pixels, so on a short pane it begins there and runs down
        // past the clip.
        double home = Math.Max(16 + 50.0, (height - stack) / 2);
        double homeGreeting = home + sceneHeight + Theme.RabbitGreetingGap;
        double homeDock = homeGreeting + greetingHeight + Theme.RabbitDockGap;

        // Runs from 1 at rest to measureRatio on the conversation; at conv 0.5 it is about 0.767.
        double scale = 1 + (measureRatio - 1) * conv;
        double railDock = height - Theme.DockBottom - dockHeight;

        // The rabbit's top moves from home at rest to 18 pixels on the conversation.
        double sceneTop = home + (railAt - home) * conv;

        // Scaling about the top edge keeps the rabbit's top at sceneTop as it shrinks.
        _rabbitScale.CenterX = 60;
        _rabbitScale.CenterY = 0;
        _rabbitScale.ScaleX = _rabbitScale.ScaleY = scale;
        Canvas.SetLeft(_rabbit, center - Theme.RabbitHomeMark / 2);
        Canvas.SetTop(_rabbit, sceneTop);

        // The status line hangs under the rabbit, at whatever scale it has.
        Canvas.SetLeft(_status, center - lineWidth / 2);
        // Placed 4 pixels below the rabbit's scaled bottom.
        Canvas.SetTop(_status, sceneTop + sceneHeight * scale + 4);

        // The greeting fades and rises as the conversation opens.
        _greeting.Opacity = 1 - f;
        Canvas.SetLeft(_greeting, center - lineWidth / 2);
        Canvas.SetTop(_greeting, homeGreeting - 40 * f);

        // The dock travels from under the greeting to railDock, DockBottom above the pane's
        // bottom.
        double railPrompt = homeDock + (railDock - homeDock) * conv;
        Canvas.SetLeft(_dock, dockLeft);
        Canvas.SetTop(_dock, railPrompt);

        // Suggestions fade with the greeting and sit just under the dock.
        _chips.Opacity = 1 - f;
        // Chips stop taking input halfway, and the back button only starts past halfway, so the
        // two never both respond.
        _chips.IsHitTestVisible = f < 0.5;
        Canvas.SetLeft(_chips, center - lineWidth / 2);
        Canvas.SetTop(_chips, railPrompt + dockHeight + Theme.RabbitChipsGap);

        // The back button comes in with the conversation.
        _back.Opacity = f;
        _back.IsHitTestVisible = f > 0.5;
        _back.Visibility = f <= 0 ? Visibility.Collapsed : Visibility.Visible;

        double markBottom = railAt + sceneHeight * measureRatio;
        // Thread padding and the top fade are measured from the shrunken rabbit's bottom plus the
        // status line and 12 pixels, so messages start below them.
        double railTop = markBottom + statusHeight + 12;

        _scroll.Margin = new Thickness(0, 0, offset, 0);
        // The bottom padding leaves room for the dock so the last message can scroll clear of it.
        _thread.Padding = new Thickness(0, railTop + 8, 0, dockHeight + Theme.DockBottom + 16);
        // Column less 32, between 280 and 640, never above RabbitThreadMaxWidth; this also gives
        // DrawThread a width to measure against.
        _thread.Width = Math.Min(Theme.RabbitThreadMaxWidth, Math.Max(280, Math.Min(640, column - 32)));
        _scroll.Opacity = f;
        _scroll.IsHitTestVisible = f > 0.5;

        _fade.Margin = new Thickness(0, 0, offset, 0);
        _fade.Height = railTop + 16;
        _fade.Opacity = f;

        _bottomFade.Margin = new Thickness(0, 0, offset, 0);
        // The bottom fade covers the dock's height plus its distance from the bottom.
        _bottomFade.Set(dockHeight + Theme.DockBottom);
        _bottomFade.Opacity = f;
    }

    // ---------- pieces ----------

    private static Button IconButton(FrameworkElement icon, string label, Action onClick)
    {
        // Round glass button; the click plays the tap sound before running the action.
        const double diameter = Theme.RabbitCornerButton;
        Button button = new()
        {
            Width = diameter,
            Height = diameter,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(diameter / 2),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            Content = icon,
        };

        Pieces.GlassStates(button);
        Label(button, label);
        button.Click += (_, _) => { Sounds.Tap(); onClick(); };
        return button;
    }

    /// <summary>
    /// Two bars of 18 and 11 pixels, aligned right by default and left when mirrored is false.
    /// </summary>
    internal static FrameworkElement MenuIcon(bool mirrored = true)
    {
        HorizontalAlignment leading = mirrored ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        return new StackPanel
        {
            Width = 18,
            Spacing = 5,
            VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new Rectangle { Width = 18, Height = 1.8, RadiusX = 0.9, RadiusY = 0.9, Fill = Theme.Brush(Theme.Text), HorizontalAlignment = leading },
                new Rectangle { Width = 11, Height = 1.8, RadiusX = 0.9, RadiusY = 0.9, Fill = Theme.Brush(Theme.Text), HorizontalAlignment = leading },
            },
        };
    }
}
