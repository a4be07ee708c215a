using Microsoft.UI.Xaml.Media;

namespace FenteLix.Kit;

// Subtracts convex polygons from any closed outline and hands the result back as
// native WinUI path geometry.
//
// Nothing is rasterised.
internal static class Cutout
{
    // Arc length per straight segment.
    const double Step = 1.5;

    // A full circle as a closed polygon.
    public static Cut Circle(double cx, double cy, double r)
    {
        // About one vertex per 1.5 units of circumference, kept between 16 and 256. r = 10 gives
        // ceil(62.83 / 1.5) = 42 vertices, and r = 100 reaches the 256 cap.
        int n = Math.Clamp((int)Math.Ceiling(2 * Math.PI * r / Step), 16, 256);
        var p = new Windows.Foundation.Point[n];
        for (int i = 0; i < n; i++)
        {
            double t = 2 * Math.PI * i / n;
            p[i] = new(cx + r * Math.Cos(t), cy + r * Math.Sin(t));
        }
        return new(p);
    }

    public static Cut RoundedRect(double x, double y, double w, double h, double radius)
    {
        // The radius stays between 0 and half the shorter side, so opposite corners can meet but
        // never overlap.
        double r = Math.Max(0, Math.Min(radius, Math.Min(w, h) / 2));
        var pts = new List<Windows.Foundation.Point>();
        // k segments per quarter turn, at least 2. r = 10 gives ceil(15.71 / 1.5) = 11, so each
        // corner adds 12 points and the outline has 48.
        int k = Math.Clamp((int)Math.Ceiling(Math.PI / 2 * r / Step), 2, 64);
        void Corner(double cx, double cy, double from)
        {
            // Both ends of each quarter arc are kept, and the straight sides are the gaps between
            // corners. With r = 0 each corner is k + 1 copies of one point.
            for (int i = 0; i <= k; i++)
            {
                double t = from + Math.PI / 2 * i / k;
                pts.Add(new(cx + r * Math.Cos(t), cy + r * Math.Sin(t)));
            }
        }
        // Each corner starts at the angle where the previous one ended, so the outline keeps one
        // winding.
        Corner(x + w - r, y + r, -Math.PI / 2);
        Corner(x + w - r, y + h - r, 0);
        Corner(x + r, y + h - r, Math.PI / 2);
        Corner(x + r, y + r, Math.PI);
        return new(pts.ToArray());
    }

    // A WinUI figure flattened into a vertex list: lines stand for themselves,
    // béziers are sampled at twelve points, arcs are walked at the same step as
    // the holes.
    public static List<Windows.Foundation.Point> Flatten(PathFigure figure)
    {
        // The start point is not repeated at the end, even for a closed figure.
        var points = new List<Windows.Foundation.Point> { figure.StartPoint };
        var at = figure.StartPoint;
        foreach (var segment in figure.Segments)
        {
            // Segment kinds with no case here add no points and leave the current point where it
            // was.
            switch (segment)
            {
                case LineSegment line:
                    points.Add(line.Point);
                    at = line.Point;
                    break;
                case BezierSegment c:
                    // Sampling starts at 1 because the segment's start is already in the list. The
                    // twelfth sample equals Point3.
                    for (int i = 1; i <= 12; i++)
                    {
                        double t = i / 12d, u = 1 - t;
                        points.Add(new(
                            u * u * u * at.X + 3 * u * u * t * c.Point1.X + 3 * u * t * t * c.Point2.X + t * t * t * c.Point3.X,
                            u * u * u * at.Y + 3 * u * u * t * c.Point1.Y + 3 * u * t * t * c.Point2.Y + t * t * t * c.Point3.Y));
                    }
                    at = c.Point3;
                    break;
                case ArcSegment a:
                    // Approximation: treated as circular, with the size's width as radius.
                    if (a.IsLargeArc)
                    {
                        // A large arc is traced as two halves, each under a half turn, joined at
                        // its midpoint on the far side of the chord.
                        double dx = a.Point.X - at.X, dy = a.Point.Y - at.Y, r = a.Size.Width;
                        double chord = Math.Sqrt(dx * dx + dy * dy);
                        if (chord >= 1e-6 && r >= 1e-6)
                        {
                            int sign = a.SweepDirection == SweepDirection.Clockwise ? 1 : -1;
                            double off = Math.Sqrt(Math.Max(0, r * r - chord * chord / 4)) + r;
                            var mid = new Windows.Foundation.Point(
                                (at.X + a.Point.X) / 2 + sign * (dy / chord) * off,
                                (at.Y + a.Point.Y) / 2 - sign * (dx / chord) * off);
                            Arc(points, at, mid, r, a.SweepDirection == SweepDirection.Clockwise);
                            at = mid;
                        }
                    }
                    Arc(points, at, a.Point, a.Size.Width, a.SweepDirection == SweepDirection.Clockwise);
                    at = a.Point;
                    break;
            }
        }
        return points;
    }

