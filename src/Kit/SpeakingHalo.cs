using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;
using Colors = Microsoft.UI.Colors;

namespace FenteLix.Kit;

/// <summary>
/// A glowing aura around a speaker: a soft radial glow plus a ring of katakana glyphs around the avatar,
/// lit by comet heads that sweep round the ring and turn faster the louder the speaker is.
///
/// Under Reduce Motion the ring stays still and only the glow breathes slowly.
///
/// The frame clock runs only while the speaker is shown speaking and the halo is loaded.
/// </summary>
internal sealed class SpeakingHalo : Canvas
{
    private static readonly Random Chance = new();
    /// <summary>Digits and the half-width katakana block.</summary>
    private const string Code = "0123456789ｦｧｨｩｪｫｬｭｮｯｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝ";
    /// <summary>An idle glyph's opacity — a little above zero, so the ring reads as text rather than a gap.</summary>
    private const double Dim = 0.14;

    /// <summary>Whether the comets sweep and glyphs flicker; false under Reduce Motion.</summary>
    private readonly bool _motion;
    private readonly Ellipse _glow = new() { IsHitTestVisible = false };
    private readonly List<TextBlock> _glyphs = [];
    private readonly Stopwatch _clock = new();

    private double _circle;
    /// <summary>Where in its turn the comet is, in radians — kept between frames so a resize does not make it jump.</summary>
    private double _phase;
    private double _last;
    private float _level;
    private bool _speaking;
    private bool _hooked;

    public SpeakingHalo(bool motion)
    {
        _motion = motion;
        IsHitTestVisible = false;
        Visibility = Visibility.Collapsed;
        Children.Add(_glow);
        Loaded += (_, _) => Hook();
        Unloaded += (_, _) => Unhook();
    }

    /// <summary>Re-layout when the avatar's on-screen size changes (window resize / display scale).</summary>
    public void Size(double circle)
    {
        // A rebuild recreates every glyph and picks new characters, so changes under half a pixel
        // are ignored.
        if (Math.Abs(circle - _circle) < 0.5)
        {
            return;
        }
        _circle = circle;
        Width = circle;
        Height = circle;

        // Glyphs ride just outside the avatar; the glow spreads a little further.
        var s = circle / 160d;
        // Sizes scale from a 160 px avatar: circle 160 gives s 1, r 80, glyphRadius 13 and
        // glowReach 80 + 13 + 14 = 107.
        var r = circle / 2d;
        var glyphRadius = 13 * s;
        // The 0.6 floor keeps at least 8.4 px of glow on small avatars.
        var glowReach = r + glyphRadius + 14 * Math.Max(0.6, s);

        _glow.Width = glowReach * 2;
        _glow.Height = glowReach * 2;
        SetLeft(_glow, r - glowReach);
        SetTop(_glow, r - glowReach);
        // Clear at the centre, brightest at the avatar's edge (80 / 107 ≈ 0.75 above) and fading
        // out at the rim.
        _glow.Fill = new RadialGradientBrush
        {
            GradientStops =
            {
                new GradientStop { Color = Colors.Transparent, Offset = 0 },
                new GradientStop { Color = Color.FromArgb(140, 255, 255, 255), Offset = r / glowReach },
                new GradientStop { Color = Colors.Transparent, Offset = 1 },
            },
        };

        // Only the glyphs are replaced; the glow ellipse stays as the first child.
        foreach (var t in _glyphs)
        {
            Children.Remove(t);
        }
        _glyphs.Clear();
        var size = Math.Max(7, 9 * s);

        // Reach scales with the avatar; count scales with the ring's circumference
        // so neighbour gaps stay about the same.
        var radius = r + glyphRadius;
        // For a 160 px avatar: 2π × 93 / 10.35 ≈ 56 glyphs. Never fewer than 12.
        var count = Math.Max(12, (int)(2 * Math.PI * radius / (size * 1.15)));
        for (int i = 0; i < count; i++)
        {
            // Angle 0 is to the right and increases clockwise, since screen y points down.
            var angle = 2 * Math.PI * i / count;
            var glyph = new TextBlock
            {
                Text = Code[Chance.Next(Code.Length)].ToString(),
                FontFamily = Theme.Mono,
                FontSize = size,
                Width = size * 1.2,
                Height = size * 1.4,
                TextAlignment = TextAlignment.Center,
                Foreground = Theme.Brush(Theme.Text),
                Opacity = Dim,
                RenderTransformOrigin = new Point(0.5, 0.5),
                // Each glyph's position and rotation are set once here; DrawFrame only changes Opacity and Text.
                RenderTransform = new RotateTransform { Angle = angle * 180 / Math.PI + 90 },
            };
            // Left and top are offset by half the glyph box, so its centre lies on the ring.
            SetLeft(glyph, r + radius * Math.Cos(angle) - glyph.Width / 2);
            SetTop(glyph, r + radius * Math.Sin(angle) - glyph.Height / 2);
            _glyphs.Add(glyph);
            Children.Add(glyph);
        }
        // Passing dt 0 lights the new glyphs at the current phase without flickering any of them.
        DrawFrame(0);
    }

