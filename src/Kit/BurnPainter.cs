using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml.Media.Imaging;
using FenteLix.Core;

namespace FenteLix.Kit;

/// <summary>Paints one frame of a burn, premultiplied BGRA, into a WriteableBitmap.</summary>
/// <remarks>
/// The line's glyphs heat and char along the front, while the fire - smoke, falling ash,
/// flames and sparks - is born on the front at its own instant. The stage is the bubble
/// padded by 30 on either side, 60 above and 50 below.
/// </remarks>
internal sealed class BurnPainter
{
    private const double Tau = Math.PI * 2;
    /// <summary>
    /// Depths along the front's normal, in bubble units: the char band spans 14 behind the front
    /// and the glow reaches 26.
    /// </summary>
    private const double CharBand = 14, GlowBand = 26;
    private const int CharSteps = 20, GlowSteps = 14;

    private readonly byte[] _bubble;
    private readonly int _bw, _bh;
    private readonly int _seed;
    private readonly double _s;
    private readonly BurnFront _front;
    private readonly float[] _buf;
    private readonly byte[] _out;

    /// <summary>
    /// The bubble is BGRA, bubbleWidth × bubbleHeight pixels, stretched over w × h bubble units;
    /// scale turns units into device pixels.
    /// </summary>
    public BurnPainter(byte[] bubble, int bubbleWidth, int bubbleHeight,
        double w, double h, double scale, int seed)
    {
        _bubble = bubble; _bw = bubbleWidth; _bh = bubbleHeight; _s = scale;
        _seed = seed;
        _front = new(w, h, seed);
        // Example: w 200, h 40 and scale 1.5 give a 390 × 225 stage.
        PixelWidth = (int)Math.Ceiling((w + 60) * scale);
        PixelHeight = (int)Math.Ceiling((h + Burn.SpillTop + Burn.SpillBottom) * scale);
        // Both buffers hold four channels per stage pixel, and the bitmap passed to Paint must be
        // PixelWidth × PixelHeight.
        _buf = new float[PixelWidth * PixelHeight * 4];
        _out = new byte[PixelWidth * PixelHeight * 4];
    }

    public int PixelWidth { get; }
    public int PixelHeight { get; }
    public double Scale => _s;

    /// <summary>Paints the frame at <paramref name="t"/> world seconds into <paramref name="bitmap"/>, whole.</summary>
    /// <remarks>The glyphs are painted for the first 1.4 seconds only; the fire on every frame.</remarks>
    public void Paint(double t, WriteableBitmap bitmap)
    {
        // Put blends into whatever is already there, so every frame starts from transparent.
        Array.Clear(_buf);
        // Remains writes its pixels outright rather than blending, so it has to run before Fire.
        if (t < Burn.FrontS) Remains(t);
        Fire(t);
        for (int i = 0, n = _buf.Length; i < n; i += 4)
        {
            _out[i] = Byte(_buf[i + 2]);      // the float buffer is RGBA; the bitmap wants BGRA
            _out[i + 1] = Byte(_buf[i + 1]);
            _out[i + 2] = Byte(_buf[i]);
            _out[i + 3] = Byte(_buf[i + 3]);
        }
        _out.CopyTo(bitmap.PixelBuffer);
        bitmap.Invalidate();
    }

    /// <summary>Clamps to 0-1 and rounds to a byte.</summary>
    private static byte Byte(float v) => (byte)(Math.Clamp(v, 0f, 1f) * 255f + 0.5f);

    // Pixel -> bubble space: the pad is 30 wide on either side and 60 tall above.
    private double Lx(int px) => (px + 0.5) / _s - Burn.SpillSide;
    /// <summary>
    /// Pixels are sampled at their centre: at scale 2, pixel 0 maps to -29.75 across and -59.75
    /// down.
    /// </summary>
    private double Ly(int py) => (py + 0.5) / _s - Burn.SpillTop;

    private static double Cov(double v) => Math.Clamp(v, 0, 1);

