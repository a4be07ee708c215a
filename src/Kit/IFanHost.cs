using Microsoft.UI.Xaml;

namespace FenteLix.Kit;

/// <summary>The host the photo fan lives in.</summary>
internal interface IFanHost
{
    /// <summary>
    /// A XAML element can have only one parent, so detach the fan before hosting it again.
    /// </summary>
    void Host(UIElement fan);
}
