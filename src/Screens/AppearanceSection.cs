/*
 * Builds the interface-size control: a System switch above a slider, with the chosen percentage
 * shown beside it. Dragging updates the label and moves a floating card on the shared overlay
 * canvas, which renders a sample chat at the dragged scale. Releasing hides the card and sends the
 * new scale, and toggling System sends either null or the slider value. After each send, if the
 * chosen factor differs from the scale the app launched with, a dialog offers to restart and saves
 * drafts before doing so. The sample chat comes from the core's demo screens and is cached in a
 * static field shared by every instance.
 */
namespace FenteLix.Screens;

using Windows.Foundation;
using FenteLix.Host;
using FenteLix.Kit;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

/// The interface-size choice: a switch for System plus a slider.
internal sealed class AppearanceSection
{
    private readonly AppCore _core;
    private readonly Canvas _overlay;
    private readonly Core.InterfaceScaleWords _words;
    private readonly TextBlock _value = Pieces.Words("", 13, Theme.TextSecondary, 500);
    private readonly ScaleSlider _slider;
    private readonly ToggleSwitch _system;
    /// <summary>
    /// Both stay null while no card is on the overlay, and the next Preview builds a fresh card.
    /// </summary>
    private Border? _preview;
    private ScalePanel? _previewScale;
    /// <summary>
    /// Stays null if the demo lookup fails, and because only a non-null result is cached, each
    /// later sample retries the lookup.
    /// </summary>
    private static Core.RoomState? _sampleRoom;

    public FrameworkElement View { get; }