    // ── remains ────────────────────────────────────────────────────────────────────────────
    /// <summary>
    /// The remains - the bubble's own pixels up to the front, with the char and the glow
    /// laid over them in bands measured along the front's normal.
    /// </summary>
    private void Remains(double t)
    {
        double w = _front.W, h = _front.H;
        double charge = 0.85 + 0.15 * Math.Sin(t * 31);     // the held charge's tremor
        var stops = new List<(double H, double W, Rgb Rgb, double P)>();
        // ── the char band right behind the front ──
        for (int i = 0; i < CharSteps; i++)
        {
            double u = (double)i / CharSteps;
            // Each char stop reaches 1.1 to either side of its depth, and its strength falls from
            // 0.94 at the front to nearly nothing at depth 14.
            stops.Add((u * CharBand, 1.1, Char, 0.94 * Math.Pow(1 - u, 1.6)));
        }
        // ── the glow reaching further back ──
        for (int i = 0; i < GlowSteps; i++)
        {
            double u = (i + 1.0) / GlowSteps;
            stops.Add((u * GlowBand, 1.9285714285714286, Carrot,
                0.16 * (1 - u)));
        }
        // The hot stops at the front come last, so they are laid over the char and the glow; all
        // three tremble with the charge.
        stops.Add((0, 2.5, Carrot, 0.7 * charge));
        stops.Add((0, 1.3, Ember, 0.95 * charge));
        stops.Add((0, 0.55, WhiteHot, charge));

        // Only the scanlines the bubble covers.
        int y0 = Math.Max(0, (int)Math.Floor(Burn.SpillTop * _s));
        int y1 = Math.Min(PixelHeight, (int)Math.Ceiling((Burn.SpillTop + h) * _s));

        for (int px = 0; px < PixelWidth; px++)
        {
            double x = Lx(px);
            if (x < 0 || x >= w) continue;                  // past the bubble
            // Nearest bubble column; the Min keeps an x just under w inside the bubble.
            int mx = Math.Min(_bw - 1, (int)(x * _bw / w));
            double front = _front.Y(x, t);
            double dfdx = _front.Y(x + 0.5, t) - _front.Y(x - 0.5, t);
            // Example: a slope of 1 gives cs ≈ 0.707, so a point 10 straight above the front lies
            // about 7 from it.
            double cs = 1 / Math.Sqrt(1 + dfdx * dfdx);     // depth along the front's normal
            for (int py = y0; py < y1; py++)
            {
                double y = Ly(py);
                if (y < 0 || y >= h) continue;
                // Coverage at the front, never a hard step.
                double a = Cov((front + 2 - y) * _s + 0.5);
                // The glyph reaches 2 past the front line and fades out over one device pixel;
                // beyond that nothing of the line is left.
                if (a <= 0) continue;
                int by = Math.Min(_bh - 1, (int)(y * _bh / h));
                int b = (by * _bw + mx) * 4;
                double glyphA = _bubble[b + 3] / 255.0 * a;
                // Transparent bubble pixels stay as the cleared buffer left them.
                if (glyphA <= 0) continue;
                // The bubble's colours are taken as already premultiplied.
                double gR = _bubble[b + 2] / 255.0 * a,
                    gG = _bubble[b + 1] / 255.0 * a, gB = _bubble[b] / 255.0 * a;
                double depth = front - y;
                // Every stop ends before depth 30 because the farthest glow stop sits at 26, so
                // deeper pixels keep the bubble's own colour.
                if (depth < 30)
                {
                    foreach (var (at, width, rgb, p) in stops)
                    {
                        // A stop's width is a half-width across the front's normal, antialiased
                        // over one device pixel.
                        double cover = Cov((width - Math.Abs(depth - at) * cs) * _s + 0.5);
                        if (cover <= 0) continue;
                        double k = Math.Clamp(p, 0, 1) * cover;
                        // The stop's colour is scaled by glyphA so the tint stays inside the
                        // glyph's own coverage.
                        gR = rgb.R * k * glyphA + gR * (1 - k);
                        gG = rgb.G * k * glyphA + gG * (1 - k);
                        gB = rgb.B * k * glyphA + gB * (1 - k);
                    }
                }
                int o = (py * PixelWidth + px) * 4;
                _buf[o] = (float)gR; _buf[o + 1] = (float)gG; _buf[o + 2] = (float)gB; _buf[o + 3] = (float)glyphA;
            }
        }
    }

