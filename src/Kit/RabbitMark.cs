using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.Foundation;
using FenteLix.Core;

namespace FenteLix.Kit;

/// <summary>
/// The FenteLix mark, drawn in vector paths so it can breathe, blink, and move its ears
/// without a stack of images. The body is one path; the two ears are separate shapes because
/// they move, each turning on its own pivot so the main ear keeps its neck join at whatever
/// angle it turns.
/// </summary>
internal sealed class RabbitMark : Grid
{
    private readonly ScaleTransform _eye = new();
    private readonly RotateTransform _ear = new() { CenterX = RabbitPaths.EarFrontPivotX, CenterY = RabbitPaths.EarFrontPivotY };
    private readonly RotateTransform _earBack = new() { CenterX = RabbitPaths.EarBackPivotX, CenterY = RabbitPaths.EarBackPivotY };
    private readonly TranslateTransform _eyeAt = new();
    private readonly CompositeTransform _pose = new();
    private readonly Canvas _monocle = new() { Opacity = 0, IsHitTestVisible = false };
    private readonly CompositeTransform _monocleMove = new();
    private readonly Microsoft.UI.Xaml.Shapes.Ellipse _glint = new();
    private readonly Viewbox _box;
    private readonly DispatcherTimer _timer = new();
    private readonly Grid _body;
    private readonly ScaleTransform _squash;
    private readonly TranslateTransform _lift;
    private readonly CompositeTransform _wobble;
    private readonly Microsoft.UI.Xaml.Shapes.Ellipse _hole;
    private readonly TranslateTransform _holeAt;
    private readonly Microsoft.UI.Xaml.Shapes.Path _lip;

    /// <summary>
    /// Consumed the first time a window shows its rabbit, so it dives down behind the screen
    /// edge before popping up, once per launch. It lives here so the chat, the sign-in window,
    /// and the settings window all share it: only the first window to appear gets the entrance,
    /// and opening a second one later must not replay it.
    /// </summary>
    public static bool EntrancePending { get; set; }

    public RabbitMark(double size)
    {
        _body = new Grid();
        _squash = new ScaleTransform();
        _lift = new TranslateTransform();
        _wobble = new CompositeTransform();
        _hole = new Microsoft.UI.Xaml.Shapes.Ellipse
        {
            Fill = Theme.Brush(Theme.Ground),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            IsHitTestVisible = false,
        };
        _holeAt = new TranslateTransform();
        _lip = new Microsoft.UI.Xaml.Shapes.Path { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, IsHitTestVisible = false, StrokeThickness = 1.5 };
        _now = PoseFor(RabbitMood.Idle);
        _life = System.Diagnostics.Stopwatch.StartNew();
        _nextBlink = 2;
        // -10 reads as long ago, so no blink, flick or event pose is mid-play when the rabbit
        // first appears. The first blink comes at 2 s.
        _blinkAt = -10;
        _nextFlick = 8;
        _flickAt = -10;
        _eventAt = _perkAt = _pulseAt = _nodAt = -10;
        _motion = true;
        _motionCheckedAt = -10;
        FlowDirection = FlowDirection.LeftToRight;
        Width = size;
        // Keeps the source drawing's aspect ratio. A size of 60 gives a height of about 80.2.
        Height = size * RabbitPaths.BoundsHeight / RabbitPaths.BoundsWidth;

        // One canvas in the source's own coordinates, scaled together so every path stays true
        // whatever the size. The rabbit is ink; the eye is ground, matching the background.
        var canvas = new Canvas { Width = RabbitPaths.BoundsWidth, Height = RabbitPaths.BoundsHeight };
        var ink = Theme.Brush(Theme.Text);
        // The source drawing starts at (286.8, 150); each path is shifted back to the origin.
        TranslateTransform shift = new() { X = -RabbitPaths.BoundsLeft, Y = -RabbitPaths.BoundsTop };
        Microsoft.UI.Xaml.Shapes.Path Part(string data, Transform? transform = null)
        {
            Microsoft.UI.Xaml.Shapes.Path path = new() { Data = Geometry(data), Fill = ink };
            TransformGroup group = new();
            // The mark's own transform comes before the shift, so the ear pivots (688, 588) and
            // (601, 616) are given in the source drawing's coordinates.
            if (transform is not null) group.Children.Add(transform);
            group.Children.Add(new TranslateTransform { X = shift.X, Y = shift.Y });
            path.RenderTransform = group;
            return path;
        }

        // The ears are drawn before the body, so the body covers where they join the neck.
        canvas.Children.Add(Part(RabbitPaths.EarBack, _earBack));
        canvas.Children.Add(Part(RabbitPaths.EarFront, _ear));
        canvas.Children.Add(Part(RabbitPaths.Head));

        // Half of the 58 px eye, so blinks and scaling happen about the eye's centre.
        _eye.CenterX = RabbitPaths.EyeRadius;
        _eye.CenterY = RabbitPaths.EyeRadius;
        var eye = new Microsoft.UI.Xaml.Shapes.Ellipse { Width = 58, Height = 58, Fill = Theme.Brush(Theme.Ground) };
        // Scale first, then offset, so the eye turns in place instead of orbiting the origin.
        var eyeTransform = new TransformGroup();
        eyeTransform.Children.Add(_eye);
        eyeTransform.Children.Add(_eyeAt);
        eye.RenderTransform = eyeTransform;
        // 472.2 + 29 and 539 + 29 put the eye's centre at (501.2, 568), which is EyeX and EyeY,
        // the point LookAt measures from.
        Canvas.SetLeft(eye, 472.2);
        Canvas.SetTop(eye, 539);
        canvas.Children.Add(eye);
        Monocle();
        // The monocle goes on top, in front of the rabbit. Clicks pass straight through.
        canvas.Children.Add(_monocle);

        _box = new Viewbox { Child = canvas };
        var poseGroup = new TransformGroup();
        poseGroup.Children.Add(_pose);
        poseGroup.Children.Add(_squash);
        poseGroup.Children.Add(_lift);
        poseGroup.Children.Add(_wobble);
        _box.RenderTransform = poseGroup;
        _body.Children.Add(_box);

        // The burrow first, so the rabbit draws over its own hole; clipping the body does the
        // hiding while the rabbit is down there.
        _hole.RenderTransform = _holeAt;
        _hole.Stroke = Theme.Brush(Theme.Hairline);
        _hole.StrokeThickness = 1;
        _hole.Visibility = Visibility.Collapsed;
        // Child order is the z-order: hole, then body, then lip.
        Children.Add(_hole);
        Children.Add(_body);
        _lip.Stroke = Theme.Brush(Theme.Ink10);
        // The lip shares the hole's transform and is added after the body, so the rim draws over
        // the rabbit as it passes through the opening.
        _lip.RenderTransform = _holeAt;
        _lip.Visibility = Visibility.Collapsed;
        Children.Add(_lip);

        _timer.Tick += (_, _) => Live();
        Loaded += (_, _) =>
        {
            // Once a mood has been set, Breathe drives everything and the idle timer is never
            // started, even on reload.
            if (_moody) { Alive(true); return; }
            if (!new Windows.UI.ViewManagement.UISettings().AnimationsEnabled) return;
            // The first idle beat comes 3.5 s after load. Live then picks each later interval
            // itself.
            _timer.Interval = TimeSpan.FromSeconds(3.5);
            _timer.Start();
        };
        // Both drivers stop on unload. Loaded starts one of them again if the control returns.
        Unloaded += (_, _) => { _timer.Stop(); Alive(false); };
    }

