using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Controls;

namespace FenteLix.Screens;

/// <summary>
/// The handle a row is dragged up or down by. A plain button whose pointer shows the up-and-down
/// cursor; the cursor is protected on a control, so it takes a class of its own.
/// </summary>
internal sealed class GripButton : Button
{
    public GripButton() => ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.SizeNorthSouth);
}
