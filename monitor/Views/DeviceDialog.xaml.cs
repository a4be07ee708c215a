using System.Windows;
using System.Windows.Controls;
using FenteLix.Services;

namespace FenteLix.Views;

/// <summary>
/// Asks for a device's address (required), its name and its group (both
/// optional). Works both for a device being added and for one being edited.
/// </summary>
public partial class DeviceDialog : Window
{
    public DeviceDialog(string title, string name, string address, string group)
    {
        InitializeComponent();
        WindowHelper.UseDarkTitleBar(this);
        HeadingText.Text = "> " + title;
        NameBox.Text = name;
        GroupBox.Text = group;
        AddressBox.Text = address;
        // Focus is set on Loaded because the window must be shown before it can take keyboard
        // focus. Selecting all lets typing replace the address.
        Loaded += (_, _) => { AddressBox.Focus(); AddressBox.SelectAll(); };
    }

    /// <summary>The trimmed device name entered by the user (may be empty).</summary>
    public string DeviceName => NameBox.Text.Trim();

    /// <summary>The trimmed device address entered by the user.</summary>
    public string DeviceAddress => AddressBox.Text.Trim();

    /// <summary>The trimmed device group entered by the user (may be empty).</summary>
    public string DeviceGroup => GroupBox.Text.Trim();

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        // The raw text is validated here, while DeviceAddress hands back the trimmed text.
        var error = TargetAddress.Validate(AddressBox.Text);
        if (error != null)
        {
            ErrorText.Text = "> " + error;
            ErrorText.Visibility = Visibility.Visible;
            AddressBox.Focus();
            AddressBox.SelectAll();
            return;
        }
        // Setting DialogResult closes the window and makes ShowDialog return true. Any other way
        // of closing reads as cancelled.
        DialogResult = true;
    }
}
