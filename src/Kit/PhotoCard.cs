using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

/// <summary>
/// A photo in the timeline: a rounded frame of the given size holding the picture, or the given
/// fill while there is none. What is added to Children lies over the picture. Reactions cut their
/// notches out of the frame like out of any bubble.
/// </summary>
internal sealed class PhotoCard : Grid, ICuttable
{
    private readonly Path _frame = new()
    {
        Stroke = Theme.Brush(Theme.Hairline),
        StrokeThickness = 1,
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Top,
    };
    private Func<Size, IReadOnlyList<Cut>>? _cuts;

    public PhotoCard(double width, double height, Brush fill, string? imagePath)
    {
        Width = width;
        Height = height;
        // The picture is decoded at twice the frame width, so a large photo stays small in memory.
        _frame.Fill = imagePath is { Length: > 0 } path
            ? new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(path)) { DecodePixelWidth = (int)(width * 2) },
                Stretch = Stretch.UniformToFill,
            }
            : fill;
        Children.Add(_frame);
        Draw(new Size(width, height));
        SizeChanged += (_, e) => Draw(e.NewSize);
    }

    public void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts)
    {
        _cuts = cuts;
        Draw(new Size(ActualWidth > 0 ? ActualWidth : Width, ActualHeight > 0 ? ActualHeight : Height));
    }

    private void Draw(Size size)
    {
        if (size.Width <= 0 || size.Height <= 0) return;
        var outline = Cutout.RoundedRect(0, 0, size.Width, size.Height, Theme.PhotoRadius);
        _frame.Data = Cutout.Subtract(outline, _cuts?.Invoke(size) ?? [], new Rect(0, 0, size.Width, size.Height));
    }
}