    /// <summary>
    /// Whether the system allows animations. Every rabbit reads it, so the one setting stops the
    /// ears, the blink, and the entrance everywhere at once.
    /// </summary>
    private static bool Animations => new Windows.UI.ViewManagement.UISettings().AnimationsEnabled;

    /// <summary>
    /// The first window to show its rabbit plays the dive-and-pop entrance (once per launch);
    /// every other window, and every later one, gets this instead. The wait buys time to take
    /// focus before the pop, so it lands in the window the user is actually looking at.
    /// </summary>
    public void PopOutIfPending()
    {
        if (!EntrancePending) return;
        // The flag is cleared before the pop starts, so a second window calling this gets nothing.
        EntrancePending = false;
        PopOut(0.15);
    }

    public void PopOut(double wait = 0)
    {
        // With motion off, the hole, lip and clip are cleared and the rabbit simply stands.
        if (!Animations)
        {
            // No entrance when motion is off: just shown, standing on top.
            _down = false;
            Settle();
            return;
        }
        // A rabbit that is already down starts from the hole left at Crack, and one standing on
        // top starts from a closed hole. Either way the pop opens the hole to full before rising.
        Begin(Move.Pop, _down ? Crack : 0.0, wait);
    }

    /// <summary>Duck down into the burrow; it stays there until PopOut.</summary>
    public void Dive()
    {
        if (!Animations) return;
        Begin(Move.Dive, 0, 0);
    }

    public void ShowAway()
    {
        if (!Animations) return;
        _down = true;
        // The clip reaches 1000 px past the left, top and right but stops at the bottom edge
        // (-1000 + Height + 1000), so whatever is lowered below the edge disappears. This is how
        // the rabbit hides in the burrow.
        _body.Clip = new RectangleGeometry { Rect = new Rect(-1000, -1000, Width + 2000, Height + 1000) };
        _hole.Visibility = Visibility.Visible;
        _lip.Visibility = Visibility.Visible;
        Settle();
    }