    // ── fire ───────────────────────────────────────────────────────────────────────────────
    /// <summary>
    /// The fire - smoke, ash, flames and sparks - each unit born ON the front at its own
    /// instant; a unit whose birth point lies off the bubble is never drawn.
    /// </summary>
    private void Fire(double t)
    {
        double h = _front.H;
        int seed = _seed;
        double W = _front.W;

        // THE BIRTH: where the front stood at that instant, if it was on the bubble.
        double? Born(double fx, double birth)
        {
            // A unit born while the front stood more than 2 past either edge is dropped. Units
            // keep no state, so this is decided anew on every frame.
            double y = _front.Y(fx, birth);
            return y >= -2 && y <= h + 2 ? y : null;
        }

        // (0) CATCH: a short glow where the burn starts.
        if (t < 0.6)
        {
            // Rises over the first 0.12 s, holds until 0.2 s, then fades to nothing at 0.6 s, when
            // the guard above stops drawing it.
            double a = Math.Min(1, t / 0.12) * (1 - Math.Clamp((t - 0.2) / 0.4, 0, 1));
            // The catch sits on the bubble's bottom edge, at X0.
            Blob(_front.X0, h - 1, 16, 1,
                [(Ember, 0.9 * a), (Carrot, 0.4 * a), (Ember, 0)], false);
        }

        // (1) SMOKE.
        int n = (int)(W / 10) + 4;
        // Unit counts follow the width: at W 200 there are 24 smoke puffs, 28 flakes, 106 flames
        // and 34 sparks.
        for (int i = 0; i < n; i++)
        {
            // Adding i before dividing gives unit i its own slot, so births stay evenly paced: 24
            // puffs share 1.5 s, one slot every 0.0625 s.
            double birth = 0.15 + (i + Burn.Rnd(i, 10, seed)) / n * 1.5;
            double life = 1.1 + 0.5 * Burn.Rnd(i, 11, seed);
            double age = t - birth;
            if (age < 0 || age > life) continue;
            double x0 = Burn.Rnd(i, 12, seed) * W;
            if (Born(x0, birth) is not double y0) continue;

            double u = age / life;
            double x = x0 + 8 * age + 10 * u * Math.Sin(4 * age + Tau * Burn.Rnd(i, 13, seed));
            // Rises 34 per second and drifts 8 per second to the right.
            double y = y0 - 6 - 34 * age;
            // Fades in and out over its life, peaking at 0.2 halfway through.
            double a = 0.2 * Math.Sin(Math.PI * u);
            Blob(x, y, 5 + 17 * u, 1, [(Smoke, a), (Smoke, 0)], false);
        }

        // (2) ASH.
        int ns = (int)(W / 9) + 6;
        for (int i = 0; i < ns; i++)
        {
            double birth = 0.1 + (i + Burn.Rnd(i, 20, seed)) / ns * 1.35;
            double life = 0.9 + 0.5 * Burn.Rnd(i, 21, seed);
            double age = t - birth;
            if (age < 0 || age > life) continue;
            double x0 = Burn.Rnd(i, 22, seed) * W;
            if (Born(x0, birth) is not double y0) continue;

            double u = age / life;
            double x = x0 + (Burn.Rnd(i, 23, seed) - 0.5) * 30 * age
                + 7 * Math.Sin(5 * age + Tau * Burn.Rnd(i, 24, seed));
            double y = y0 + 2 + 10 * age + 80 * age * age;   // falls, faster and faster
            double r = 2 + 2.5 * Burn.Rnd(i, 25, seed);
            double rise = 1.4 + 1.2 * Burn.Rnd(i, 26, seed);
            // Spins at up to 360 degrees a second, either way.
            double rot = (Burn.Rnd(i, 27, seed) - 0.5) * 720 * age;
            double a = Math.Pow(1 - u, 0.8);
            // ash leaves the front still hot and cools within the first third of its life
            Rgb c = Rgb.Lerp(AshHot, Ash, Math.Min(1, u / 0.3));
            Flake(x, y, r, rise, rot, c, a);
        }

        // (3) FLAMES.
        int nf = (int)(W / 2.2) + 16;
        for (int i = 0; i < nf; i++)
        {
            double birth = 0.05 + (i + Burn.Rnd(i, 30, seed)) / nf * 1.4;
            double life = 0.42 + 0.3 * Burn.Rnd(i, 31, seed);
            double age = t - birth;
            if (age < 0 || age > life) continue;
            double x0 = Burn.Rnd(i, 32, seed) * W;
            // Flames test only where they were born; after that they ride the current front, not
            // their birth point.
            if (Born(x0, birth) is null) continue;

            double u = age / life;
            double x = x0 + 4 * u * Math.Sin(9 * age + Tau * Burn.Rnd(i, 33, seed))
                - (x0 - _front.X0) / W * 6 * age;          // drifts towards the catch point
            double y = _front.Y(x, t) - 3 - 30 * age - 90 * age * age;
            // Grows in over the first 1/12 s and shrinks with age; radii of 0.3 or less are
            // skipped.
            double r = (6 + 7 * Burn.Rnd(i, 34, seed)) * Math.Pow(1 - u, 0.7) * Math.Min(1, age * 12);
            if (r <= 0.3) continue;
            Rgb c = Flame(u);
            double a = 0.95 * Math.Pow(1 - u, 1.1);
            // A tinted SourceOver body first, then an additive white-hot core on top of it.
            Blob(x, y, r, 1.55, [(c, a), (c, a * 0.45), (c, 0)], false);
            Blob(x, y, r * 0.5, 1, [(WhiteHot, a * 0.8), (WhiteHot, 0)], true);
        }

        // (4) SPARKS.
        int nk = (int)(W / 7) + 6;
        for (int i = 0; i < nk; i++)
        {
            double birth = 0.1 + (i + Burn.Rnd(i, 40, seed)) / nk * 1.4;
            double life = 0.7 + 0.6 * Burn.Rnd(i, 41, seed);
            double age = t - birth;
            if (age < 0 || age > life) continue;
            double x0 = Burn.Rnd(i, 42, seed) * W;
            if (Born(x0, birth) is not double y0) continue;

            double u = age / life;
            double phase = Tau * Burn.Rnd(i, 43, seed);
            double x = x0 + (Burn.Rnd(i, 44, seed) - 0.5) * 60 * age + 6 * Math.Sin(13 * age + phase);
            // Shoots upward, and the 20·age² term slows it.
            double y = y0 - 1 - (70 + 90 * Burn.Rnd(i, 45, seed)) * age + 20 * age * age;
            double flicker = 0.6 + 0.4 * Math.Sin(40 * age + phase);
            Dot(x, y, 0.9 + 0.9 * Burn.Rnd(i, 46, seed), Rgb.Lerp(Spark, Carrot, u), (1 - u) * flicker);
        }
    }

