using System;
using System.Globalization;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.System;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>The lock: a four-digit PIN pad and Windows Hello. Digits are taken two ways: the on-screen
/// keys, and physical number keys via `Press`. The typed PIN is held here as `_digits` only, sent once
/// the fourth digit lands, then cleared regardless of the outcome.</summary>
internal sealed class LockOverlay : Grid
{
    private readonly AppCore _core;
    private readonly Window _window;
    private LockScreen? _lock;
    private LockScreen? _shown;
    private string? _lastError;
    private bool _asking;
    private readonly Func<FrameworkElement> _headerMark;
    private RabbitMark? _mark;
    private UIElement? _field;
    private UnlockHop? _hop;
    private readonly StackPanel _dots = new()
    {
        Orientation = Orientation.Horizontal,
        Spacing = 16,
        HorizontalAlignment = HorizontalAlignment.Center,
        Margin = new(0, 8, 0, 8),
    };
    private string _digits = "";

    /// <summary>Whether this surface is up; decides where the keyboard's digits go.</summary>
    public bool Up => _lock is not null;

    public LockOverlay(AppCore core, Window window, Func<FrameworkElement> headerMark)
    {
        _core = core;
        _window = window;
        _headerMark = headerMark;
        Background = Theme.Brush(Theme.Ground);
        Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Raises, refreshes or lowers the lock. Lowering it clears the typed digits and the remembered
    /// error.
    /// </summary>
    public void Update(LockScreen? screen)
    {
        // On unlock the mark hops up into the header's mark before this surface goes away.
        var rising = _lock is null && screen is not null;
        // Both flags compare against the previous lock, so they must be worked out before _lock is
        // overwritten.
        var falling = _lock is not null && screen is null;
        _lock = screen;

        if (screen is null)
        {
            _digits = "";
            _lastError = null;
            _shown = null;
            // The hop needs the surface on screen, a built mark and panel, and a XamlRoot.
            // Otherwise the surface goes at once, unless a hop already running will call Gone
            // itself.
            if (falling && Visibility == Visibility.Visible && _mark is { } mark && _field is { } field && XamlRoot is { } root)
            {
                _hop?.Cancel();
                _hop = new UnlockHop(this, mark, field, _headerMark(), Gone);
                _hop.Start();
            }
            else if (_hop is null)
                Gone();
            return;
        }

        // Locking again mid-hop stops the animation and empties the surface, so the build below
        // starts from nothing.
        if (_hop is { } running)
        {
            running.Cancel();
            _hop = null;
            Children.Clear();
        }

        // A new error wipes the half-typed PIN. The same error arriving again leaves the digits
        // alone.
        if (screen.Error != _lastError)
        {
            _lastError = screen.Error;
            _digits = "";
        }

        Visibility = Visibility.Visible;

        // An unchanged lock state is not rebuilt; a fresh lock, a changed screen or an emptied surface is.
        if (!rising && screen == _shown && Children.Count > 0)
            return;

        // Built before _shown is set, so the next call compares against what is actually on
        // screen.
        Build(screen);
        _shown = screen;

        // A freshly raised lock asks Windows Hello straight away.
        if (rising && screen.Biometrics is not null)
            AskHello();
    }

    /// <summary>
    /// Dropping the mark and panel stops a later unlock from hopping out of elements that are no
    /// longer shown.
    /// </summary>
    private void Gone()
    {
        _hop = null;
        Visibility = Visibility.Collapsed;
        Children.Clear();
        _mark = null;
        _field = null;
    }

    private void Build(LockScreen screen)
    {
        Children.Clear();

        var panel = new StackPanel { Spacing = 12, Width = 300, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        // The mark on top is the one that hops into the header on unlock.
        _mark = new RabbitMark(72) { HorizontalAlignment = HorizontalAlignment.Center, Margin = new(0, 0, 0, 8) };
        panel.Children.Add(_mark);

        var title = Pieces.Words(screen.Title, 22, Theme.Text, 700, align: true);
        title.TextAlignment = TextAlignment.Center;
        panel.Children.Add(title);

        (_dots.Parent as Panel)?.Children.Remove(_dots);
        panel.Children.Add(_dots);
        // The dots show whatever digits survived a rebuild, not always four empty rings.
        DrawDots();

        // The error in orange, then the attempt count in secondary text.
        foreach (var line in new[] { screen.Error, screen.Attempts })
        {
            if (line is { Length: > 0 } text)
            {
                var words = Pieces.Words(text, 14, text == screen.Error ? Theme.Orange : Theme.TextSecondary, 500, align: true);
                words.TextAlignment = TextAlignment.Center;
                panel.Children.Add(words);
            }
        }

        // Three columns, four rows.
        var grid = new Grid { RowSpacing = 14, ColumnSpacing = 22, HorizontalAlignment = HorizontalAlignment.Center, Margin = new(0, 10, 0, 6) };
        for (var column = 0; column < 3; column++)
            grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        for (var row = 0; row < 4; row++)
            grid.RowDefinitions.Add(new() { Height = GridLength.Auto });

        // 1-9 reads left-to-right in reading order; 0 sits centred under 8 on the last row, with the
        // erase key to its right.
        for (var digit = 1; digit <= 9; digit++)
            Place(grid, Key(digit.ToString(CultureInfo.InvariantCulture)), (digit - 1) / 3, (digit - 1) % 3);
        Place(grid, Key("0"), 3, 1);

        Place(grid, Pieces.GlassCircle(Glyphs.Backspace, "", Erase, 64), 3, 2);

        panel.Children.Add(grid);

        if (screen.Biometrics is { } label)
            panel.Children.Add(Pieces.Plastic(label, false, AskHello));

        // Forgetting the PIN is an underlined line of text, not a button.
        var forgot = Pieces.Words(screen.Forgot, 14, Theme.Text, 500, align: false);
        forgot.TextDecorations = Windows.UI.Text.TextDecorations.Underline;
        forgot.HorizontalAlignment = HorizontalAlignment.Center;
        forgot.Margin = new(0, 6, 0, 0);
        forgot.Tapped += (_, _) => _core.Send(new Core.Action.ForgotPin());
        panel.Children.Add(forgot);

        Children.Add(new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalAlignment = VerticalAlignment.Center });
        // The hop targets the inner panel, not the scroll viewer around it.
        _field = panel;
    }

    private static void Place(Grid grid, FrameworkElement element, int row, int column)
    {
        Grid.SetRow(element, row);
        Grid.SetColumn(element, column);
        grid.Children.Add(element);
    }

    /// <summary>One digit key: a 64×64 glass circle with the digit in it at size 24.</summary>
    private Button Key(string digit)
    {
        var button = Pieces.GlassCircle("", digit, () => Type(digit), 64);
        button.Content = Pieces.Words(digit, 24, Theme.Text, 500, align: false);
        return button;
    }

    private void DrawDots()
    {
        _dots.Children.Clear();
        for (var i = 0; i < 4; i++)
        {
            // Hollow rings that fill as each digit lands.
            _dots.Children.Add(new Ellipse
            {
                Width = 14,
                Height = 14,
                Fill = Theme.Brush(i < _digits.Length ? Theme.Text : Colors.Transparent),
                Stroke = Theme.Brush(Theme.Text),
                StrokeThickness = 1.5,
            });
        }
    }

    /// <summary>Physical number keys (and numpad) — the same path the keypad's buttons take.
    /// Backspace erases like the key on screen. Anything else is left alone, including letters,
    /// which have no meaning on a PIN pad.</summary>
    public void Press(VirtualKey key)
    {
        // Works because the digit keys are contiguous values. Number7 − Number0 gives "7", and the
        // numpad range works the same way.
        if (key >= VirtualKey.Number0 && key <= VirtualKey.Number9)
            Type(((int)key - (int)VirtualKey.Number0).ToString(CultureInfo.InvariantCulture));
        else if (key >= VirtualKey.NumberPad0 && key <= VirtualKey.NumberPad9)
            Type(((int)key - (int)VirtualKey.NumberPad0).ToString(CultureInfo.InvariantCulture));
        else if (key == VirtualKey.Back)
            Erase();
    }

    private void Type(string digit)
    {
        // Typing does nothing once the lock is gone or four digits are already held.
        if (_lock is null || _digits.Length >= 4)
            return;
        _digits += digit;
        DrawDots();
        if (_digits.Length < 4)
            return;

        // The PIN is copied and cleared before it is sent, so the dots redraw empty and no digits
        // are kept whatever the answer.
        var pin = _digits;
        _digits = "";
        _core.Send(new Core.Action.Unlock(pin));
        DrawDots();
    }

    /// <summary>A new PIN the pad can type: both boxes hold the same four digits.</summary>
    internal static bool Settable(string pin, string again) =>
        pin == again && pin.Length == 4 && pin.All(char.IsAsciiDigit);

    private void Erase()
    {
        // Erasing with nothing typed does nothing.
        if (_digits.Length == 0)
            return;
        _digits = _digits[..^1];
        DrawDots();
    }

    private async void AskHello()
    {
        // One prompt at a time; taps while one is open are ignored.
        if (_asking || _lock?.Biometrics is not { } label)
            return;
        _asking = true;
        try
        {
            // Only a true result unlocks. Anything else leaves the PIN pad in place.
            if (await Hello.Verify(_window, label))
                _core.Send(new Core.Action.UnlockedWithBiometrics());
        }
        finally
        {
            // The flag is cleared whatever Verify answers, so a later tap can prompt again.
            _asking = false;
        }
    }
}
