using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using static FenteLix.Core.Action;
using FenteLix.Host;
using FenteLix.Kit;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// The core's question: the yes-or-no window over the room, regardless of
/// which pane is open, because the core holds the state instead of any pane.
internal sealed class AskOverlay : Grid
{
    readonly AppCore _core;
    ulong? _id;
    /// <summary>
    /// An ask cancelled here stays hidden even while the core still reports it.
    /// </summary>
    ulong? _dismissed;
    TextBlock? _body;
    TextBlock? _note;
    ProgressBar? _progress;
    TextBox? _field;
    Button? _confirm;
    TextBlock? _confirmWords;
    ProgressRing? _spinner;
    Ask? _ask;

    public event Action<AskKind>? Confirmed;

    public AskOverlay(AppCore core)
    {
        _core = core;
        Visibility = Visibility.Collapsed;
    }

    public void Update(Ask? ask)
    {
        _ask = ask;
        // Hidden and torn down; _id is reset so a later ask, even with the same id, is built
        // afresh.
        if (ask is null || ask.Id == _dismissed) {
            Visibility = Visibility.Collapsed;
            Children.Clear();
            _id = null;
            return;
        }
        // The same ask is updated in place, keeping the typed text and the focus.
        if (ask.Id != _id)
            Build(ask);
        Visibility = Visibility.Visible;
        _body!.Text = ask.Body;
        _body.Visibility = ask.Body.Length > 0
            ? Visibility.Visible : Visibility.Collapsed;
        _note!.Text = ask.Note ?? "";
        _note.Visibility = ask.Note?.Length > 0
            ? Visibility.Visible : Visibility.Collapsed;
        _progress!.Visibility = ask.Progress is null
            ? Visibility.Collapsed : Visibility.Visible;
        // The core's 0 to 1 fraction scaled to the bar's 0 to 100: 0.42 gives 42, 1.5 gives 100,
        // and no progress gives 0 while the bar is collapsed.
        _progress.Value = Math.Clamp(ask.Progress ?? 0, 0, 1) * 100;
        _spinner!.Visibility = ask.Busy ? Visibility.Visible : Visibility.Collapsed;
        _spinner.IsActive = ask.Busy;
        // While busy the spinner takes the place of the confirm words in the same cell.
        _confirmWords!.Visibility = ask.Busy
            ? Visibility.Collapsed : Visibility.Visible;
        // The field is locked while the answer is in progress.
        if (_field is not null)
            _field.IsEnabled = !ask.Busy;
    }

    /// Build once per ask: text and field are the user's in between, so they
    /// must not be rebuilt under a changing one.
    void Build(Ask ask)
    {
        _id = ask.Id;
        Children.Clear();
        var stack = new StackPanel { Spacing = 12, Width = 360 };
        stack.Children.Add(Pieces.Words(
            ask.Title, 20, Theme.Text, 700, align: true));
        _body = Pieces.Words(ask.Body, 15, Theme.TextSecondary, lineHeight: 21, align: true);
        stack.Children.Add(_body);
        // Reset so a field from an earlier ask never lingers on one without input.
        _field = null;
        if (ask.InputHint is { } hint) {
            _field = Pieces.Field(hint, "");
            _field.KeyDown += (_, e) => {
                if (e.Key != Windows.System.VirtualKey.Enter)
                    return;
                // Enter confirms as the button does, and is handled so it goes no further.
                e.Handled = true;
                Answer(true);
            };
            stack.Children.Add(_field);
            _field.Loaded += (_, _) => _field.Focus(FocusState.Programmatic);
        }
        _progress = new ProgressBar {
            Minimum = 0,
            Maximum = 100,
            Foreground = Theme.Brush(Theme.Text),
        };
        stack.Children.Add(_progress);
        _note = Pieces.Words("", 13, Theme.TextSecondary, 500, align: true);
        stack.Children.Add(_note);
        var buttons = new Grid {
            ColumnSpacing = 10,
            Margin = new(0, 8, 0, 0),
        };
        buttons.ColumnDefinitions.Add(new ColumnDefinition {
            Width = new GridLength(1, GridUnitType.Star),
        });
        buttons.ColumnDefinitions.Add(new ColumnDefinition {
            Width = new GridLength(1, GridUnitType.Star),
        });
        var cancel = Pieces.Plastic(ask.Cancel, false, () => Answer(false),
            fullWidth: true, radius: 14);
        buttons.Children.Add(cancel);
        // Reset and Leave get the outlined destructive button, other destructive asks the filled
        // one; the spinner colour follows the button.
        var destructive = ask.Kind is AskKind.ResetIdentity or AskKind.Leave;
        _confirm = ask.Destructive
            ? destructive
                ? Pieces.Destructive(ask.Confirm, () => Answer(true), fullWidth: true)
                : Pieces.DestructiveFilled(
                    ask.Confirm, () => Answer(true), fullWidth: true)
            : Pieces.Plastic(ask.Confirm, true, () => Answer(true),
                fullWidth: true, radius: 14);
        // Null when the button's content is not a TextBlock; then the cell holds only the spinner.
        _confirmWords = _confirm.Content as TextBlock;
        _spinner = new ProgressRing {
            Width = 20,
            Height = 20,
            Foreground = Theme.Brush(!ask.Destructive
                ? Theme.OnLight
                : destructive ? Theme.Orange : Theme.OnOrange),
            Visibility = Visibility.Collapsed,
        };
        // Words and spinner share one cell, so the spinner sits exactly where the words were.
        var cell = new Grid();
        if (_confirmWords is not null)
            cell.Children.Add(_confirmWords);
        cell.Children.Add(_spinner);
        _confirm.Content = cell;
        Grid.SetColumn(_confirm, 1);
        buttons.Children.Add(_confirm);
        stack.Children.Add(buttons);
        Children.Add(Pieces.Modal(stack, 420));
    }

    void Answer(bool yes)
    {
        var ask = _ask;
        if (ask is null) {
            return;
        }
        // A busy ask ignores only confirming; cancelling still goes through.
        if (yes && ask.Busy) {
            // The cancel stays even then: the effect taking too long is no
            // reason to strand the window.
            return;
        }
        // Null when this ask has no field.
        var input = _field?.Text;
        _core.Send(new Answer(ask.Id, yes, input));
        if (!yes) {
            // Cancelling hides the ask at once rather than waiting for the
            // core to clear it.
            _dismissed = ask.Id;
            Update(null);
        } else {
            // Raised on each confirm that is sent; the overlay stays until the core changes or
            // clears the ask.
            Confirmed?.Invoke(ask.Kind);
        }
    }
}
