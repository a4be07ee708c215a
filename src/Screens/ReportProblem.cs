/*
 * Runs the problem-report form as a modal over the main view. Open uses a static flag so only one
 * form can be pending or open. It captures the window content as PNG bytes, then builds the form,
 * which shows itself through main.ShowModal. On Send, the text, the switch states, the screenshot
 * (only if its switch exists and is on) and a device string go to the core in one action, and the
 * modal is hidden. The flag is cleared by Close, by the host unloading, or when the window root is
 * gone after the capture.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Windows.Graphics.Imaging;
using Windows.Security.ExchangeActiveSyncProvisioning;
using Windows.Storage.Streams;
using CoreAction = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// <summary>The problem-report form: a description with optional logs, screenshot and id,
/// handed to the core on Send. Cancel or Escape closes it.</summary>
internal sealed class ReportProblem
{
    /// <summary>
    /// Static, so it is shared by every instance. It is set before the capture await in Open and
    /// cleared in three places, so a second Open during capture or while the form is shown returns
    /// at once.
    /// </summary>
    private static bool _open;
    private readonly AppCore _core;
    private readonly MainView _main;
    private readonly byte[] _screenshot;
    private readonly Grid _host = new();
    private ReportProblem(AppCore core, MainView main, byte[]? screenshot)
    {
        _core = core;
        _main = main;
        // May hold null when the capture failed or returned nothing. It is only read when the
        // screenshot switch exists, and that switch is created only for a non-null shot.
        _screenshot = screenshot!;

        StackPanel stack = new() { Spacing = 14, MinWidth = 320 };
        RabbitMark rabbit = new(64) { HorizontalAlignment = HorizontalAlignment.Center };
        rabbit.Loaded += (_, _) => rabbit.Shake();
        stack.Children.Add(rabbit);
        TextBlock title = Pieces.Words(core.Word(l => l.ReportTitle), 22, Theme.Text, 700, null, true);
        title.TextAlignment = TextAlignment.Center; title.HorizontalAlignment = HorizontalAlignment.Center;
        stack.Children.Add(title);
        TextBox text = Pieces.Field(core.Word(l => l.ReportPlaceholder), "", true);
        text.MinHeight = 120; text.MaxHeight = 240; text.IsSpellCheckEnabled = true;
        AutomationProperties.SetName(text, core.Word(l => l.ReportTitle));
        stack.Children.Add(text);

        StackPanel options = new();
        ToggleSwitch logs = Pieces.Switch(true, core.Word(l => l.ReportIncludeLogs));
        options.Children.Add(Pieces.ControlRow(core.Word(l => l.ReportIncludeLogs), logs));
        ToggleSwitch? picture = null;
        // The screenshot row and its divider appear only when a capture produced bytes; otherwise
        // picture stays null.
        if (screenshot != null)
        {
            picture = Pieces.Switch(true, core.Word(l => l.ReportIncludeScreenshot));
            options.Children.Add(Pieces.Hairline());
            options.Children.Add(Pieces.ControlRow(core.Word(l => l.ReportIncludeScreenshot), picture));
        }
        ToggleSwitch id = Pieces.Switch(false, core.Word(l => l.ReportIncludeId));
        options.Children.Add(Pieces.Hairline());
        options.Children.Add(Pieces.ControlRow(core.Word(l => l.ReportIncludeId), id));
        stack.Children.Add(Pieces.Section(options));

        stack.Children.Add(Pieces.Words(core.Word(l => l.ReportNote), 12, Theme.TextSecondary, 400, null, true));
        Button send = Pieces.Plastic(core.Word(l => l.ReportSend), true, () =>
        {
            // picture?.IsOn == true is false both when the switch is absent and when it is off, so
            // in either case no image is sent. Device() is evaluated at each Send.
            _core.Send(new CoreAction.ReportProblem(
                text.Text, logs.IsOn, id.IsOn, picture?.IsOn == true ? _screenshot : null, Device()));
            Close();
        }, 46, true, 14);
        stack.Children.Add(send);
        stack.Children.Add(Pieces.Plastic(core.Word(l => l.Cancel), false, Close, 46, true, 14));
        _host.Children.Add(Pieces.Modal(stack, 460));
        // Escape closes, like Cancel.
        _host.KeyDown += (_, e) => { if (e.Key == Windows.System.VirtualKey.Escape) { e.Handled = true; Close(); } };
        // Clearing the flag on Unloaded as well means a host removed by other means does not block
        // later opens.
        _host.Unloaded += (_, _) => _open = false;
        main.ShowModal(_host);
        // Focus is requested on Loaded, so the box is already in the live tree when it asks.
        text.Loaded += (_, _) => text.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
    }

    /// <summary>Opens the form and snapshots the current page behind the modal — the best
    /// default the client already has; the user can switch it off below the text.</summary>
    public static async void Open(AppCore core, MainView main)
    {
        if (_open) return;
        _open = true;   // the shot awaits; a second Report Problem in that window is ignored
        byte[]? shot = null;
        // Any failure while capturing is swallowed, and the form opens without a screenshot row.
        try { shot = await Capture(main.XamlRoot?.Content); } catch (Exception) { }
        // After the await, a null XamlRoot means the view left its window during the capture, so
        // the form is not built and the flag is reset.
        if (main.XamlRoot == null) { _open = false; return; }   // closed while capturing
        new ReportProblem(core, main, shot);
    }

    private void Close() { _main.HideModal(_host); _open = false; }

    private static async Task<byte[]?> Capture(Microsoft.UI.Xaml.UIElement? root)
    {
        if (root == null) return null;
        RenderTargetBitmap map = new();
        await map.RenderAsync(root);
        IBuffer pixels = await map.GetPixelsAsync();
        // A zero-sized render (for example, an element not yet laid out) yields no screenshot
        // rather than an empty image.
        if (map.PixelWidth == 0 || map.PixelHeight == 0) return null;
        using InMemoryRandomAccessStream ram = new();
        BitmapEncoder encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, ram);
        // The PNG records the real pixel density. A rasterization scale of 1.5 gives 144 dpi;
        // without a XamlRoot it falls back to 96.
        double dpi = (root.XamlRoot?.RasterizationScale ?? 1) * 96;
        encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied,
            (uint)map.PixelWidth, (uint)map.PixelHeight, dpi, dpi, pixels.ToArray());
        await encoder.FlushAsync();
        byte[] bytes = new byte[ram.Size];
        // The encoder leaves the stream position at the end, so it is rewound before the reader
        // loads ram.Size bytes from it.
        ram.Seek(0);
        using DataReader reader = new(ram);
        await reader.LoadAsync((uint)ram.Size);
        reader.ReadBytes(bytes);
        return bytes;
    }

    /// <summary>The device's maker and model.</summary>
    private static string Device()
    {
        try
        {
            EasClientDeviceInformation device = new();
            string value = $"{device.SystemManufacturer} {device.SystemProductName}".Trim();
            // A blank maker and model, or a thrown exception below, both report just "Windows".
            return value.Length > 0 ? value : "Windows";
        }
        catch (Exception) { return "Windows"; }
    }
}
