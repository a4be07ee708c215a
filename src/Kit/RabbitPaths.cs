/*
 * Holds the rabbit as SVG-style path strings in one coordinate space, with the eye circle, ear
 * pivots and bounding box in the same units.
 */
namespace FenteLix.Kit;

/// <summary>The rabbit's vector shapes and eye.</summary>
internal static class RabbitPaths
{
    // The two ears and the head.
    public const string EarBack = "M568 617 C493 545 310 440 292 320 C286 290 285 262 290 244 C345 262 478 336 543 420 C586 488 623 552 635 615 Z";
    public const string EarFront = "M635 615 C630 545 598 480 558 410 C520 342 500 280 508 220 C512 190 520 168 530 150 C610 200 746 360 740 560 Z";
    /// <summary>
    /// Head begins at EarBack's first point and ends at EarFront's last, so the outlines share
    /// seams.
    /// </summary>
    public const string Head = "M568 617 C503 640 458 705 453 805 C450 870 463 918 486 950 L430 1061 L548 1006 L720 1006 C818 1006 893 965 944 893 C983 838 973 785 933 722 C883 645 818 580 740 560 Z";

    public const double EyeX = 788;
    public const double EyeY = 718;
    public const double EyeRadius = 29;

    public const double EarBackPivotX = 601;
    public const double EarBackPivotY = 616;
    public const double EarFrontPivotX = 688;
    public const double EarFrontPivotY = 588;

    // The union of the three shapes' own extents.
    public const double BoundsLeft = 286.8;
    /// <summary>
    /// 150 is EarFront's crest; 150 plus 911 gives 1061, the Head's lowest point.
    /// </summary>
    public const double BoundsTop = 150;
    public const double BoundsWidth = 681.8;
    public const double BoundsHeight = 911;
}
