/*
 * Builds the small icons shown for each PlaceKind. Glyph uses a character from the Theme.Icons
 * font when Segoe maps the kind; otherwise it draws one of the embedded path strings through
 * Drawn. Drawn parses the path markup with Geometry, fills it with the ink brush on a 24×24 canvas
 * and lets a Viewbox scale it to the requested size. Current and MenuIcon draw the CurrentPath
 * mark regardless of kind, and Disc puts a half-size Glyph on a round tinted background. Nothing
 * is cached: each call returns new elements.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using FenteLix.Core;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

internal static class PlaceIcons
{
    /// <summary>
    /// Every path constant is drawn in a 24-unit coordinate space, with points running from about 2
    /// to 22, which leaves a small margin inside the 24×24 box that Drawn and MenuIcon assume.
    /// </summary>
    private const string CurrentPath =
        "M2,9.84 C2,10.17 2.11,10.48 2.31,10.74 C2.5,11 2.77,11.19 3.09,11.29 L3.11,11.29 L10.61,13.39 L12.71,20.89 L12.71,20.91 C12.81,21.23 13,21.5 13.26,21.69 C13.52,21.89 13.83,22 14.16,22 L14.19,22 C14.51,22 14.82,21.91 15.08,21.72 C15.34,21.54 15.53,21.28 15.64,20.97 L21.91,4.06 C21.91,4.05 21.91,4.05 21.92,4.04 C22.01,3.77 22.03,3.47 21.96,3.19 C21.9,2.91 21.75,2.66 21.55,2.45 C21.35,2.25 21.09,2.11 20.81,2.04 C20.53,1.97 20.24,1.99 19.96,2.08 L19.95,2.09 L3.03,8.36 C2.72,8.47 2.46,8.67 2.27,8.94 C2.09,9.2 1.99,9.52 2,9.84 Z";

    private const string BarPath =
        "M21.79,4.65 C21.89,4.55 21.96,4.42 21.99,4.28 C22.01,4.14 22,4 21.95,3.87 C21.89,3.74 21.8,3.63 21.68,3.55 C21.56,3.47 21.43,3.43 21.29,3.43 L2.71,3.43 C2.57,3.43 2.44,3.47 2.32,3.55 C2.2,3.63 2.11,3.74 2.05,3.87 C2,4 1.99,4.14 2.01,4.28 C2.04,4.42 2.11,4.55 2.21,4.65 L11.29,13.72 L11.29,19.14 L8.43,19.14 C8.24,19.14 8.06,19.22 7.92,19.35 C7.79,19.49 7.71,19.67 7.71,19.86 C7.71,20.05 7.79,20.23 7.92,20.36 C8.06,20.5 8.24,20.57 8.43,20.57 L15.57,20.57 C15.76,20.57 15.94,20.5 16.08,20.36 C16.21,20.23 16.29,20.05 16.29,19.86 C16.29,19.67 16.21,19.49 16.08,19.35 C15.94,19.22 15.76,19.14 15.57,19.14 L12.71,19.14 L12.71,13.72 L21.79,4.65 Z M19.56,4.86 L18.13,6.29 L5.87,6.29 L4.44,4.86 L19.56,4.86 Z";

    private const string HotelPath =
        "M18.67,7.33 L3.33,7.33 L3.33,5.33 C3.33,5.16 3.26,4.99 3.14,4.86 C3.01,4.74 2.84,4.67 2.67,4.67 C2.49,4.67 2.32,4.74 2.2,4.86 C2.07,4.99 2,5.16 2,5.33 L2,18.67 C2,18.84 2.07,19.01 2.2,19.14 C2.32,19.26 2.49,19.33 2.67,19.33 C2.84,19.33 3.01,19.26 3.14,19.14 C3.26,19.01 3.33,18.84 3.33,18.67 L3.33,16 L20.67,16 L20.67,18.67 C20.67,18.84 20.74,19.01 20.86,19.14 C20.99,19.26 21.16,19.33 21.33,19.33 C21.51,19.33 21.68,19.26 21.8,19.14 C21.93,19.01 22,18.84 22,18.67 L22,10.67 C22,9.78 21.65,8.93 21.02,8.31 C20.4,7.68 19.55,7.33 18.67,7.33 Z M3.33,8.67 L9.33,8.67 L9.33,14.67 L3.33,14.67 L3.33,8.67 Z";

    private const string FuelPath =
        "M21.37,6.79 L19.65,5.07 C19.51,4.93 19.33,4.86 19.14,4.86 C18.95,4.86 18.77,4.93 18.64,5.07 C18.5,5.2 18.43,5.38 18.43,5.57 C18.43,5.76 18.5,5.94 18.64,6.08 L20.36,7.8 C20.5,7.94 20.57,8.12 20.57,8.31 L20.57,15.57 C20.57,15.76 20.5,15.94 20.36,16.08 C20.23,16.21 20.05,16.29 19.86,16.29 C19.67,16.29 19.49,16.21 19.35,16.08 C19.22,15.94 19.14,15.76 19.14,15.57 L19.14,12 C19.14,11.43 18.92,10.89 18.52,10.48 C18.11,10.08 17.57,9.86 17,9.86 L15.57,9.86 L15.57,5.57 C15.57,5 15.35,4.46 14.94,4.06 C14.54,3.65 14,3.43 13.43,3.43 L6.29,3.43 C5.72,3.43 5.17,3.65 4.77,4.06 C4.37,4.46 4.14,5 4.14,5.57 L4.14,19.14 L2.71,19.14 C2.52,19.14 2.34,19.22 2.21,19.35 C2.08,19.49 2,19.67 2,19.86 C2,20.05 2.08,20.23 2.21,20.36 C2.34,20.5 2.52,20.57 2.71,20.57 L17,20.57 C17.19,20.57 17.37,20.5 17.51,20.36 C17.64,20.23 17.71,20.05 17.71,19.86 C17.71,19.67 17.64,19.49 17.51,19.35 C17.37,19.22 17.19,19.14 17,19.14 L15.57,19.14 L15.57,11.29 L17,11.29 C17.19,11.29 17.37,11.36 17.51,11.49 C17.64,11.63 17.71,11.81 17.71,12 L17.71,15.57 C17.71,16.14 17.94,16.68 18.34,17.09 C18.74,17.49 19.29,17.71 19.86,17.71 C20.43,17.71 20.97,17.49 21.37,17.09 C21.77,16.68 22,16.14 22,15.57 L22,8.31 C22,8.02 21.95,7.75 21.84,7.49 C21.73,7.23 21.57,6.99 21.37,6.79 Z M12.71,11.29 L7,11.29 C6.81,11.29 6.63,11.21 6.49,11.08 C6.36,10.94 6.29,10.76 6.29,10.57 C6.29,10.38 6.36,10.2 6.49,10.07 C6.63,9.93 6.81,9.86 7,9.86 L12.71,9.86 C12.9,9.86 13.09,9.93 13.22,10.07 C13.35,10.2 13.43,10.38 13.43,10.57 C13.43,10.76 13.35,10.94 13.22,11.08 C13.09,11.21 12.9,11.29 12.71,11.29 Z";

    private const string BeachPath =
        "M21.62,12.97 C21.48,13.11 21.32,13.23 21.14,13.31 C20.96,13.39 20.77,13.43 20.57,13.43 L12.71,13.43 L12.71,18.43 C12.71,18.8 12.86,19.17 13.13,19.43 C13.4,19.7 13.76,19.85 14.14,19.85 C14.52,19.85 14.88,19.7 15.15,19.43 C15.42,19.17 15.57,18.8 15.57,18.43 C15.57,18.24 15.65,18.05 15.78,17.92 C15.91,17.79 16.09,17.71 16.28,17.71 C16.47,17.71 16.66,17.79 16.79,17.92 C16.92,18.05 17,18.24 17,18.43 C17,19.18 16.7,19.91 16.16,20.44 C15.63,20.98 14.9,21.28 14.14,21.28 C13.38,21.28 12.66,20.98 12.12,20.44 C11.59,19.91 11.29,19.18 11.29,18.43 L11.29,13.43 L3.43,13.43 C3.23,13.43 3.04,13.39 2.86,13.31 C2.68,13.23 2.51,13.11 2.38,12.97 C2.24,12.82 2.14,12.65 2.08,12.46 C2.01,12.27 1.99,12.08 2.01,11.88 C2.17,10.01 2.85,8.22 3.98,6.73 C5.11,5.23 6.63,4.07 8.38,3.4 C10.13,2.72 12.03,2.55 13.87,2.89 C15.71,3.24 17.42,4.1 18.8,5.37 C20.64,7.06 21.79,9.39 22,11.88 C22.01,12.08 21.99,12.27 21.92,12.46 C21.86,12.65 21.75,12.82 21.62,12.97 Z";

    /// <summary>
    /// Returns a one-character string from the icon font for the listed kinds. The null from the
    /// default arm is the signal that makes Glyph draw a path instead.
    /// </summary>
    private static string? Segoe(PlaceKind kind) => kind switch
    {
        PlaceKind.Food => "\uED56",
        PlaceKind.Coffee => "\uEC32",
        PlaceKind.Shop => "\uE719",
        PlaceKind.Groceries => "\uE7BF",
        PlaceKind.Park => "\uEC0A",
        PlaceKind.Sport => "\uE726",
        PlaceKind.Transit => "\uE7C0",
        PlaceKind.Airport => "\uE709",
        PlaceKind.Health => "\uE95E",
        PlaceKind.Pharmacy => "\uEDC6",
        PlaceKind.Education => "\uE7BE",
        PlaceKind.Culture => "\uEC08",
        PlaceKind.Cinema => "\uE8B2",
        PlaceKind.Music => "\uEC4F",
        PlaceKind.Home => "\uE80F",
        PlaceKind.Work => "\uE821",
        PlaceKind.Parking => "\uE804",
        PlaceKind.Other => "\uE731",
        _ => null
    };

    /// <summary>
    /// Only reached for kinds that Segoe does not map. Bar, Hotel and Fuel get their own paths. Any
    /// other unmapped kind falls through to BeachPath, so a kind missing from both switches still
    /// gets a drawn icon rather than nothing.
    /// </summary>
    private static string Phosphor(PlaceKind kind) => kind switch
    {
        PlaceKind.Bar => BarPath,
        PlaceKind.Hotel => HotelPath,
        PlaceKind.Fuel => FuelPath,
        _ => BeachPath
    };

    /// <summary>
    /// The size argument means FontSize on the font route and the box width and height on the path
    /// route. In both cases hit testing is off, so pointer input goes to whatever contains the
    /// icon.
    /// </summary>
    public static FrameworkElement Glyph(PlaceKind kind, double size, Windows.UI.Color ink)
    {
        // Try the font first. Only a null result moves on to the drawn fallback.
        var segoe = Segoe(kind);
        if (segoe != null)
        {
            return new FontIcon
            {
                Glyph = segoe,
                FontFamily = Theme.Icons,
                FontSize = size,
                Foreground = Theme.Brush(ink),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false
            };
        }
        // Phosphor never returns null, so this branch always produces an element.
        return Drawn(Phosphor(kind), size, ink);
    }

    /// <summary>
    /// Skips the kind lookup entirely and always draws the CurrentPath mark through the same Drawn
    /// pipeline as the fallback icons.
    /// </summary>
    public static FrameworkElement Current(double size, Windows.UI.Color ink) => Drawn(CurrentPath, size, ink);

    // Drawn at the menu's 16px icon scale.
    public static PathIcon MenuIcon()
    {
        // Each call parses its own geometry, so the transform set on the next line is applied to
        // this icon alone.
        var data = Geometry(CurrentPath);
        // Scaling by 16/24 ≈ 0.667 maps the 24-unit path space onto 16 units. For example, the
        // point (21.96, 3.19) lands near (14.64, 2.13).
        data.Transform = new ScaleTransform { ScaleX = 16.0 / 24.0, ScaleY = 16.0 / 24.0 };
        return new()
        {
            Data = data,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
    }

    // Parses path markup into a geometry.
    private static Geometry Geometry(string data) => (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data);

    /// <summary>
    /// The canvas fixes the layout extent at 24×24 no matter how large the path's own bounds are.
    /// The Viewbox then scales that whole square uniformly to size×size. With size 12 every
    /// coordinate is halved, and the path keeps the same margin inside the box.
    /// </summary>
    private static Viewbox Drawn(string data, double size, Windows.UI.Color ink)
    {
        // Without a fixed 24×24 canvas, the Viewbox would stretch to the path's bounding box
        // instead. Icons with different extents would then come out at different scales and
        // positions.
        var canvas = new Canvas { Width = 24, Height = 24 };
        // The path's coordinates are used as-is inside the canvas, because the canvas size matches
        // the coordinate space the constants were written in.
        canvas.Children.Add(new Path { Data = Geometry(data), Fill = Theme.Brush(ink) });
        // The Viewbox is not hit-testable either, which matches the font route in Glyph.
        return new Viewbox
        {
            Child = canvas,
            Width = size,
            Height = size,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false
        };
    }

    // The same mark on a tinted disc.
    public static Border Disc(PlaceKind kind, double size, Windows.UI.Color ink, Windows.UI.Color fill)
        => new()
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size / 2),
            Background = Theme.Brush(fill),
            Child = Glyph(kind, size / 2, ink),
            IsHitTestVisible = false
        };
}
