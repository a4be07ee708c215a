namespace FenteLix.Kit;

/// <summary>
/// The carrot's vector outline: leaves, stem and body.
/// </summary>
internal static class CarrotPaths
{
    /// <summary>The leaf rising to the viewer's left.</summary>
    public const string LeafLeft = "M31 31 C27 22 21 15 13 11 C15 10 18 10 20 11 C25 15 29 22 33 30 Z";

    /// <summary>The middle spike of the crown.</summary>
    public const string LeafMiddle = "M31.5 30 C29.5 19 29.5 9 33 1 C35 4 36 9 36 14 C35.5 20 34.5 25 34 30 Z";

    /// <summary>The leaf rising to the viewer's right.</summary>
    public const string LeafRight = "M33 31 C37 22 43 16 51 13 C51.5 15 51 17 49.5 18.5 C44 21.5 39 26 35.5 31.5 Z";

    /// <summary>The curl that joins the crown to the body.</summary>
    public const string Stem = "M32.6 31 C33.5 24 36.5 18 41 14";

    /// <summary>The root.</summary>
    public const string Body = "M19.5 33 C19 28.5 23.5 26.5 32 26.5 C40.5 26.5 45 28.5 44.5 33 C44 47 41.5 61 38 75 C36 84 34.5 93 33.2 100.5 C32.8 103 31.2 103 30.8 100.5 C29.4 93 27.6 84 25.8 75 C22.5 61 20 47 19.5 33 Z";

    /// <summary>The glint raking down the body.</summary>
    public const string Highlight = "M23 37 C23.6 51 25.4 63 28 74";

    /// <summary>The score rings on the body.</summary>
    public const string Rings = "M24.5 42 C28 43.2 33 43.4 37.5 42.4 M27 55 C30.5 56 35 56 38.5 55.2 M28.5 67 C31 67.8 34 67.8 36.5 67.2 M30 79 C31.6 79.6 33.6 79.6 35 79.2 M31 89 C32 89.4 33 89.4 33.8 89.1";

    /// <summary>The glint's length, for the draw-on dash.</summary>
    public const double HighlightLength = 37.39;

    /// <summary>The swing, off the leaning axis.</summary>
    public const double Tilt = 38;

    /// <summary>
    /// The pivot uses the same coordinates as the outlines, so moving the paths means moving the
    /// pivot too. X 32 is midway between the body's widest edges at 19.5 and 44.5. Y 56 lies on the
    /// body, between its top at 26.5 and the tip at 103.
    /// </summary>
    public const double PivotX = 32;
    public const double PivotY = 56;

    /// <summary>The y of the carrot's tip.</summary>
    public const double TipY = 103;

    public const double ShoulderY = 22;
}
