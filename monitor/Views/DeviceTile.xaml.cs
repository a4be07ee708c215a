using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenteLix.ViewModels;

namespace FenteLix.Views;

/// <summary>
/// A device's tile on the desk. It holds the click and drag-to-move gestures;
/// a press becomes a drag only past a small threshold, so a click that shakes
/// does not move the tile.
/// The gestures live in the view on purpose: they need the window, which the
/// view-model does not have.
/// </summary>
public partial class DeviceTile : UserControl
{
    /// <summary>How far the mouse must travel, in pixels, before a press becomes a drag.</summary>
    private const double DragThreshold = 4;

    private Point _startMouse;
    private double _startX;
    private double _startY;
    private bool _isMouseDown;
    private bool _isDragging;

    public DeviceTile()
    {
        InitializeComponent();
    }

    /// <summary>The device this tile shows, or null if the data context is not a device.</summary>
    private DeviceViewModel? Device => DataContext as DeviceViewModel;

    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // The tile's rendered size goes to the view-model.
        if (Device is { } device)
        {
            device.Width = e.NewSize.Width;
            device.Height = e.NewSize.Height;
        }
    }

    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (Device is not { } device || Window.GetWindow(this) is not { } window)
        {
            return;
        }
        // Positions are taken relative to the window, not the tile. The tile moves during the
        // drag, so a tile-relative delta would shift under the mouse.
        _startMouse = e.GetPosition(window);
        _startX = device.X;
        _startY = device.Y;
        _isDragging = false;
        // The press only counts if capture succeeds. Without capture, moves and the release
        // outside the tile would never arrive.
        _isMouseDown = CaptureMouse();
        // Handled, so the press does not also reach the board behind the tile.
        e.Handled = true;
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        if (!_isMouseDown || Device is not { } device || Window.GetWindow(this) is not { } window)
        {
            return;
        }
        var delta = e.GetPosition(window) - _startMouse;

        if (!_isDragging)
        {
            // A tile that cannot be dragged stays a click however far the mouse travels.
            if (!device.CanDrag)
            {
                return;
            }
            // The threshold is checked per axis. A delta of (3, 3) is still a click, while (4, 0)
            // starts a drag.
            if (Math.Abs(delta.X) < DragThreshold && Math.Abs(delta.Y) < DragThreshold)
            {
                return;
            }
            _isDragging = true;
        }

        // Moves to start position plus total delta, so small errors never pile up over many moves.
        device.MoveTo(_startX + delta.X, _startY + delta.Y);
    }

    private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (!_isMouseDown)
        {
            return;
        }
        // The flags are cleared before ReleaseMouseCapture, which raises LostMouseCapture. That
        // handler then sees _isMouseDown false and returns, so a drag is reported only once.
        var dragged = _isDragging;
        _isMouseDown = false;
        _isDragging = false;
        ReleaseMouseCapture();
        e.Handled = true;

        if (Device is not { } device)
        {
            return;
        }
        if (dragged)
        {
            device.NotifyMoved();
        }
        else
        {
            device.NotifyClicked();
        }
    }

    private void OnLostMouseCapture(object sender, MouseEventArgs e)
    {
        // Something else (a dialog, an Alt-Tab) took the mouse.
        if (!_isMouseDown)
        {
            return;
        }
        var dragged = _isDragging;
        _isMouseDown = false;
        _isDragging = false;
        // A lost capture is never a click. A drag already under way is still reported as moved, at
        // the place it was left.
        if (dragged)
        {
            Device?.NotifyMoved();
        }
    }
}