    private void Begin(Move move, double from, double wait)
    {
        _move = move;
        _from = from;
        _wait = wait;
        _clock = System.Diagnostics.Stopwatch.StartNew();
        _body.Clip = new RectangleGeometry { Rect = new Rect(-1000, -1000, Width + 2000, Height + 1000) };
        _hole.Visibility = Visibility.Visible;
        _lip.Visibility = Visibility.Visible;
        Apply(0);
        // Begin can be called again mid-move. The flag keeps Frame subscribed to Rendering only
        // once, and a restart just resets the clock.
        if (!_ticking)
        {
            _ticking = true;
            CompositionTarget.Rendering += Frame;
        }
    }

    private void Frame(object? sender, object e)
    {
        double t = _clock?.Elapsed.TotalSeconds ?? 0;
        // Dive lasts 0.16+0.22+0.42+0.22 = 1.02 s. A pop with a 0.15 s wait lasts
        // 0.15+0.22+0.44+0.22 = 1.03 s. The landing squash (Crouch, 0.16 s) fits inside the Shut
        // window.
        double span = _move == Move.Dive ? DiveSeconds : _wait + Open + Up + Shut;
        if (t >= span)
        {
            CompositionTarget.Rendering -= Frame;
            _ticking = false;
            // Only a finished dive leaves the rabbit down. A finished pop clears it, so Settle
            // removes the clip, hole and lip.
            _down = _move == Move.Dive;
            _move = Move.None;
            Settle();
            return;
        }
        Apply(t);
    }

    /// <summary>Back to standing on top, after the gesture.</summary>
    private void Settle()
    {
        // While down, Apply(0) with no move holds the rabbit at -away with the hole at Crack.
        // Without this, Settle would lift the clip and show a rabbit standing under the edge.
        if (_down)
        {
            Apply(0);
            return;
        }
        _body.Clip = null;
        _hole.Visibility = Visibility.Collapsed;
        _lip.Visibility = Visibility.Collapsed;
        _squash.ScaleX = _squash.ScaleY = 1;
        _lift.Y = 0;
    }

    // Timings of the dive and the pop, in seconds: wind up, hop, fall behind the edge with the
    // hole opening and then closing behind it, then back up out of the hole and landing.
    private const double Crouch = 0.16;
    private const double Rise = 0.22;
    private const double Fall = 0.42;
    private const double Open = 0.22;
    private const double Up = 0.44;
    private const double Land = 0.16;
    private const double Shut = 0.22;
    private const double Crack = 0.45;
    public const double DiveSeconds = Crouch + Rise + Fall + Shut;

    private Move _move = Move.None;
    private double _from;
    private double _wait;
    private bool _down;
    private System.Diagnostics.Stopwatch? _clock;
    private bool _ticking;

