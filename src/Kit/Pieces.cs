/*
 * Builds the app's shared WinUI pieces in code: text blocks, avatar faces with cut-out bridge
 * badges, plastic and glass buttons, fields, badges, picker menus, settings rows, modals and
 * dialogs. Each factory returns a new element ready to add to a tree, with colors, fonts and
 * brushes taken from Theme. Buttons restyle their hover, pressed and disabled looks by putting
 * brushes under the Button template's resource keys in their own Resources. Larger pieces are
 * built from smaller ones: Words underlies nearly all text, Face underlies BadgedFace and
 * StackedFace, Plastic underlies the destructive and small buttons, and Tappable and Focusable
 * give whole rows pointer and keyboard activation. Dialogs are made with Dialog, optionally
 * repainted with Destructive, and shown with Show.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using FenteLix.Core;
using Action = System.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using FenteLix.Screens;

namespace FenteLix.Kit;

/// <summary>
/// Stateless factory class; every member either builds and returns a new element or attaches
/// handlers and resources to one passed in.
/// </summary>
static class Pieces
{
    /// <summary>
    /// Path data drawn inside a 24-by-24 box by RabbitHole; the Viewbox there scales it to the
    /// requested size.
    /// </summary>
    const string RabbitHolePath = "F1 M2 13A10 6 0 0 1 22 13A1 1 0 0 1 20 13A8 4.8 0 0 0 4 13A1 1 0 0 1 2 13Z M5.5 13A6.5 3.9 0 1 0 18.5 13A6.5 3.9 0 1 0 5.5 13Z";
    /// <summary>
    /// Public so other code can reuse it; parsed into a new Geometry by each call to SplitIcon and
    /// SplitMark.
    /// </summary>
    public const string SplitPath = "M7.45,2 H8.55 V14 H7.45 Z M2.6,7.45 H5.6 V8.55 H2.6 Z M0.8,8 L3.4,5.4 L4.1,6.1 L2.2,8 L4.1,9.9 L3.4,10.6 Z M10.4,7.45 H13.4 V8.55 H10.4 Z M15.2,8 L12.6,5.4 L11.9,6.1 L13.8,8 L11.9,9.9 L12.6,10.6 Z";

    // MARK: Text

    public static TextBlock Words(string text, double size, Windows.UI.Color color,
        int weight = 400, double? line = null, bool wrap = true, double? lineHeight = null, bool align = false)
    {
        // lineHeight is another name for line; align centres the text.
        line ??= lineHeight;
        // The weight picks both a font file and a FontWeight: 700 and up takes InterBold, 600 to
        // 699 InterSemiBold, 500 to 599 InterMedium, anything lower plain Inter, so weight 650
        // gives InterSemiBold with FontWeight 650. With wrap false the text stays on one line and
        // is cut with an ellipsis instead of wrapping.
        var block = new TextBlock
        {
            Text = text,
            FontSize = size,
            Foreground = Theme.Brush(color),
            FontFamily = weight >= 700 ? Theme.InterBold : weight >= 600 ? Theme.InterSemiBold : weight >= 500 ? Theme.InterMedium : Theme.Inter,
            FontWeight = new Windows.UI.Text.FontWeight((ushort)weight),
            TextWrapping = wrap ? TextWrapping.Wrap : TextWrapping.NoWrap,
            TextTrimming = wrap ? TextTrimming.None : TextTrimming.CharacterEllipsis,
            IsTextSelectionEnabled = false,
        };
        // Only set when asked; otherwise the TextBlock's default alignment stands.
        if (align) block.TextAlignment = TextAlignment.Center;
        // A null line (and null lineHeight) leaves the font's natural line height untouched.
        if (line is { } height)
        {
            block.LineHeight = height;
            // BlockLineHeight makes every line exactly the given height regardless of the glyphs
            // on it, so stacked rows line up to the pixel.
            block.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
        }
        return block;
    }

    // MARK: Faces

    /// The round face your name is put on. Falls back to initials on the plastic
    /// disc that round faces are made of.
    public static FrameworkElement Face(Avatar avatar, double size, bool group = false, IReadOnlyList<Cut>? cuts = null)
    {
        // The host is exactly size by size; the mat and the initials are layered in it in add
        // order, initials on top.
        var host = new Grid { Width = size, Height = size };
        // Dark plastic is the fill unless a picture file is found below.
        Brush fill = Theme.PlasticDark();
        // Both a non-empty path and an existing file are required; a path to a missing file falls
        // back to initials just like an empty one.
        var hasImage = avatar.Path is { Length: > 0 } p && File.Exists(p);
        // The bitmap is decoded at twice the layout width, so a 36-wide face decodes at 72 pixels
        // rather than at the file's full size.
        if (hasImage)
            fill = new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(avatar.Path!)) { DecodePixelWidth = (int)(size * 2) },
                Stretch = Stretch.UniformToFill,
            };

        // Groups are always drawn as rounded squares, and so is any avatar flagged Rounded;
        // everything else is a circle.
        var square = group || avatar.Rounded;
        // With cuts the shape is built as geometry so the badge holes can be subtracted; without
        // cuts a plain Rectangle or Ellipse is enough.
        if (cuts is { Count: > 0 })
        {
            // The corner radius is 30% of the side, so a 36 face gets 10.8; BadgedFace and
            // StackedFace use the same 0.3 factor to find the corner.
            var outline = square
                ? Cutout.RoundedRect(0, 0, size, size, size * 0.3)
                : Cutout.Circle(size / 2, size / 2, size / 2);
            // Two paths share one outline: this one carries the fill and passes the size-by-size
            // rectangle to Subtract as an extra argument.
            host.Children.Add(new Microsoft.UI.Xaml.Shapes.Path { Data = Cutout.Subtract(outline, cuts, new Windows.Foundation.Rect(0, 0, size, size)), Fill = fill });
            // The second copy, without the rectangle, only draws the 1-pixel rim around the cut
            // shape on top of the fill.
            host.Children.Add(new Microsoft.UI.Xaml.Shapes.Path { Data = Cutout.Subtract(outline, cuts), Stroke = Theme.Brush(Theme.Ink6), StrokeThickness = 1 });
        }
        else
        {
            // Same corner factor as the cut outline, so a face looks the same with or without
            // badges.
            Shape mat = square
                ? new Rectangle { RadiusX = size * 0.3, RadiusY = size * 0.3 }
                : new Ellipse();
            mat.Fill = fill;
            mat.Stroke = Theme.Brush(Theme.Ink6);
            mat.StrokeThickness = 1;
            host.Children.Add(mat);
        }

        // Initials are only drawn when there is no picture, on top of the dark plastic fill.
        if (!hasImage)
        {
            // The font scales with the face: a 36 face gets Math.Round(13.68), which is 14.
            var initials = Words(avatar.Initials, Math.Round(size * 0.38), Theme.Text, 600, wrap: false);

            initials.HorizontalAlignment = HorizontalAlignment.Center;
            initials.VerticalAlignment = VerticalAlignment.Center;
            // Tight line bounds trim the font's ascent and descent so Center alignment centres the
            // letters themselves, not the line box.
            initials.TextLineBounds = TextLineBounds.Tight;
            host.Children.Add(initials);
        }
        return host;
    }

    // MARK: Controls

    /// White plastic for the primary action, dark plastic for the rest.
    public static Button Plastic(string label, bool primary, Action onClick,
        double height = 50, bool fullWidth = true, double radius = 14)
    {
        // Primary gets white plastic with dark ink; every other button gets dark plastic with the
        // normal text ink.
        var fill = primary ? Theme.PlasticWhite() : Theme.PlasticDark();
        // The same ink brush is reused for rest, hover and pressed foregrounds so the label never
        // changes color under the pointer.
        var ink = Theme.Brush(primary ? Theme.OnLight : Theme.Text);

        // The label is a Words TextBlock as Content; DestructiveFilled, Destructive and Small rely
        // on that when they recolor or resize it.
        var button = new Button
        {
            Content = Words(label, 17, primary ? Theme.OnLight : Theme.Text, 600, wrap: false),
            Height = height,
            HorizontalAlignment = fullWidth ? HorizontalAlignment.Stretch : HorizontalAlignment.Left,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            Padding = new Thickness(20, 0, 20, 0),
            CornerRadius = new CornerRadius(radius),
            Background = fill,
            Foreground = ink,
            BorderBrush = Theme.Brush(primary ? Theme.C(0x_1A_00_00_00) : Theme.Ink6),
            BorderThickness = new Thickness(1),
            Resources =
            {
                ["ButtonBackgroundPointerOver"] = primary ? Theme.PlasticWhite() : Theme.PlasticDark(),
                ["ButtonBackgroundPressed"] = Theme.Brush(primary ? Theme.PlasticWhitePressed : Theme.PlasticDarkPressed),
                ["ButtonBackgroundDisabled"] = Theme.Brush(Theme.Surface),
                ["ButtonForegroundPointerOver"] = ink,
                ["ButtonForegroundPressed"] = ink,
                ["ButtonForegroundDisabled"] = Theme.Brush(Theme.TextTertiary),
                ["ButtonBorderBrushPointerOver"] = Theme.Brush(Theme.Ink14),
                ["ButtonBorderBrushPressed"] = Theme.Brush(Theme.Ink14),
            },
        };
        // The tap sound plays before the caller's action runs.
        button.Click += delegate { Sounds.Tap();  onClick(); };
        // The Resources entries above override the template's state brushes only for this button,
        // not app-wide.
        return button;
    }

    /// The quiet button that isn't the call: reply, paperclip, mute, speaker.
    public static Button GlassCircle(string glyph, string label, Action onClick,
        double size = 40)
    {
        // The corner radius is half the side, which turns the square button into a circle.
        var button = new Button
        {
            Width = size,
            Height = size,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(size / 2),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            Content = new FontIcon { Glyph = glyph, FontFamily = Theme.Icons, FontSize = 15, Foreground = Theme.Brush(Theme.Text) },
        };
        // Hover and pressed looks come from GlassStates; the resting look is the Glass brush set
        // above.
        GlassStates(button);
        ToolTipService.SetToolTip(button, label);
        // The label is both the tooltip and the accessible name, since the button shows only a
        // glyph.
        AutomationProperties.SetName(button, label);
        button.Click += delegate { Sounds.Tap();  onClick(); };
        return button;
    }

    /// <summary>
    /// Filled round call button; unlike the other button factories it plays no tap sound before
    /// onClick.
    /// </summary>
    public static Button CallButton(string glyph, string label,
        Windows.UI.Color fill, Action onClick, double size = 64)
    {
        // Only the exact Theme.Orange fill gets OnOrange ink; any other fill gets the normal text
        // ink.
        var ink = fill == Theme.Orange ? Theme.OnOrange : Theme.Text;
        // The icon is 40% of the button, so a 64 button gets a 26 glyph.
        var button = new Button
        {
            Width = size,
            Height = size,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(size / 2),
            Background = Theme.Brush(fill),
            BorderThickness = new Thickness(0),
            Content = new FontIcon
            {
                Glyph = glyph,
                FontFamily = Theme.Icons,
                FontSize = Math.Round(size * 0.4),
                Foreground = Theme.Brush(ink),
                Margin = new Thickness(0, glyph == "\uF405" ? Math.Round(size * 0.02) : 0, 0, 0),
            },
        };
        // Hover keeps the fill's own color at alpha 0xE6 (about 90%), pressed at 0xCC (about 80%),
        // disabled at 0x66 (about 40%), so every state stays the same hue.
        button.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Windows.UI.Color.FromArgb(0xE6, fill.R, fill.G, fill.B));
        button.Resources["ButtonBackgroundPressed"] = Theme.Brush(Windows.UI.Color.FromArgb(0xCC, fill.R, fill.G, fill.B));
        button.Resources["ButtonBackgroundDisabled"] = Theme.Brush(Windows.UI.Color.FromArgb(0x66, fill.R, fill.G, fill.B));
        button.Resources["ButtonForegroundPointerOver"] = Theme.Brush(ink);
        button.Resources["ButtonForegroundPressed"] = Theme.Brush(ink);
        // The disabled foreground keeps full ink; only the background fades.
        button.Resources["ButtonForegroundDisabled"] = Theme.Brush(ink);
        ToolTipService.SetToolTip(button, label);
        AutomationProperties.SetName(button, label);
        // The handler only forwards the click to onClick.
        button.Click += delegate { onClick(); };
        return button;
    }

    /// <summary>
    /// Works on any Control but writes Button template keys, so it only affects controls whose
    /// template reads them.
    /// </summary>
    public static void GlassStates(Control control)
    {
        // Frosted white wash, like a control lit from behind.
        control.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.Ink25);
        // Only hover and pressed are set; the resting background and border stay whatever the
        // caller gave the control.
        control.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.C(0x2E_FF_FF_FF));
        control.Resources["ButtonBorderBrushPointerOver"] = Theme.Brush(Theme.C(0x33_FF_FF_FF));
        control.Resources["ButtonBorderBrushPressed"] = Theme.Brush(Theme.C(0x33_FF_FF_FF));
        // Text ink is pinned for hover and pressed so the glyph does not take the template's state
        // colors.
        control.Resources["ButtonForegroundPointerOver"] = Theme.Brush(Theme.Text);
        control.Resources["ButtonForegroundPressed"] = Theme.Brush(Theme.Text);
    }

    // MARK: Fields

    public static TextBox Field(string placeholder, string text = "", bool multiline = false) => new()
    {
        PlaceholderText = placeholder,
        Text = text,
        FontSize = 17,
        FontFamily = Theme.Inter,
        MinHeight = 50,
        Padding = new Thickness(14, 13, 14, 11),
        CornerRadius = new CornerRadius(12),
        IsSpellCheckEnabled = false,
        IsTextPredictionEnabled = false,
        AcceptsReturn = multiline,
        TextWrapping = multiline ? TextWrapping.Wrap : TextWrapping.NoWrap,
    };

    /// A rounded secure field: the round 17 box with the dots it owes.
    public static PasswordBox Secret(string placeholder)
    {
        // Matches Field's size, padding and corner so a password row lines up with text rows.
        return new PasswordBox
        {
            PlaceholderText = placeholder,
            FontSize = 17,
            MinHeight = 50,
            Padding = new Thickness(14, 13, 14, 11),
            CornerRadius = new CornerRadius(12),
        };
    }

    // MARK: Destructive

    public static Button DestructiveFilled(string label, Action onClick,
        double height = 50, bool fullWidth = true)
    {
        // Starts from the dark, non-primary Plastic button and then repaints it, keeping Plastic's
        // height, width, click sound and disabled brushes.
        var button = Plastic(label, false, onClick, height, fullWidth, 14);
        var ink = Theme.Brush(Theme.OnOrange);
        // Plastic's content is a TextBlock, so its Foreground has to be changed on the block
        // itself; the button's Foreground alone would not recolor it.
        if (button.Content is TextBlock text) text.Foreground = ink;
        button.Background = Theme.Brush(Theme.Destructive);
        button.BorderBrush = Theme.Brush(Theme.C(0x1A_00_00_00));
        // Hover and pressed get their own destructive shades, replacing the plastic ones Plastic
        // put in Resources.
        button.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.DestructiveHover);
        button.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.DestructivePressed);
        button.Resources["ButtonForegroundPointerOver"] = ink;
        button.Resources["ButtonForegroundPressed"] = ink;
        return button;
    }

    /// The × that drops the sheet behind it.
    public static Button GlassClose(string label, Action onClick, double size = 40)
    {
        // Built on GlassCircle with a fixed glyph, so it keeps the glass states, tooltip,
        // accessible name and tap sound.
        var button = GlassCircle("\uE711", label, onClick, size);
        // The glyph drops from GlassCircle's 15 to 14.
        if (button.Content is FontIcon icon) icon.FontSize = 14;
        return button;
    }

    /// Unread count or max-heat marks.
    public static Border Badge(string text, Windows.UI.Color? fill, Windows.UI.Color ink)
    {
        // Single-glyph marks are a circle; longer numbers get a pill that keeps growing
        // rather than clipping. Count runes, not UTF-16 units — "🥕" is one letter.
        int letters = text.EnumerateRunes().Count();

        // Thirteen-point bold label, trimmed to one line; tight bounds centre the digits in the
        // 22-high pill.
        var label = Words(text, 13, ink, 700, wrap: false);
        label.HorizontalAlignment = HorizontalAlignment.Center;
        label.VerticalAlignment = VerticalAlignment.Center;
        label.TextLineBounds = TextLineBounds.Tight;

        // The corner radius is half the height, so a 22-wide badge is a circle and a wider one is
        // a pill with round ends.
        var badge = new Border
        {
            Height = 22,
            CornerRadius = new CornerRadius(11),
            Background = fill is { } c ? Theme.Brush(c) : Theme.PlasticWhite(),
            Child = label,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // One rune, such as "3" or a single emoji, fixes the badge at 22 by 22.
        if (letters <= 1)
            badge.Width = 22;
        else
        {
            // Two or more runes, such as "12", keep a 22 minimum and add 6 on each side, so the
            // pill widens with the text.
            badge.MinWidth = 22;
            badge.Padding = new Thickness(6, 0, 6, 0);
        }
        return badge;
    }

    /// <summary>
    /// Small filled circle, 8 by 8 unless a size is given.
    /// </summary>
    public static Microsoft.UI.Xaml.Shapes.Ellipse Dot(Windows.UI.Color color, double size = 8) => new()
    {
        Width = size,
        Height = size,
        Fill = Theme.Brush(color),
        VerticalAlignment = VerticalAlignment.Center,
    };

    /// <summary>
    /// A FontIcon from the app's icon font; the base that Grip, PinMark and SlashedGlyph build on.
    /// </summary>
    public static FontIcon Glyph(string glyph, double size, Windows.UI.Color color) => new()
    {
        Glyph = glyph,
        FontFamily = Theme.Icons,
        FontSize = size,
        Foreground = Theme.Brush(color),
    };

    /// <summary>
    /// The path is drawn in its own 24-by-24 units and the Viewbox scales that box to size by size.
    /// </summary>
    public static FrameworkElement RabbitHole(double size, Windows.UI.Color color)
    {
        var box = new Grid { Width = 24, Height = 24 };
        // Each call parses the path string into a fresh Geometry through XamlBindingHelper, the
        // same conversion XAML markup uses.
        box.Children.Add(new Microsoft.UI.Xaml.Shapes.Path
        {
            Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), RabbitHolePath),
            Fill = Theme.Brush(color),
        });
        return new Viewbox { Width = size, Height = size, Child = box, VerticalAlignment = VerticalAlignment.Center };
    }

    public static StackPanel RabbitHoleChip(string text, Windows.UI.Color color)
    {
        // A transparent background, unlike a null one, makes the whole chip, including the gap
        // between mark and label, hit-testable.
        var chip = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 4,
            Background = Theme.Brush(Microsoft.UI.Colors.Transparent),
            Children = { RabbitHole(16, color) },
        };
        // The label shares the mark's color.
        var label = Words(text, 13, color, 600, wrap: false);
        label.VerticalAlignment = VerticalAlignment.Center;
        chip.Children.Add(label);
        return chip;
    }

    /// <summary>
    /// Tertiary-ink glyph at 14.
    /// </summary>
    public static FontIcon Grip() => Glyph("\uE700", 14, Theme.TextTertiary);

    public static FontIcon PinMark()
    {
        // Width and height are pinned to 14 so the icon takes a fixed square slot in rows.
        var pin = Glyph("\uE841", 14, Theme.TextSecondary);
        pin.Width = 14;
        pin.Height = 14;
        return pin;
    }

    /// A face with its bridge's badge set into the lower right, or a stack of
    /// badges when there are several bridges.
    public static Grid BadgedFace(Avatar avatar, double size, FenteLix.Core.Bridge? bridge, double badgeSize,
        bool group = false, IReadOnlyList<FenteLix.Core.Bridge>? bridges = null)
    {
        // Any non-empty bridges list takes the stacked layout and ignores the single bridge
        // argument.
        if (bridges is { Count: > 0 })
            return StackedFace(avatar, size, bridges, badgeSize, group);

        var host = new Grid { Width = size, Height = size };
        // Without a bridge the face is drawn whole, with no cut and no badge.
        if (bridge is null)
        {
            host.Children.Add(Face(avatar, size, group));
            return host;
        }

        // Matches the corner rule Face uses: 30% of the side for groups and rounded avatars, half
        // the side for circles.
        var radius = group || avatar.Rounded ? size * 0.3 : size / 2;
        // Centered where the corner's curve crosses the diagonal.
        var offset = size - radius + radius * 0.7071 - badgeSize / 2;
        // The cut is 2 wider than the badge's radius, leaving a ring of background between face
        // and badge.
        var gap = 2.0;
        // Example: a 36 circle with an 18 badge has radius 18, offset 36 - 18 + 12.73 - 9 = 21.73,
        // so the cut is centred at 30.73 with radius 11.
        var cut = Cutout.Circle(offset + badgeSize / 2, offset + badgeSize / 2, badgeSize / 2 + gap);
        host.Children.Add(Face(avatar, size, group, [cut]));

        // BridgeBadge is given the same badgeSize, so it fills the hole exactly, less the 2 gap.
        var badge = ChatListPane.BridgeBadge(bridge, badgeSize, true);
        badge.HorizontalAlignment = HorizontalAlignment.Left;
        badge.VerticalAlignment = VerticalAlignment.Top;
        // The negative right and bottom margins let the badge hang past the face's size-by-size
        // box without the Grid squeezing it to fit.
        badge.Margin = new Thickness(offset, offset, -badgeSize, -badgeSize);
        host.Children.Add(badge);
        return host;
    }

    /// <summary>
    /// Badges for several bridges overlap leftwards from the same corner point BadgedFace uses,
    /// with an extra counting plate when there are more than Theme.BadgeStackMax.
    /// </summary>
    static Grid StackedFace(Avatar avatar, double size, IReadOnlyList<FenteLix.Core.Bridge> bridges,
        double badgeSize, bool group)
    {
        var host = new Grid { Width = size, Height = size };
        var radius = group || avatar.Rounded ? size * 0.3 : size / 2;
        // Same corner offset as BadgedFace, so the frontmost plate sits where a single badge
        // would.
        var offset = size - radius + radius * 0.7071 - badgeSize / 2;
        var gap = 2.0;
        // Each plate sits this far to the left of the one in front of it.
        var step = badgeSize * Theme.BadgeStackStep;
        // shown is how many bridge plates are drawn; more is how many are left over.
        var shown = Math.Min(bridges.Count, Theme.BadgeStackMax);
        var more = bridges.Count - shown;
        // One more plate is added for the "+n" count only when something is left over; with 5
        // bridges and a max of 3, shown is 3, more is 2 and plates is 4.
        var plates = shown + (more > 0 ? 1 : 0);
        // left is the x of the backmost, leftmost plate, plates - 1 steps to the left of the front
        // one.
        var left = offset - step * (plates - 1);
        var plateRadius = badgeSize / 2;

        // One rounded slot is cut for the whole row of plates, widened by the gap on every side
        // and with ends as round as a plate's plus the gap.
        var cut = Cutout.RoundedRect(left - gap, offset - gap,
            badgeSize + step * (plates - 1) + gap * 2, badgeSize + gap * 2, plateRadius + gap);
        host.Children.Add(Face(avatar, size, group, [cut]));

        // Back to front: each plate is clipped where the next one overlaps it.
        for (var i = plates - 1; i >= 0; i--)
        {
            // Plate i sits i steps left of the front; index 0 is the frontmost and rightmost.
            var x = offset - step * i;
            // Indexes below shown are bridges in list order; the only other index, shown itself,
            // is the backmost plate and carries the "+n" count.
            FrameworkElement plate = i < shown
                ? ChatListPane.BridgeBadge(bridges[i], badgeSize, true)
                : MorePlate(more, badgeSize, plateRadius);
            // Each plate gets its own badge-sized slot so it can be clipped without touching the
            // plate element.
            var slot = new Grid
            {
                Width = badgeSize,
                Height = badgeSize,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };
            // Negative right and bottom margins again let slots overhang the face box.
            slot.Margin = new Thickness(x, offset, -badgeSize, -badgeSize);
            // The front plate is drawn whole; every plate behind it is clipped.
            if (i > 0)
            {
                // Only step - gap of a back plate is kept, so a 2-wide strip of background
                // separates it from the plate in front.
                var visible = step - gap;
                // Math.Max keeps the clip width at zero rather than negative when step is smaller
                // than the gap.
                slot.Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, Math.Max(0, visible), badgeSize) };
            }
            slot.Children.Add(plate);
            // Children added later draw on top, which is why the loop runs from the back plate to
            // the front one.
            host.Children.Add(slot);
        }
        return host;
    }

    /// The rabbit mark in the given ink, with an eye in the ground color.
    public static FrameworkElement RabbitGlyph(double size, Windows.UI.Color ink)
    {
        // The canvas is as big as the mark's bounds in the path's own units; the Viewbox below
        // scales it.
        var group = new Canvas { Width = RabbitPaths.BoundsWidth, Height = RabbitPaths.BoundsHeight };
        // The three shapes are drawn in this order, so later ones draw over earlier ones where
        // they overlap.
        foreach (var data in new[]
        {
            RabbitPaths.EarBack,
            RabbitPaths.EarFront,
            RabbitPaths.Head,
        })
        {
            // Each path is shifted by the bounds' left and top so the mark starts at the canvas
            // origin instead of wherever its coordinates begin.
            group.Children.Add(new Microsoft.UI.Xaml.Shapes.Path
            {
                Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), data),
                Fill = Theme.Brush(ink),
                RenderTransform = new TranslateTransform { X = -RabbitPaths.BoundsLeft, Y = -RabbitPaths.BoundsTop },
            });
        }
        // The eye is an ellipse in the ground color placed in the same units as the paths, drawn
        // last so it sits on top.
        var eye = new Ellipse { Width = 58, Height = 58, Fill = Theme.Brush(Theme.Ground) };
        Canvas.SetLeft(eye, 472.2);
        Canvas.SetTop(eye, 539);
        group.Children.Add(eye);
        // FlowDirection is pinned left-to-right so the mark is not mirrored in right-to-left
        // layouts; hit testing is off so taps reach whatever holds it.
        return new Viewbox { Child = group, Width = size, Height = size, FlowDirection = FlowDirection.LeftToRight, IsHitTestVisible = false };
    }

    /// <summary>
    /// A round ground-colored plate with a hairline rim and the rabbit mark at 60% of the plate's
    /// size.
    /// </summary>
    public static Border RabbitPlate(double size)
    {
        var glyph = RabbitGlyph(size * 0.6, Theme.Text);
        glyph.HorizontalAlignment = HorizontalAlignment.Center;
        glyph.VerticalAlignment = VerticalAlignment.Center;
        return new Border
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size / 2),
            Background = Theme.Brush(Theme.Ground),
            BorderBrush = Theme.Brush(Theme.Hairline),
            BorderThickness = new Thickness(1),
            Child = glyph,
        };
    }

    /// <summary>
    /// The path as a PathIcon, sized by whatever holds it.
    /// </summary>
    public static PathIcon SplitIcon() => new()
    {
        Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), SplitPath),
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center,
    };

    /// <summary>
    /// The same path as a Path stretched uniformly into a size-by-size box and filled with the
    /// given ink.
    /// </summary>
    public static FrameworkElement SplitMark(double size, Windows.UI.Color ink) => new Microsoft.UI.Xaml.Shapes.Path
    {
        Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), SplitPath),
        Fill = Theme.Brush(ink),
        Stretch = Stretch.Uniform,
        Width = size,
        Height = size,
        VerticalAlignment = VerticalAlignment.Center,
    };

    /// The official mark, or the rabbit for you.
    public static FrameworkElement BrandLogo(FenteLix.Core.Bridge? bridge, double size)
        => BrandLogo(bridge?.Network, size);

    /// <summary>
    /// A send option that follows the last choice shows a glyph 2 smaller than size; any other
    /// option shows its bridge's logo, or the rabbit when that bridge is null.
    /// </summary>
    public static FrameworkElement SendOptionMark(FenteLix.Core.SendOption option, double size)
    {
        if (option.FollowsLast)
            return Glyph("\uE97A", size - 2, Theme.Text);

        return BrandLogo(option.Bridge, size);
    }

    /// <summary>
    /// A null network gives the rabbit glyph in text ink; otherwise the network's logo on its plate
    /// color from ChatListPane.
    /// </summary>
    public static FrameworkElement BrandLogo(BridgeNetwork? network, double size)
        => network is { } n
            ? ChatListPane.Logo(n, size, ChatListPane.PlateColor(n))
            : RabbitGlyph(size, Theme.Text);

    /// A picker flyout of rows: logo first, label, checkmark on the picked one.
    /// FlyoutPresenter keeps its own minimum size, so it is zeroed here — the
    /// menu should be exactly its rows.
    public static Flyout LogoMenu(IEnumerable<LogoChoice?> rows)
    {
        // The menu is one flyout whose content is a vertical stack of rows, at least 220 wide.
        var flyout = new Flyout();
        var stack = new StackPanel { Spacing = 0, MinWidth = 220 };
        foreach (var row in rows)
        {
            // A null entry in rows becomes a divider line with 4 above and below, not a row.
            if (row is not { } r)
            {
                var divider = Hairline();
                divider.Margin = new Thickness(0, 4, 0, 4);
                stack.Children.Add(divider);
                continue;
            }

            // Each row is a 34-high three-column grid: an 18-wide logo slot, the label taking the
            // rest, and an auto-width column for the check.
            var grid = new Grid
            {
                Padding = new Thickness(12, 0, 12, 0),
                Height = 34,
                ColumnSpacing = 10,
                CornerRadius = new CornerRadius(4),
                // The resting fill is transparent, not null: null means hit tests
                // fall through to nothing, and the highlight must still come and go.
                Background = Theme.Brush(Microsoft.UI.Colors.Transparent),
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // With no logo the first column stays empty but keeps its 18 width, so labels stay
            // aligned with rows that have one.
            if (r.Logo is { } logo)
            {
                logo.HorizontalAlignment = HorizontalAlignment.Center;
                logo.VerticalAlignment = VerticalAlignment.Center;
                // The logo goes in column 0 by default.
                grid.Children.Add(logo);
            }
            // Rows with no Picked action or that are disabled get secondary ink; only enabled
            // choices show full text ink.
            var text = Words(r.Label, 14,
                r.Picked == null || !r.Enabled ? Theme.TextSecondary : Theme.Text, wrap: false);
            text.VerticalAlignment = VerticalAlignment.Center;
            // Long labels end in an ellipsis instead of pushing the check out.
            text.TextTrimming = TextTrimming.CharacterEllipsis;
            // A row with neither logo nor action lets its label span all three columns from column
            // 0, so it uses the logo slot too.
            if (r.Logo is null && r.Picked is null)
                Grid.SetColumnSpan(text, 3);
            else
                Grid.SetColumn(text, 1);
            // Column 0 is also the attached default, so the span starts at the left edge.
            if (r.Logo is null && r.Picked is null)
                Grid.SetColumn(text, 0);
            grid.Children.Add(text);
            // The check is drawn for a Selected row whether or not it is enabled or has an action.
            if (r.Selected)
            {
                var check = Glyph("\uE73E", 12, Theme.Text);
                check.VerticalAlignment = VerticalAlignment.Center;
                check.Margin = new Thickness(12, 0, 0, 0);
                Grid.SetColumn(check, 2);
                grid.Children.Add(check);
            }
            // Skip is not a pick: nothing to highlight, nothing to fire.
            if (r.Picked is { } action && r.Enabled)
            {
                // Hover only lights rows that can be picked; the resting fill is restored to
                // transparent on exit.
                grid.PointerEntered += delegate { grid.Background = Theme.Brush(Theme.Hairline); };
                grid.PointerExited += delegate { grid.Background = Theme.Brush(Microsoft.UI.Colors.Transparent); };
                // Pointer and keyboard share one path: sound, close the flyout, then run the
                // action.
                void choose()
                {
                    Sounds.Tap();
                    // The flyout is hidden before the action runs, so an action that opens
                    // something new does not have this menu on top of it.
                    flyout.Hide();
                    action();
                }
                // The tap is marked handled so it does not also reach the flyout's content behind
                // the row.
                grid.Tapped += (_, e) => { e.Handled = true; choose(); };
                // The label doubles as the row's accessible name, and Enter or Space on the
                // focused row runs the same choose.
                Focusable(grid, choose, r.Label);
            }
            else if (r.Picked is not null)
            {
                // Not on this bridge: still the current value, but not a choice.
                grid.Opacity = 0.5;
            }
            // Rows are added in the order given, dividers included.
            stack.Children.Add(grid);
        }

        // The stack is wrapped by PopupScale.Content before it becomes the flyout's content.
        flyout.Content = PopupScale.Content(stack);
        // The presenter style gives 4 padding around the rows and an 8 corner, and zeroes the
        // presenter's own minimum width and height.
        var style = new Style(typeof(FlyoutPresenter));
        style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(4)));
        style.Setters.Add(new Setter(FrameworkElement.MinWidthProperty, 0d));
        style.Setters.Add(new Setter(FrameworkElement.MinHeightProperty, 0d));
        style.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(8)));
        flyout.FlyoutPresenterStyle = style;
        return flyout;
    }

    /// The plastic plate that counts what it is hiding on a stacked face.
    static Border MorePlate(int more, double size, double radius)
    {
        // Shows "+n" in semibold at 42% of the plate's size; an 18 plate gets Math.Round(7.56),
        // which is 8.
        var count = Words($"+{more}", Math.Round(size * 0.42), Theme.Text, 600, wrap: false);
        count.HorizontalAlignment = HorizontalAlignment.Center;
        count.VerticalAlignment = VerticalAlignment.Center;
        count.TextLineBounds = TextLineBounds.Tight;
        // Same size and corner as a bridge plate, filled with dark plastic.
        return new Border
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(radius),
            Background = Theme.PlasticDark(),
            Child = count,
        };
    }

    /// The glyph split along its diagonal with a slash through the gap.
    /// Accent unless another slash color is passed.
    public static Grid SlashedGlyph(string glyph, double size, Windows.UI.Color ink,
        Windows.UI.Color? slash = null)
    {
        // The whole piece ignores hit tests, so it never takes taps from what holds it.
        var host = new Grid { Width = size, Height = size, IsHitTestVisible = false };
        // The slash thickness is 9% of the size rounded to one decimal but never below 1.4: size
        // 20 gives 1.8, size 12 gives 1.08, rounded to 1.1 and raised to 1.4.
        var thickness = Math.Max(1.4, Math.Round(size * 0.09, 1));
        // The gap around the slash's centre line is half the slash plus Theme.SlashGap, so each
        // half stops clear of the stroke.
        var gap = thickness / 2 + Theme.SlashGap;
        var mid = size / 2;

        // The glyph is drawn twice, once for the part above the diagonal and once for the part
        // below.
        foreach (var top in new[] { true, false })
        {
            var icon = Glyph(glyph, size, ink);
            icon.HorizontalAlignment = HorizontalAlignment.Center;
            icon.VerticalAlignment = VerticalAlignment.Center;
            icon.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
            // The icon is turned -45 degrees inside a holder turned +45, so the two cancel and the
            // glyph ends up upright.
            icon.RenderTransform = new RotateTransform { Angle = -45 };

            var half = new Grid { Width = size, Height = size, RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5) };
            // The holder's +45 turn also turns its clip, so the horizontal cut through the middle
            // lands on the top-left to bottom-right diagonal.
            half.RenderTransform = new RotateTransform { Angle = 45 };
            // Clips are in the holder's unrotated space and reach from -size to 2 × size sideways,
            // so the rotated corners of the glyph are not cut off.
            half.Clip = new RectangleGeometry
            {
                Rect = top
                    ? new Windows.Foundation.Rect(-size, -size, size * 3, size + mid - gap)
                    : new Windows.Foundation.Rect(-size, mid + gap, size * 3, size * 2),
            };
            half.Children.Add(icon);
            host.Children.Add(half);
        }

        // The slash stops 12% in from each corner and runs the same diagonal as the gap, with
        // round caps.
        var inset = size * 0.12;
        host.Children.Add(new Microsoft.UI.Xaml.Shapes.Line
        {
            X1 = inset,
            Y1 = inset,
            X2 = size - inset,
            Y2 = size - inset,
            Stroke = Theme.Brush(slash ?? Theme.Orange),
            StrokeThickness = thickness,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
        });
        return host;
    }

    public static Button Destructive(string label, Action onClick, double height = 50, bool fullWidth = true)
    {
        // Dark plastic button with its text in orange; unlike DestructiveFilled the fill stays
        // plastic.
        var button = Plastic(label, false, onClick, height, fullWidth, 14);
        if (button.Content is TextBlock text) text.Foreground = Theme.Brush(Theme.Orange);
        // The orange text is also pinned for hover and pressed, or Plastic's text ink would take
        // over there.
        button.Resources["ButtonForegroundPointerOver"] = Theme.Brush(Theme.Orange);
        button.Resources["ButtonForegroundPressed"] = Theme.Brush(Theme.Orange);
        return button;
    }

    /// Busy: a spinner doesn't say what it's doing, a dot does.
    public static PawPrints Busy() => new(null, 10)
    {
        HorizontalAlignment = HorizontalAlignment.Center,
        Margin = new Thickness(0, 4, 0, 4),
    };

    // MARK: Containers

    /// A raised card centered on a dark scrim.
    public static Grid Modal(UIElement content, double maxWidth = 420)
    {
        // The card centres itself inside the scrim and keeps 24 of margin from the window edges,
        // never wider than maxWidth.
        var card = new Border
        {
            Child = content,
            MaxWidth = maxWidth,
            Margin = new Thickness(24),
            Padding = new Thickness(24),
            CornerRadius = new CornerRadius(22),
            Background = Theme.Brush(Theme.SurfaceRaised),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };

        // Swallow taps so they don't reach what's behind the scrim.
        var scrim = new Grid { Background = Theme.Brush(Theme.C(0x99_00_00_00)) };
        // Taps are swallowed on the whole scrim, including the card, since the card lies inside
        // it.
        scrim.Tapped += delegate(object _, TappedRoutedEventArgs e) { e.Handled = true; };
        // The ScrollViewer lets a card taller than the window scroll instead of being cut off.
        scrim.Children.Add(new ScrollViewer { Content = card, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalAlignment = VerticalAlignment.Center });
        return scrim;
    }

    /// <summary>
    /// Glass card with 16 by 12 padding unless other padding is given.
    /// </summary>
    public static Border GlassCard(UIElement content, Thickness? padding = null) => new()
    {
        Child = content,
        Padding = padding ?? new Thickness(16, 12, 16, 12),
        CornerRadius = new CornerRadius(18),
        Background = Theme.Glass(),
        BorderBrush = Theme.GlassRim(),
        BorderThickness = new Thickness(1),
    };

    /// <summary>
    /// Corner radius is half the height, so the ends are fully round.
    /// </summary>
    public static Button GlassPill(UIElement content, Action onClick, double height = 32)
    {
        var button = new Button
        {
            Content = content,
            Height = height,
            Padding = new Thickness(14, 0, 14, 0),
            CornerRadius = new CornerRadius(height / 2),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
        };
        // Same glass hover and pressed looks as GlassCircle.
        GlassStates(button);
        button.Click += delegate { Sounds.Tap();  onClick(); };
        return button;
    }

    /// <summary>
    /// With no padding given, the default Thickness, zero on every side, is used.
    /// </summary>
    public static Border Section(UIElement content, Thickness? padding = null) => new()
    {
        Child = content,
        Padding = padding ?? default,
        CornerRadius = new CornerRadius(20),
        Background = Theme.Brush(Theme.Surface),
        BorderBrush = Theme.Brush(Theme.Hairline),
        BorderThickness = new Thickness(1),
    };

    /// <summary>
    /// Section heading: 13-point semibold secondary ink on one line.
    /// </summary>
    public static TextBlock Heading(string text) => Words(text, 13, Theme.TextSecondary, 600, wrap: false);

    /// One tappable row in the settings card.
    public static Grid TapRow(string text, string? glyph, Windows.UI.Color ink, Action? onTap, string? detail = null, FrameworkElement? icon = null)
    {
        // The transparent background is what Tappable captures as the resting fill and what makes
        // the whole row hit-testable.
        var row = new Grid
        {
            Padding = new Thickness(16, 13, 16, 13),
            ColumnSpacing = 12,
            Background = Theme.Brush(Microsoft.UI.Colors.Transparent),
        };
        // Three columns: icon, label taking the rest, and an auto-width detail.
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // A logo stands where the glyph would: the same column, the same slot.
        if (icon is not null)
        {
            // The icon stays in column 0 by default; a given icon wins over a glyph.
            row.Children.Add(icon);
        }
        else if (glyph is not null)
        {
            // The glyph shares the label's ink, so a colored row tints both.
            var glyphIcon = new FontIcon
            {
                Glyph = glyph,
                FontFamily = Theme.Icons,
                FontSize = 16,
                Foreground = Theme.Brush(ink),
                VerticalAlignment = VerticalAlignment.Center,
            };
            row.Children.Add(glyphIcon);
        }
        // The label sits in column 1 whether or not there is an icon, so labels line up across
        // rows.
        var label = Words(text, 15, ink, 500, wrap: false);
        label.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(label, 1);
        row.Children.Add(label);

        if (detail is not null)
        {
            // The detail is secondary text in the right column.
            var value = Words(detail, 14, Theme.TextSecondary, wrap: false);
            value.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(value, 2);
            row.Children.Add(value);
        }

        // A row with no action gets no hover, tap or keyboard handling at all.
        if (onTap is not null) Tappable(row, onTap, text);
        return row;
    }

    /// <summary>
    /// Person row: a 36 face with an 18 bridge badge or stack, name and detail stacked, and an
    /// optional trailing element.
    /// </summary>
    public static Grid PersonRow(Avatar avatar, string name, string detail, Action? onTap,
        UIElement? trailing = null, bool group = false, FenteLix.Core.Bridge? bridge = null,
        IReadOnlyList<FenteLix.Core.Bridge>? bridges = null)
    {
        var row = new Grid
        {
            Padding = new Thickness(16, 10, 16, 10),
            ColumnSpacing = 12,
            Background = Theme.Brush(Microsoft.UI.Colors.Transparent),
        };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // BadgedFace picks the single-badge, stacked or bare face from bridge and bridges.
        var face = BadgedFace(avatar, 36, bridge, 18, group, bridges);
        face.VerticalAlignment = VerticalAlignment.Center;
        row.Children.Add(face);

        var text = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        text.Children.Add(Words(name, 15, Theme.Text, 500, wrap: false));
        // A null or empty detail adds no second line, so the name centres alone.
        if (detail is { Length: > 0 }) text.Children.Add(Words(detail, 12, Theme.TextSecondary, wrap: false));
        Grid.SetColumn(text, 1);
        row.Children.Add(text);

        // Trailing is only added when it is a FrameworkElement; any other UIElement is left out of
        // the row.
        if (trailing is FrameworkElement fe)
        {
            fe.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(fe, 2);
            row.Children.Add(fe);
        }

        // The name becomes the row's accessible name.
        if (onTap is not null) Tappable(row, onTap, name);
        return row;
    }

    /// <summary>
    /// Gives a panel hover highlight, tap and keyboard activation, all running onTap with the tap
    /// sound.
    /// </summary>
    public static void Tappable(Panel row, Action onTap, string? name = null)
    {
        // The resting background is captured now, so it must already be set when this is called;
        // pointer exit restores exactly that brush.
        var rest = row.Background;
        row.PointerEntered += delegate { row.Background = Theme.Brush(Theme.Ink6); };
        row.PointerExited += delegate { row.Background = rest; };
        // The tap is marked handled so a containing tappable element does not run its own action
        // too.
        row.Tapped += delegate(object _, TappedRoutedEventArgs e) { e.Handled = true; Sounds.Tap();  onTap(); };
        // Keyboard activation goes through Focusable with the same sound and action.
        Focusable(row, delegate { Sounds.Tap();  onTap(); }, name);
    }

    /// Keyboard reach for anything whose whole surface is a tappable Grid:
    /// stoplight, wordmark, cards. Tab order, Enter and Space — nothing else.
    public static void Focusable(UIElement element, Action invoke, string? name = null)
    {
        // Makes the element a tab stop and shows the system focus rectangle when it has keyboard
        // focus.
        element.IsTabStop = true;
        element.UseSystemFocusVisuals = true;
        // Only a non-empty name sets the accessible name; otherwise any existing name is left as
        // it is.
        if (!string.IsNullOrEmpty(name)) AutomationProperties.SetName(element, name);
        element.KeyDown += delegate(object _, KeyRoutedEventArgs e)
        {
            // Only Enter and Space activate; every other key passes through untouched.
            if (e.Key is not (Windows.System.VirtualKey.Enter or Windows.System.VirtualKey.Space)) return;
            // Not while another control has focus: Space is its Button.Click too.
            if (!ReferenceEquals(e.OriginalSource, element)) return;
            // Handled keeps the key from bubbling on to a parent that is also Focusable.
            e.Handled = true;
            invoke();
        };
    }

    /// Small button: connect, add, verify, cancel.
    public static Button Small(string label, bool primary, Action onClick, bool destructive = false)
    {
        // A destructive small button ignores primary and uses the orange-text plastic look.
        var button = destructive
            ? Destructive(label, onClick, height: 32, fullWidth: false)
            : Plastic(label, primary, onClick, 32, false, 14);
        // Narrower padding than Plastic's 20 on each side, to suit a 32-high button.
        button.Padding = new Thickness(12, 0, 12, 0);
        // The TextBlock from Plastic is shrunk from 17 to 13.
        if (button.Content is TextBlock t) t.FontSize = 13;
        return button;
    }

    public static ToggleSwitch Switch(bool on, string name)
    {
        // MinWidth 0 and no on/off content let the switch shrink to just its track in a row's
        // right column.
        var toggle = new ToggleSwitch
        {
            IsOn = on,
            OnContent = null,   // The row's label already says what it switches.
            OffContent = null,
            MinWidth = 0,
        };
        // The accessible name stands in for the missing on/off text.
        AutomationProperties.SetName(toggle, name);
        return toggle;
    }

    /// Label on the left, control pinned right: sound, reduce motion, room, language.
    public static Grid ControlRow(string text, UIElement control, string? glyph = null)
    {
        // At least 48 high; the right padding is 8 against 16 on the left.
        var row = new Grid
        {
            Padding = new Thickness(16, 6, 8, 6),
            ColumnSpacing = 12,
            MinHeight = 48,
        };
        // Same three-column layout as TapRow: optional glyph, stretching label, control on the
        // right.
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        if (glyph is not null)
        {
            // The glyph, when given, sits in column 0 in the text ink.
            row.Children.Add(new FontIcon
            {
                Glyph = glyph,
                FontFamily = Theme.Icons,
                FontSize = 16,
                Foreground = Theme.Brush(Theme.Text),
                VerticalAlignment = VerticalAlignment.Center,
            });
        }
        var label = Words(text, 15, Theme.Text, 500, wrap: false);
        label.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(label, 1);
        row.Children.Add(label);
        // A FrameworkElement control is centred vertically; the control always goes in column 2.
        if (control is FrameworkElement fe) fe.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn((FrameworkElement)control, 2);
        row.Children.Add(control);
        return row;
    }

    /// One ComboBox for one preference; it reports only a change from the current value.
    public static ComboBox Picker<T>(IEnumerable<(T value, string label)> choices,
        T current, string name, Action<T> picked)
    {
        // Items and values are filled together below, so an item's index is also its value's
        // index.
        var box = new ComboBox { MinWidth = 180 };
        AutomationProperties.SetName(box, name);
        // values is the parallel list that maps a selected index back to its value.
        var values = new List<T>();
        foreach (var (value, label) in choices)
        {
            values.Add(value);
            // Each item is a 14-point Words label rather than a plain string.
            box.Items.Add(new ComboBoxItem { Content = Words(label, 14, Theme.Text, 500, wrap: false) });
            // When several choices equal current, the last of them ends up selected.
            if (EqualityComparer<T>.Default.Equals(value, current))
                box.SelectedIndex = box.Items.Count - 1;
        }
        // The handler is attached after the initial selection is set, so building the box never
        // reports a pick.
        box.SelectionChanged += delegate
        {
            // An index outside the list, such as -1 when nothing is selected, is ignored.
            if (box.SelectedIndex < 0 || box.SelectedIndex >= values.Count) return;
            // current is captured by the handler and updated on each reported pick, so picking the
            // same value again reports nothing.
            var value = values[box.SelectedIndex];
            // A pick equal to the current value, the one last passed in or reported, is never reported.
            if (!EqualityComparer<T>.Default.Equals(value, current)) { current = value; picked(value); }
        };
        return box;
    }

    /// <summary>
    /// Dark-theme ContentDialog bound to the given XamlRoot.
    /// </summary>
    public static ContentDialog Dialog(XamlRoot root, string title, object content,
        string? primary = null, string close = "")
    {
        // With a primary label, Enter goes to the primary button; without one it goes to Close.
        var dialog = new ContentDialog
        {
            XamlRoot = root,
            Title = title,
            Content = content,
            CloseButtonText = close,
            DefaultButton = primary is null ? ContentDialogButton.Close : ContentDialogButton.Primary,
            RequestedTheme = ElementTheme.Dark,
        };
        // Primary button text is set only when a label is given.
        if (primary is not null) dialog.PrimaryButtonText = primary;
        // The dialog is returned through PopupScale.Dialog, not directly.
        return PopupScale.Dialog(dialog);
    }

    /// Paints a dialog's primary button as the destructive action.
    public static ContentDialog Destructive(ContentDialog dialog)
    {
        // The style colors the primary button's resting background, text and border only.
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter(Control.BackgroundProperty, Theme.Brush(Theme.Destructive)));
        style.Setters.Add(new Setter(Control.ForegroundProperty, Theme.Brush(Theme.OnOrange)));
        style.Setters.Add(new Setter(Control.BorderBrushProperty, Theme.Brush(Theme.C(0x1A_00_00_00))));
        dialog.PrimaryButtonStyle = style;
        // Hover and pressed brushes have to go into the realized button's Resources, which only
        // exist once the dialog's template is loaded.
        dialog.Loaded += delegate
        {
            // The button is found by its template name through PopupScale.Find; if it is not
            // found, only the resting style applies.
            if (PopupScale.Find(dialog, "PrimaryButton") is Button b)
            {
                var ink = Theme.Brush(Theme.OnOrange);
                b.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.DestructiveHover);
                b.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.DestructivePressed);
                b.Resources["ButtonForegroundPointerOver"] = ink;
                b.Resources["ButtonForegroundPressed"] = ink;
            }
        };
        return dialog;
    }

    /// Shows the dialog; None when it can't be shown.
    public static async Task<ContentDialogResult> Show(ContentDialog dialog)
    {
        // Any exception from ShowAsync, not only the one for a dialog already open, comes back as
        // None, so callers treat it as dismissed.
        try { return await dialog.ShowAsync(); }
        catch { return ContentDialogResult.None; } // A dialog is already up.
    }

    /// <summary>
    /// A NaN width or height leaves that side unset, so the line stretches along its container and
    /// stays 1 thick across.
    /// </summary>
    public static Border Hairline(bool vertical = false) => new()
    {
        Background = Theme.Brush(Theme.Hairline),
        Width = vertical ? 1 : double.NaN,
        Height = vertical ? double.NaN : 1,
    };

    /// One flyout row: an optional logo at the head, the label, a checkmark at
    /// the tail. A row with no Picked is not a choice.
    public readonly record struct LogoChoice(FrameworkElement? Logo, string Label, bool Selected, bool Enabled, System.Action? Picked);
}
