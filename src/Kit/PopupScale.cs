using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace FenteLix.Kit;

// Popups and the dialog sheets sit outside the window's root panel, so the
// app-wide scale does not reach them.
internal static class PopupScale
{
    /// <summary>
    /// The value is read on every access, so each call sees ScalePanel.Launched as it is at that
    /// moment.
    /// </summary>
    private static double Scale => ScalePanel.Launched;

    // Scale the popups' own metrics: sizes, radii and gaps.
    public static void Install(ResourceDictionary resources)
    {
        var scale = Scale;
        // At unit scale the default popup styles are left untouched.
        if (Math.Abs(scale - 1) < 0.001) return;

        // The popup menu lays its items out in the scaled items panel when one is
        // defined in the resources.
        var menu = new Style(typeof(MenuFlyoutPresenter));
        if (resources.TryGetValue("ScaledMenuPanel", out var panel) && panel is ItemsPanelTemplate template)
            menu.Setters.Add(new Setter(ItemsControl.ItemsPanelProperty, template));
        menu.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(8 * scale)));
        menu.Setters.Add(new Setter(FrameworkElement.MaxWidthProperty, 456 * scale));
        // The style is keyed by type, so it becomes the implicit style for every presenter
        // resolving from these resources. At scale 1.25, for example, the radius is 10 and the
        // maximum width is 570.
        resources[typeof(MenuFlyoutPresenter)] = menu;

        var tooltip = new Style(typeof(ToolTip));
        tooltip.Setters.Add(new Setter(Control.FontSizeProperty, 12 * scale));
        tooltip.Setters.Add(new Setter(Control.PaddingProperty,
            new Thickness(9 * scale, 6 * scale, 9 * scale, 8 * scale)));
        tooltip.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(4 * scale)));
        tooltip.Setters.Add(new Setter(FrameworkElement.MaxWidthProperty, 320 * scale));
        resources[typeof(ToolTip)] = tooltip;
    }

    public static UIElement Content(UIElement content)
        => Math.Abs(Scale - 1) < 0.001 ? content : new ScalePanel { Factor = Scale, Child = content };

    // The dialog sheets live outside the scaled tree: scale their layout
    // themselves, and give them room instead of overflowing the window.
    public static ContentDialog Dialog(ContentDialog dialog)
    {
        if (Math.Abs(Scale - 1) < 0.001) return dialog;
        // The template parts are looked up after loading, once they are in the visual tree.
        dialog.Loaded += (_, _) =>
        {
            if (Find(dialog, "LayoutRoot") is not { } layout) return;
            var scale = Scale;
            layout.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
            layout.RenderTransform = new ScaleTransform { ScaleX = scale, ScaleY = scale };
            if (Find(dialog, "BackgroundElement") is { } background
                && dialog.XamlRoot is { } root)
            {
                // The render transform enlarges the dialog after layout, so the limit is divided
                // back by the scale. A 1000-wide window at 1.25 gives (1000 - 32) / 1.25 = 774.4,
                // which is drawn at 968. Math.Min keeps a tighter limit from the template.
                background.MaxWidth = Math.Min(background.MaxWidth, (root.Size.Width - 32) / scale);
                background.MaxHeight = Math.Min(background.MaxHeight, (root.Size.Height - 32) / scale);
            }
        };
        return dialog;
    }

    /// <summary>
    /// The search is depth-first: a child's whole subtree is searched before its next sibling. It
    /// returns the first match, or null when nothing matches.
    /// </summary>
    internal static FrameworkElement? Find(DependencyObject parent, string name)
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is FrameworkElement { Name: { } n } element && n == name) return element;
            if (Find(child, name) is { } deeper) return deeper;
        }
        return null;
    }
}

// Lays the menu items out at the unscaled width, stacked, and scales the whole
// stack with a render transform.
public sealed class ScaledMenuItems : Panel
{
    private readonly double _scale;

    public ScaledMenuItems()
    {
        _scale = ScalePanel.Launched;
        RenderTransform = new ScaleTransform { ScaleX = _scale, ScaleY = _scale };
    }

    protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
    {
        // Items are measured at the unscaled width with unbounded height. For example, 570
        // available at scale 1.25 becomes 456.
        var child = new Windows.Foundation.Size(availableSize.Width / _scale, double.PositiveInfinity);
        double width = 0, height = 0;
        foreach (var item in Children)
        {
            item.Measure(child);
            width = Math.Max(width, item.DesiredSize.Width);
            height += item.DesiredSize.Height;
        }
        // Layout ignores the render transform, so the reported size is pre-scaled to the size that
        // will actually be drawn.
        return new Windows.Foundation.Size(width * _scale, height * _scale);
    }

    protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
    {
        var width = finalSize.Width / _scale;
        double y = 0;
        foreach (var item in Children)
        {
            item.Arrange(new Windows.Foundation.Rect(0, y, width, item.DesiredSize.Height));
            y += item.DesiredSize.Height;
        }
        return finalSize;
    }
}

// One row of a thread: the bubble with the card below it, or the card alone,
// aligned to the sender's side.
internal sealed class PostLine : StackPanel, ICuttable, IFanHost
{
    private readonly FrameworkElement _top;
    private readonly Grid _topHolder;

    public PostLine(FrameworkElement? bubble, FrameworkElement card, bool mine)
    {
        Spacing = 2;
        HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        _top = bubble ?? card;
        // The holder grid lets Host overlay fan elements in the same cell as the top element.
        _topHolder = new Grid { HorizontalAlignment = HorizontalAlignment };
        _top.HorizontalAlignment = HorizontalAlignment;
        _topHolder.Children.Add(_top);
        Children.Add(_topHolder);
        if (bubble != null)
        {
            card.HorizontalAlignment = HorizontalAlignment;
            Children.Add(card);
        }
    }

    public void SetCuts(Func<Windows.Foundation.Size, IReadOnlyList<Cut>> cuts)
    {
        // If the top element is not ICuttable, the cuts are dropped.
        if (_top is ICuttable cuttable) cuttable.SetCuts(cuts);
    }

    public void Host(UIElement fan) => _topHolder.Children.Add(fan);
}
