/*
 * Draws the verification sheet as a modal card and rebuilds all of its children whenever Update
 * gets a sheet that differs from the last one drawn. A null sheet empties and collapses the
 * overlay. The busy steps show the mark and a spinner, Done shows a green check, and Compare lays
 * out the emoji grid. The buttons send a positive or negative verification answer to the core, and
 * the only state kept between calls is the last sheet shown.
 */
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>Confirming a device from another client — the SAS ceremony. Accepting on the other device
/// is what turns encryption on, so reading the seven emoji matters; "they do not match" is a real and
/// normal answer, not an error.</summary>
internal sealed class VerificationOverlay : Grid
{
    private readonly AppCore _core;
    /// <summary>
    /// The last sheet drawn, compared against the next one to skip redraws; null while the overlay
    /// is collapsed.
    /// </summary>
    private VerificationSheet? _shown;

    public VerificationOverlay(AppCore core)
    {
        _core = core;
        Visibility = Visibility.Collapsed;
    }

    public void Update(VerificationSheet? sheet)
    {
        // Records compare arrays by reference, so the emoji are compared by content and the rest of
        // the sheet by value; an unchanged sheet is not redrawn.
        if (sheet is not null && _shown is not null && Children.Count > 0 && sheet with { Emojis = _shown.Emojis } == _shown && sheet.Emojis.SequenceEqual(_shown.Emojis))
            return;

        // This is stored before the null check, so a null sheet also clears it and the next
        // non-null sheet is always rebuilt, even if it equals the one shown before.
        _shown = sheet;
        Children.Clear();

        if (sheet is null)
        {
            Visibility = Visibility.Collapsed;
            return;
        }

        Visibility = Visibility.Visible;

        var panel = new StackPanel { Spacing = 14, Width = 380 };

        // Other steps, Compare among them, add no icon above the title.
        switch (sheet.Step)
        {
            case VerificationStep.Requesting or VerificationStep.Waiting or VerificationStep.Confirming:
                panel.Children.Add(new RabbitMark(64) { HorizontalAlignment = HorizontalAlignment.Center });
                panel.Children.Add(Pieces.Busy());
                break;
            case VerificationStep.Done:
                panel.Children.Add(new FontIcon { Glyph = "\uE73E", FontFamily = Theme.Icons, FontSize = 40, Foreground = Theme.Brush(Theme.Green), HorizontalAlignment = HorizontalAlignment.Center });
                break;
        }

        var title = Pieces.Words(sheet.Title, 20, Theme.Text, 700, align: true);
        title.TextAlignment = TextAlignment.Center;
        panel.Children.Add(title);

        if (sheet.Body.Length > 0)
        {
            var body = Pieces.Words(sheet.Body, 15, Theme.TextSecondary, line: 21, align: true);
            body.TextAlignment = TextAlignment.Center;
            panel.Children.Add(body);
        }

        if (sheet.Step == VerificationStep.Compare && sheet.Emojis.Length > 0)
        {
            // Four across, so seven emoji read as two short rows.
            var rows = new StackPanel { Spacing = 12, HorizontalAlignment = HorizontalAlignment.Center, Margin = new(0, 6, 0, 6) };
            // With seven emoji, row takes 0 and then 4: Skip(0).Take(4) yields four cells and
            // Skip(4).Take(4) yields the last three.
            for (var row = 0; row < sheet.Emojis.Length; row += 4)
            {
                var line = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
                foreach (var emoji in sheet.Emojis.Skip(row).Take(4))
                {
                    // Every cell has the same fixed width, so a long description wraps inside its
                    // cell instead of widening it.
                    var cell = new StackPanel { Width = 78, Spacing = 4 };
                    cell.Children.Add(new TextBlock { Text = emoji.Symbol, FontFamily = Theme.Emoji, FontSize = 38, HorizontalAlignment = HorizontalAlignment.Center });
                    var description = Pieces.Words(emoji.Description, 12, Theme.TextSecondary, 500, align: true);
                    description.TextAlignment = TextAlignment.Center;
                    description.HorizontalAlignment = HorizontalAlignment.Center;
                    cell.Children.Add(description);
                    line.Children.Add(cell);
                }
                rows.Children.Add(line);
            }
            panel.Children.Add(rows);
        }

        // Each button appears only when the sheet supplies its label; the primary one answers true
        // and the secondary one answers false.
        if (sheet.Primary is { } primary)
            panel.Children.Add(Pieces.Plastic(primary, true, () => _core.Send(new Core.Action.VerificationAnswer(true))));
        if (sheet.Secondary is { } secondary)
            panel.Children.Add(Pieces.Plastic(secondary, false, () => _core.Send(new Core.Action.VerificationAnswer(false))));

        Children.Add(Pieces.Modal(panel, 420));
    }
}
