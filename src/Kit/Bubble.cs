/*
 * Draws a message bubble as a Path on a Canvas behind a padded Border that holds the content. The
 * outline is rebuilt from the new size on every SizeChanged. If a cut provider is set, shapes from
 * it are subtracted through Cutout. Outline builds one closed clockwise figure whose tail sits
 * bottom-right for own messages and bottom-left otherwise. The padding adds Theme.BubbleTail on
 * that same side, so content never overlaps the tail.
 */
namespace FenteLix.Kit;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

/// Outline plus padding, for cards that read as separate pieces but belong together.
internal sealed class Bubble : Grid, ICuttable
{
    private readonly Path _shape = new();

    public Bubble(UIElement content, bool mine,
        bool joinAbove = false, bool joinBelow = false, bool ghost = false, bool failed = false, bool faced = false)
    {
        _mine = mine;
        _above = joinAbove;
        _below = joinBelow;
        _faced = faced;
        if (ghost)
        {
            _shape.Stroke = Theme.Brush(Theme.Hairline);
            _shape.StrokeThickness = 1;
            _shape.StrokeDashArray = [3, 3];
        }
        else
        {
            _shape.Fill = mine ? Theme.PlasticWhite() : Theme.PlasticDark();
            _shape.Stroke = Theme.Brush(mine ? Theme.C(0x1A000000) : Theme.Ink6);
            _shape.StrokeThickness = 1;
        }
        // Applied after the ghost/plain branch so the orange stroke overrides either style.
        if (failed)
        {
            _shape.Stroke = Theme.Brush(Theme.Orange);
            _shape.StrokeThickness = 1.5;
        }
        // The Canvas is added first so the outline sits behind the content and does not take part
        // in measuring it.
        Children.Add(new Canvas { Children = { _shape } });
        Children.Add(new Border
        {
            Child = content,
            Padding = new Thickness(Theme.BubblePadH + (mine ? 0 : Theme.BubbleTail), Theme.BubblePadV, Theme.BubblePadH + (mine ? Theme.BubbleTail : 0), Theme.BubblePadV)
        });
        SizeChanged += (_, e) => Draw(e.NewSize);
    }

    private Func<Size, IReadOnlyList<Cut>>? _cuts;

    public void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts)
    {
        _cuts = cuts;
        // Redraws now only if layout has already happened; otherwise the first SizeChanged draws
        // with the cuts in place.
        if (ActualWidth > 0) Draw(new Size(ActualWidth, ActualHeight));
    }

    private readonly bool _mine, _above, _below, _faced;

    /// Body outline, tail included; the stem corners tighten when the
    /// next message continues directly above or below.
    private void Draw(Size size)
    {
        Geometry body = Outline(size, _mine, _above, _below, _faced);
        IReadOnlyList<Cut>? cuts = _cuts?.Invoke(size);
        // With no cuts the untouched geometry is used. Otherwise the single figure is flattened
        // and the cuts are subtracted; the cast holds because Outline always returns a one-figure
        // PathGeometry.
        if (cuts is not { Count: > 0 }) { _shape.Data = body; return; }
        _shape.Data = Cutout.Subtract([Cutout.Flatten(((PathGeometry)body).Figures[0])], cuts);
    }

    public static Geometry Outline(Size size, bool mine, bool above, bool below, bool faced = false)
    {
        const double T = Theme.BubbleTail;
        double w = size.Width, h = size.Height;
        double bodyLeft = mine ? 0 : T, bodyWidth = w - T;
        double left = bodyLeft, right = bodyLeft + bodyWidth;
        double top = 0, bottom = h;
        // Clamping keeps opposite arcs from overlapping; for a 20-high bubble r is at most 10.
        double r = Math.Min(Theme.BubbleRadius, Math.Min(h / 2, bodyWidth / 2));
        // Joined corners use the smaller stem radius, never larger than r.
        double stem = Math.Min(Theme.BubbleRadiusJoined, r);
        double tailTop = above ? stem : r;
        double tailBottom = below ? stem : r;
        double topLeft = mine ? r : tailTop;
        double topRight = mine ? tailTop : r;
        double bottomLeft = mine ? r : tailBottom;
        double bottomRight = mine ? tailBottom : r;
        // Only the last bubble of a run, with nothing joined below, gets the pointed tail.
        bool sharpTail = !below;

        PathFigure figure = new()
        {
            StartPoint = new Point(left + topLeft, top),
            IsClosed = true, IsFilled = true,
            Segments =
            {
                Line(right - topRight, top),
                Arc(right, top + topRight, topRight),
            }
        };
        PathSegmentCollection segments = figure.Segments;
        // The right edge stops 16 above the bottom and curves out to the tip at x = w. The bottom
        // edge then resumes 14 left of the body edge.
        if (sharpTail && mine)
        {
            segments.Add(Line(right, bottom - 16));
            segments.Add(Curve(right, bottom - 5, right + 3, bottom - 0.5, w, bottom));
            segments.Add(Line(right - 14, bottom));
        }
        else
        {
            segments.Add(Line(right, bottom - bottomRight));
            segments.Add(Arc(right - bottomRight, bottom, bottomRight));
        }
        if (sharpTail && !mine && faced)
        {
            const double R = 17, W = Theme.FaceGap, Wv = R + Theme.FaceTailGap;
            double cx = left - W - R, cy = bottom - R;
            // gx and gy place both ends of the notch on a circle of radius Wv centred at (cx, cy).
            // Max(0, …) keeps gy from becoming NaN when Wv is smaller than R + W.
            double gx = Math.Sqrt(Wv * Wv - R * R);
            double gy = Math.Sqrt(Math.Max(0, Wv * Wv - (R + W) * (R + W)));
            // The bottom runs to the notch, and a counterclockwise arc bends inward up to the left
            // edge, carving a concave bite.
            segments.Add(Line(cx + gx, bottom));
            segments.Add(new ArcSegment
            {
                Point = new Point(left, cy + gy), Size = new Size(Wv, Wv),
                SweepDirection = SweepDirection.Counterclockwise
            });
        }
        else if (sharpTail && !mine)
        {
            // The bottom runs to the tip at x = 0, then curves back up to the body edge 16 above
            // the bottom.
            segments.Add(Line(0, bottom));
            segments.Add(Curve(left - 3, bottom - 0.5, left, bottom - 5, left, bottom - 16));
        }
        else
        {
            segments.Add(Line(left + bottomLeft, bottom));
            segments.Add(Arc(left, bottom - bottomLeft, bottomLeft));
        }
        segments.Add(Line(left, top + topLeft));
        segments.Add(Arc(left + topLeft, top, topLeft));
        return new PathGeometry { Figures = { figure } };
    }

    private static LineSegment Line(double x, double y) => new() { Point = new Point(x, y) };
    private static ArcSegment Arc(double x, double y, double r) => new()
    {
        Point = new Point(x, y), Size = new Size(r, r), SweepDirection = SweepDirection.Clockwise
    };
    private static BezierSegment Curve(double x1, double y1, double x2, double y2, double x, double y) => new()
    {
        Point1 = new Point(x1, y1), Point2 = new Point(x2, y2), Point3 = new Point(x, y)
    };
}
