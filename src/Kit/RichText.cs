/*
 * Turns parsed message blocks into a vertical stack of XAML elements. Build computes one faint
 * tint and hands it with the ink color down to Block, which picks a layout for each block kind and
 * hands the text to Paragraph. Paragraph gathers every span into one wrapped paragraph through
 * SpanOf. SpanOf returns a spoiler cover, a code or mention chip, or a styled Run, which is
 * wrapped in a clickable Hyperlink when the span carries a link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Text;
using FenteLix.Core;
using FenteLix.Screens;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Run = Microsoft.UI.Xaml.Documents.Run;

namespace FenteLix.Kit;

/// <summary>Renders parsed message text as XAML, with links, formatting and spoilers.</summary>
internal static class RichText
{
    /// <summary>Block-level content: paragraphs, list items, quotes, code and headings.</summary>
    public static FrameworkElement Build(
        IReadOnlyList<Core.TextBlock> blocks, Windows.UI.Color ink, bool mine, double size, double line)
    {
        // The mine flag picks one of two tint constants. The same tint later fills code block
        // backgrounds and inline chips.
        var faint = Theme.C(mine ? 0x14000000u : 0x1FFFFFFFu);
        var stack = new StackPanel { Spacing = 6 };
        foreach (var block in blocks)
        {
            // One child per block, kept in order; an empty block list yields an empty StackPanel.
            stack.Children.Add(Block(block, ink, faint, mine, size, line));
        }
        return stack;
    }

    private static FrameworkElement Block(
        Core.TextBlock block, Windows.UI.Color ink, Windows.UI.Color faint, bool mine, double size, double line)
    {
        // ListItem and Heading are matched by type so their extra fields can be read. Any kind not
        // matched here, plain paragraphs included, falls through to default.
        switch (block.Kind)
        {
            case TextBlockKind.Quote:
                // A quote is two columns: a fixed 3-pixel bar, with the text taking the remaining
                // width.
                var grid = new Grid { ColumnSpacing = 10 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.Children.Add(new Border
                {
                    Width = 3,
                    CornerRadius = new CornerRadius(1.5),
                    Background = Theme.Brush(Theme.TextSecondary),
                });
                var quoted = Paragraph(block.Spans, ink, faint, size, line, 400);
                Grid.SetColumn(quoted, 1);
                grid.Children.Add(quoted);
                return grid;

            case TextBlockKind.Code:
                // All span texts are joined, so per-span formatting is dropped inside code blocks.
                // NoWrap combined with the horizontal ScrollViewer lets long lines scroll sideways
                // instead of wrapping.
                var code = new TextBlock
                {
                    Text = string.Concat(block.Spans.Select(s => s.Text)),
                    FontFamily = Theme.Mono,
                    FontSize = size - 2,
                    Foreground = Theme.Brush(ink),
                    TextWrapping = TextWrapping.NoWrap,
                    IsTextSelectionEnabled = true,
                };
                // The negative horizontal margin extends the tinted background 5 pixels past the
                // text column on each side.
                return new Border
                {
                    Background = Theme.Brush(faint),
                    CornerRadius = new CornerRadius(11),
                    Margin = new Thickness(-5, 0, -5, 0),
                    Padding = new Thickness(10, 8, 10, 8),
                    Child = new ScrollViewer
                    {
                        Content = code,
                        HorizontalScrollBarVisibility = Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Auto,
                        HorizontalScrollMode = Microsoft.UI.Xaml.Controls.ScrollMode.Enabled,
                        VerticalScrollBarVisibility = Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Disabled,
                        VerticalScrollMode = Microsoft.UI.Xaml.Controls.ScrollMode.Disabled,
                    },
                };

            case TextBlockKind.ListItem list:
                // Indent is 16 per level beyond the first. For example, depth 3 gives 32 and depth
                // 1 gives 0; Math.Max keeps depth 0 from producing a negative margin.
                var row = new Grid
                {
                    ColumnSpacing = 6,
                    Margin = new Thickness(16 * Math.Max(0, (int)list.Depth - 1), 0, 0, 0),
                };
                // Ordered items get a wider marker column (22 instead of 12) to hold the number
                // and its period.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(list.Ordered ? 22 : 12) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                var marker = Pieces.Words(list.Ordered ? $"{list.Number}." : "•", size, ink, 400, line, false);
                // Trimming is switched off so a marker is never cut short inside its narrow
                // column.
                marker.TextTrimming = TextTrimming.None;
                row.Children.Add(marker);
                var item = Paragraph(block.Spans, ink, faint, size, line, 400);
                Grid.SetColumn(item, 1);
                row.Children.Add(item);
                return row;

            case TextBlockKind.Heading head:
                var lift = head.Level == 1 ? 4 : head.Level == 2 ? 2 : 1;
                return Paragraph(block.Spans, ink, faint, size + lift, line + lift, 700);

            default:
                return Paragraph(block.Spans, ink, faint, size, line, 400);
        }
    }

    private static RichTextBlock Paragraph(
        IEnumerable<TextSpan> spans, Windows.UI.Color ink, Windows.UI.Color faint,
        double size, double line, int weight)
    {
        // BlockLineHeight stacks every line at LineHeight, so inline chips and spoilers do not
        // change line spacing.
        var paragraph = new RichTextBlock
        {
            FontSize = size,
            FontFamily = Theme.Inter,
            Foreground = Theme.Brush(ink),
            TextWrapping = TextWrapping.Wrap,
            IsTextSelectionEnabled = true,
            LineHeight = line,
            LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
        };
        // All spans share a single Paragraph so they wrap as one continuous flow of text.
        var block = new Microsoft.UI.Xaml.Documents.Paragraph();
        foreach (var span in spans)
        {
            block.Inlines.Add(SpanOf(span, ink, faint, size, weight));
        }
        paragraph.Blocks.Add(block);
        return paragraph;
    }

    /// <summary>
    /// Weight 700 and above maps to the bold family, 600 to semibold, 500 to medium, and anything
    /// lower to regular.
    /// </summary>
    private static FontFamily Family(int weight) =>
        weight >= 700 ? Theme.InterBold : weight >= 600 ? Theme.InterSemiBold : weight >= 500 ? Theme.InterMedium : Theme.Inter;

    private static Inline SpanOf(TextSpan span, Windows.UI.Color ink, Windows.UI.Color faint, double size, int weight)
    {
        // Precedence is spoiler, then code, then mention, then plain text. A spoiler span
        // therefore ignores its code, mention and link flags, and a code or mention span ignores
        // its link.
        if (span.Spoiler)
        {
            return Spoiler(span, ink, size, weight);
        }
        if (span.Code)
        {
            return Chip(span.Text, ink, faint, size - 1, Theme.Mono, 400);
        }
        if (span.Mention is { } who)
        {
            // The mention value is shown as a tooltip on the chip's Border, not on the label text.
            var mention = Chip(span.Text, ink, faint, size, Theme.InterSemiBold, 600);
            ToolTipService.SetToolTip(mention.Child, who);
            return mention;
        }

        // Bold raises the weight to at least 700 but never lowers it. Weight 400 becomes 700, and
        // a 700 heading stays 700.
        var spanWeight = span.Bold ? Math.Max(weight, 700) : weight;
        var run = new Run
        {
            Text = span.Text,
            FontFamily = Family(spanWeight),
            FontWeight = new FontWeight((ushort)spanWeight),
            FontStyle = span.Italic ? FontStyle.Italic : FontStyle.Normal,
        };
        // Strikethrough and underline are flags, so a span can carry both.
        var decoration = TextDecorations.None;
        if (span.Strike)
        {
            decoration |= TextDecorations.Strikethrough;
        }
        if (span.Underline)
        {
            decoration |= TextDecorations.Underline;
        }
        run.TextDecorations = decoration;

        // A span without a link returns the bare run. A linked span is wrapped so it keeps the ink
        // color, shows the URL as a tooltip, and opens through ShellView.OpenLink when clicked.
        if (span.Link is not { } url)
        {
            return run;
        }
        var link = new Hyperlink { Foreground = Theme.Brush(ink), UnderlineStyle = UnderlineStyle.Single };
        ToolTipService.SetToolTip(link, url);
        link.Inlines.Add(run);
        link.Click += (_, _) => ShellView.OpenLink(url, false);
        return link;
    }

    /// <summary>A small rounded tag — used for inline code and mentions.</summary>
    private static InlineUIContainer Chip(string text, Windows.UI.Color ink, Windows.UI.Color faint, double size, FontFamily family, int weight)
    {
        var label = new TextBlock
        {
            Text = text,
            FontSize = size,
            FontFamily = family,
            FontWeight = new FontWeight((ushort)weight),
            Foreground = Theme.Brush(ink),
            IsTextSelectionEnabled = false,
        };
        // The render transform draws the chip 4 pixels lower without changing the space it takes
        // in layout.
        var chip = new Border
        {
            Child = label,
            Background = Theme.Brush(faint),
            CornerRadius = new CornerRadius(5),
            Padding = new Thickness(4, 0, 4, 1),
            RenderTransform = new Microsoft.UI.Xaml.Media.TranslateTransform { Y = 4 },
        };
        return new InlineUIContainer { Child = chip };
    }

    /// <summary>A hidden run that reveals on tap.</summary>
    private static InlineUIContainer Spoiler(TextSpan span, Windows.UI.Color ink, double size, int weight)
    {
        // Same weight rule as SpanOf, so a bold spoiler matches bold plain text.
        var spanWeight = span.Bold ? Math.Max(weight, 700) : weight;
        // The words start with a foreground other than ink and sit on an ink-colored cover.
        // Tapping swaps these so the text becomes readable.
        var words = new TextBlock
        {
            Text = span.Text,
            FontSize = size,
            FontFamily = Family(spanWeight),
            FontWeight = new FontWeight((ushort)spanWeight),
            FontStyle = span.Italic ? FontStyle.Italic : FontStyle.Normal,
            Foreground = Theme.Brush(Theme.C(0)),
            TextWrapping = TextWrapping.Wrap,
        };
        var cover = new Border
        {
            Child = words,
            Background = Theme.Brush(ink),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(2, 0, 2, 1),
            RenderTransform = new Microsoft.UI.Xaml.Media.TranslateTransform { Y = 4 },
        };
        // Marking the tap handled keeps it from reaching parent handlers. Once revealed there is
        // no way to re-hide the text, and further taps only reapply the same state.
        cover.Tapped += (_, e) =>
        {
            e.Handled = true;
            cover.Background = null;
            words.Foreground = Theme.Brush(ink);
        };
        return new InlineUIContainer { Child = cover };
    }
}
