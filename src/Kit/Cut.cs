namespace FenteLix.Kit;

// A closed outline, given as its vertices in order.
internal sealed record Cut(Windows.Foundation.Point[] Outline)
{
    /// <summary>
    /// Returns a new outline moved by (dx, dy); this one is left unchanged.
    /// </summary>
    public Cut Offset(double dx, double dy)
        => new(Outline.Select(p => new Windows.Foundation.Point(p.X + dx, p.Y + dy)).ToArray());
}