    /// <summary>A flame's colour over its life: white-hot, ember, carrot, red, dark.</summary>
    private static Rgb Flame(double u) =>
        u < 0.18 ? Rgb.Lerp(WhiteHot, Ember, u / 0.18)
        : u < 0.45 ? Rgb.Lerp(Ember, Carrot, (u - 0.18) / 0.27)
        : u < 0.75 ? Rgb.Lerp(Carrot, FlameRed, (u - 0.45) / 0.3)
        : Rgb.Lerp(FlameRed, FlameDark, (u - 0.75) / 0.25);

    /// <summary>The pixel box (x0, x1, y0, y1) around a point, clamped to the stage.</summary>
    private (int X0, int X1, int Y0, int Y1) Box(double cx, double cy, double rx, double ry) =>
        (Math.Max(0, (int)Math.Floor((cx - rx + Burn.SpillSide) * _s)),
         Math.Min(PixelWidth, (int)Math.Ceiling((cx + rx + Burn.SpillSide) * _s) + 1),
         Math.Max(0, (int)Math.Floor((cy - ry + Burn.SpillTop) * _s)),
         Math.Min(PixelHeight, (int)Math.Ceiling((cy + ry + Burn.SpillTop) * _s) + 1));

    // ── the spend ──────────────────────────────────────────────────────────────────────────
    /// <summary>
    /// A radial gradient of evenly spaced stops over an ellipse <paramref name="r"/> wide and
    /// <c>r · stretch</c> tall; <paramref name="plus"/> adds instead of SourceOver.
    /// </summary>
    private void Blob(double cx, double cy, double r, double stretch,
        (Rgb Rgb, double A)[] stops, bool plus)
    {
        // A zero or negative radius draws nothing, which also keeps the divisions below finite.
        if (r <= 0) return;
        var (x0, x1, y0, y1) = Box(cx, cy, r, r * stretch);
        // Stops are spaced evenly along the radius, so at least two are needed.
        int segments = stops.Length - 1;
        for (int py = y0; py < y1; py++)
        {
            double dy = (Ly(py) - cy) / (r * stretch);
            for (int px = x0; px < x1; px++)
            {
                double dx = (Lx(px) - cx) / r;
                double d = Math.Sqrt(dx * dx + dy * dy);
                if (d >= 1) continue;
                double pos = d * segments;
                // Example with three stops: d 0.75 gives pos 1.5, so k is 1 and f is 0.5. The Min
                // keeps k inside the last segment.
                int k = Math.Min(segments - 1, (int)pos);
                double f = pos - k;
                Rgb c0 = stops[k].Rgb, c1 = stops[k + 1].Rgb;
                double a0 = Math.Clamp(stops[k].A, 0, 1);
                double a1 = Math.Clamp(stops[k + 1].A, 0, 1);
                double a = a0 + (a1 - a0) * f;
                if (a <= 0) continue;
                // Colours are mixed premultiplied, so a stop with alpha 0 adds no colour of its
                // own.
                Put(px, py,
                    c0.R * a0 + (c1.R * a1 - c0.R * a0) * f,
                    c0.G * a0 + (c1.G * a1 - c0.G * a0) * f,
                    c0.B * a0 + (c1.B * a1 - c0.B * a0) * f,
                    a, plus);
            }
        }
    }

