/*
 * Shows a full-window incoming-call screen that stays collapsed until the core reports a call in
 * the Incoming phase. The constructor builds a fixed layout and subscribes to core.Changed. Each
 * Call state goes to Update, which toggles visibility and refills the avatar, texts, button
 * captions, tooltips and automation names from the call. The two buttons only send CallDecline or
 * CallAnswer. The screen hides when a later state moves the phase off Incoming.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using CoreAction = FenteLix.Core.Action;
using CoreState = FenteLix.Core.State;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>The incoming-call screen: picture, name, call kind, Decline and Answer
/// (orange and green), over the whole window.</summary>
internal sealed class RingView : Grid
{
    private readonly AppCore _core;
    private readonly Button _answer;
    private readonly Button _decline;
    /// <summary>
    /// The last avatar drawn, so Update rebuilds the face only when the call's avatar changes.
    /// </summary>
    private Avatar? _avatar;
    private readonly Grid _face = new()
    {
        Width = FaceSize, Height = FaceSize,
        HorizontalAlignment = HorizontalAlignment.Center,
    };
    private readonly TextBlock _title = Pieces.Words("", 28, Theme.Text, 700, null, false);
    private readonly TextBlock _kind = Pieces.Words("", 16, Theme.TextSecondary, 500, null, false);
    private readonly TextBlock _status = Pieces.Words("", 14, Theme.TextTertiary, 500, null, false);
    private readonly TextBlock _answerLabel = Pieces.Words("", 13, Theme.TextSecondary, 500, null, false);
    private readonly TextBlock _declineLabel = Pieces.Words("", 13, Theme.TextSecondary, 500, null, false);

    private const double FaceSize = 132;
    private const double ButtonSize = 68;

    /// <summary>Centered in the window.</summary>
    public RingView(AppCore core)
    {
        _core = core;
        Background = Theme.Brush(Theme.Ground);
        // Starts hidden; only an incoming call makes it visible.
        Visibility = Visibility.Collapsed;

        StackPanel stack = new()
        {
            Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            MaxWidth = 420,
        };
        stack.Children.Add(_face);
        _title.HorizontalAlignment = HorizontalAlignment.Center;
        _title.Margin = new Microsoft.UI.Xaml.Thickness(0, 14, 0, 0);
        _kind.HorizontalAlignment = HorizontalAlignment.Center;
        _status.HorizontalAlignment = HorizontalAlignment.Center;
        stack.Children.Add(_title);
        stack.Children.Add(_kind);
        stack.Children.Add(_status);

        // The buttons do not hide the screen themselves; it disappears when the core's next Call
        // state has left the Incoming phase.
        _decline = Pieces.CallButton("\uF405", "", Theme.Orange, () => _core.Send(new CoreAction.CallDecline()), ButtonSize);
        _answer = Pieces.CallButton("\uE717", "", Theme.Green, () => _core.Send(new CoreAction.CallAnswer()), ButtonSize);
        StackPanel row = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 72,
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Microsoft.UI.Xaml.Thickness(0, 40, 0, 0),
        };
        row.Children.Add(Labelled(_decline, _declineLabel));
        row.Children.Add(Labelled(_answer, _answerLabel));
        stack.Children.Add(row);
        Children.Add(stack);

        // Only Call states reach Update; any other state type leaves the screen as it was.
        core.Changed += state => { if (state is CoreState.Call c) Update(c.V1); };
        // Applies a call already in progress, so a view created mid-ring shows it without waiting
        // for the next change.
        if (core.Call is { } call) Update(call);
    }

    /// <summary>
    /// Stacks a button over its caption, both centered, 8 apart.
    /// </summary>
    private static StackPanel Labelled(Button button, TextBlock label)
    {
        label.HorizontalAlignment = HorizontalAlignment.Center;
        StackPanel stack = new() { Spacing = 8 };
        button.HorizontalAlignment = HorizontalAlignment.Center;
        stack.Children.Add(button);
        stack.Children.Add(label);
        return stack;
    }

    private void Update(CallState call)
    {
        // Visibility is set before the early return, so any non-incoming phase hides the screen
        // while the texts keep their last values.
        Visibility = call.Phase == CallPhase.Incoming ? Visibility.Visible : Visibility.Collapsed;
        if (call.Phase != CallPhase.Incoming) return;
        // Equals also handles a null avatar on either side, so the picture is not rebuilt on every
        // update.
        if (!Equals(_avatar, call.Avatar))
        {
            _avatar = call.Avatar;
            _face.Children.Clear();
            _face.Children.Add(Pieces.Face(call.Avatar, FaceSize));
        }
        CallLabels labels = call.Labels;
        _title.Text = call.Title;
        _kind.Text = call.Video ? labels.IncomingVideo : labels.IncomingVoice;
        _status.Text = call.Status;
        // The status line is shown only when it is non-empty and differs from the kind line, so
        // text equal to the incoming-video caption is not repeated.
        _status.Visibility = call.Status.Length > 0 && call.Status != _kind.Text
            ? Visibility.Visible : Visibility.Collapsed;
        _answerLabel.Text = labels.Answer;
        _declineLabel.Text = labels.Decline;
        // Captions, tooltips and automation names come from the same labels on every update, so
        // all three change together.
        foreach ((Button button, string name) in new[] { (_answer, labels.Answer), (_decline, labels.Decline) })
        {
            ToolTipService.SetToolTip(button, name);
            AutomationProperties.SetName(button, name);
        }
    }
}
