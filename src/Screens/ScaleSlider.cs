/*
 * A horizontal slider built from a track border, a fill bar, a canvas of tick marks and an
 * elliptical thumb, all laid out from the current value. Pointer presses capture the pointer and
 * map each X position to a value through At, raising Moved. Release or capture loss ends the drag
 * and raises Released once. Arrow keys step the value and raise Released directly. Draw
 * repositions everything whenever size or value changes.
 */
using System;
using System.Numerics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>Display scale slider with tick marks at 100/125/150.</summary>
sealed class ScaleSlider : Grid
{
    private const double Thumb = 20;
    private readonly uint _min, _max, _step;
    private readonly Border _fill;
    private readonly Microsoft.UI.Xaml.Controls.Canvas _ticks;
    private readonly Ellipse _thumb;
    private uint _value;
    private bool _dragging;

    public event Action<uint>? Moved;
    public event Action<uint>? Released;

    public ScaleSlider(uint min, uint max, uint step, uint value)
    {
        (_min, _max, _step, _value) = (min, Math.Max(max, min + 1), Math.Max(1u, step), value);
        Height = 32; IsTabStop = true; Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
        Children.Add(new Border { Height = 4, CornerRadius = new(2), Background = Theme.Brush(Theme.Ink14), Margin = new Thickness(10, 0, 10, 0) }); // track
        _fill = new Border { Height = 4, CornerRadius = new(2), Background = Theme.Brush(Theme.Text), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(10, 0, 0, 0) };
        _ticks = new() { IsHitTestVisible = false };
        _thumb = new Ellipse { Width = Thumb, Height = Thumb, Fill = Theme.PlasticWhite(), HorizontalAlignment = HorizontalAlignment.Left, Shadow = new ThemeShadow(), Translation = new Vector3(0, 0, 8) };
        Children.Add(_fill); Children.Add(_ticks); Children.Add(_thumb);

        SizeChanged += (_, _) => Draw();
        PointerPressed += (_, e) => { CapturePointer(e.Pointer); _dragging = true; Focus(FocusState.Pointer); At(e.GetCurrentPoint(this).Position.X); e.Handled = true; };
        PointerMoved += (_, e) => { if (_dragging) At(e.GetCurrentPoint(this).Position.X); };
        PointerReleased += (_, e) => End();
        PointerCaptureLost += (_, e) => End();
        KeyDown += (_, e) =>
        {
            var d = e.Key is Windows.System.VirtualKey.Left or Windows.System.VirtualKey.Down ? -1 : e.Key is Windows.System.VirtualKey.Right or Windows.System.VirtualKey.Up ? 1 : 0;
            if (d == 0) return;
            // The arithmetic is done in int, so stepping down from min clamps at min instead of
            // wrapping the unsigned value.
            e.Handled = true; Value = (uint)Math.Clamp((int)_value + d * (int)_step, (int)_min, (int)_max); Released?.Invoke(_value);
        };
        ProtectedCursor = Microsoft.UI.Input.InputSystemCursor.Create(Microsoft.UI.Input.InputSystemCursorShape.Hand);
    }

    /// <summary>
    /// Setting Value clamps and redraws but raises neither event.
    /// </summary>
    public uint Value { get => _value; set { _value = Math.Clamp(value, _min, _max); Draw(); } }

    /// <summary>Thumb position in this control's coordinates.</summary>
    public Point ThumbCentre() => new(X(_value), ActualHeight / 2);

    private double Track => Math.Max(0, ActualWidth - Thumb);
    /// <summary>
    /// Maps a value linearly onto the track, which is offset 10 from the left. For example, with
    /// min 100, max 200 and width 220, Track is 200 and 150 lands at 110.
    /// </summary>
    private double X(uint v) => 10 + Track * (v - _min) / (_max - _min);
    private void At(double x)
    {
        // Rounds to a multiple of step, counted from zero rather than from min. With the numbers
        // above and step 25, x = 70 gives 130, then 5.2 steps, rounded to 125.
        var v = (uint)Math.Clamp(Math.Round((_min + (x - 10) / Math.Max(1, Track) * (_max - _min)) / _step) * _step, _min, _max);
        // Redrawing is skipped only when nothing changed mid-drag and no one listens to Moved.
        if (v == _value && _dragging && Moved is null) return;
        _value = v; Draw(); Moved?.Invoke(_value);
    }
    private void End()
    {
        if (!_dragging) return;
        // The drag flag is cleared before capture is released, so the PointerCaptureLost this may
        // raise returns early and Released fires once.
        _dragging = false; ReleasePointerCaptures(); Released?.Invoke(_value);
    }
    private void Draw()
    {
        // Before layout the width is zero, so nothing is placed; SizeChanged calls Draw again once
        // it is known.
        if (ActualWidth <= 0) return;
        _thumb.Margin = new Thickness(X(_value) - Thumb / 2, 0, 0, 0);
        _fill.Width = Math.Max(0, X(_value) - 10);
        _ticks.Children.Clear();
        foreach (var t in new uint[] { 100, 125, 150 })
        {
            // Ticks outside the range are skipped, and the rest are rebuilt on every draw, 6 below
            // the centre line.
            if (t < _min || t > _max) continue;
            var tick = new Border { Width = 1, Height = 4, Background = Theme.Brush(Theme.Ink25) };
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(tick, X(t)); Microsoft.UI.Xaml.Controls.Canvas.SetTop(tick, ActualHeight / 2 + 6);
            _ticks.Children.Add(tick);
        }
    }
}