    /// <summary>
    /// A flake: a rectangle <paramref name="sw"/> × <paramref name="sh"/> rotated
    /// <paramref name="degrees"/>, antialiased at its edges, SourceOver.
    /// </summary>
    private void Flake(double cx, double cy, double sw, double sh,
        double degrees, Rgb colour, double alpha)
    {
        alpha = Math.Clamp(alpha, 0, 1);
        if (alpha <= 0) return;
        // Half the diagonal bounds the flake at any angle, and the extra 1 leaves room for the
        // antialiased edge.
        double r = Math.Sqrt(sw * sw + sh * sh) / 2 + 1;
        var (x0, x1, y0, y1) = Box(cx, cy, r, r);
        double a = degrees * Math.PI / 180;
        double cos, sin;
        sin = Math.Sin(a);
        cos = Math.Cos(a);
        for (int py = y0; py < y1; py++)
        {
            double dy = Ly(py) - cy;
            for (int px = x0; px < x1; px++)
            {
                double dx = Lx(px) - cx;
                // Turns the offset into the flake's own axes.
                double lx = dx * cos + dy * sin, ly = -dx * sin + dy * cos;
                double cover = Cov((sw / 2 - Math.Abs(lx)) * _s + 0.5)
                    * Cov((sh / 2 - Math.Abs(ly)) * _s + 0.5);
                // Coverage is the product of two edge ramps, each one device pixel wide.
                if (cover <= 0) continue;
                double b = alpha * cover;
                Put(px, py, colour.R * b, colour.G * b, colour.B * b, b, false);
            }
        }
    }

