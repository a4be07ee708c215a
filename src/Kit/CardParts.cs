/*
 * Builds the small WinUI pieces that cards are assembled from: full-width buttons, pills,
 * pictures, title-and-detail stacks, three-column rows, and round service or network marks. Each
 * public method builds a new element styled from Theme values and returns it, so the caller owns
 * it and places it. Button and Pill both pass through Hold, which sets the automation name and
 * marks tap and double-tap events handled, so a press does not also reach the card around it.
 * Picture shows a glyph on a raised surface when Local finds no saved file, and Round reuses
 * Picture with a corner radius of half the size.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using FenteLix.Core;
using Action = System.Action;
using Windows.UI;

namespace FenteLix.Kit;

/// <summary>Pieces the cards share: buttons, pills, pictures, words, rows and service and network marks.</summary>
internal static class CardParts
{
    /// <summary>
    /// The looks that Button switches on. Any value other than Primary or Green falls to the
    /// default branch and is drawn as glass.
    /// </summary>
    public enum ButtonLook
    {
        Primary,
        Glass,
        Green,
    }

    /// <summary>The full-width card button. Dark text on white for a primary action, dark text on green for the
    /// green look, and light text on glass otherwise. Fixed height (34), one-line label, one tap area.</summary>
    public static Button Button(string label, ButtonLook look, Action onClick, string a11y = null)
    {
        // Only Glass gets light text. Primary and Green both use the dark on-light colour, and
        // that same colour is pinned for hover and press further down.
        Color foreground = look == ButtonLook.Glass ? Theme.Text : Theme.OnLight;
        var text = Pieces.Words(label, Theme.CardButtonText, foreground, weight: 600);
        // Trimming keeps the label to one line inside the fixed height, so a long label ends in an
        // ellipsis instead of making the button taller.
        text.TextTrimming = TextTrimming.CharacterEllipsis;
        var button = new Button
        {
            Content = text,
            Height = Theme.CardButtonHeight,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            Padding = new Thickness(8.0, 0.0, 8.0, 0.0),
            CornerRadius = new CornerRadius(Theme.CardButtonRadius),
            BorderThickness = new Thickness(1.0),
        };
        // Each look sets the resting brushes and overrides the button's own
        // ButtonBackgroundPointerOver and ButtonBackgroundPressed resources, so hover and press
        // keep the look instead of the template's default colours.
        switch (look)
        {
            case ButtonLook.Primary:
                button.Background = Theme.PlasticWhite();
                button.BorderBrush = Theme.Brush(Theme.C(0x1A000000));
                // Hover reuses the resting white, so only a press visibly changes the background,
                // to PlasticWhitePressed.
                button.Resources["ButtonBackgroundPointerOver"] = Theme.PlasticWhite();
                button.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.PlasticWhitePressed);
                break;
            case ButtonLook.Green:
                // Green uses one brush for the background, the border and both state overrides, so
                // its background does not change on hover or press.
                button.Background = Theme.Brush(Theme.Green);
                button.BorderBrush = Theme.Brush(Theme.Green);
                button.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.Green);
                button.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.Green);
                break;
            default:
                // The glass look borrows the pill's fill and rim, and GlassStates supplies its
                // hover and press states. That is why the block below skips this look.
                button.Background = Theme.Brush(Theme.PostOpenFill);
                button.BorderBrush = Theme.Brush(Theme.PostOpenRim);
                Pieces.GlassStates(button);
                break;
        }
        // For the two light-backed looks the text colour is pinned for hover and press, so the
        // dark label does not switch to the template's state colour, and the border in those
        // states becomes Ink14.
        if (look != ButtonLook.Glass)
        {
            button.Resources["ButtonForegroundPointerOver"] = Theme.Brush(foreground);
            button.Resources["ButtonForegroundPressed"] = Theme.Brush(foreground);
            button.Resources["ButtonBorderBrushPointerOver"] = Theme.Brush(Theme.Ink14);
            button.Resources["ButtonBorderBrushPressed"] = Theme.Brush(Theme.Ink14);
        }
        // When a11y is given it becomes the accessible name; otherwise the visible label is read.
        Hold(button, a11y ?? label);
        // The tap sound plays before the caller's action, so it has already sounded even if
        // onClick throws.
        button.Click += (_, _) => { Sounds.Tap(); onClick(); };
        return button;
    }

    /// <summary>The small rounded link button, for inline actions that do not need the full card-like shape.</summary>
    public static Button Pill(string label, Action onClick, string a11y = null, bool glass = false)
    {
        // Unlike Button, the pill has no stretch and sizes to its label. Its padding is uneven, 12
        // on the left and 10 on the right, and its height is the PostOpenHeight theme value.
        var button = new Button
        {
            Content = Pieces.Words(label, Theme.PostOpenText, Theme.Text, weight: 600),
            Height = Theme.PostOpenHeight,
            Padding = new Thickness(12.0, 0.0, 10.0, 0.0),
            CornerRadius = new CornerRadius(13.0),
            Background = glass ? Theme.Glass() : Theme.Brush(Theme.PostOpenFill),
            BorderBrush = Theme.Brush(Theme.PostOpenRim),
            BorderThickness = new Thickness(1.0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        Pieces.GlassStates(button);
        Hold(button, a11y ?? label);
        // There is no tap sound here, unlike Button; the click runs only the caller's action.
        button.Click += (_, _) => onClick();
        return button;
    }

    /// <summary>Stop a click on a control inside a card from also starting the card's choice.</summary>
    private static void Hold(Button button, string name)
    {
        // Click still fires because it is a separate event. Marking Tapped and DoubleTapped
        // handled stops ancestor handlers registered without handledEventsToo from seeing the
        // gesture, so the card does not also act on it.
        AutomationProperties.SetName(button, name);
        button.Tapped += (_, e) => e.Handled = true;
        button.DoubleTapped += (_, e) => e.Handled = true;
    }

    /// <summary>The locally saved picture, or null when there is none on disk.</summary>
    public static string Local(Media media) =>
        media?.ThumbnailPath is { Length: > 0 } path && System.IO.File.Exists(path) ? path : null;

    /// <summary>A picture brush, decoded at twice its displayed width rather than at the file's full size.</summary>
    public static ImageBrush Image(string path, double width)
    {
        // Only the decode width is set, so the decoded height follows the file's aspect ratio. For
        // example, width 48 decodes at 96 pixels, and the int cast truncates, so width 40.3 gives
        // 80. UniformToFill then crops the picture to cover the whole target.
        return new ImageBrush
        {
            ImageSource = new BitmapImage(new System.Uri(path)) { DecodePixelWidth = (int)(width * 2.0) },
            Stretch = Stretch.UniformToFill,
        };
    }

    /// <summary>
    /// The box is filled with the saved picture when Local finds one, otherwise with the raised
    /// surface colour. The picture is decoded from the box width alone, so a box that is much
    /// taller than it is wide is cropped from a width-based decode.
    /// </summary>
    public static Border Picture(Media media, double width, double height, double radius, string glyph, double glyphSize = 22.0)
    {
        string local = Local(media);
        var border = new Border
        {
            Width = width,
            Height = height,
            CornerRadius = new CornerRadius(radius),
            Background = local is null ? Theme.Brush(Theme.SurfaceRaised) : Image(local, width),
        };
        // Only the fallback gets a child. A box with a picture has no glyph over it.
        if (local is null)
        {
            var icon = Pieces.Glyph(glyph, glyphSize, Theme.TextSecondary);
            icon.HorizontalAlignment = HorizontalAlignment.Center;
            icon.VerticalAlignment = VerticalAlignment.Center;
            border.Child = icon;
        }
        return border;
    }

    /// <summary>A round avatar picture, with a person glyph when there is no picture.</summary>
    public static Border Round(Media media, double size)
    {
        // For size 40 the radius is 20, which makes the box a circle, and the glyph size is
        // Math.Round(16.8), which is 17.
        return Picture(media, size, size, size / 2.0, "\uE77B", Math.Round(size * 0.42));
    }

    /// <summary>A title and an optional one-line detail. The title is one trimmed line unless a caller explicitly
    /// asks for a wrapped title.</summary>
    public static StackPanel Words(string title, string detail, double titleSize = Theme.CardTitle, double detailSize = Theme.CardDetail, int titleLines = 1)
    {
        // The stack centres itself vertically, so Row can use it directly without setting
        // alignment on the words column.
        var words = new StackPanel { Spacing = 2.0, VerticalAlignment = VerticalAlignment.Center };
        // Wrapping is on only when titleLines is above 1. With the default of 1, the title stays
        // on one line and trims.
        var first = Pieces.Words(title, titleSize, Theme.Text, weight: 600, wrap: titleLines > 1);
        first.TextTrimming = TextTrimming.CharacterEllipsis;
        // MaxLines caps the wrapping, and the ellipsis set above then ends the last allowed line.
        // With titleLines 2, a long title wraps once and is trimmed on the second line.
        if (titleLines > 1)
        {
            first.MaxLines = titleLines;
        }
        words.Children.Add(first);
        // A null or empty detail adds nothing, so the stack holds only the title, centred on its
        // own.
        if (detail is { Length: > 0 })
        {
            var extra = Pieces.Words(detail, detailSize, Theme.TextSecondary);
            extra.TextTrimming = TextTrimming.CharacterEllipsis;
            words.Children.Add(extra);
        }
        return words;
    }

    /// <summary>A lead — a service/network mark, a bullet, an avatar — against words, with an optional end.</summary>
    public static Grid Row(FrameworkElement lead, FrameworkElement words, FrameworkElement end = null, double gap = 12.0)
    {
        // The lead and end columns size to their content, and the words take the star remainder.
        // That remainder is what limits the words' width, so their trimming can apply.
        var grid = new Grid { ColumnSpacing = gap };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // This sets VerticalAlignment on the caller's lead and end elements. The lead needs no
        // SetColumn because column 0 is the default.
        lead.VerticalAlignment = VerticalAlignment.Center;
        grid.Children.Add(lead);
        Grid.SetColumn(words, 1);
        grid.Children.Add(words);
        // A null end leaves the third column with no child, so it gets no content width.
        if (end != null)
        {
            end.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(end, 2);
            grid.Children.Add(end);
        }
        return grid;
    }

    /// <summary>A service or network glyph with small secondary words beside it.</summary>
    public static StackPanel Marked(FrameworkElement mark, string words, double size = 12.0)
    {
        // The mark and its note sit side by side with a 6-unit gap, and both are centred
        // vertically so glyphs and text of different heights line up.
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6.0 };
        mark.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(mark);
        var note = Pieces.Words(words, size, Theme.TextSecondary);
        note.VerticalAlignment = VerticalAlignment.Center;
        note.TextTrimming = TextTrimming.CharacterEllipsis;
        row.Children.Add(note);
        return row;
    }

    /// <summary>The service's recognisable mark, drawn in the service's own mark color.</summary>
    public static FrameworkElement MusicMark(MusicService service, double size)
    {
        (string data, uint color, uint inside) = service switch
        {
            MusicService.Spotify => ("M12 0 C5.4 0 0 5.4 0 12 C0 18.6 5.4 24 12 24 C18.6 24 24 18.6 24 12 C24 5.4 18.66 0 12 0 Z M17.52 17.34 C17.28 17.7 16.86 17.82 16.5 17.58 C13.68 15.84 10.14 15.48 5.94 16.44 C5.52 16.56 5.16 16.26 5.04 15.9 C4.92 15.48 5.22 15.12 5.58 15 C10.14 13.98 14.1 14.4 17.22 16.32 C17.64 16.5 17.7 16.98 17.52 17.34 Z M18.96 14.04 C18.66 14.46 18.12 14.64 17.7 14.34 C14.46 12.36 9.54 11.76 5.76 12.96 C5.28 13.08 4.74 12.84 4.62 12.36 C4.5 11.88 4.74 11.34 5.22 11.22 C9.6 9.9 15 10.56 18.72 12.84 C19.08 13.02 19.26 13.62 18.96 14.04 Z M19.08 10.68 C15.24 8.4 8.82 8.16 5.16 9.3 C4.56 9.48 3.96 9.12 3.78 8.58 C3.6 7.98 3.96 7.38 4.5 7.2 C8.76 5.94 15.78 6.18 20.22 8.82 C20.76 9.12 20.94 9.84 20.64 10.38 C20.34 10.8 19.62 10.98 19.08 10.68 Z", 0xFF000000, 0xFF1DB954),
            MusicService.AppleMusic => ("M23.99 6.12 C24 5.39 23.92 4.65 23.75 3.93 C23.44 2.62 22.69 1.62 21.57 0.89 C21 0.52 20.37 0.28 19.7 0.16 C19.18 0.08 18.66 0.03 18.13 0.01 C18.09 0.01 18.05 0 18.01 0 L5.99 0 C5.83 0.01 5.68 0.02 5.53 0.03 C4.78 0.07 4.04 0.15 3.34 0.43 C2 0.96 1.04 1.88 0.47 3.21 C0.28 3.66 0.18 4.13 0.11 4.62 C0.05 5.01 0.02 5.4 0.01 5.8 C0.01 5.83 0 5.86 0 5.89 L0 18.11 C0.01 18.25 0.02 18.4 0.03 18.54 C0.08 19.35 0.18 20.16 0.52 20.91 C1.17 22.33 2.26 23.26 3.76 23.71 C4.18 23.84 4.61 23.9 5.05 23.94 C5.61 23.99 6.16 24 6.72 24 L17.75 24 C18.27 24 18.8 23.96 19.32 23.9 C20.14 23.79 20.91 23.55 21.61 23.09 C22.44 22.55 23.1 21.78 23.49 20.88 C23.68 20.46 23.79 20.01 23.86 19.56 C23.98 18.88 24 18.2 24 17.52 C24 13.72 24 9.92 24 6.12 Z M17.57 10.11 L17.57 15.83 C17.57 16.24 17.51 16.65 17.33 17.03 C17.04 17.62 16.57 17.99 15.94 18.17 C15.59 18.27 15.23 18.33 14.87 18.34 C13.92 18.39 13.1 17.74 12.93 16.81 C12.78 15.98 13.2 15.15 13.96 14.79 C14.29 14.63 14.63 14.54 14.98 14.46 C15.36 14.38 15.74 14.31 16.12 14.22 C16.39 14.16 16.57 13.99 16.63 13.71 C16.64 13.64 16.65 13.58 16.65 13.51 C16.65 11.7 16.65 9.88 16.64 8.07 C16.64 8.01 16.63 7.95 16.62 7.89 C16.58 7.74 16.47 7.64 16.31 7.65 C16.15 7.66 16 7.69 15.84 7.72 C15.08 7.87 14.32 8.02 13.56 8.17 L11.23 8.64 L9.86 8.92 C9.84 8.92 9.83 8.93 9.81 8.93 C9.54 9.01 9.44 9.14 9.42 9.42 C9.42 9.47 9.42 9.51 9.42 9.55 C9.42 12.16 9.42 14.76 9.42 17.36 C9.42 17.78 9.37 18.2 9.2 18.59 C8.93 19.23 8.43 19.63 7.77 19.82 C7.42 19.92 7.06 19.98 6.7 19.99 C5.74 20.03 4.94 19.39 4.78 18.45 C4.64 17.64 5.01 16.76 5.93 16.37 C6.29 16.22 6.66 16.14 7.04 16.06 C7.32 16 7.61 15.95 7.9 15.89 C8.28 15.8 8.48 15.56 8.5 15.17 L8.5 15.02 C8.5 12.06 8.5 9.1 8.5 6.14 C8.5 6.02 8.51 5.89 8.54 5.77 C8.61 5.49 8.81 5.32 9.09 5.25 C9.34 5.19 9.6 5.14 9.86 5.09 C10.59 4.94 11.33 4.79 12.06 4.64 L14.33 4.18 C15 4.05 15.67 3.91 16.34 3.78 C16.56 3.74 16.78 3.69 17 3.67 C17.31 3.65 17.53 3.84 17.56 4.16 C17.57 4.23 17.57 4.3 17.57 4.38 C17.57 6.29 17.57 8.2 17.57 10.11 Z", 0xFFFA243C, 0xFFFFFFFF),
            MusicService.YouTubeMusic => ("M12 0 C5.38 0 0 5.38 0 12 C0 18.62 5.38 24 12 24 C18.62 24 24 18.62 24 12 C24 5.38 18.62 0 12 0 Z M12 19.1 C8.08 19.1 4.9 15.92 4.9 12 C4.9 8.08 8.08 4.9 12 4.9 C15.92 4.9 19.1 8.08 19.1 12 C19.1 15.92 15.92 19.1 12 19.1 Z M12 5.77 C8.57 5.77 5.77 8.57 5.77 12 C5.77 15.43 8.57 18.23 12 18.23 C15.43 18.23 18.23 15.43 18.23 12 C18.23 8.57 15.43 5.77 12 5.77 Z M9.68 15.54 L9.68 8.46 L15.82 12 L9.68 15.54 Z", 0xFFFF0000, 0xFFFFFFFF),
            MusicService.SoundCloud => ("M24 14.16 C23.95 15.96 22.39 17.33 20.6 17.33 L12.42 17.33 C12.04 17.33 11.74 17.03 11.74 16.65 L11.74 7.86 C11.73 7.55 11.91 7.26 12.2 7.14 C12.2 7.14 12.95 6.62 14.53 6.62 C15.5 6.62 16.46 6.88 17.29 7.38 C18.61 8.15 19.54 9.43 19.86 10.92 C20.14 10.84 20.44 10.8 20.73 10.8 C21.61 10.8 22.46 11.16 23.08 11.79 C23.69 12.43 24.03 13.28 24 14.17 Z M10.72 8.42 C10.97 11.4 11.15 14.12 10.72 17.09 C10.72 17.24 10.6 17.36 10.46 17.36 C10.31 17.36 10.19 17.24 10.19 17.09 C9.8 14.15 9.97 11.38 10.19 8.42 C10.19 8.27 10.31 8.16 10.46 8.16 C10.6 8.16 10.72 8.27 10.72 8.42 Z M9.07 9.45 C9.36 12.11 9.44 14.43 9.07 17.1 C9.05 17.24 8.93 17.35 8.79 17.35 C8.65 17.35 8.53 17.24 8.52 17.1 C8.18 14.47 8.26 12.08 8.52 9.45 C8.52 9.29 8.64 9.17 8.79 9.17 C8.95 9.17 9.07 9.29 9.07 9.45 Z M7.41 9.19 C7.68 11.92 7.8 14.36 7.41 17.09 C7.41 17.24 7.29 17.36 7.14 17.36 C7 17.36 6.88 17.24 6.88 17.09 C6.5 14.4 6.62 11.88 6.88 9.19 C6.88 9.04 7 8.92 7.14 8.92 C7.29 8.92 7.41 9.04 7.41 9.19 Z M5.76 9.96 C6.09 12.33 6.08 14.74 5.75 17.11 C5.74 17.25 5.62 17.36 5.48 17.36 C5.34 17.36 5.22 17.25 5.21 17.11 C4.91 14.74 4.91 12.33 5.21 9.96 C5.21 9.81 5.34 9.69 5.49 9.69 C5.64 9.69 5.76 9.81 5.76 9.96 Z M4.09 11.73 C4.51 13.6 4.32 15.23 4.06 17.12 C4.06 17.26 3.95 17.38 3.81 17.38 C3.66 17.38 3.55 17.26 3.55 17.12 C3.34 15.26 3.15 13.57 3.55 11.73 C3.56 11.59 3.68 11.47 3.82 11.47 C3.96 11.47 4.08 11.59 4.09 11.73 Z M2.44 11.46 C2.82 13.35 2.7 14.96 2.43 16.87 C2.4 17.15 1.91 17.15 1.89 16.87 C1.64 14.99 1.54 13.33 1.88 11.46 C1.9 11.32 2.02 11.22 2.16 11.22 C2.3 11.22 2.42 11.32 2.44 11.46 Z M0.77 12.37 C1.17 13.64 1.03 14.66 0.74 15.94 C0.74 16.08 0.63 16.2 0.49 16.2 C0.34 16.2 0.23 16.08 0.23 15.94 C-0.01 14.68 -0.13 13.63 0.21 12.37 C0.22 12.22 0.34 12.11 0.49 12.11 C0.63 12.11 0.75 12.22 0.77 12.37 Z", 0xFFFF5500, 0xFFFFFFFF),
            _ => ("", 0u, 0u),
        };
        // The default arm of the switch yields no path data. Services without a shape therefore
        // get a glyph at 60 percent of the size, rounded, on a raised circle instead.
        if (data.Length == 0)
        {
            var icon = Pieces.Glyph("\uE8D6", Math.Round(size * 0.6), Theme.Text);
            icon.HorizontalAlignment = HorizontalAlignment.Center;
            icon.VerticalAlignment = VerticalAlignment.Center;
            return new Border
            {
                Width = size,
                Height = size,
                CornerRadius = new CornerRadius(size / 2.0),
                Background = Theme.Brush(Theme.SurfaceRaised),
                Child = icon,
            };
        }
        // The packed colour fills the circle and inside fills the shape. The F0 prefix selects the
        // even-odd fill rule of the path mini-language, so inner subpaths cut holes through the
        // outer ones. The shape is scaled uniformly into a centred box at 60 percent of the size;
        // size 20 gives a 12 by 12 shape.
        return new Border
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size / 2.0),
            Background = Theme.Brush(Theme.C(color)),
            Child = new Microsoft.UI.Xaml.Shapes.Path
            {
                Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), "F0 " + data),
                Fill = Theme.Brush(Theme.C(inside)),
                Stretch = Stretch.Uniform,
                Width = size * 0.6,
                Height = size * 0.6,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
    }

    /// <summary>The network's mark, round.</summary>
    public static FrameworkElement NetworkMark(PostNetwork network, double size)
    {
        // The element comes from PostCardView.Mark unchanged except for its corner radius. Setting
        // the radius to half the size replaces whatever radius Mark gave it and makes a square
        // mark round.
        var mark = PostCardView.Mark(network, size);
        mark.CornerRadius = new CornerRadius(size / 2.0);
        return mark;
    }
}
