/*
 * Draws one call participant as a circle: a grid holding a halo, a disc, a face and a mute badge,
 * with a name label below and a drift transform on the whole canvas. The room sets Base each
 * layout pass, and Size then rebuilds all geometry at that diameter; MoveTo centres the circle
 * using the same Base. Update copies a tile's state, filling the disc with the person's brush or a
 * plain fill, and calls Size when the avatar or mute state changes. Speak scales the body and
 * pushes the label down, snapping or animating.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
namespace FenteLix.Screens;

/// <summary>One person's circle on a call.</summary>
/// <remarks>
/// What it assembles, in order: a speaking halo; a disc; a face; a mute badge.
/// The badge's cut is taken out of both the disc and the face, so they stay one
/// circle when it grows or shrinks.
/// </remarks>
internal sealed class CircleView : Canvas
{
    readonly CallPerson _person;
    readonly bool _motion;
    readonly Grid _body = new(), _faceHolder = new();
    readonly Microsoft.UI.Xaml.Shapes.Path _disc = new();
    readonly SpeakingHalo _halo;
    readonly Grid _muted = new() { Visibility = Visibility.Collapsed };
    bool _mutedShown;
    float _level;
    readonly Grid _label = new(), _nameLine = new() { HorizontalAlignment = HorizontalAlignment.Center };
    readonly TextBlock _name = Pieces.Words("", 14, Theme.Text, weight: 600);
    readonly FontIcon _verified = new()
    {
        Glyph = CallGlyphs.Tick, FontFamily = Theme.Icons, FontSize = 10, Width = 10,
        Foreground = Theme.Brush(Theme.Green),
        VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Right,
        Margin = new(0, 0, -14, 0),
    };
    readonly CompositeTransform _drift = new();
    readonly ScaleTransform _grow = new();
    readonly TranslateTransform _labelDrop = new();
    Avatar? _avatar;
    double _faceSize;
    bool _speaking;
    double _base;
    bool _picture;
    /// <summary>
    /// Static and shared by every circle; each Drift call takes the next value, so successive
    /// circles get different random seeds.
    /// </summary>
    static int _phase;
    Storyboard? _speakStory, _driftStory;

    public bool Dimmed { get; private set; }

    public CircleView(CallPerson person, bool motion)
    {
        _person = person;
        _motion = motion;
        _halo = new(motion);
        _body.Children.Add(_halo);
        _body.Children.Add(_disc);
        _body.Children.Add(_faceHolder);
        _body.Children.Add(_muted);
        Children.Add(_body);
        _nameLine.Children.Add(_name);
        _nameLine.Children.Add(_verified);
        _label.Children.Add(_nameLine);
        _label.RenderTransform = _labelDrop;
        Children.Add(_label);
        RenderTransform = _drift;
        if (motion) Drift();
    }

    /// <summary>Set by the room each layout pass.</summary>
    public double Base
    {
        get => _base;
        // Changes under half a pixel are ignored, so small layout jitter does not rebuild the
        // geometry.
        set { if (Math.Abs(value - _base) < 0.5) return; _base = value; Size(); }
    }

    public void Update(CallTile tile, bool dimmed)
    {
        Dimmed = dimmed;
        Opacity = dimmed ? Theme.CallCallingDim : 1;
        _name.Text = tile.Name;
        _verified.Visibility = tile.Verified && !tile.IsMe ? Visibility.Visible : Visibility.Collapsed;
        _muted.Visibility = tile.Microphone ? Visibility.Collapsed : Visibility.Visible;
        _picture = _person.ShowsPicture;
        _disc.Fill = _picture ? _person.Brush : Theme.PlasticDark();
        _faceHolder.Visibility = _picture ? Visibility.Collapsed : Visibility.Visible;
        _level = tile.Level;
        _halo.Set(tile.Speaking, tile.Level);
        // _mutedShown holds "mic off", so equality with tile.Microphone means it is stale, e.g.
        // _mutedShown true while Microphone is now true.
        if (!Equals(_avatar, tile.Avatar) || _mutedShown == tile.Microphone)
        {
            _avatar = tile.Avatar;
            _mutedShown = !tile.Microphone;
            // Zeroing the stored face size forces Size to rebuild the face even at the same
            // diameter, since its cut may have changed.
            _faceSize = 0;
            Size();
        }
        if (tile.Speaking != _speaking)
        {
            _speaking = tile.Speaking;
            Speak();
        }
    }

    public void MoveTo(double cx, double cy)
    {
        SetLeft(this, cx - _base / 2);
        SetTop(this, cy - _base / 2);
    }

    /// <summary>Geometry scales with the circle, so the badge, its cut and the face
    /// are rebuilt whenever size changes, all in the same coordinates.</summary>
    void Size()
    {
        // Until the room gives a positive Base nothing is built; _faceSize stays 0, so the face is
        // built on the first real size.
        if (_base <= 0) return;
        _body.Width = _base;
        _body.Height = _base;
        _halo.Size(_base);
        // The badge is a quarter of the diameter, clamped to 26–48, and the gap grows with it:
        // Base 160 gives badge 40 and gap 4.
        double badge = Math.Clamp(_base * 0.25, 26, 48), gap = 3 * badge / 30;
        // Centre plus radius times cos 45°, the lower-right rim point; Base 160 gives 80 + 56.57 =
        // 136.57 on both axes.
        double headCut = _base / 2 + _base / 2 * 0.7071;
        _muted.Width = badge;
        _muted.Height = badge;
        _muted.HorizontalAlignment = HorizontalAlignment.Left;
        _muted.VerticalAlignment = VerticalAlignment.Top;
        // The left and top margins put the badge's centre on that rim point.
        _muted.Margin = new(headCut - badge / 2, headCut - badge / 2, -badge, -badge);
        _muted.Children.Clear();
        _muted.Children.Add(new Ellipse { Fill = Theme.Brush(Theme.CallMuteBadge) });
        var slash = Pieces.SlashedGlyph(CallGlyphs.Microphone, Math.Round(badge * 0.46), Theme.Text);
        slash.HorizontalAlignment = HorizontalAlignment.Center;
        slash.VerticalAlignment = VerticalAlignment.Center;
        _muted.Children.Add(slash);
        // The cut is the badge circle widened by the gap, so a ring of background shows between
        // badge and disc; no cut when unmuted.
        IReadOnlyList<Cut>? cuts = _mutedShown ? [Cutout.Circle(headCut, headCut, badge / 2 + gap)] : null;
        _disc.Data = Cutout.Subtract(Cutout.Circle(_base / 2, _base / 2, _base / 2), cuts ?? Array.Empty<Cut>(), new Rect(0, 0, _base, _base));
        // The face receives the same cuts as the disc, so both keep one notch where the badge
        // sits.
        if (_avatar is { } a && Math.Abs(_faceSize - _base) > 0.5)
        {
            _faceSize = _base;
            _faceHolder.Children.Clear();
            _faceHolder.Children.Add(Pieces.Face(a, _base, false, cuts));
        }
        // The label is at least 160 wide, centred under the circle and placed 6 below its bottom
        // edge.
        _name.FontSize = _base >= 200 ? 16 : 14;
        _label.Width = Math.Max(_base, 160);
        _name.HorizontalAlignment = HorizontalAlignment.Center;
        _name.TextAlignment = TextAlignment.Center;
        _label.HorizontalAlignment = HorizontalAlignment.Center;
        SetLeft(_label, (_base - _label.Width) / 2);
        SetTop(_label, _base + 4 + 2);
        _grow.CenterX = _base / 2;
        _grow.CenterY = _base / 2;
        _body.RenderTransform = _grow;
        // After a rebuild the scale and label drop snap to their targets, cancelling any running
        // speak animation.
        Speak(immediate: true);
    }

    void Speak(bool immediate = false)
    {
        // Growth happens only while speaking, with motion on, and for circles under 240 across.
        double scale = _speaking && _motion && _base < 240 ? Theme.CallSpeakerScale : 1;
        _halo.Set(_speaking, _level);
        // The first term is how far the scaled bottom edge moves down; the second adds room while
        // speaking, e.g. Base 160 and a scale of 1.1 give 8 + 24.2 = 32.2.
        double drop = (scale - 1) * _base / 2 + (_speaking ? 22 * _base / 160 * scale : 0);
        _speakStory?.Stop();
        _speakStory = null;
        if (immediate || !_motion)
        {
            _grow.ScaleX = scale;
            _grow.ScaleY = scale;
            _labelDrop.Y = drop;
            return;
        }
        var story = new Storyboard();
        Animate(story, _grow, "ScaleX", scale);
        Animate(story, _grow, "ScaleY", scale);
        Animate(story, _labelDrop, "Y", drop);
        // A story replaced by a newer one ignores its own completion; the current one stops and
        // then writes the final values directly.
        story.Completed += (_, _) =>
        {
            if (_speakStory != story) return;
            _speakStory = null;
            story.Stop();
            _grow.ScaleX = scale;
            _grow.ScaleY = scale;
            _labelDrop.Y = drop;
        };
        _speakStory = story;
        story.Begin();
    }

    /// <summary>Idle breathing: each circle has its own phase, seeded from creation
    /// order, so the room does not all float as one machine. Motion-off skips it.</summary>
    void Drift()
    {
        // Seeds are 17, 7936, 15855 and so on for successive circles, giving each its own
        // amplitude, period and delay.
        var rng = new Random(_phase++ * 7919 + 17);
        var story = new Storyboard();
        foreach (var prop in new[] { "TranslateX", "TranslateY" })
        {
            double amp = Theme.CallDriftMin + rng.NextDouble() * (Theme.CallDriftMax - Theme.CallDriftMin);
            // The period falls between the minimum and the maximum, excluding the maximum.
            int period = Theme.CallDriftPeriodMinMs + rng.Next(Theme.CallDriftPeriodMaxMs - Theme.CallDriftPeriodMinMs);
            var a = new DoubleAnimation
            {
                From = -amp, To = amp, Duration = TimeSpan.FromMilliseconds(period / 2d),
                AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever,
                BeginTime = TimeSpan.FromMilliseconds(rng.Next(period / 2)),
                EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut },
            };
            Storyboard.SetTarget(a, _drift);
            Storyboard.SetTargetProperty(a, prop);
            story.Children.Add(a);
        }
        _driftStory = story;
        story.Begin();
    }

    /// <summary>
    /// Stopping the storyboard also releases it, so a stopped circle holds no drift animation.
    /// </summary>
    public void StopDrift() { _driftStory?.Stop(); _driftStory = null; }

    static void Animate(Storyboard story, DependencyObject target, string property, double value)
    {
        // BackEase with amplitude 0.3 overshoots the target slightly before settling.
        var a = new DoubleAnimation { To = value, Duration = TimeSpan.FromMilliseconds(Theme.CallSpeakerGrowMs), EasingFunction = new BackEase { Amplitude = 0.3, EasingMode = EasingMode.EaseOut } };
        Storyboard.SetTarget(a, target);
        Storyboard.SetTargetProperty(a, property);
        story.Children.Add(a);
    }
}
