using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>The pre-join card: the room's avatar, name, size and topic with the button that joins it,
/// and a one-line outcome under them. While the room is being checked the card shows a spinning ring,
/// and while the join resolves the primary button holds a ring and ignores taps.</summary>
internal sealed class JoinOverlay : Grid
{
    private readonly AppCore _core;
    private JoinCard? _shown;

    public JoinOverlay(AppCore core)
    {
        _core = core;
        Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// A null card hides the overlay and empties it. Any other card that differs from the one shown
    /// rebuilds the card.
    /// </summary>
    public void Update(JoinCard? card)
    {
        // An unchanged card is not rebuilt.
        if (card is not null && card == _shown && Children.Count > 0)
            return;

        _shown = card;
        Children.Clear();

        if (card is null)
        {
            Visibility = Visibility.Collapsed;
            return;
        }

        Visibility = Visibility.Visible;
        var panel = new StackPanel { Spacing = 12, Width = 360 };

        // While the room is checked, only the ring is drawn above the buttons, with no avatar,
        // name, topic or outcome.
        if (card.Kind == JoinKind.Loading)
            panel.Children.Add(Pieces.Busy());
        else
        {
            var face = Pieces.Face(card.Avatar, 80, true, null);
            face.HorizontalAlignment = HorizontalAlignment.Center;
            panel.Children.Add(face);
            var name = Pieces.Words(card.Name, 22, Theme.Text, 700, align: true);
            name.TextAlignment = TextAlignment.Center;
            panel.Children.Add(name);
            if (card.Members.Length > 0)
            {
                var members = Pieces.Words(card.Members, 13, Theme.TextSecondary, 500, align: true);
                members.TextAlignment = TextAlignment.Center;
                panel.Children.Add(members);
            }
            if (card.Topic is { Length: > 0 } topic)
            {
                var about = Pieces.Words(topic, 15, Theme.TextSecondary, line: 21, align: true);
                about.TextAlignment = TextAlignment.Center;
                // A long topic is cut to four lines with an ellipsis so the buttons stay on the
                // card.
                about.MaxLines = 4;
                about.TextTrimming = TextTrimming.CharacterEllipsis;
                panel.Children.Add(about);
            }
            if (card.Message is { Length: > 0 } outcome)
            {
                var message = Pieces.Words(outcome, 15, Theme.Text, 500, align: true);
                message.TextAlignment = TextAlignment.Center;
                panel.Children.Add(message);
            }
        }

        // While the join resolves the button ignores its own tap and shows a ring in place of its label.
        if (card.Primary is { } primary)
        {
            // The handler captures this card, so it tests the Busy value the button was built
            // with. A card whose Busy changes is a different record and gets a new button.
            var button = Pieces.Plastic(primary, true, () => { if (!card.Busy) _core.Send(new Core.Action.JoinAnswer(true)); });
            if (card.Busy)
                button.Content = new ProgressRing { Width = 20, Height = 20, IsActive = true, Foreground = Theme.Brush(Theme.OnLight) };
            button.Margin = new(0, 6, 0, 0);
            panel.Children.Add(button);
        }
        // Close is always present and answers false, even while a join is resolving.
        panel.Children.Add(Pieces.Plastic(card.Close, false, () => _core.Send(new Core.Action.JoinAnswer(false))));

        Children.Add(Pieces.Modal(panel, 420));
    }
}
