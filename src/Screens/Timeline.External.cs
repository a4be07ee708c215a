/*
 * Opens a location or a messaging network outside the app. Each method first hands an app URI to
 * the system launcher. When that launch returns false or throws, it falls back to a web page
 * opened through ShellView.OpenLink, or does nothing if there is no web address.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Kit;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.System;
using WinRT.Interop;

namespace FenteLix.Screens;

internal sealed partial class Timeline
{
    private async void OpenMap(double lat, double lon, string title)
    {
        // Invariant culture keeps a dot as the decimal separator in every locale, and the format
        // keeps at most six decimals with trailing zeros dropped, so 52.5 gives "52.5".
        string latitude = FormattableString.Invariant($"{lat:0.######}");
        string longitude = FormattableString.Invariant($"{lon:0.######}");
        // '_' separates the fields of the point value and '~' separates the coordinates, so both
        // are turned into spaces before escaping; "Cafe_Nord" becomes "Cafe%20Nord".
        string label = Uri.EscapeDataString(title.Replace('_', ' ').Replace('~', ' '));
        try
        {
            // A false result means no handler took the URI; it, like a thrown exception, falls
            // through to the web map below.
            if (await Windows.System.Launcher.LaunchUriAsync(new Uri($"bingmaps:?cp={latitude}~{longitude}&lvl=16&collection=point.{latitude}_{longitude}_{label}")))
            {
                return;
            }
        }
        catch (Exception)
        {
        }
        ShellView.OpenLink($"https://www.openstreetmap.org/?mlat={latitude}&mlon={longitude}#map=16/{latitude}/{longitude}", false);
    }

    private async void OpenNetwork(BridgeNetwork network)
    {
        (string, string) tuple = network switch
        {
            BridgeNetwork.Whatsapp => ("whatsapp://", "https://web.whatsapp.com/"),
            BridgeNetwork.Telegram => ("tg://", "https://web.telegram.org/"),
            BridgeNetwork.Signal => ("sgnl://", null),
            BridgeNetwork.Messenger => ("fb-messenger://", "https://www.messenger.com/"),
            BridgeNetwork.Instagram => ("instagram://", "https://www.instagram.com/direct/inbox/"),
            BridgeNetwork.Discord => ("discord://", "https://discord.com/app"),
            BridgeNetwork.Slack => ("slack://", "https://app.slack.com/"),
            _ => (null, null),
        };
        string scheme = tuple.Item1;
        string fallback = tuple.Item2;
        try
        {
            // The scheme is null only for networks not matched above, whose fallback is null too,
            // so nothing opens.
            if (scheme != null)
            {
                LauncherOptions options = new LauncherOptions
                {
                    TreatAsUntrusted = false
                };
                if (await Windows.System.Launcher.LaunchUriAsync(new Uri(scheme), options))
                {
                    return;
                }
            }
        }
        catch (Exception)
        {
        }
        // Signal has no web fallback, so if its app cannot be launched nothing happens.
        if (fallback != null)
        {
            ShellView.OpenLink(fallback, false);
        }
    }
}