    // SVG's endpoint parameterisation, Implementation notes F.6.5, for a circular arc.
    static void Arc(List<Windows.Foundation.Point> points, Windows.Foundation.Point from,
        Windows.Foundation.Point to, double r, bool clockwise)
    {
        double dx = to.X - from.X, dy = to.Y - from.Y;
        double chord = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length chord or radius cannot place a centre, so the arc becomes a step to the
        // end point.
        if (chord < 1e-6 || r < 1e-6) { points.Add(to); return; }
        // Distance from the chord's midpoint to the centre. Clamping at zero puts the centre on
        // the midpoint when the radius is under half the chord.
        double half = Math.Sqrt(Math.Max(0, r * r - chord * chord / 4));
        double nx = -dy / chord, ny = dx / chord;
        // For a clockwise arc the centre lies to our right of the chord. We are in a
        // frame where Y points down, so positive Math.Atan2 is clockwise.
        int sign = clockwise ? 1 : -1;
        double cx = (from.X + to.X) / 2 + sign * nx * half;
        double cy = (from.Y + to.Y) / 2 + sign * ny * half;
        double a0 = Math.Atan2(from.Y - cy, from.X - cx);
        double a1 = Math.Atan2(to.Y - cy, to.X - cx);
        // Clockwise sweeps end up in [0, 2π) and anticlockwise ones in (-2π, 0].
        if (clockwise && a1 < a0) a1 += 2 * Math.PI;
        if (!clockwise && a1 > a0) a1 -= 2 * Math.PI;
        // A quarter turn of radius 20 gives ceil(31.42 / 1.5) = 21 segments.
        int n = Math.Clamp((int)Math.Ceiling(Math.Abs(a1 - a0) * r / Step), 1, 128);
        for (int i = 1; i <= n; i++)
        {
            double t = a0 + (a1 - a0) * i / n;
            points.Add(new(cx + r * Math.Cos(t), cy + r * Math.Sin(t)));
        }
    }

    // A single shape.
    public static Geometry Subtract(Cut shape, IEnumerable<Cut> cuts, Windows.Foundation.Rect? bounds = null)
        => Subtract(new[] { shape.Outline.ToList() }, cuts, bounds);

    // Every shape is cut by each cut in turn.
    public static Geometry Subtract(IEnumerable<List<Windows.Foundation.Point>> shapes,
        IEnumerable<Cut> cuts, Windows.Foundation.Rect? bounds = null)
    {
        // Each shape is copied, so the caller's lists are never altered.
        var subject = shapes.Select(s => s.ToList()).ToList();

        foreach (var hole in cuts)
        {
            // Pieces left by this cut are the subjects of the next one. Cuts that sit wholly
            // inside a shape come back as rings of their own; drawn beside the shape under the
            // even-odd rule, each opens a hole. Those rings are pieces too, so a later cut that
            // overlaps a hole, or takes away the shape around it, cuts the ring as well.
            var carried = new List<List<Windows.Foundation.Point>>();
            foreach (var place in subject)
            {
                var (stays, docked) = SubtractOne(place, hole.Outline);
                if (stays != null) carried.Add(stays);
                if (docked != null) carried.Add(docked);
            }
            subject = carried;
        }

        var geometry = new PathGeometry { FillRule = FillRule.EvenOdd };
        foreach (var ring in subject)
        {
            if (ring.Count < 3) continue;
            var figure = new PathFigure { StartPoint = ring[0], IsClosed = true, IsFilled = true };
            var segment = new PolyLineSegment();
            // IsClosed supplies the edge back to ring[0].
            for (int i = 1; i < ring.Count; i++) segment.Points.Add(ring[i]);
            figure.Segments.Add(segment);
            geometry.Figures.Add(figure);
        }
        if (bounds is { } b)
            foreach (var p in new[] { new Windows.Foundation.Point(b.Left, b.Top), new(b.Right, b.Bottom) })
            {
                // A zero-size figure at each corner, so the geometry spans the bounds.
                var figure = new PathFigure { StartPoint = p, IsClosed = true, IsFilled = true };
                figure.Segments.Add(new LineSegment { Point = p });
                geometry.Figures.Add(figure);
            }
        return geometry;
    }

    static double Cross(double ax, double ay, double bx, double by) => ax * by - ay * bx;

    /// <summary>
    /// Shoelace formula, where the sign gives the winding. The square (0,0), (1,0), (1,1), (0,1)
    /// gives +1.
    /// </summary>
    static double Area(IReadOnlyList<Windows.Foundation.Point> p)
    {
        double s = 0;
        for (int i = 0; i < p.Count; i++)
        {
            var q = p[(i + 1) % p.Count];
            s += Cross(p[i].X, p[i].Y, q.X, q.Y);
        }
        return s / 2;
    }

