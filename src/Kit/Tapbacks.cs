/*
 * Builds the fan of reaction pills that sits over a message bubble, leaning right or left. Fan
 * measures each shown reaction's face, places its pill, and for the first pill adds a trail of two
 * dots. It also adds a "+n" pill for any reactions beyond the limit. All outlines are gathered as
 * layers and then carved so each one leaves a halo gap around the ones before it. Each pill's
 * canvas gets a tap handler, focus and a flyout listing names, and may play a pop animation.
 */
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

static class Tapbacks
{
    // A reaction as shown: at most three sit in a fan over the bubble, the
    // rest fold into a "+n" pill
    public sealed record Item(string Key, string Emoji, uint Count, bool Mine, Action OnClick, string[] Names);

    /// <summary>
    /// Shape is what gets filled, Grown is the same outline widened by the halo and cut out of
    /// later layers, and Box is the canvas that receives the filled path.
    /// </summary>
    sealed record Layer(Cut Shape, Cut Grown, Microsoft.UI.Xaml.Media.Brush Fill, Canvas Box);

    /// <summary>
    /// Read by Pop so the system setting for animations is respected.
    /// </summary>
    static readonly Windows.UI.ViewManagement.UISettings Motion = new();

    public static Canvas Fan(IReadOnlyList<Item> items, bool toRight, Func<Item, bool> pop, string whoReacted, out List<Cut> cuts)
    {
        var box = new Canvas { Width = 0, Height = 0, HorizontalAlignment = toRight ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        var shown = items.Take(Theme.TapbackMax).ToList();
        // With five reactions and a limit of three, more is 2 and the last pill reads "+2".
        int more = items.Count - shown.Count;

        int toward = toRight ? 1 : -1;
        double d = Theme.Tapback, halo = 2, sag = 1.5;
        var layers = new List<Layer>();
        var pills = new List<(Item, Canvas, UIElement, double, double)>();

        for (int i = 0; i < shown.Count; i++)
        {
            var item = shown[i];
            bool shared = item.Count > 1;
            var face = Face(item, shared);
            face.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
            // A shared reaction widens to fit its count, but never below the round size d.
            double w = shared ? Math.Max(d, face.DesiredSize.Width) : d;
            // Pill centres are 18 apart, starting 8 back against the lean: leaning right gives -8,
            // 10, 28.
            double cx = toward * (18 * i - 8), cy = -7;
            // Leaning left anchors the pill's right edge, so a wider pill grows away from the
            // lean.
            double left = toRight ? cx - d / 2 : cx + d / 2 - w, top = cy - d / 2;

            var own = new Canvas { Width = 0, Height = 0, Background = null };
            layers.Add(new(
                Cutout.RoundedRect(left, top, w, d, d / 2),
                Cutout.RoundedRect(left - halo, top - halo, w + halo * 2, d + halo * 2, d / 2 + halo),
                item.Mine ? Theme.PlasticWhite() : Theme.PlasticDark(),
                own));
            face.Width = w;
            face.Height = d;
            Canvas.SetLeft(face, left);
            Canvas.SetTop(face, top);
            pills.Add((item, own, face, cx, cy));

            // And a trail away from whichever way the pill leans
            if (i == 0)
            {
                double ex = toRight ? left + w - d / 2 : left + d / 2, from = toRight ? 0.7071 : -0.7071;
                double h = d / 2;
                // The first dot's centre sits half its size past the pill's radius, pulled back by
                // sag so it overlaps the pill. The second dot follows after the gap.
                double r1 = Theme.TapbackDot, r2 = Theme.TapbackDotSmall, at1 = h + r1 / 2 - sag, at2 = at1 + r1 / 2 + Theme.TapbackDotGap + r2 / 2;
                foreach (var (r, at) in new[] { (r1, at1), (r2, at2) })
                {
                    // The 0.7071 factors place both dots along a 45° diagonal going downward.
                    double cxx = ex + from * at, cyy = cy + 0.7071 * at;
                    layers.Add(new(
                        Cutout.Circle(cxx, cyy, r / 2),
                        Cutout.Circle(cxx, cyy, r / 2 + sag),
                        item.Mine ? Theme.PlasticWhite() : Theme.PlasticDark(),
                        own));
                }
            }
        }
        Canvas? addPop = null; UIElement? addPill = null;
        if (more > 0)
        {
            var label = Pieces.Words("+" + more.ToString(System.Globalization.CultureInfo.CurrentCulture), 12, Theme.Text, 600);
            label.HorizontalAlignment = HorizontalAlignment.Center;
            label.VerticalAlignment = VerticalAlignment.Center;
            label.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
            double dd = Theme.TapbackMore, w = Math.Max(dd + 8, label.DesiredSize.Width + 14);
            // Here cy already holds the top edge, so the "+n" pill is centred at -7 like the
            // others.
            double cx = toward * (18 * shown.Count - 8), left = toRight ? cx - dd / 2 : cx + dd / 2 - w, cy = -7 - dd / 2, top = cy;
            var own = new Canvas { Width = 0, Height = 0 };
            var pill = new Grid { Width = w, Height = dd, Children = { label } };
            Canvas.SetLeft(pill, left);
            Canvas.SetTop(pill, top);
            layers.Add(new(Cutout.RoundedRect(left, top, w, dd, dd / 2), Cutout.RoundedRect(left - halo, top - halo, w + halo * 2, dd + halo * 2, dd / 2 + halo), Theme.PlasticDark(), own));
            addPop = own;
            addPill = pill;
        }
        // Each layer is filled minus the grown outlines of all earlier layers. Lower-index pills
        // therefore stay whole, and later ones are carved to leave a halo gap.
        for (int i = layers.Count - 1; i >= 0; i--)
        {
            var layer = layers[i];
            var shape = new Path
            {
                Data = Cutout.Subtract(layer.Shape, layers.Take(i).Select(l => l.Grown)),
                Fill = layer.Fill,
            };
            layer.Box.Children.Add(shape);
        }
        if (addPop is not null && addPill is not null)
        {
            addPop.Children.Add(addPill);
            box.Children.Add(addPop);
        }

        // Added last to first, so the first pill is drawn on top of the others.
        for (int i = pills.Count - 1; i >= 0; i--)
        {
            var (item, own, view, cx, cy) = pills[i];
            own.Children.Add(view);
            if (item.Names.Length > 0)
                own.ContextFlyout = Names(whoReacted, item.Names);
            // Handling the tap stops it from also reaching the bubble underneath.
            own.Tapped += (_, e) => { e.Handled = true; item.OnClick(); };
            Pieces.Focusable(own, item.OnClick, item.Emoji);
            box.Children.Add(own);
            // The canvas sits at origin zero, so cx and cy are the pill's centre for the scale.
            if (pop(item)) Pop(own, cx, cy);
        }
        // Returns every layer's halo outline, including the dots and the "+n" pill.
        cuts = layers.Select(l => l.Grown).ToList();
        return box;
    }

    static StackPanel Face(Item item, bool shared)
    {
        // Side padding is added only when a count follows the emoji.
        var face = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 3, Padding = new(shared ? 9 : 0, 0, shared ? 10 : 0, 0), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        face.Children.Add(new TextBlock { Text = item.Emoji, FontFamily = Theme.Emoji, FontSize = Theme.TapbackEmoji, VerticalAlignment = VerticalAlignment.Center, TextLineBounds = TextLineBounds.Tight });
        if (shared)
        {
            // On a pill that is mine the count uses the colour meant for the light fill.
            var count = Pieces.Words(item.Count.ToString(System.Globalization.CultureInfo.CurrentCulture), Theme.TapbackCount, item.Mine ? Theme.OnLight : Theme.Text, 600);
            count.VerticalAlignment = VerticalAlignment.Center;
            face.Children.Add(count);
        }
        return face;
    }

    // Grows from 60 % to full size about the pill's own centre
    static void Pop(FrameworkElement view, double cx, double cy)
    {
        // When system animations are off, the pill just appears at full size.
        if (!Motion.AnimationsEnabled) return;
        var t = new Microsoft.UI.Xaml.Media.ScaleTransform { CenterX = cx, CenterY = cy, ScaleX = Theme.TapbackPopFrom, ScaleY = Theme.TapbackPopFrom };
        view.RenderTransform = t;
        var story = new Microsoft.UI.Xaml.Media.Animation.Storyboard();
        foreach (var prop in new[] { "ScaleX", "ScaleY" })
        {
            // The back ease overshoots slightly past full size before it settles.
            var a = new Microsoft.UI.Xaml.Media.Animation.DoubleAnimation { From = Theme.TapbackPopFrom, To = 1, Duration = TimeSpan.FromMilliseconds(Theme.TapbackPopMs), EasingFunction = new Microsoft.UI.Xaml.Media.Animation.BackEase { Amplitude = 0.5, EasingMode = Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseOut } };
            Microsoft.UI.Xaml.Media.Animation.Storyboard.SetTarget(a, t);
            Microsoft.UI.Xaml.Media.Animation.Storyboard.SetTargetProperty(a, prop);
            story.Children.Add(a);
        }
        story.Begin();
    }

    static Microsoft.UI.Xaml.Controls.Flyout Names(string title, string[] names)
    {
        var list = new StackPanel { Spacing = 6, MinWidth = 180 };
        list.Children.Add(Pieces.Words(title, 13, Theme.TextSecondary, 600));
        foreach (var n in names) list.Children.Add(Pieces.Words(n, 15, Theme.Text));
        // The list scrolls once it is taller than 320.
        return new() { Content = PopupScale.Content(new ScrollViewer { Content = list, MaxHeight = 320, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }) };
    }

    // A reaction's text may end in its count after a space, as in "❤️ 2"; that
    // count is dropped
    public static string EmojiOf(string text, uint count)
    {
        // Unshared reactions are returned untouched. The suffix uses invariant digits, so "❤️ 2"
        // with count 2 gives "❤️", while "❤️ 12" with count 2 stays as it is.
        if (count <= 1) return text;
        string n = " " + count.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return text.EndsWith(n, StringComparison.Ordinal) ? text[..^n.Length] : text;
    }
}