    public AppearanceSection(AppCore core, Core.SettingsState settings, Canvas overlay)
    {
        _core = core;
        _overlay = overlay;
        _words = settings.InterfaceScaleWords;
        // A null percent means follow the system; the slider and label then fall back to 100.
        var percent = settings.InterfaceScale;
        _system = Pieces.Switch(!percent.HasValue, _words.System);
        _slider = new ScaleSlider(_words.Min, _words.Max, _words.Step, percent ?? 100);
        AutomationProperties.SetName(_slider, _words.Scale);
        // While System is on, the slider is dimmed and ignores input.
        _slider.Opacity = percent.HasValue ? 1 : 0.4;
        _slider.IsHitTestVisible = percent.HasValue;
        _value.Text = Core.FentelixCoreMethods.InterfaceScaleText(percent ?? 100);

        _system.Toggled += (_, _) =>
        {
            // The value is read before any reset, so turning System off sends the slider's current
            // value and turning it on sends null.
            var chosen = _system.IsOn ? null : (uint?)_slider.Value;
            _slider.Opacity = _system.IsOn ? 0.4 : 1;
            _slider.IsHitTestVisible = !_system.IsOn;
            // The slider snaps to 100 while following the system.
            if (_system.IsOn) { _slider.Value = 100; }
            _value.Text = Core.FentelixCoreMethods.InterfaceScaleText(_slider.Value);
            Choose(chosen);
        };
        _slider.Moved += value =>
        {
            _value.Text = Core.FentelixCoreMethods.InterfaceScaleText(value);
            Preview(value);
        };
        _slider.Released += value =>
        {
            HidePreview();
            // Sends only when the released value differs from the stored scale, or when no
            // explicit scale is stored. For example, with 120 stored, releasing at 120 sends
            // nothing and releasing at 110 sends 110.
            if (value != (settings.InterfaceScale ?? 100) || !settings.InterfaceScale.HasValue)
            {
                Choose(value);
            }
        };

        var stack = new StackPanel();
        stack.Children.Add(Pieces.ControlRow(_words.System, _system, "\uE8D2"));
        stack.Children.Add(Pieces.Hairline());
        var row = new Grid
        {
            Padding = new(40, 8, 16, 10),
            ColumnSpacing = 18,
        };
        // The slider takes the remaining width and the percentage gets a fixed 42 px column.
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new() { Width = new(42) });
        row.Children.Add(_slider);
        _value.HorizontalAlignment = HorizontalAlignment.Right;
        _value.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(_value, 1);
        row.Children.Add(_value);
        stack.Children.Add(row);
        View = stack;
    }

    /// Shows the preview held at a value, placing it again once layout has settled.
    public void HoldPreview(uint percent)
    {
        // Opacity is forced to full even when System is on, but hit testing is left unchanged.
        _slider.Opacity = 1;
        _slider.Value = percent;
        _value.Text = Core.FentelixCoreMethods.InterfaceScaleText(percent);
        Preview(percent);
        View.DispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low,
            () => Preview(percent));
    }

    private async void Choose(uint? percent)
    {
        // The setting is sent before any dialog, so choosing Later still keeps it.
        _core.Send(new Core.Action.SetInterfaceScale(percent));
        // Skips the dialog when the factor matches the launch scale within 0.001, such as null
        // (1.0) when the app launched at 1.0. It also skips when the view is not in a XAML tree.
        if (Math.Abs((percent ?? 100) / 100.0 - ScalePanel.Launched) < 0.001 || View.XamlRoot is not { } root) { return; }
        var dialog = Pieces.Dialog(root,
            _words.RestartTitle, Pieces.Words(_words.RestartBody, 14, Theme.TextSecondary, 400, null, true),
            _words.Restart, _words.Later);
        // Pins the dialog to a fixed 380 px width.
        dialog.Resources["ContentDialogMaxWidth"] = 380.0;
        dialog.Resources["ContentDialogMinWidth"] = 380.0;
        var outcome = await Pieces.Show(dialog);
        if (outcome != ContentDialogResult.Primary) { return; }
        Restart();
    }

    private void Restart()
    {
        // Drafts are saved before any attempt to exit.
        _core.SaveAllDrafts();
        // If this restart fails or returns, the code falls back to starting the executable itself
        // and exiting.
        try { Microsoft.Windows.AppLifecycle.AppInstance.Restart(""); }
        catch (Exception) { }
        var executable = Environment.ProcessPath;
        if (executable is null) { return; }
        // If starting the new process fails, the current app keeps running and does not exit.
        try { System.Diagnostics.Process.Start(executable); }
        catch (System.ComponentModel.Win32Exception) { return; }
        catch (InvalidOperationException) { return; }
        global::Microsoft.UI.Xaml.Application.Current.Exit();
    }

    private void Preview(uint percent)
    {
        // The card is built on the first move; it starts transparent at 0.96 scale and animates in
        // to full size.
        if (_preview is null)
        {
            _previewScale = new() { Child = Sample() };
            _preview = new Border
            {
                Child = _previewScale,
                Padding = new(16, 12, 22, 14),
                CornerRadius = new(18),
                Background = Theme.Glass(),
                BorderBrush = Theme.GlassRim(),
                BorderThickness = new(1),
                Shadow = new ThemeShadow(),
                Translation = new(0, 0, 32),
                IsHitTestVisible = false,
                Opacity = 0,
                RenderTransformOrigin = new(0.5, 1),
                RenderTransform = new ScaleTransform { ScaleX = 0.96, ScaleY = 0.96 },
            };
            _overlay.Children.Add(_preview);
            Animate(_preview, 1, 1, 150);
        }
        // A percent of 125 gives a factor of 1.25.
        _previewScale!.Factor = percent / 100.0;
        // Layout is forced so ActualWidth and ActualHeight reflect the new factor before the card
        // is positioned.
        _preview.UpdateLayout();
        var centre = _slider.ThumbCentre();
        // If the slider cannot be mapped into overlay space, the card keeps its previous position.
        try { centre = _slider.TransformToVisual(_overlay).TransformPoint(centre); }
        catch (ArgumentException) { return; }
        var width = _preview.ActualWidth;
        var height = _preview.ActualHeight;
        // Centres the card over the thumb while keeping it 8 px from each side. For example, a
        // thumb at 300 and a width of 200 give a left of 200. Math.Max keeps the upper bound at or
        // above 8 when the overlay is narrower than the card.
        var left = Math.Clamp(centre.X - width / 2, 8, Math.Max(8, _overlay.ActualWidth - width - 8));
        // Places the card 18 px above the thumb, but never less than 8 px from the top.
        var top = Math.Max(8, centre.Y - height - 18);
        Canvas.SetLeft(_preview, left);
        Canvas.SetTop(_preview, top);
    }

    private void HidePreview()
    {
        if (_preview is not { } preview) { return; }
        // The field is cleared before the fade, so a drag during fade-out builds a new card while
        // the old one is removed once its animation completes.
        _preview = null;
        var storyboard = Animate(preview, 0, 0.96, 200);
        storyboard.Completed += (_, _) => _overlay.Children.Remove(preview);
    }

    /// <summary>
    /// Animates the card's opacity and both axes of its ScaleTransform in one storyboard. It is
    /// returned so callers can act on Completed.
    /// </summary>
    private static Storyboard Animate(Border card, double opacity, double scale, int ms)
    {
        var motion = new Storyboard();
        // The fade is linear; only the scale uses easing.
        var fade = new DoubleAnimation { To = opacity, Duration = TimeSpan.FromMilliseconds(ms) };
        Storyboard.SetTarget(fade, card);
        Storyboard.SetTargetProperty(fade, "Opacity");
        motion.Children.Add(fade);
        foreach (var property in new[] { "ScaleX", "ScaleY" })
        {
            var pop = new DoubleAnimation
            {
                To = scale,
                Duration = TimeSpan.FromMilliseconds(ms),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
            };
            Storyboard.SetTarget(pop, card.RenderTransform);
            Storyboard.SetTargetProperty(pop, property);
            motion.Children.Add(pop);
        }
        motion.Begin();
        return motion;
    }

    private static Core.RoomState? SampleRoom()
    {
        if (_sampleRoom is not null) { return _sampleRoom; }
        try
        {
            // Takes the state of the demo screen named store-room; a missing screen, a non-room
            // state, or any exception leaves the result null.
            var screens = Core.FentelixCoreMethods.DemoScreens(CoreSetup.UtcOffsetMinutes, CoreSetup.Languages);
            var demo = screens.FirstOrDefault(s => s.Name == "store-room");
            _sampleRoom = (demo?.State as Core.State.Room)?.V1;
        }
        catch (Exception) { }
        return _sampleRoom;
    }

    /// <summary>
    /// Lines that are not text contribute an empty body.
    /// </summary>
    private static string Body(Core.ChatLine line) => line.Kind is Core.LineKind.Text text ? text.Body : "";

    private static StackPanel Sample()
    {
        // The fixed 520 px width makes the preview grow or shrink visibly with the factor.
        var panel = new StackPanel { Width = 520, Spacing = 2 };
        var room = SampleRoom();
        if (room is null) { return panel; }
        var runs = room.Items.OfType<Core.ThreadItem.Run>().Select(r => r.RunValue).ToList();
        // Picks the first incoming run that has a reply line. That line is drawn with the sender
        // name, avatar, quote, body and time.
        var incoming = runs.Where(r => !r.IsOwn)
            .Select(r => (Run: r, Line: r.Lines.FirstOrDefault(l => l.Reply is not null)))
            .FirstOrDefault(p => p.Line is not null);
        if (incoming.Line is { } quoted)
        {
            var sender = Pieces.Words(incoming.Run.SenderName, Theme.SenderName, Theme.TextSecondary, 500);
            sender.Margin = new(55.5, 0, 0, 2);
            panel.Children.Add(sender);
            var row = new Grid { ColumnSpacing = 1.5 };
            row.ColumnDefinitions.Add(new() { Width = new(Theme.SenderFace) });
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            if (incoming.Run.SenderAvatar is { } avatar)
            {
                var face = Pieces.Face(avatar, Theme.SenderFace);
                face.VerticalAlignment = VerticalAlignment.Bottom;
                row.Children.Add(face);
            }
            var content = new StackPanel { Spacing = 4 };
            if (quoted.Reply is { } quote)
            {
                var quotePanel = new StackPanel();
                quotePanel.Children.Add(Pieces.Words(quote.SenderName, 12, Theme.Text, 600));
                quotePanel.Children.Add(Pieces.Words(quote.Text, 13, Theme.TextSecondary));
                content.Children.Add(new Border
                {
                    Child = quotePanel,
                    Padding = new(10, 6, 10, 6),
                    CornerRadius = new(Theme.QuoteRadius),
                    Margin = new(-5, 0, -5, 0),
                    Background = Theme.Brush(Theme.Ink6),
                });
            }
            content.Children.Add(Pieces.Words(Body(quoted), Theme.BubbleText, Theme.Text, lineHeight: Theme.BubbleLine));
            var bubble = new Bubble(content, false, false, false, false, false, true)
            {
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            Grid.SetColumn(bubble, 1);
            row.Children.Add(bubble);
            panel.Children.Add(row);
            var time = Pieces.Words(incoming.Run.Time, 11, Theme.TextSecondary, 500);
            time.Margin = new(46.5, 3, 0, 12);
            panel.Children.Add(time);
        }
        // Reversing checks the newest own runs first, taking the last line whose send did not
        // fail.
        var own = runs.Where(r => r.IsOwn).Reverse()
            .Select(r => r.Lines.LastOrDefault(l => l.Send != Core.SendStatus.Failed))
            .FirstOrDefault(line => line is not null);
        if (own is not null)
        {
            var holder = new Grid { HorizontalAlignment = HorizontalAlignment.Right, Margin = new(0, 20, 0, 0) };
            var bubble = new Bubble(Pieces.Words(Body(own), Theme.BubbleText, Theme.OnLight, lineHeight: Theme.BubbleLine), true, false, false, false, false, false);
            holder.Children.Add(bubble);
            // At least three carrots are shown; for example, a count of 1 displays as 3.
            var amount = Math.Max(own.Carrots, 3);
            // A single tapback with a no-op tap handler; the cut shapes the fan returns are passed
            // to the bubble below.
            var fan = Tapbacks.Fan(new[]
            {
                new Tapbacks.Item("🥕", "🥕", amount, false, () => { }, []),
            }, false, _ => false, "", out var cuts);
            holder.Children.Add(fan);
            bubble.SetCuts(_ => cuts);
            panel.Children.Add(holder);
        }
        return panel;
    }
}
