using System;
using System.Windows;
using System.Windows.Controls;

namespace FenteLix.Views;

/// <summary>
/// The app's own message box: a title, a message, an optional line of input, and up to three
/// buttons. Built by DialogService with the With... calls, each of which returns the dialog.
/// The primary button is always there ("OK" unless named); the secondary one only when named;
/// Cancel unless WithoutCancel. Closing the window in any other way leaves Choice at Cancel.
/// </summary>
public partial class TextDialog : Window
{
    private Func<string, string?>? _normalize;
    private Func<string, string?>? _validate;

    public TextDialog(string title)
    {
        InitializeComponent();
        WindowHelper.UseDarkTitleBar(this);
        Title = "FENTELIX — " + title;
        HeadingText.Text = "> " + title;
        // With input, typing goes to the box with its text selected; otherwise Enter presses the
        // primary button.
        Loaded += (_, _) =>
        {
            if (_validate != null)
            {
                InputBox.Focus();
                InputBox.SelectAll();
            }
            else
            {
                PrimaryButton.Focus();
            }
        };
    }

    /// <summary>The button that closed the dialog; Cancel, the default, for any other way out.</summary>
    public DialogChoice Choice { get; private set; }

    /// <summary>The normalized input, set when the primary button accepted it.</summary>
    public string Value { get; private set; } = "";

    public TextDialog WithMessage(string message)
    {
        MessageText.Text = message;
        MessageText.Visibility = Visibility.Visible;
        return this;
    }

    /// <summary>warn marks a destructive action.</summary>
    public TextDialog WithPrimary(string label, bool warn)
    {
        SetButton(PrimaryButton, label, warn);
        return this;
    }

    public TextDialog WithSecondary(string label, bool warn)
    {
        SetButton(SecondaryButton, label, warn);
        SecondaryButton.Visibility = Visibility.Visible;
        return this;
    }

    /// <summary>
    /// A line of input. The primary button normalizes the text, then validates it: an error
    /// message keeps the dialog open and is shown under the box.
    /// </summary>
    public TextDialog WithInput(string initial, Func<string, string?> normalize, Func<string, string?> validate)
    {
        _normalize = normalize;
        _validate = validate;
        InputBox.Text = initial;
        InputBox.Visibility = Visibility.Visible;
        return this;
    }

    public TextDialog WithoutCancel()
    {
        CancelButton.Visibility = Visibility.Collapsed;
        return this;
    }

    private void SetButton(Button button, string label, bool warn)
    {
        button.Content = label;
        button.Style = (Style)FindResource(warn ? "WarnButton" : "ConsoleButton");
    }

    private void Primary_Click(object sender, RoutedEventArgs e)
    {
        if (_normalize != null && _validate != null)
        {
            // A text that does not normalize is checked as typed, so the message says why.
            var value = _normalize(InputBox.Text);
            var error = _validate(value ?? InputBox.Text);
            if (error != null || value is null)
            {
                ShowError(error ?? "THIS NAME CANNOT BE USED.");
                return;
            }
            Value = value;
        }
        Close(DialogChoice.Primary);
    }

    private void Secondary_Click(object sender, RoutedEventArgs e) => Close(DialogChoice.Secondary);

    private void Close(DialogChoice choice)
    {
        Choice = choice;
        // Setting DialogResult closes the window and makes ShowDialog return true.
        DialogResult = true;
    }

    private void Input_Changed(object sender, TextChangedEventArgs e) => ErrorText.Visibility = Visibility.Collapsed;

    private void ShowError(string message)
    {
        ErrorText.Text = "> " + message;
        ErrorText.Visibility = Visibility.Visible;
        InputBox.Focus();
        InputBox.SelectAll();
    }
}