    // Whether a point lies inside or on a convex polygon of either winding.
    static bool InsideConvex(Windows.Foundation.Point[] q, Windows.Foundation.Point p)
    {
        // The first nonzero turn sets the side, and any later opposite turn means outside. Points
        // on an edge's line count as inside.
        int side = 0;
        for (int i = 0; i < q.Length; i++)
        {
            var a = q[i];
            var b = q[(i + 1) % q.Length];
            double d = Cross(b.X - a.X, b.Y - a.Y, p.X - a.X, p.Y - a.Y);
            int s = d > 0 ? 1 : d < 0 ? -1 : 0;
            if (s == 0) continue;
            if (side == 0) side = s;
            else if (s != side) return false;
        }
        return true;
    }

    // Even-odd ray test for an arbitrary ring.
    static bool InsidePolygon(List<Windows.Foundation.Point> p, Windows.Foundation.Point pt)
    {
        bool inside = false;
        // The division only runs when the edge straddles pt.Y, so horizontal edges never divide by
        // zero.
        for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
            if (p[i].Y > pt.Y != p[j].Y > pt.Y
                && pt.X < (p[j].X - p[i].X) * (pt.Y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                inside = !inside;
        return inside;
    }

    /// <summary>
    /// T runs along the shape's edge, and U runs along cut edge Edge.
    /// </summary>
    readonly record struct Hit(double T, int Edge, double U, Windows.Foundation.Point At);

    // Walks the shape's outline and, between entering and leaving the cut, follows
    // the cut's boundary instead. The cut has to be convex.
    static (List<Windows.Foundation.Point> stays, List<Windows.Foundation.Point> docked)
        SubtractOne(List<Windows.Foundation.Point> p, Windows.Foundation.Point[] q)
    {
        // With too few points there is no area, so the shape passes through unchanged and no hole
        // is made.
        if (p.Count < 3 || q.Length < 3) return (p, null);

        // This is a copy because Array.Reverse works in place and would otherwise change the
        // caller's outline.
        var cut = q.ToArray();
        // The cut is walked against the shape's winding, whichever way round it arrives.
        if (Math.Sign(Area(cut)) == Math.Sign(Area(p))) Array.Reverse(cut);

        // Every vertex inside the cut: nothing of the shape is left.
        int anchor = p.FindIndex(pt => !InsideConvex(cut, pt));
        // If every vertex lies in a convex cut, the whole shape does.
        if (anchor < 0) return (null, null);

        // The walk starts at a vertex outside the cut.
        var ring = p.Skip(anchor).Concat(p.Take(anchor)).ToList();
        int count = ring.Count;

        var hits = new List<Hit>[count];
        bool any = false;
        for (int i = 0; i < count; i++)
        {
            var a = ring[i]; var b = ring[(i + 1) % count];
            var list = new List<Hit>();
            double dx = b.X - a.X, dy = b.Y - a.Y;
            for (int j = 0; j < cut.Length; j++)
            {
                var s = cut[j]; var e = cut[(j + 1) % cut.Length];
                double dxs = e.X - s.X, dys = e.Y - s.Y;
                double d = Cross(dx, dy, dxs, dys);
                if (Math.Abs(d) < 1e-12) continue; // parallel to the cut's edge
                double t = Cross(s.X - a.X, s.Y - a.Y, dxs, dys) / d;
                double u = Cross(s.X - a.X, s.Y - a.Y, dx, dy) / d;
                // Half-open on both ends: a crossing exactly at a vertex is recorded
                // for the edge it starts, never for the one it ends.
                if (t < 0 || t >= 1 || u < 0 || u >= 1) continue;
                list.Add(new(t, j, u, new(a.X + dx * t, a.Y + dy * t)));
            }
            // Crossings are sorted so they are met in walking order along the edge.
            list.Sort((x, y) => x.T.CompareTo(y.T));
            hits[i] = list;
            any |= list.Count > 0;
        }
        if (!any)
            // No crossing at all: the cut either misses the shape entirely or sits
            // fully inside it, where it comes back as a hole.
            return InsidePolygon(p, cut[0]) ? (p, cut.ToList()) : (p, null);

        var r = new List<Windows.Foundation.Point>();
        bool open = false; Hit h = default;
        for (int i = 0; i < count; i++)
        {
            // Vertices passed while inside the cut are dropped.
            if (!open) r.Add(ring[i]);
            foreach (var hit in hits[i])
            {
                if (!open)
                {
                    h = hit; r.Add(hit.At); open = true;
                }
                else
                {
                    // Exiting: walk the cut from where it went in to here, unless
                    // both ends lie on the same edge in order.
                    int from = h.Edge;
                    // An exit further along the entry edge needs no cut vertices. Otherwise the
                    // walk adds cut[h.Edge + 1] through cut[hit.Edge].
                    if (from != hit.Edge || hit.U < h.U)
                    {
                        // The walk adds at most cut.Length + 1 vertices, even if the exit edge is
                        // never reached.
                        int steps = 0;
                        do
                        {
                            from = (from + 1) % cut.Length;
                            r.Add(cut[from]);
                            if (from == hit.Edge) break;
                        } while (++steps <= cut.Length);
                    }
                    r.Add(hit.At);
                    open = false;
                }
            }
        }
        // Under three points means no area is left. No hole is docked on this path.
        return (r.Count >= 3 ? r : null, null);
    }
}
