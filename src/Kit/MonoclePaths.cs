namespace FenteLix.Kit;

/// <summary>The monocle's vector shapes.</summary>
internal static class MonoclePaths
{
    // The chain catching the frame.
    public const string Chain = "M846 784 C870 870 846 960 880 1090";

    // The two shines — a long curve with a short one under it.
    public const string ShineLong = "M735 700 A56 56 0 0 1 778 664";
    public const string ShineShort = "M742 726 A48 48 0 0 1 742 712";

    /// <summary>
    /// Same point as RabbitPaths.EyeX and EyeY, so the lens sits over the eye. Move them together.
    /// </summary>
    public const double CenterX = 788;
    public const double CenterY = 718;
    public const double Radius = 78;
    public const double RimWidth = 20;
    public const double InnerRadius = 70;
    public const double InnerWidth = 3;
    public const double LensOpacity = 0.14; // the fill is a tint, not a pane of glass
    public const double GlintWidth = 8;
    public const double GlintDash = 30;

    /// <summary>
    /// The ring centre is the Chain path's start (846, 784). Change them together.
    /// </summary>
    public const double RingX = 846;
    public const double RingY = 784;
    public const double RingRadius = 12;
    public const double RingWidth = 7;
    public const double ChainWidth = 10;
    public const double ChainGap = 17; // breathing room around the bead

    /// <summary>
    /// The bead centre is the Chain path's end (880, 1090).
    /// </summary>
    public const double BeadX = 880;
    public const double BeadY = 1090;
    public const double BeadRadius = 15;

    public const double ShineLongWidth = 10;
    public const double ShineLongOpacity = 0.9;
    public const double ShineShortWidth = 7;
    public const double ShineShortOpacity = 0.7;

    /// <summary>
    /// Read as ARGB, the leading FF is full alpha. Any see-through look comes from the opacity
    /// constants.
    /// </summary>
    public const uint RimColor = 0xFF1C1C1E;
    public const uint InnerColor = 0xFF636366;
    public const uint LensColor = 0xFF3A3A3C;
    public const uint GlintColor = 0xFFD1D1D6;
    public const uint ChainColor = 0xFFA1A1A6;
}
