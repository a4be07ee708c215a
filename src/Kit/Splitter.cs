/*
 * A vertical one-pixel divider that the user drags sideways to resize something. Each drag reads
 * the starting width once through width() and then reports start width plus pointer travel through
 * moved on every move. It calls done once when the drag ends and calls reset on a double-tap.
 */
namespace FenteLix.Kit;

sealed class Splitter : Grid
{
    // A hairline with a nine-point grab area over it; double-click resets to
    // the default
    const double Grab = 9;

    double _from, _startX;
    bool _dragging;

    public Splitter(Func<double> width, Action<double> moved, Action done, Action reset)
    {
        Width = Grab;
        // Pulls four units in on each side, (9 - 1) / 2, so the wide grab area overlaps its
        // neighbours and only one unit of layout is taken.
        Margin = new Thickness(-(Grab - 1) / 2, 0, -(Grab - 1) / 2, 0);
        Background = Theme.Brush(Colors.Transparent); // still hit-tests
        Children.Add(new Border
        {
            Width = 1,
            Background = Theme.Brush(Theme.Hairline),
            HorizontalAlignment = HorizontalAlignment.Center,
        });
        ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.SizeWestEast);

        PointerPressed += (_, e) =>
        {
            // A drag only begins if capture succeeds, so moves without capture are ignored.
            _dragging = CapturePointer(e.Pointer);
            _from = width();
            // Positions are read against the window content, not the splitter, so they stay steady
            // while the splitter shifts.
            _startX = e.GetCurrentPoint(XamlRoot.Content).Position.X;
            e.Handled = true;
        };
        PointerMoved += (_, e) =>
        {
            if (!_dragging) return;
            // Start width 300 with a press at x=500 and a pointer now at x=540 reports 340.
            moved(_from + e.GetCurrentPoint(XamlRoot.Content).Position.X - _startX);
            e.Handled = true;
        };
        // Release and capture loss can both arrive, and the flag makes done run once.
        void End()
        {
            if (!_dragging) return;
            _dragging = false;
            done();
        }
        PointerReleased += (_, e) => { ReleasePointerCapture(e.Pointer); End(); };
        PointerCaptureLost += (_, _) => End();
        DoubleTapped += (_, e) =>
        {
            e.Handled = true;
            reset();
        };
    }
}
