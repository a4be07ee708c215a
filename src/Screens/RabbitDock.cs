using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Action = System.Action;

namespace FenteLix.Screens;

/// The rabbit's text field. While a card is being edited, a strip sits above it naming the
/// card, with a way out.
internal sealed class RabbitDock : Grid
{
    readonly TextBox _field = new();
    readonly Border _strip = new() { Visibility = Visibility.Collapsed };
    readonly Button _send;
    readonly Button _mic;
    string? _editing;
    bool _focused;
    int _words;
    public event Action<string>? Sent;
    /// Raised when the field gains or loses focus and whenever its text changes.
    public event Action? Attention;
    /// The measured place of the text cursor, relative to the field it sits in, so the
    /// rabbit's gaze points at the letters whatever has been typed.
    public event Action<FrameworkElement, Windows.Foundation.Point>? Cursor;
    /// Raised each time the word count climbs to a multiple of three.
    public event Action? Word;
    public event Action? StopEditing;
    /// Whether the field has focus.
    public bool Attentive => _focused;

    public RabbitDock()
    {
        // The field stretches in column 0. Send and the microphone share the auto column 1, and
        // ShowEnd keeps just one of them visible.
        Grid row = new();
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // The prompt in Inter, with a little more room above the text than below it.
        _field.AcceptsReturn = true;
        _field.TextWrapping = TextWrapping.Wrap;
        // The field grows with wrapped lines only up to this height.
        _field.MaxHeight = 170;
        _field.FontSize = 17;
        _field.FontFamily = Theme.Inter;
        _field.BorderThickness = new(0);
        _field.Background = Theme.Brush(Colors.Transparent);
        _field.Padding = new(16, 9, 6, 7);
        _field.VerticalAlignment = VerticalAlignment.Bottom;
        // Transparent and borderless in the focused and hover states too, so the field
        // stays part of the glass around it.
        _field.Resources["TextControlBackgroundFocused"] = Theme.Brush(Colors.Transparent);
        _field.Resources["TextControlBackgroundPointerOver"] = Theme.Brush(Colors.Transparent);
        _field.Resources["TextControlBorderThemeThicknessFocused"] = new Microsoft.UI.Xaml.Thickness(0);
        _field.PreviewKeyDown += (_, e) =>
        {
            // Plain Enter sends; Shift+Enter returns early and reaches the field, which accepts
            // returns and adds a newline.
            if (e.Key != Windows.System.VirtualKey.Enter) return;
            if (InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift)
                .HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down)) return;
            // Marked handled so the field never also inserts a newline for the Enter that sent.
            e.Handled = true;
            Send();
        };
        _field.GotFocus += (_, _) =>
        {
            _focused = true;
            Attention?.Invoke();
            // The gaze moves to the caret as soon as the field gains focus.
            Look();
        };
        _field.LostFocus += (_, _) =>
        {
            _focused = false;
            Attention?.Invoke();
        };
        _field.TextChanged += (_, _) =>
        {
            ShowEnd();
            // Split on whitespace with empties dropped, so runs of spaces or newlines count no
            // extra words and an empty field counts 0.
            int words = _field.Text.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).Length;
            // Every third word once there are at least three, including the third one itself,
            // and only while the count is growing.
            if (words > _words && words % 3 == 0) Word?.Invoke();
            _words = words;
            Attention?.Invoke();
            Look();
        };
        _field.SelectionChanged += (_, _) => Look();
        row.Children.Add(_field);

        _send = new Button
        {
            Width = 32,
            Height = 32,
            Padding = new(0),
            CornerRadius = new(16),
            Background = Theme.PlasticWhite(),
            BorderThickness = new(0),
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new(0, 0, 5, 5),
            Content = new FontIcon
            {
                Glyph = "\uE74A",
                FontFamily = Theme.Icons,
                FontSize = 14,
                FontWeight = Microsoft.UI.Text.FontWeights.Bold,
                Foreground = Theme.Brush(Theme.OnLight),
            },
            Visibility = Visibility.Collapsed,
        };
        _send.Resources["ButtonBackgroundPointerOver"] = Theme.PlasticWhite();
        _send.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.PlasticWhitePressed);
        _send.Click += (_, _) => Send();
        Grid.SetColumn(_send, 1);
        row.Children.Add(_send);

        _mic = new Button
        {
            Width = 32,
            Height = 32,
            Padding = new(0),
            CornerRadius = new(16),
            Background = Theme.PlasticDark(),
            BorderThickness = new(0),
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new(0, 0, 5, 5),
            Content = new FontIcon
            {
                Glyph = "\uE720",
                FontFamily = Theme.Icons,
                FontSize = 15,
                Foreground = Theme.Brush(Theme.Text),
            },
        };
        _mic.Resources["ButtonBackgroundPointerOver"] = Theme.Brush(Theme.PlasticDarkHover);
        _mic.Resources["ButtonBackgroundPressed"] = Theme.Brush(Theme.DarkControlPressed);
        // The microphone only plays the tap and focuses the field.
        _mic.Click += (_, _) => { Sounds.Tap(); _field.Focus(FocusState.Programmatic); };
        Grid.SetColumn(_mic, 1);
        row.Children.Add(_mic);

        Grid inner = new();
        // The strip's row is auto-sized, so a collapsed strip takes no height.
        inner.RowDefinitions.Add(new() { Height = GridLength.Auto });
        inner.RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
        inner.Children.Add(_strip);
        Grid.SetRow(row, 1);
        inner.Children.Add(row);

        Children.Add(new Border
        {
            Child = inner,
            MinHeight = 44,
            CornerRadius = new(22),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new(1),
        });
    }

    public void Update(RabbitState rabbit, string cancel)
    {
        _field.PlaceholderText = rabbit.Placeholder;
        AutomationProperties.SetName(_field, rabbit.Placeholder);
        ToolTipService.SetToolTip(_send, rabbit.Labels.Send);
        AutomationProperties.SetName(_send, rabbit.Labels.Send);
        ToolTipService.SetToolTip(_mic, rabbit.Labels.Dictate);
        AutomationProperties.SetName(_mic, rabbit.Labels.Dictate);
        Editing(rabbit.Editing, cancel);
    }

    void Editing(RabbitEditing? editing, string cancel)
    {
        // With no editing, the strip collapses and drops its contents, but the field keeps its
        // text.
        if (editing == null)
        {
            _editing = null;
            _strip.Visibility = Visibility.Collapsed;
            _strip.Child = null;
            return;
        }
        // The field is refilled only when a different card starts, so repeated updates for the
        // same card keep what the user has typed since.
        if (editing.CardId != _editing)
        {
            _editing = editing.CardId;
            Fill(editing.Text);
        }

        // The strip is rebuilt on every update, so the label, text and cancel caption always
        // follow the latest state.
        Grid row = new() { ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

        row.Children.Add(new Border
        {
            Width = 3,
            CornerRadius = new(1.5),
            Background = Theme.Brush(Theme.Text),
        });

        // The card's label, and below it the card's text.
        StackPanel who = new() { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
        TextBlock kind = Pieces.Words(editing.Label, 13, Theme.Text, 600);
        kind.TextTrimming = Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis;
        who.Children.Add(kind);
        TextBlock label = Pieces.Words(editing.Text, 13, Theme.TextSecondary);
        label.TextTrimming = Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis;
        who.Children.Add(label);
        Grid.SetColumn(who, 1);
        row.Children.Add(who);

        Button done = new()
        {
            Width = 32,
            Height = 32,
            Padding = new(0),
            CornerRadius = new(16),
            Background = Theme.Brush(Theme.SurfaceRaised),
            BorderThickness = new(0),
            VerticalAlignment = VerticalAlignment.Center,
            Content = new FontIcon
            {
                Glyph = "\uE711",
                FontFamily = Theme.Icons,
                FontSize = 14,
                Foreground = Theme.Brush(Theme.TextSecondary),
            },
        };
        Pieces.GlassStates(done);
        ToolTipService.SetToolTip(done, cancel);
        AutomationProperties.SetName(done, cancel);
        // Clearing the field raises a text change first, which brings the microphone back. The
        // editing id is reset only when a later update passes no editing.
        done.Click += (_, _) => { Sounds.Tap(); _field.Text = ""; StopEditing?.Invoke(); };
        Grid.SetColumn(done, 2);
        row.Children.Add(done);

        _strip.Child = row;
        _strip.Height = 48;
        _strip.Margin = new(14, 0, 5, 0);
        _strip.Padding = new(0, 8, 0, 8);
        _strip.BorderBrush = Theme.Brush(Theme.Hairline);
        _strip.BorderThickness = new(0, 0, 0, 1);
        _strip.Visibility = Visibility.Visible;
    }

    /// Put a card's contents in the field, caret at the end, ready for the next word.
    public void Fill(string text)
    {
        _field.Text = text;
        _field.Focus(FocusState.Programmatic);
        // Set after focusing, so the caret ends at the end of the text, ready for the next word.
        _field.SelectionStart = text.Length;
        _field.SelectionLength = 0;
        // Called here as well, so the buttons match the new text without waiting for a text
        // change.
        ShowEnd();
    }

    /// The microphone and Send share one place, and never both at once: a word gets sent,
    /// and until there is one there is nothing to send, so the microphone is what is there.
    void ShowEnd()
    {
        // Trimmed, so whitespace alone never shows Send.
        bool any = _field.Text.Trim().Length > 0;
        _send.Visibility = any ? Visibility.Visible : Visibility.Collapsed;
        _mic.Visibility = any ? Visibility.Collapsed : Visibility.Visible;
    }

    void Send()
    {
        // Whitespace-only text sends nothing, which matches ShowEnd keeping the microphone up for
        // it.
        string words = _field.Text.Trim();
        if (words.Length == 0) return;
        Sounds.Tap();
        // Cleared before raising Sent, so the listener gets the trimmed text and the field is
        // already empty. The text change that follows resets the word count to 0.
        _field.Text = "";
        Sent?.Invoke(words);
    }

    /// The location of the caret within the field, for the rabbit's gaze. The y is the
    /// middle of the line the caret sits on; with nothing yet written the caret is where
    /// the next letter would start, which is the left edge of the text area.
    void Look()
    {
        // Measuring needs a laid-out field, and with no listener there is nothing to measure for.
        if (Cursor == null || !_field.IsLoaded) return;
        try
        {
            // The gaze follows the end of any selection: start 3 with length 2 gives 5.
            int at = _field.SelectionStart + _field.SelectionLength;
            Windows.Foundation.Point point;
            if (_field.Text.Length == 0)
                point = new(_field.Padding.Left, _field.ActualHeight / 2);
            else
            {
                // The caret sits after character at − 1, so measure that character's trailing
                // edge; at 0 there is none before it, so take the leading edge of character 0.
                // With "hi" and the caret at 2, this measures index 1, trailing.
                var rect = _field.GetRectFromCharacterIndex(Math.Max(0, at - 1), at > 0);
                point = new(rect.Right, rect.Top + rect.Height / 2);
            }
            Cursor(_field, point);
        }
        catch (ArgumentException)
        {
            // Nothing measurable right now: leave the rabbit where it last was rather than guess.
        }
    }
}
