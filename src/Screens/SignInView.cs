/*
 * Drives the sign-in screen from a SignInState, one step at a time: server address, password,
 * waiting on the browser, the phone, or a new app-lock PIN. Update refreshes the header on every
 * call but rebuilds the step controls only when the step changes, and it picks the mark's
 * animation from moves into or out of the Browser step. Build makes each step's controls, and each
 * one sends an Action to Core. _server and _primary hold the current step's field and main button,
 * so Update can turn them off while Busy.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;
using Pieces = FenteLix.Kit.Pieces;

namespace FenteLix.Screens;

/// <summary>Signing in: the server's address, an account's password, waiting on the browser or
/// the phone, or the app lock the account asks for.</summary>
internal sealed class SignInView : StepPage
{
    /// <summary>
    /// The step last built, or null before the first Update; Update compares it with the incoming
    /// step, and so does the Loaded handler.
    /// </summary>
    private SignInStep? _step;
    private TextBox? _server;
    private Button? _primary;

    /// <summary>
    /// Once loaded, the mark pops out after a 0.15 wait unless the screen is on the Browser step,
    /// which keeps its own Browser animation. A page loaded before any Update has a null step and
    /// pops out.
    /// </summary>
    public SignInView(AppCore core) : base(core)
    {
        Mark.Loaded += (_, _) =>
        {
            if (_step != SignInStep.Browser)
            {
                Mark.PopOut(wait: 0.15);
            }
        };
    }

    public void Update(SignInState state)
    {
        Header(state.Title, state.Body, state.Error);
        // Controls are rebuilt only on a step change, so updates that only change the header or
        // Busy keep what the user has typed.
        if (_step != state.Step)
        {
            // Entering Browser as the very first step calls ShowAway and entering it from another
            // step calls Dive; leaving Browser calls PopOut with no wait. For example, Server then
            // Browser gives Dive, and Browser then Password gives PopOut(0).
            if (state.Step == SignInStep.Browser)
            {
                if (_step == null)
                {
                    Mark.ShowAway();
                }
                else
                {
                    Mark.Dive();
                }
            }
            else if (_step == SignInStep.Browser)
            {
                Mark.PopOut(wait: 0);
            }
            // The step is stored and the old controls are cleared before Build adds the new step's
            // children.
            _step = state.Step;
            Steps.Children.Clear();
            Build(state);
        }
        // Either may be null on steps that lack that control.
        if (_primary != null)
        {
            _primary.IsEnabled = !state.Busy;
        }
        if (_server != null)
        {
            _server.IsEnabled = !state.Busy;
        }
    }

    private void Build(SignInState state)
    {
        switch (state.Step)
        {
            case SignInStep.Server:
                // Prefilled with the address already held in the state.
                _server = Pieces.Field(Core.Word(l => l.ServerHint), state.Server);
                // The server's address is a URL.
                _server.InputScope = new InputScope { Names = { new InputScopeName(
                    InputScopeNameValue.Url) } };
                // Enter in the address field does what the button does.
                _server.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) { ContinueWith(_server.Text); } };
                _primary = Pieces.Plastic(state.PrimaryLabel, true, () => ContinueWith(_server.Text));
                Steps.Children.Add(_server);
                Steps.Children.Add(_primary);
                break;

            case SignInStep.Password:
            {
                _server = null;
                TextBox username = Pieces.Field(Core.Word(l => l.Username));
                PasswordBox password = Pieces.Secret(Core.Word(l => l.Password));
                // The username is trimmed, but the password is sent exactly as typed.
                _primary = Pieces.Plastic(state.PrimaryLabel, true,
                    () => Core.Send(new Action.PasswordSignIn(username.Text.Trim(),
                        password.Password)));
                password.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) { Core.Send(new Action.PasswordSignIn(username.Text.Trim(), password.Password)); } };
                Steps.Children.Add(username);
                Steps.Children.Add(password);
                Steps.Children.Add(_primary);
                // Sends the address the state already holds, not a new one; Core decides where
                // that leads.
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.UseAnotherServer), false,
                    () => Core.Send(new Action.SetServer(state.Server))));
                break;
            }

            case SignInStep.Browser:
                _server = null;
                _primary = null;
                // The Browser step has nothing to fill in, only a way to cancel.
                Steps.Children.Add(Pieces.Plastic(Core.Word(l => l.Cancel), false,
                    () => Core.Send(new Action.BrowserCancelled())));
                break;

            case SignInStep.Phone:
                // The header says what to do on the phone; the button goes on once it is done.
                _server = null;
                _primary = Pieces.Plastic(state.PrimaryLabel, true, () => Core.Send(new Action.Continue()));
                Steps.Children.Add(_primary);
                break;

            case SignInStep.PhoneApproving:
                // Waiting on the phone, as the connect flow waits: the paws and nothing to press.
                _server = null;
                _primary = null;
                Steps.Children.Add(Busy());
                break;

            case SignInStep.NeedsLock:
            {
                // The app lock this account asks for: a new PIN, typed twice.
                _server = null;
                PasswordBox pin = Pieces.Secret(Core.Word(l => l.NewPin));
                PasswordBox again = Pieces.Secret(Core.Word(l => l.ConfirmPin));
                // Both PIN boxes get the same numeric keyboard hint and length limit.
                foreach (PasswordBox box in new[] { pin, again })
                {
                    box.InputScope = new InputScope { Names = { new InputScopeName(
                        InputScopeNameValue.NumericPin) } };
                    // The lock's pad types four digits, so the boxes take no more.
                    box.MaxLength = 4;
                }
                var differ = Pieces.Words(Core.Word(l => l.PinsDiffer), 15, Theme.Orange, 500);
                // Hidden until a Lock attempt finds the two PINs unequal.
                differ.Visibility = Visibility.Collapsed;
                // Two PINs that differ are never sent, nor one that is not four digits.
                void Lock()
                {
                    // The mismatch note depends only on equality, and Settable alone decides
                    // whether to send. For example, "1234" and "1235" show the note and send
                    // nothing, while "12" and "12" hide it and leave sending to Settable.
                    differ.Visibility = pin.Password == again.Password ? Visibility.Collapsed : Visibility.Visible;
                    if (LockOverlay.Settable(pin.Password, again.Password))
                    {
                        Core.Send(new Action.SetAppLock(pin.Password));
                    }
                }
                _primary = Pieces.Plastic(state.PrimaryLabel, true, Lock);
                // Enter in the second box runs the same check as the button.
                again.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Enter) { Lock(); } };
                Steps.Children.Add(pin);
                Steps.Children.Add(again);
                Steps.Children.Add(differ);
                Steps.Children.Add(_primary);
                break;
            }
        }
    }

    /// <summary>
    /// Blank or whitespace-only input is ignored. Otherwise the trimmed address is sent first, then
    /// Continue, so Continue acts on the new address; input with spaces around it is trimmed before
    /// it is sent.
    /// </summary>
    private void ContinueWith(string server)
    {
        if (string.IsNullOrWhiteSpace(server))
        {
            return;
        }
        Core.Send(new Action.SetServer(server.Trim()));
        Core.Send(new Action.Continue());
    }
}
