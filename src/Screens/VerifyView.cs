/*
 * Renders the encryption-verification steps from a VerifyState: entering the recovery key, setting
 * up recovery, or showing a new key to save. Update always refreshes the header. It rebuilds Steps
 * only when the step, the other-device label or the reset label changes; otherwise it only applies
 * a Busy change through SetBusy. The cached fields mirror the last build so those comparisons
 * work, and _key and _paws point into the current Steps children so SetBusy can change them
 * without a rebuild. Each button sends an Action to Core.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using Pieces = FenteLix.Kit.Pieces;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>Unblocking encrypted history: another device's say-so, or the recovery key.</summary>
internal sealed class VerifyView : StepPage
{
    /// <summary>
    /// Compared with object.Equals, because a step such as ShowRecoveryKey carries data.
    /// </summary>
    private VerifyStep? _step;
    private bool _busy;
    private string? _otherDevice;
    private string? _reset;
    private TextBox? _key;
    private PawPrints? _paws;

    public VerifyView(AppCore core) : base(core) { }

    public void Update(VerifyState state)
    {
        Header(state.Title, state.Body, state.Error);
        // Nothing the steps show has changed, so only Busy is applied and typed text is kept.
        if (Equals(_step, state.Step) && _otherDevice == state.OtherDevice && _reset == state.Reset)
        {
            if (_busy != state.Busy)
            {
                SetBusy(state.Busy);
            }
            return;
        }
        _step = state.Step;
        _busy = state.Busy;
        _otherDevice = state.OtherDevice;
        _reset = state.Reset;
        // Cleared before the rebuild, so SetBusy never touches controls from an earlier step.
        _key = null;
        _paws = null;
        Steps.Children.Clear();
        // While Busy, the paws come first, at the same spot where SetBusy inserts them.
        if (state.Busy)
        {
            _paws = Busy();
            Steps.Children.Add(_paws);
        }
        switch (state.Step)
        {
            case VerifyStep.EnterRecoveryKey:
            {
                _key = Pieces.Field(Core.Word(l => l.RecoveryKeyHint), multiline: true);
                _key.FontFamily = Theme.Mono;
                _key.IsEnabled = !state.Busy;
                Steps.Children.Add(_key);
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.Unlock), true, () =>
                {
                    // An empty or whitespace-only key is not sent, and the key that is sent is
                    // trimmed.
                    if (_key.Text.Trim().Length > 0)
                    {
                        Core.Send(new Action.EnterRecoveryKey(_key.Text.Trim()));
                    }
                }));
                // The button's label is the state's other-device text itself.
                if (state.OtherDevice is { } device)
                {
                    Steps.Children.Add(Pieces.Plastic(device, false,
                        () => Core.Send(new Action.VerifyThisDevice())));
                }
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.Skip), false,
                    () => Core.Send(new Action.SkipVerification())));
                // The reset choice is an underlined, tappable line of text, not a button.
                if (state.Reset is { } reset)
                {
                    TextBlock link = Pieces.Words(reset, 14, Theme.Text, weight: 500);
                    link.TextDecorations = Windows.UI.Text.TextDecorations.Underline;
                    link.HorizontalAlignment = HorizontalAlignment.Center;
                    link.Margin = new Thickness(0, 4, 0, 0);
                    link.Tapped += (_, _) => Core.Send(new Action.ResetIdentity());
                    Steps.Children.Add(link);
                }
                break;
            }
            case VerifyStep.SetUpRecovery:
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.SetUpRecovery), true,
                    () => Core.Send(new Action.SetUpRecovery())));
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.Skip), false,
                    () => Core.Send(new Action.SkipVerification())));
                break;
            case VerifyStep.ShowRecoveryKey recovery:
            {
                Steps.Children.Add(RecoveryCard(recovery.Key));
                // Declared first so the click handler can change this same button's label. The
                // handler runs only after the assignment below.
                Button copy = null!;
                copy = Pieces.Plastic(Core.Word(l => l.Copy), false, () =>
                {
                    Windows.ApplicationModel.DataTransfer.DataPackage package = new();
                    package.SetText(recovery.Key);
                    Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
                    // The label changes only when the button's content is a TextBlock.
                    if (copy.Content is TextBlock text)
                    {
                        text.Text = Core.Word(l => l.Copied);
                    }
                });
                Steps.Children.Add(copy);
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.SavedIt), true,
                    () => Core.Send(new Action.RecoveryKeySaved())));
                break;
            }
        }
    }

    /// <summary>
    /// Puts the paws at index 0 to match Update's order, removes them when Busy ends, and turns the
    /// key field off while Busy.
    /// </summary>
    private void SetBusy(bool busy)
    {
        _busy = busy;
        if (busy && _paws == null)
        {
            _paws = Busy();
            Steps.Children.Insert(0, _paws);
        }
        else if (!busy && _paws != null)
        {
            Steps.Children.Remove(_paws);
            _paws = null;
        }
        if (_key != null)
        {
            _key.IsEnabled = !busy;
        }
    }

    /// <summary>
    /// Shows the key in a monospaced, selectable line inside a rounded, bordered card, so it can be
    /// read or selected by hand as well as copied.
    /// </summary>
    private Microsoft.UI.Xaml.Controls.Border RecoveryCard(string key)
    {
        StackPanel card = new() { Spacing = 8 };
        card.Children.Add(Pieces.Words(Core.Word(l => l.RecoveryKeyHint), 13,
            Theme.TextSecondary, weight: 500));
        TextBlock value = Pieces.Words(key, 17, Theme.Text, lineHeight: 24);
        value.FontFamily = Theme.Mono;
        value.IsTextSelectionEnabled = true;
        card.Children.Add(value);
        return new Microsoft.UI.Xaml.Controls.Border
        {
            Child = card,
            Padding = new Thickness(16),
            CornerRadius = new CornerRadius(14),
            Background = Theme.Brush(Theme.Surface),
            BorderBrush = Theme.Brush(Theme.Hairline),
            BorderThickness = new Thickness(1),
        };
    }
}
