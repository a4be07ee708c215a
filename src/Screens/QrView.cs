using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using QRCoder;
using Windows.Foundation;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Screens;

/// <summary>
/// The QR code of a payload, dark modules on a white card whatever the theme, so a phone's camera
/// can read it. The quiet zone QRCoder puts round the code is part of the card.
/// </summary>
internal sealed class QrView : Grid
{
    public QrView(string payload, double size = 220)
    {
        using var data = QRCodeGenerator.GenerateQrCode(payload, QRCodeGenerator.ECCLevel.M);
        var rows = data.ModuleMatrix;
        var module = size / rows.Count;
        // One rectangle per run of dark modules in a row, all in one geometry, so neighbouring
        // modules meet without seams.
        var shape = new GeometryGroup { FillRule = FillRule.Nonzero };
        for (var y = 0; y < rows.Count; y++)
        {
            var row = rows[y];
            for (var x = 0; x < row.Length; x++)
            {
                if (!row[x]) continue;
                var start = x;
                while (x + 1 < row.Length && row[x + 1]) x++;
                shape.Children.Add(new RectangleGeometry
                {
                    Rect = new Rect(start * module, y * module, (x - start + 1) * module, module),
                });
            }
        }
        Width = size;
        Height = size;
        CornerRadius = new CornerRadius(12);
        Background = new SolidColorBrush(Microsoft.UI.Colors.White);
        Children.Add(new Path
        {
            Data = shape,
            Fill = new SolidColorBrush(Microsoft.UI.Colors.Black),
            Width = size,
            Height = size,
        });
    }
}