    /// <summary>Show the aura while the noise gate is open; scale its light with how loud.</summary>
    public void Set(bool speaking, float level)
    {
        // The level is stored on every call, even when speaking is unchanged, so speed follows
        // loudness while talking.
        _level = Math.Clamp(level, 0f, 1f);
        if (speaking == _speaking)
        {
            return;
        }
        _speaking = speaking;
        Visibility = speaking ? Visibility.Visible : Visibility.Collapsed;
        if (speaking)
        {
            Hook();
        }
        else
        {
            Unhook();
        }
    }

    /// <summary>Subscribe only when speaking AND loaded — a Collapsed element still ticks CompositionTarget.Rendering.</summary>
    private void Hook()
    {
        if (_hooked || !_speaking || !IsLoaded)
        {
            return;
        }
        _hooked = true;
        // Resetting the clock keeps the time spent unhooked out of the first dt; _phase carries on
        // from where it stopped.
        _clock.Restart();
        _last = 0;
        CompositionTarget.Rendering += Frame;
    }

    private void Unhook()
    {
        if (!_hooked)
        {
            return;
        }
        _hooked = false;
        CompositionTarget.Rendering -= Frame;
    }

    private void Frame(object? sender, object e)
    {
        var now = _clock.Elapsed.TotalSeconds;
        var dt = now - _last;
        _last = now;

        if (!_motion)
        {
            // Without motion the glow only breathes slowly.
            _glow.Opacity = 0.75 + 0.25 * Math.Sin(now * Math.PI);
            return;
        }

        // Louder speakers turn faster.
        var period = 12.0 - 9.0 * _level;
        // Wrapped into [0, 2π) so the phase never grows without bound.
        _phase = (_phase + dt * 2 * Math.PI / period) % (2 * Math.PI);
        DrawFrame(dt);
    }

    /// <summary>Lights each glyph by how far it trails one of the comet heads sweeping round the ring; glyphs
    /// near a head occasionally change character while the clock runs.</summary>
    private void DrawFrame(double dt)
    {
        var count = _glyphs.Count;
        // Before the first Size there are no glyphs to draw.
        if (count == 0)
        {
            return;
        }
        // Four heads, 90° apart, each with a trail of 0.75 of that gap (67.5°).
        var trail = 2 * Math.PI / Theme.CallHaloHeads * 0.75;
        for (int i = 0; i < count; i++)
        {
            var angle = 2 * Math.PI * i / count;
            var lit = Dim;
            // How far behind each head this glyph is, in radians.
            for (int t = 0; t < Theme.CallHaloHeads; t++)
            {
                var at = _phase + 2 * Math.PI * t / Theme.CallHaloHeads;
                // C# % keeps the dividend's sign, so adding 2π and taking % again brings any
                // difference into [0, 2π).
                var behind = (((at - angle) % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
                if (behind < trail)
                {
                    // Full brightness at a head, easing to Dim at the trail's end; halfway down it
                    // is 0.14 + 0.86 × 0.5^1.6 ≈ 0.42. Where trails overlap, the brighter one
                    // wins.
                    lit = Math.Max(lit, Dim + (1 - Dim) * Math.Pow(1 - behind / trail, 1.6));
                }
            }
            var text = _glyphs[i];
            text.Opacity = lit;

            // Only glyphs right under a head flicker.
            if (dt > 0 && lit > 0.9 && Chance.NextDouble() < 0.25)
            {
                text.Text = Code[Chance.Next(Code.Length)].ToString();
            }
        }
    }
}