    private void Apply(double t)
    {
        static double Ease(double q) => 1 - (1 - q) * (1 - q);

        // Overshoots gently as it comes to a stop, like popping out of a snapping cover.
        static double Back(double y)
        {
            const double c = 1.70158;
            // Back(0) = 0 and Back(1) = 1, but it passes 1 on the way. At y = 0.8 it gives about
            // 1.047, so the rabbit rises slightly above standing before settling.
            return 1 + (c + 1) * Math.Pow(y - 1, 3) + c * Math.Pow(y - 1, 2);
        }

        double width = Width, height = Height;
        // Far enough down that the whole rabbit is below the edge.
        double away = height * 1.1 + width * 0.12 + 4;
        // How high the hop goes before the fall.
        double mouth = 0.22 * height;
        double lift = 0, squashX = 1, squashY = 1, opening = 0;

        switch (_move)
        {
            case Move.None:
                lift = -away;
                opening = Crack;
                break;
            case Move.Dive:
                double shutAt = Crouch + Rise + Fall; // the hole starts closing once it is down
                // The hole opens over Open, holds, then closes by 0.55 to end at 0.45, which is
                // Crack. A later PopOut from down starts from that same opening, so the hole does
                // not jump.
                opening = t < Open ? Ease(t / Open) : t < shutAt ? 1 : 1 - 0.55 * Ease(Math.Min(1, (t - shutAt) / Shut));
                if (t < Crouch)
                {
                    double a = Math.Sin(t / Crouch * Math.PI / 2);
                    squashX = 1 + 0.12 * a;
                    squashY = 1 - 0.12 * a;
                }
                else if (t < Crouch + Rise)
                {
                    double a = Ease((t - Crouch) / Rise);
                    // Lift is positive upward; it is applied as _lift.Y = -lift.
                    lift = mouth * a;
                    squashX = 1 - 0.08 * a;
                    squashY = 1 + 0.08 * a;
                }
                else if (t < shutAt)
                {
                    // Falling: slow off the top, quick past the edge.
                    double a = Math.Pow((t - Crouch - Rise) / Fall, 2);
                    // At a = 1 this gives mouth - (mouth + away) = -away, meeting the held
                    // position of the branch below, so the fall ends without a jump.
                    lift = mouth - (mouth + away) * a;
                    // Starts at 0.92, where the hop left squashX, and ends at 0.8, the width the
                    // rabbit keeps while down and while rising in a pop.
                    squashX = 1 - 0.08 - 0.12 * a;
                    squashY = 1 + 0.08;
                }
                else
                {
                    lift = -away;
                    squashX = 0.8;
                }
                break;
            case Move.Pop:
                double p = t - _wait;
                if (p < 0)
                {
                    lift = -away;
                    opening = _from;
                }
                else if (p < Open)
                {
                    lift = -away;
                    squashX = 0.8;
                    opening = _from + (1 - _from) * Ease(p / Open);
                }
                else if (p < Open + Up)
                {
                    double a = (p - Open) / Up;
                    opening = 1;
                    lift = -away * (1 - Back(a));
                    squashX = 0.8 + 0.2 * a;
                    squashY = 1 + 0.06 * (1 - a);
                }
                else
                {
                    double u = p - Open - Up;
                    // Min(1, …) holds the hole at 0 once Shut has passed.
                    opening = 1 - Ease(Math.Min(1, u / Shut));
                    if (u < Crouch)
                    {
                        // A full sine arch over Crouch: the landing squash rises and returns to 1
                        // within 0.16 s.
                        double a = Math.Sin(u / Crouch * Math.PI);
                        squashX = 1 + 0.12 * a;
                        squashY = 1 - 0.12 * a;
                    }
                }
                break;
        }

        // The same 413.2/681.8 ratio as the pose pivot in Breathe, so squash, hole and tilt share
        // one vertical line. With Width 60 this is about 36.4 px.
        double headX = width * 413.2 / RabbitPaths.BoundsWidth;
        _squash.CenterX = headX;
        // Squashing about the bottom edge keeps the feet on the ground while the body widens.
        _squash.CenterY = height;
        _squash.ScaleX = squashX;
        _squash.ScaleY = squashY;
        _lift.Y = -lift;

        // The hole, opening under the rabbit: an ellipse centred on the bottom edge.
        double O = width * 553.0 / RabbitPaths.BoundsWidth;
        // The size never drops to zero; a closed hole is kept at 0.01 px.
        _hole.Width = Math.Max(0.01, O * 1.25 * opening);
        _hole.Height = Math.Max(0.01, O * 1.25 * 0.24 * opening);
        _holeAt.X = headX - _hole.Width / 2;
        _holeAt.Y = height - _hole.Height / 2;

        // The rim along the top of the hole, only as wide as the mouth.
        double rx = _hole.Width / 2, ry = _hole.Height / 2;
        PathFigure rim = new() { StartPoint = new Point(0, ry) };
        rim.Segments.Add(new ArcSegment { Point = new Point(rx * 2, ry), Size = new Size(rx, ry), SweepDirection = SweepDirection.Counterclockwise });
        _lip.Data = new PathGeometry { Figures = { rim } };
    }

