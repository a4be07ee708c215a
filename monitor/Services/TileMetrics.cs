/*
 * Defines tile geometry for each size: tile width and height, grid pitch and column limits. Names
 * maps each size to its stored text, and TryParse or Parse read that text back case-insensitively,
 * with Parse defaulting to Large. Snap and Scale keep tile positions on a 20-pixel grid measured
 * from a 40,40 origin.
 */
using FenteLix.Models;

namespace FenteLix.Services;

public static class TileMetrics
{
    public const double GridSize = 20;
    public const double Left = 40;
    public const double Top = 40;

    static readonly TileSize[] AllSizes = { TileSize.Large, TileSize.Medium, TileSize.Small };
    static readonly string[] AllNames = { "LARGE", "MEDIUM", "SMALL" };

    public static IReadOnlyList<TileSize> Sizes => AllSizes;
    public static IReadOnlyList<string> Names => AllNames;

    /// <summary>
    /// Any value that isn't Medium or Small gets Large's dimensions.
    /// </summary>
    public static double Width(TileSize size) => size switch
    {
        TileSize.Medium => 220,
        TileSize.Small => 160,
        _ => 300
    };

    public static double Height(TileSize size) => size switch
    {
        TileSize.Medium => 140,
        TileSize.Small => 60,
        _ => 240
    };

    public static double PitchX(TileSize size) => size switch
    {
        TileSize.Medium => 260,
        TileSize.Small => 200,
        _ => 340
    };

    public static double PitchY(TileSize size) => size switch
    {
        TileSize.Medium => 180,
        TileSize.Small => 100,
        _ => 280
    };

    public static double GroupGap(TileSize size) => size == TileSize.Large ? 40 : 20;

    /// <summary>
    /// A size not found in the table maps to index 0, so the result is LARGE rather than an
    /// exception.
    /// </summary>
    public static string NameOf(TileSize size) => AllNames[Math.Max(0, Array.IndexOf(AllSizes, size))];

    public static TileSize? TryParse(string? name)
    {
        var n = (name ?? "").Trim();
        for (var i = 0; i < AllNames.Length; i++)
            if (string.Equals(AllNames[i], n, StringComparison.OrdinalIgnoreCase))
                return AllSizes[i];
        return null;
    }

    public static TileSize Parse(string? name) => TryParse(name) ?? TileSize.Large;

    public static double Snap(double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value)) return 0;
        // Rounds to the nearest multiple of 20 and clamps at 0: 37 becomes 40, 29 becomes 20 and
        // -15 becomes 0.
        return Math.Max(0, Math.Round(value / GridSize) * GridSize);
    }

    public static (double X, double Y) Scale(double x, double y, TileSize from, TileSize to)
    {
        if (from == to) return (Snap(x), Snap(y));
        // Stretches each offset from the origin by the ratio of the pitches: x = 380 going from
        // Large to Small gives 40 + 340 × 200 / 340 = 240.
        return (Snap(Left + (x - Left) * PitchX(to) / PitchX(from)),
                Snap(Top  + (y - Top)  * PitchY(to) / PitchY(from)));
    }

    public static int MaxColumns(TileSize size) => size switch
    {
        TileSize.Medium => 10,
        TileSize.Small => 13,
        _ => 8
    };

    /// <summary>
    /// Returns at least 3 columns and at most MaxColumns: width 1000 at Large gives floor(960 /
    /// 340) = 2, raised to 3, and width 2000 at Small gives floor(1960 / 200) = 9.
    /// </summary>
    public static int ColumnsForWidth(double viewportWidth, TileSize size) =>
        double.IsNaN(viewportWidth) || viewportWidth <= 0
            ? 3
            : Math.Clamp((int)Math.Floor((viewportWidth - Left) / PitchX(size)), 3, MaxColumns(size));
}
