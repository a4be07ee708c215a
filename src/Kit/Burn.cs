/*
 * Burn holds burn-away timings and deterministic hash-based randomness keyed by a string id.
 * BurnFront uses these to give, for any x and time t, the y of a wavy front. The front sweeps from
 * below the bottom edge to above the top over Burn.FrontS seconds.
 */
namespace FenteLix.Kit;

/// Local burn-away parameters.
static class Burn
{
    public static double? FrozenAt { get; set; }
    public const double FrontS = 1.4;
    public const double TotalS = 2.4;
    public const double GhostFadeS = 0.45;
    public const double SettleS = 0.3;
    public const double SpillSide = 30, SpillTop = 60, SpillBottom = 50;
    /// <summary>
    /// The same id always gives the same seed; the arithmetic wraps on overflow in an unchecked
    /// context.
    /// </summary>
    public static int Seed(string id) { int h = 0; foreach (char c in id) h = h * 31 + c; return h; }
    public static double Rnd(int i, int salt, int seed) // [0,1)
    {
        int x = seed ^ (i * 668265261) ^ (salt * 374761393), h;
        _ = x = ((h = (x ^ (int)((uint)x >> 15)) * 739982445) ^ (int)((uint)h >> 12)) * 695872825;
        // The unsigned shift leaves 24 bits, so dividing by 2^24 gives a value in [0, 1).
        return ((x ^ (int)((uint)x >> 15)) >>> 8) / (double)(1 << 24);
    }
}

/// The burn curve.
internal sealed class BurnFront(double w, double h, int seed)
{
    const double CatchS = 0.12; // fire caught at the flick, before it advances
    const double Tau = Math.PI + Math.PI;

    private readonly double _spread = Math.Clamp(h * 0.35, 8, 26);
    private readonly double _amp = Math.Min(5, h * 0.12);
    private readonly double _p1 = Tau * Burn.Rnd(0, 2, seed), _p2 = Tau * Burn.Rnd(0, 3, seed), _p3 = Tau * Burn.Rnd(0, 4, seed);
    /// <summary>
    /// This equals the largest dip term plus the flicker amplitude plus 2. At the start every point
    /// lies at least 2 below H, and at the end every point lies at least 2 above 0.
    /// </summary>
    private readonly double _reach = Math.Clamp(h * 0.35, 8, 26) * 1.3 + Math.Min(5, h * 0.12) + 2;

    public double W { get; } = w;
    public double H { get; } = h;
    /// <summary>
    /// The lowest point of the curve falls between 22% and 78% of the width.
    /// </summary>
    public double X0 { get; } = w * (0.22 + 0.56 * Burn.Rnd(0, 1, seed));
    public double Y(double x, double t)
    {
        // Holds at 0 until CatchS, then reaches 1 at FrontS. For example, t = 0.76 gives age 0.5,
        // and smoothstep gives advance 0.5.
        double age = Math.Clamp((t - CatchS) / (Burn.FrontS - CatchS), 0, 1);
        double advance = age * age * (3 - 2 * age);
        double lo = H + _reach, hi = -_reach;
        double baseline = lo + (hi - lo) * advance;
        double d = (x - X0) / W;
        // The parabola in distance from X0 makes the sides lag behind; d = 0.5 gives 0.55, and the
        // value is capped at 1.3 below.
        double dip = d * d * 2.2;
        double wave1 = 0.09 * x + _p1 + 2.1 * t, wave2 = 0.23 * x + _p2 - 3.3 * t, wave3 = 0.51 * x + _p3 + 5.7 * t;
        double flicker = _amp * (0.55 * Math.Sin(wave1) + 0.3 * Math.Sin(wave2) + 0.15 * Math.Sin(wave3));
        return baseline + _spread * Math.Min(1.3, dip) + flicker;
    }
}