    /// <summary>A bright round dot of radius <paramref name="r"/>, antialiased, SourceOver.</summary>
    private void Dot(double cx, double cy, double r, Rgb colour, double alpha)
    {
        alpha = Math.Clamp(alpha, 0, 1);
        if (alpha <= 0) return;
        // Padded by 1 for the antialiased rim.
        var (x0, x1, y0, y1) = Box(cx, cy, r + 1, r + 1);
        for (int py = y0; py < y1; py++)
        {
            double dy = Ly(py) - cy;
            for (int px = x0; px < x1; px++)
            {
                double dx = Lx(px) - cx;
                double cover = Cov((r - Math.Sqrt(dx * dx + dy * dy)) * _s + 0.5);
                if (cover <= 0) continue;
                double b = alpha * cover;
                Put(px, py, colour.R * b, colour.G * b, colour.B * b, b, false);
            }
        }
    }

    /// <summary>Accumulates one premultiplied sample into the float buffer (<c>plus</c> = additive blend).</summary>
    private void Put(int px, int py, double r, double g, double b, double a, bool plus)
    {
        int i = (py * PixelWidth + px) * 4;
        // Additive samples saturate at 1 per channel.
        if (plus)
        {
            // Additive, clamped per channel.
            _buf[i] = Math.Min(1f, _buf[i] + (float)r);
            _buf[i + 1] = Math.Min(1f, _buf[i + 1] + (float)g);
            _buf[i + 2] = Math.Min(1f, _buf[i + 2] + (float)b);
            _buf[i + 3] = Math.Min(1f, _buf[i + 3] + (float)a);
            return;
        }
        // Expects r, g and b already multiplied by a.
        float k = (float)(1 - a);   // SourceOver, premultiplied
        _buf[i] = (float)r + _buf[i] * k;
        _buf[i + 1] = (float)g + _buf[i + 1] * k;
        _buf[i + 2] = (float)b + _buf[i + 2] * k;
        _buf[i + 3] = (float)a + _buf[i + 3] * k;
    }

    private static readonly Rgb Carrot = Rgb.Of(Theme.Carrot);
    private static readonly Rgb WhiteHot = new(0xFFF4DC);                    // #FFF4DC
    private static readonly Rgb Ember = new(0xFFC27A);                       // #FFC27A
    private static readonly Rgb FlameRed = new(0xC2360C);                    // #C2360C
    private static readonly Rgb FlameDark = new(0x5A1404);                   // #5A1404
    private static readonly Rgb Char = new(0x1C0F08);                        // #1C0F08 the char
    private static readonly Rgb Spark = new(0xFFE3A6);                       // #FFE3A6
    private static readonly Rgb Smoke = new(0x6A6A70);                       // #6A6A70
    private static readonly Rgb Ash = new(0x4A4A4F);                         // #4A4A4F
    private static readonly Rgb AshHot = new(0xFF8A3A);                      // #FF8A3A ash still glowing

    private readonly record struct Rgb(double R, double G, double B)
    {
        // #RRGGBB -> channels in 0-1.
        public Rgb(uint hex) : this((hex >> 16 & 0xFF) / 255.0, (hex >> 8 & 0xFF) / 255.0, (hex & 0xFF) / 255.0) { }

        public static Rgb Of(Windows.UI.Color c) =>
            new(c.R / 255.0, c.G / 255.0, c.B / 255.0);

        public static Rgb Lerp(Rgb a, Rgb b, double f)
            => new(a.R + (b.R - a.R) * f, a.G + (b.G - a.G) * f, a.B + (b.B - a.B) * f);
    }
}
