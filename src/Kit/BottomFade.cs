/*
 * Draws a non-interactive band whose height is the given controls height plus an overhang. Its
 * vertical gradient runs from transparent Theme.Ground at the top to opaque Ground at the bottom.
 * Theme.BottomFadeMidAlpha sets the alpha at the 0.4 stop.
 */
namespace FenteLix.Kit;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

using Windows.Foundation;
using Windows.UI;

/// Soft fade over the bottom band of the conversation.
internal sealed class BottomFade : Grid
{
    public BottomFade()
    {
        VerticalAlignment = VerticalAlignment.Bottom;
        // Hit testing is off so pointer input reaches the conversation under the fade.
        IsHitTestVisible = false;

        LinearGradientBrush fog = new() { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
        fog.GradientStops.Add(new GradientStop { Color = Color.FromArgb(0, Theme.Ground.R, Theme.Ground.G, Theme.Ground.B), Offset = 0 });
        fog.GradientStops.Add(new GradientStop { Color = Color.FromArgb(Theme.BottomFadeMidAlpha, Theme.Ground.R, Theme.Ground.G, Theme.Ground.B), Offset = 0.4 });
        fog.GradientStops.Add(new GradientStop { Color = Theme.Ground, Offset = 1 });
        Background = fog;

        // Starts at the overhang height alone until a real controls height arrives.
        Set(0);
    }

    /// <summary>
    /// Negative heights clamp to zero, so Set(-5) still yields exactly Theme.BottomFadeOverhang.
    /// </summary>
    public void Set(double controlsHeight) => Height = Math.Max(0, controlsHeight) + Theme.BottomFadeOverhang;
}
