using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using FenteLix.Core;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

/// <summary>
/// A rounded chat card. On the sender's side, its corners narrow where it joins the card above or below. It can
/// carry an optional top block that is clipped to the card's top, and cutouts are subtracted from its outline.
/// </summary>
internal sealed class CardFrame : ContentControl, ICuttable
{
    private readonly bool _mine;
    private readonly bool _joinAbove;
    private readonly bool _joinBelow;
    private readonly double _width;
    private readonly double _topHeight;
    private readonly Path _back = new();
    private readonly Path? _picture;
    private readonly Grid _card = new();
    private Func<Size, IReadOnlyList<Cut>>? _cuts;

    public CardFrame(double width, bool mine, bool joinAbove, bool joinBelow, UIElement body,
        double topHeight = 0, Brush? topFill = null, Grid? top = null)
    {
        _mine = mine;
        _joinAbove = joinAbove;
        _joinBelow = joinBelow;
        _width = width;
        // Without a fill there is no top block, so its height is treated as 0.
        _topHeight = topFill is null ? 0 : topHeight;

        IsTabStop = false;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        Padding = new Thickness(0);
        // Indents the card 7 from the side it is aligned to.
        Margin = new Thickness(mine ? 0 : 7, 0, mine ? 7 : 0, 0);
        HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        _card.Width = width;

        // Row 0 holds the top block and row 1 the body; the outline spans both.
        _card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        _back.Fill = Theme.PlasticDark();
        _back.Stroke = Theme.Brush(Theme.PostCardRim);
        _back.StrokeThickness = 1;
        // Top-left alignment makes the path's geometry coordinates match the card's own.
        _back.HorizontalAlignment = HorizontalAlignment.Left;
        _back.VerticalAlignment = VerticalAlignment.Top;
        Grid.SetRowSpan(_back, 2);
        _card.Children.Add(_back);

        if (topFill is not null)
        {
            // Clipped to the top block's bounds.
            var mask = new Grid
            {
                Width = width,
                Height = topHeight,
                Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, width, topHeight) },
            };
            // The filled outline is drawn in Draw, once the card's height is known.
            _picture = new Path
            {
                Fill = topFill,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };
            mask.Children.Add(_picture);
            if (top is not null) mask.Children.Add(top);
            _card.Children.Add(mask);
        }

        // A body that is not a FrameworkElement cannot be placed in a row, so it stays in row 0.
        if (body is FrameworkElement element)
            Grid.SetRow(element, 1);
        _card.Children.Add(body);

        Content = _card;
        // The outline depends on the laid-out height, so it is redrawn whenever the size changes.
        _card.SizeChanged += (_, _) => Draw();
    }

    /// <summary>The card's clipped top block, if it has one.</summary>
    public FrameworkElement? Top => _picture?.Parent as FrameworkElement;

    /// <summary>Sets the function that, given the card's size, returns the cutouts to subtract from its outline.</summary>
    public void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts)
    {
        _cuts = cuts;
        Draw();
    }

    private void Draw()
    {
        var h = _card.ActualHeight;
        // Before layout the height is 0, and there is nothing to draw.
        if (h <= 0) return;
        var cuts = _cuts?.Invoke(new Size(_width, h)) ?? [];

        // For example, h = 30 and width 200 give r = 15 and neck = 6, while h = 10 gives r = 5 and
        // neck = 5.
        var r = Math.Min(19, Math.Min(h / 2, _width / 2));
        var neck = Math.Min(6, r);
        var above = _joinAbove ? neck : r;   // the sender's-side corners narrow where the card joins another
        var below = _joinBelow ? neck : r;

        double topLeft, topRight, bottomRight, bottomLeft;
        if (!_mine)
        {
            (topLeft, topRight, bottomRight, bottomLeft) = (above, r, r, below);
        }
        else
        {
            (topLeft, topRight, bottomRight, bottomLeft) = (r, above, below, r);
        }

        _back.Data = Cutout.Subtract(
            PostCardView.Rounded(0.5, 0.5, _width - 1, h - 1, topLeft, topRight, bottomRight, bottomLeft), cuts);
        if (_picture is not null)
            // The top block's outline, with the cutouts limited to its bounds.
            _picture.Data = Cutout.Subtract(
                PostCardView.Rounded(0, 0, _width, _topHeight, topLeft, topRight, 0, 0), cuts,
                new Windows.Foundation.Rect(0, 0, _width, _topHeight));
    }
}
