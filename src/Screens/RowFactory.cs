using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;

namespace FenteLix.Screens;

/// <summary>An <see cref="IElementFactory"/> that realizes a <see cref="ChatRow"/> as a
/// <see cref="RowView"/>. <see cref="GetElement"/> asks the owner for a row; <see cref="RecycleElement"/>
/// detaches the row and hands it back to the owner.</summary>
sealed class RowFactory : IElementFactory
{
    readonly Func<ChatRow, RowView> realize;
    readonly Action<RowView> recycle;

    // Each repeater builds and resets its own rows, so the factory takes both steps from its owner.
    public RowFactory(Func<ChatRow, RowView> realize, Action<RowView> recycle) =>
        (this.realize, this.recycle) = (realize, recycle);

    /// <summary>
    /// args.Data must be a ChatRow, or the cast throws InvalidCastException.
    /// </summary>
    public UIElement GetElement(ElementFactoryGetArgs args) => realize((ChatRow)args.Data);

    public void RecycleElement(ElementFactoryRecycleArgs args)
    {
        // Detach the row from its panel first, then let the owner reset it for reuse.
        if (args.Element is RowView { } row)
        { if (args.Parent is Panel p) p.Children.Remove(row); recycle(row); }
    }
}
