using Microsoft.UI.Xaml;

namespace FenteLix.Screens;

/// <summary>A small fluent helper for centring an element vertically inside its parent. Alignment lives on
/// <see cref="FrameworkElement"/>, so this works for any element that has it.
/// </summary>
static class ElementExtensions
{
    /// <summary>Centre <paramref name="element"/> vertically.</summary>
    public static T Centred<T>(this T element) where T : FrameworkElement
    {
        element.VerticalAlignment = VerticalAlignment.Center;
        // The element itself is returned so the call can sit inline, e.g.
        // face.Children.Add(name.Centred()).
        return element;
    }
}