    /// <summary>Give the rabbit a little shake, for a quiet pointer event.</summary>
    public void Shake()
    {
        if (!Animations) return;
        // The wobble pivots at the bottom centre, so the rabbit rocks from its feet.
        _wobble.CenterX = Width / 2;
        _wobble.CenterY = Height;
        Storyboard story = new() { FillBehavior = FillBehavior.Stop };
        // With Width 60, the sway is 4.8 px each way, fading over 600 ms.
        double amp = Width * 0.08;
        Keyframes(_wobble, "TranslateX", (0, 0), (75, -amp), (180, amp), (285, -amp * 0.7), (390, amp * 0.45), (495, -amp * 0.2), (600, 0));
        Keyframes(_wobble, "Rotation", (0, 0), (75, -7), (180, 7), (285, -5), (390, 3), (495, -1.5), (600, 0));
        Keyframes(_ear, "Angle", (0, 0), (110, 14), (215, -16), (320, 11), (425, -7), (530, 3), (640, 0));
        story.Begin();

        void Keyframes(DependencyObject target, string property, params (int Ms, double Value)[] keys)
        {
            DoubleAnimationUsingKeyFrames animation = new();
            foreach (var (ms, value) in keys)
            {
                animation.KeyFrames.Add(new EasingDoubleKeyFrame
                {
                    KeyTime = TimeSpan.FromMilliseconds(ms),
                    Value = value,
                    EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut },
                });
            }
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, property);
            story.Children.Add(animation);
        }
    }

    // ---------------------------------------------------------------------
    // Life: what makes it read as a character. Quiet, and tied to state, so
    // the rabbit being there carries meaning instead of being decoration.
    // A monocle slides up in front of it while it is thinking.
    // ---------------------------------------------------------------------

    private static readonly Random Chance = new();

    /// <summary>
    /// Set by the first SetMood. From then on the idle timer stays stopped and Breathe owns every
    /// animated property, so the two never both write the ear angle.
    /// </summary>
    private bool _moody;
    private bool _alive;
    private RabbitMood _mood = RabbitMood.Idle;

    public RabbitMood Mood => _mood;

    /// <summary>How abruptly the head changes pose. Short enough to feel immediate.</summary>
    private const double PoseSeconds = 0.12;

    /// <summary>How far the eye turns toward what it looks at, in source pixels.</summary>
    private const double LookReach = 12;

    /// <summary>The eye's centre, in the source's coordinates.</summary>
    private const double EyeX = 501.2, EyeY = 568;

    public void SetMood(RabbitMood mood)
    {
        // The first explicit mood takes over from the idle timer for good: an avatar that gets
        // a sleeping rabbit and then goes busy must not have the timer writing Angle just after
        // Breathe set it, which is a one-frame twitch.
        if (!_moody)
        {
            _moody = true;
            _timer.Stop();
            if (IsLoaded) Alive(true);
        }
        // The takeover above runs even when the mood is unchanged. Perk relies on that by passing
        // the current mood.
        if (mood == _mood) return;
        _mood = mood;
        double now = _life.Elapsed.TotalSeconds;
        // These timestamps start the short event poses that Breathe plays and lets decay.
        if (mood is RabbitMood.Sent or RabbitMood.Cancelled or RabbitMood.Failed) _eventAt = now;
        // The ground pulse is the handoff signal back to the owner.
        if (mood == RabbitMood.Answering) _pulseAt = now;
        // Without motion, Breathe snaps to the new pose, so a brief fade marks the change instead.
        if (!Animations) CrossFade();
    }

    /// <summary>A brief lift after a command, like the rabbit is pleased.</summary>
    public void Perk()
    {
        if (!Animations) return;
        _perkAt = _life.Elapsed.TotalSeconds;
        // The lift is an add-on, not a mood, so the ears settle back to the current one once
        // it has played out.
        if (!_moody) SetMood(_mood);
    }

    public void Pulse()
    {
        if (Animations) _pulseAt = _life.Elapsed.TotalSeconds;
    }

    public void Nod()
    {
        if (Animations) _nodAt = _life.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Where the rabbit is looking, as a point in the rabbit's own space. Clearing it (null)
    /// brings it back to centre. The further the point, the further round the eye turns, up to
    /// LookReach.
    /// </summary>
    public void LookAt(Point? point)
    {
        if (point is not { } here || Width <= 0)
        {
            _look = default;
            return;
        }
        // Converts control pixels to source pixels. With Width 60, k ≈ 11.36.
        double k = RabbitPaths.BoundsWidth / Width;
        double dx = here.X * k - EyeX;
        double dy = here.Y * k - EyeY;
        double distance = Math.Sqrt(dx * dx + dy * dy);
        // Right on the eye is no direction at all, so it looks straight ahead.
        if (distance < 1) { _look = default; return; }
        // The full reach of 12 source px applies from 500 px away. At 250 px the eye turns 6.
        double reach = LookReach * Math.Min(1, distance / 500);
        _look = new Point(dx / distance * reach, dy / distance * reach);
    }

    private void CrossFade()
    {
        DoubleAnimation fade = new() { From = 0.4, To = 1, Duration = TimeSpan.FromMilliseconds(200) };
        Storyboard.SetTarget(fade, _box);
        Storyboard.SetTargetProperty(fade, "Opacity");
        Storyboard story = new();
        story.Children.Add(fade);
        story.Begin();
    }

    private void Live()
    {
        // The next beat lands somewhere between 2.5 and 5.5 seconds out.
        _timer.Interval = TimeSpan.FromSeconds(2.5 + Chance.NextDouble() * 3);
        if (!Animations) return;

        Storyboard story = new() { FillBehavior = FillBehavior.Stop };
        if (Chance.Next(4) == 0)
        {
            // One ear twitches back, then settles.
            DoubleAnimationUsingKeyFrames flick = new();
            flick.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = 0 });
            flick.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(120), Value = -9 });
            // BackEase lets the ear swing slightly past upright on the way back.
            flick.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(300), Value = 0, EasingFunction = new BackEase() });
            Storyboard.SetTarget(flick, _ear);
            Storyboard.SetTargetProperty(flick, "Angle");
            story.Children.Add(flick);
        }
        else
        {
            // A blink: quick shut, then open again.
            DoubleAnimationUsingKeyFrames blink = new();
            blink.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = 1 });
            // The blink squashes to 10% height about the eye's centre and is open again by 150 ms.
            blink.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(70), Value = 0.1 });
            blink.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(150), Value = 1 });
            Storyboard.SetTarget(blink, _eye);
            Storyboard.SetTargetProperty(blink, "ScaleY");
            story.Children.Add(blink);
        }
        story.Begin();
    }

    /// <summary>
    /// Turns path markup into a Geometry through XAML's own converter.
    /// </summary>
    private static Geometry Geometry(string data) => (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data);

    /// <summary>
    /// Ear set is the language: upright and forward is interest at once, flat across the back is
    /// alarm, lopsided is uncertainty.
    /// </summary>
    private static Pose PoseFor(RabbitMood mood) => mood switch
    {
        RabbitMood.Attentive => new Pose(4, 2, 5, 1, 1.06, 0),
        RabbitMood.Listening => new Pose(12, 16, 0, 1, 1.15, 0),
        RabbitMood.Thinking => new Pose(0, -4, -6, 1, 1, 1),
        RabbitMood.Waiting => new Pose(-14, 0, 2, 1, 1, 0),
        RabbitMood.Failed => new Pose(-24, -20, 0, 1, 1, 0),
        // Asleep: ears flat, eyes half shut.
        RabbitMood.Offline => new Pose(-24, -20, 0, 0.45, 1, 0),
        _ => new Pose(0, 0, 0, 1, 1, 0),
    };

    /// <summary>Where the pose is now; the head eases toward the mood's pose rather than jumping.</summary>
    private Pose _now;

    private readonly System.Diagnostics.Stopwatch _life;
    private double _last;
    private double _nextBlink = 2, _blinkAt = -10;
    private double _nextFlick = 8, _flickAt = -10;
    private double _eventAt = -10, _perkAt = -10, _pulseAt = -10, _nodAt = -10;
    private Point _look, _lookNow;
    private bool _motion = true;
    private double _motionCheckedAt = -10;

    private void Alive(bool on)
    {
        if (on == _alive) return;
        _alive = on;
        if (on)
        {
            _last = _life.Elapsed.TotalSeconds;
            CompositionTarget.Rendering += Breathe;
        }
        else
        {
            CompositionTarget.Rendering -= Breathe;
        }
    }

    private void Breathe(object? sender, object e)
    {
        double t = _life.Elapsed.TotalSeconds;
        // Clamping dt to 0.1 s also keeps the pose and eye easing from leaping after a stall.
        double dt = Math.Clamp(t - _last, 0, 0.1); // a paused window must not lurch on resume
        _last = t;
        // Starting _motionCheckedAt at -10 makes the first frame read the setting at once.
        if (t >= _motionCheckedAt + 2)
        {
            // Cheap enough at 2s, and it means turning the setting off stops the ears and the
            // blink and the breath everywhere at once, including a rabbit that is already there.
            _motionCheckedAt = t;
            _motion = Animations;
        }
        bool motion = _motion;
        // Head pose eases between states on its own quick exponential rather than jumping.
        Pose target = PoseFor(_mood);
        // At 60 fps, dt ≈ 0.0167 gives k ≈ 0.13 per frame, so about 63% of the way is covered in
        // 0.12 s. With motion off the pose is set outright.
        _now = motion ? Pose.Lerp(_now, target, 1 - Math.Exp(-dt / PoseSeconds)) : target;
        double earFront = _now.EarFront;
        double earBack = _now.EarBack;
        double tilt = _now.Tilt;

        // The head barely moves, so the rabbit reads as alive without wandering.
        double breath = 1;
        double bobY = 0;
        double bobX = 0;
        double eyeOpen = 1;
        double glint = 0;

        if (motion)
        {
            // Slower while offline, like sleep.
            int breathPeriod = _mood == RabbitMood.Offline ? 7 : 4;
            // The scale swings from 1 up to 1.02 and back, once per 4 s, or once per 7 s while
            // offline.
            breath = 1 + 0.010 * (1 - Math.Cos(2 * Math.PI * t / breathPeriod));

            // A blink every four to seven seconds.
            if (t >= _nextBlink) { _blinkAt = t; _nextBlink = t + 4 + Chance.NextDouble() * 3; }
            // The eye closes to 10% at 0.075 s and is open again at 0.15 s.
            if (t - _blinkAt < 0.15) eyeOpen = 1 - 0.9 * Math.Sin(Math.PI * (t - _blinkAt) / 0.15);

            if (_mood is RabbitMood.Idle or RabbitMood.Attentive or RabbitMood.Waiting or RabbitMood.Answering)
            {
                // A tick of attention every ten to twenty seconds, then back.
                if (t >= _nextFlick) { _flickAt = t; _nextFlick = t + 10 + Chance.NextDouble() * 10; }
                if (t - _flickAt < 0.3) earFront -= 9 * Math.Sin(Math.PI * (t - _flickAt) / 0.3);
            }
            switch (_mood)
            {
                // Listening: a restless twitch on top of the held forward pose, irregular
                // beyond the rhythm so the forward set never sits still (stillness reads ill).
                case RabbitMood.Listening:
                    earFront += 2.5 * Math.Sin(t * 19) * Math.Sin(t * 2.3);
                    earBack += 2.0 * Math.Sin(t * 23 + 1) * Math.Sin(t * 1.7);
                    break;
                // Thinking: only the back ear idles, while the glint walks round the monocle.
                case RabbitMood.Thinking:
                    earBack += 6 * Math.Sin(2 * Math.PI * t / 2.4);
                    // A fraction of a lap from 0 to 1, looping every GlintLap seconds.
                    glint = t / GlintLap % 1;
                    break;
            }
            // Event poses wear off inside a second, back into the relaxation above.
            double it = t - _eventAt;
            switch (_mood)
            {
                case RabbitMood.Sent:
                    // The lift peaks at 0.2 s and is back to nothing at 0.4 s. The last 0.1 s of
                    // the window adds zero.
                    if (it < 0.5) { double r = Math.Sin(Math.PI * Math.Min(1, it / 0.4)); bobY += 0.1 * r; earFront -= 10 * r; earBack -= 8 * r; }
                    break;
                case RabbitMood.Cancelled:
                    // The ears drop once, then still: the abandonment lands as negative space.
                    if (it < 0.6) { double r = Math.Sin(Math.PI * it / 0.6); earFront -= 14 * r; earBack -= 12 * r; }
                    break;
                case RabbitMood.Failed:
                    // A few small head-shakes, fading out over half a second.
                    if (it < 0.5) bobX = 0.06 * Math.Sin(2 * Math.PI * it / 0.125) * (1 - it / 0.5);
                    break;
            }
            // A command being sent gives the ears a little lift of their own, once.
            double pt = t - _perkAt;
            // This only plays while Breathe runs, which is why Perk forces the mood takeover.
            if (pt < 0.45)
            {
                double r = Math.Sin(Math.PI * pt / 0.45);
                earFront += 14 * r;
                earBack += 12 * r;
                bobY += 0.05 * r;
            }
            double pupt = t - _pulseAt;
            if (pupt < 0.3) breath *= 1 + 0.05 * Math.Sin(Math.PI * pupt / 0.3);
            double ndt = t - _nodAt;
            if (ndt < 0.3) tilt += 4 * Math.Sin(Math.PI * ndt / 0.3);

            // The eye follows its target on its own quick easing.
            double follow = 1 - Math.Exp(-dt / 0.08);
            _lookNow = new Point(_lookNow.X + (_look.X - _lookNow.X) * follow, _lookNow.Y + (_look.Y - _lookNow.Y) * follow);
        }
        else
        {
            _lookNow = default;
        }

        _ear.Angle = earFront;
        _earBack.Angle = earBack;
        double w = Width, h = Height;
        _pose.CenterX = w * 413.2 / RabbitPaths.BoundsWidth;
        // The head turns and breathes about a point 650/911 of the way down the mark.
        _pose.CenterY = h * 650 / RabbitPaths.BoundsHeight;
        _pose.Rotation = tilt;
        _pose.ScaleX = _pose.ScaleY = breath;
        // bobX is a fraction of the width and bobY a fraction of the height. A positive bobY moves
        // up.
        _pose.TranslateX = bobX * w;
        _pose.TranslateY = -bobY * h;
        // Eye height combines the pose's scale, the pose's openness and the blink.
        _eye.ScaleX = _now.EyeScale; _eye.ScaleY = _now.EyeScale * _now.EyeOpen * eyeOpen;
        _eyeAt.X = _lookNow.X;
        _eyeAt.Y = _lookNow.Y;

        // The monocle fades in as it slides up into place, and moves with the eye.
        double m = Math.Clamp(_now.Monocle, 0, 1);
        // The monocle reaches full opacity at m ≈ 0.71, while it is still sliding. Below 0.01 it
        // is hidden.
        _monocle.Opacity = m < 0.01 ? 0 : Math.Min(1, m * 1.4);
        _monocleMove.TranslateX = _lookNow.X;
        // Fully down (m = 0), the monocle sits 170 source px below its place.
        _monocleMove.TranslateY = _lookNow.Y - (1 - m) * 170;
        // A negative offset carries the dash forward round the ring. One full lap moves the offset
        // by GlintRound.
        _glint.StrokeDashOffset = -glint * GlintRound;
    }

    /// <summary>One lap of the ring, in dash units (multiples of the glint's 8-wide stroke).</summary>
    private static double GlintRound => 2 * Math.PI * MonoclePaths.Radius / MonoclePaths.GlintWidth;

    #region monocle

    /// <summary>Seconds for the glint to go once round the ring.</summary>
    private const double GlintLap = 1.6;

    private void Monocle()
    {
        Microsoft.UI.Xaml.Shapes.Ellipse Ring(double cx, double cy, double r, double width, uint color)
        {
            // Adding the stroke width puts the stroke's centreline on radius r. The frame (r 78,
            // width 20) comes out 176 px across.
            double d = 2 * r + width;
            var ring = new Microsoft.UI.Xaml.Shapes.Ellipse { Width = d, Height = d, Stroke = Theme.Brush(Theme.C(color)), StrokeThickness = width };
            Canvas.SetLeft(ring, cx - d / 2);
            Canvas.SetTop(ring, cy - d / 2);
            return ring;
        }

        // The ring's centre and radius, in the source's coordinates.
        const double Cx = MonoclePaths.CenterX, Cy = MonoclePaths.CenterY, RingR = MonoclePaths.Radius;
        // The handle: a dotted steel stem running down from the ring, with a knob at its end.
        var tube = Trace(MonoclePaths.Chain, Theme.C(MonoclePaths.ChainColor), MonoclePaths.ChainWidth);
        // A zero dash with round caps draws dots, spaced 1.7 × 10 = 17 px apart.
        tube.StrokeDashArray = new DoubleCollection { 0, 1.7 };
        tube.StrokeDashCap = PenLineCap.Round;
        _monocle.Children.Add(tube);
        _monocle.Children.Add(Blob(MonoclePaths.BeadX, MonoclePaths.BeadY, MonoclePaths.BeadRadius, 0xFFA1A1A6));
        // The tinted lens.
        _monocle.Children.Add(Blob(Cx, Cy, RingR, MonoclePaths.LensColor, MonoclePaths.LensOpacity));
        // Highlights on the lens, up-left.
        _monocle.Children.Add(Trace(MonoclePaths.ShineLong, Theme.Text, MonoclePaths.ShineLongWidth, MonoclePaths.ShineLongOpacity));
        _monocle.Children.Add(Trace(MonoclePaths.ShineShort, Theme.Text, MonoclePaths.ShineShortWidth, MonoclePaths.ShineShortOpacity));
        // The frame, and a thin inner ring.
        _monocle.Children.Add(Ring(Cx, Cy, RingR, MonoclePaths.RimWidth, MonoclePaths.RimColor));
        _monocle.Children.Add(Ring(Cx, Cy, MonoclePaths.InnerRadius, MonoclePaths.InnerWidth, MonoclePaths.InnerColor));
        // The glint: a short dash on the frame that walks round it while thinking.
        double g = 164;
        _glint.Width = _glint.Height = g;
        _glint.Stroke = Theme.Brush(Theme.C(MonoclePaths.GlintColor));
        _glint.StrokeThickness = MonoclePaths.GlintWidth;
        double dashLength = 3.75;
        // One 3.75-unit (30 px) dash, with the rest of the lap as gap, so exactly one glint shows.
        _glint.StrokeDashArray = new DoubleCollection { dashLength, GlintRound - dashLength };
        _glint.StrokeDashCap = PenLineCap.Round;
        Canvas.SetLeft(_glint, Cx - g / 2);
        Canvas.SetTop(_glint, Cy - g / 2);
        _monocle.Children.Add(_glint);
        // The joint where the handle meets the frame.
        _monocle.Children.Add(Ring(MonoclePaths.RingX, MonoclePaths.RingY, MonoclePaths.RingRadius, MonoclePaths.RingWidth, 0xFF1C1C1E));
        // The monocle's own transform, then the shift to the origin; composing the other way
        // would move it in the wrong space.
        var group = new TransformGroup();
        group.Children.Add(_monocleMove);
        group.Children.Add(new TranslateTransform { X = -RabbitPaths.BoundsLeft, Y = -RabbitPaths.BoundsTop });
        _monocle.RenderTransform = group;
    }

    #endregion

    #region shapes

    internal static Microsoft.UI.Xaml.Shapes.Path Trace(string data, Windows.UI.Color color, double width, double opacity = 1)
    {
        return new Microsoft.UI.Xaml.Shapes.Path { Data = Geometry(data), Stroke = Theme.Brush(color), StrokeThickness = width, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round, Opacity = opacity };
    }

    internal static Microsoft.UI.Xaml.Shapes.Ellipse Blob(double cx, double cy, double r, uint color, double opacity = 1)
    {
        var circle = new Microsoft.UI.Xaml.Shapes.Ellipse { Width = r * 2, Height = r * 2, Fill = Theme.Brush(Theme.C(color)), Opacity = opacity };
        Canvas.SetLeft(circle, cx - r);
        Canvas.SetTop(circle, cy - r);
        return circle;
    }

    #endregion

    /// <summary>Ear angles, head tilt, how open and how large the eye is, and how far up the monocle is.</summary>
    private record struct Pose(double EarFront, double EarBack, double Tilt, double EyeOpen, double EyeScale, double Monocle)
    {
        /// <summary>
        /// k = 0 gives a and k = 1 gives b. Breathe passes a fraction each frame.
        /// </summary>
        public static Pose Lerp(Pose a, Pose b, double k) => new(
            a.EarFront + (b.EarFront - a.EarFront) * k,
            a.EarBack + (b.EarBack - a.EarBack) * k,
            a.Tilt + (b.Tilt - a.Tilt) * k,
            a.EyeOpen + (b.EyeOpen - a.EyeOpen) * k,
            a.EyeScale + (b.EyeScale - a.EyeScale) * k,
            a.Monocle + (b.Monocle - a.Monocle) * k);
    }

    private enum Move
    {
        None,
        Dive,
        Pop,
    }
}
