/*
 * Builds one filter pill from a FilterPill: a horizontal stack of an optional mark, the name and
 * an optional count badge, wrapped in a rounded border. Selection sets the fill and rim, white
 * paper with a dark rim when selected and glass otherwise, and swaps the label and badge colours.
 * Hovering tints only unselected pills and leaving restores the resting fill. A tap is marked
 * handled, plays a sound and raises Clicked, so the owner acts on Id.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Kit;
using static FenteLix.Kit.Pieces;
using static FenteLix.Kit.Theme;
using Action = System.Action;

namespace FenteLix.Screens;

// ─── Filter pill ────────────────────────────────────────────────────────────

/// <summary>
/// One filter pill: an optional mark, the label and an optional count. A selected pill lifts to white paper;
/// others are glass. The whole pill is one button via <see cref="UIElement.Tapped"/>.
/// </summary>
sealed class PillView : Grid
{
    readonly Border _face;

    public string Id { get; }
    public event Action? Clicked;

    public PillView(FilterPill pill)
    {
        Id = pill.Id;

        var ink = pill.Selected ? OnLight : Text;
        var face = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 6, VerticalAlignment = VerticalAlignment.Center,
        };
        if (FilterReorder.Mark(pill) is { } mark)
            face.Children.Add(mark);
        var name = Words(pill.Name, FilterPillLabel, ink, 600);
        name.VerticalAlignment = VerticalAlignment.Center;
        face.Children.Add(name);
        // A null or empty badge adds no count and uses the plain right padding FilterPillPadH on
        // both sides.
        var hasBadge = !string.IsNullOrEmpty(pill.Badge);
        if (hasBadge)
        {
            // The badge inverts the label colours: when selected, its fill is OnLight and its text
            // is Text.
            var count = Words(pill.Badge, 12, pill.Selected ? Text : OnLight, 600);
            count.HorizontalAlignment = HorizontalAlignment.Center; count.VerticalAlignment = VerticalAlignment.Center;
            face.Children.Add(new Border
            {
                Height = FilterPillBadge, MinWidth = FilterPillBadge, Padding = new(5, 0, 5, 0), CornerRadius = new(9),
                Background = Brush(pill.Selected ? OnLight : Text),
                VerticalAlignment = VerticalAlignment.Center, Child = count,
            });
        }

        _face = new()
        {
            Height = FilterPillHeight, Padding = new(FilterPillPadH, 0, hasBadge ? FilterPillPadBadge : FilterPillPadH, 0), CornerRadius = new(16),
            Background = pill.Selected ? PlasticWhite() : Glass(),
            BorderBrush = pill.Selected ? Brush(C(0x1A000000)) : GlassRim(), BorderThickness = new(1),
            Child = face,
        };
        Children.Add(_face);

        // With a badge the accessible name joins both parts, for example a name "All" and badge
        // "3" read as "All, 3".
        AutomationProperties.SetName(this, hasBadge ? $"{pill.Name}, {pill.Badge}" : pill.Name);
        // The resting fill is captured once, so leaving the pill undoes the hover tint rather than
        // keeping it.
        var rest = _face.Background;
        PointerEntered += (_, _) => { if (!pill.Selected) _face.Background = Brush(Ink25); };
        PointerExited += (_, _) => _face.Background = rest;
        // Marking the tap handled keeps it from also reaching the pill's parents.
        Tapped += (_, e) => { e.Handled = true; Sounds.Tap(); Clicked?.Invoke(); };
    }
}
