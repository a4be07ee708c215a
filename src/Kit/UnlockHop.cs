using System;
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System.Diagnostics;
using Windows.Foundation;
using Windows.UI.ViewManagement;

namespace FenteLix.Kit;

/**The unlock transition: three holes, each with a rabbit.
 *
 *The sequence (0.9s):
 * 1 hop one: a pit opens over the clicked mark and its rabbit sinks into it
 *   while the field fades
 * 2 hop two: a pit opens at the host's middle, the rabbit rises, glances each
 *   way and sinks back
 * 3 hop three: if the target is placed, a pit opens over it and its rabbit
 *   rises while the veil fades, revealing the page
 *With system animations off the host simply fades.
 */
internal sealed class UnlockHop
{
   // The clock's phases: hop one's fade, hop two, and the logo's reveal.
   private const double Fade = 0.25, Middle = 0.35, Logo = 0.3;
   private const double Total = Fade + Middle + Logo;

   private readonly Grid _host;
   private readonly UIElement _field;
   private readonly FrameworkElement _target;
   private readonly Action _done;
   private readonly Canvas _stage = new() { IsHitTestVisible = false };
   private readonly Rectangle _veil = new() { Fill = Theme.Brush(Theme.Ground), IsHitTestVisible = false };
   private readonly Pit[] _pits;
   private readonly Stopwatch _clock = new();
   private readonly bool _motion;
   private bool _running;

   public UnlockHop(Grid host, FrameworkElement from, UIElement field, FrameworkElement target, Action done)
   {
      _host = host; _field = field; _done = done;
      _motion = new UISettings().AnimationsEnabled;
      // Own it only when it is already placed.
      _target = target is { ActualWidth: > 0 } && target.XamlRoot is not null ? target : null;
      // Without a placed target only two pits exist and its opacity is left alone.
      List<Pit> pits = [];
      if (_motion)
      {
         // Hop one's pit sits over the clicked mark at its rendered size; hop
         // two's pit is centred in the host.
         var size = from.ActualWidth > 0 ? from.ActualWidth : 72d;
         var point = from.TransformToVisual(host).TransformPoint(new());
         pits.Add(new(point.X, point.Y, size));
         // For size 72 this is about 96.2.
         var middle = size * RabbitPaths.BoundsHeight / RabbitPaths.BoundsWidth; // the artwork's ratio
         pits.Add(new((host.ActualWidth - size) / 2, (host.ActualHeight - middle) / 2, size));
         // The cover ends at exactly the target's size.
         if (_target is not null)
         {
            var spot = _target.TransformToVisual(host).TransformPoint(new());
            pits.Add(new(spot.X, spot.Y, _target.ActualWidth));
         }
         from.Opacity = 0; // hop one's mark belongs to the hole from here; nothing else draws it
      }
      _pits = pits.ToArray();
      foreach (var pit in _pits) pit.AddTo(_stage);
   }

   /**<summary>
    * Runs the hand-off, then calls the done. With system animations off the
    * host just fades out. Cancel stops it without calling the done.
    *</summary>*/
   public void Start()
   {
      _host.Background = null;
      // Index 0 keeps the veil beneath the host's other children; the stage goes above them all.
      _host.Children.Insert(0, _veil);
      _host.Children.Add(_stage);
      if (_target is not null) _target.Opacity = 0;
      _running = true;
      _clock.Start();
      CompositionTarget.Rendering += Frame;
   }

   public void Cancel()
   {
      // Keeps Finish from running twice, or before Start.
      if (!_running) return;
      Finish(callDone: false);
   }

   private void Finish(bool callDone)
   {
      _running = false;
      CompositionTarget.Rendering -= Frame;
      _host.Children.Remove(_stage);
      _host.Children.Remove(_veil);
      _host.Background = Theme.Brush(Theme.Ground);
      _host.Opacity = 1;
      // The target shows itself again in place of the cover.
      if (_target is not null) _target.Opacity = 1;
      // The done runs last, after the handler is removed and the host restored.
      if (callDone) _done();
   }

   /**A hole's openness at time x: eases open until opening, stays open until
    *closeAt, then closes linearly over shut.*/
   private static double Open(double x, double opening, double closeAt, double shut = 0.08)
   {
      if (x <= 0) return 0;
      // With opening 0.08, x = 0.04 gives Out(0.5) = 0.75; closing at 0.33 with the default shut
      // ends at 0.41.
      if (x < opening) return Out(x / opening);
      if (x < closeAt) return 1;
      return Math.Max(0, 1 - (x - closeAt) / shut);
   }
   private static double In(double x) => x * x;
   private static double Out(double x) => 1 - (1 - x) * (1 - x);
   /// <summary>
   /// Overshoot easing: 0 at 0, 1 at 1, about 1.09 at 0.5, so the rabbit rises a little past the
   /// hole and settles.
   /// </summary>
   private static double Back(double x) => 1 + 2.70158 * Math.Pow(x - 1, 3) + 1.70158 * Math.Pow(x - 1, 2);

   private void Frame(object? sender, object e)
   {
      var x = _clock.Elapsed.TotalSeconds;
      if (!_motion)
      {
         if (x >= Fade) { Finish(true); return; }
         _host.Opacity = 1 - x / Fade;
         return;
      }
      if (x >= Total) { Finish(true); return; }
      _field.Opacity = Math.Max(0, 1 - x / Fade);

      // hop one
      _pits[0].Set(Open(x, .08, .33), x < Fade ? 1 - In(x / Fade) : 0, 1);
      // hop two
      var y = x - Fade;
      double lift = 0, look = 1;
      if (y >= 0 && y < Middle)
      {
         if (y < .1) lift = Out(y / .1);                                // rising out of the hole
         else if (y < .24) { var g = (y - .1) / .14; lift = 1; look = Math.Cos(2 * Math.PI * g); } // one glance each way
         else lift = 1 - In((y - .24) / .11);                           // back into the hole
      }
      // Open gives 0 while y is negative, so this hole stays shut through hop one; it closes from
      // 0.43 to 0.51, after the rabbit sank at 0.35.
      _pits[1].Set(Open(y, .06, .43), lift, look);
      // hop three
      var z = x - Fade - Middle;
      _veil.Opacity = z <= 0 ? 1 : Math.Max(0, 1 - z / Logo);
      if (_pits.Length > 2)
      {
         var lift3 = z < .04 ? 0 : z < .24 ? Back((z - .04) / .2) : 1;
         // The rabbit waits 0.04s then rises over 0.2s; the hole shuts from 0.22 to 0.30, as the
         // veil's fade ends.
         _pits[2].Set(Open(z, .06, .22), lift3, 1);
      }
   }

   /**<summary>
    * One cover: a hole and a rabbit on a clip. The hole is an ellipse with
    * its own scale transform; the rabbit moves with a composite transform,
    * rising from below the hole's line and flipping to look either way.
    *</summary>*/
   private sealed class Pit
   {
      private readonly Ellipse _hole;
      private readonly ScaleTransform _holeScale;
      private readonly Canvas _clip;
      private readonly RabbitMark _rabbit; // holds the artwork's geometry; the rabbit moves along the transform
      private readonly CompositeTransform _move;
      private readonly double _height;

      public Pit(double x, double y, double size)
      {
         _rabbit = new(size);
         _height = size * RabbitPaths.BoundsHeight / RabbitPaths.BoundsWidth; // the artwork's height
         // the hole is centred under the artwork's circle
         var icon = size * 413.2 / RabbitPaths.BoundsWidth;
         // For size 72 the icon offset is about 43.6, the hole 86.4 wide and about 20.7 deep.
         var hole = size * 1.2;
         var depth = hole * .24;
         // The cut-out: a gradient from the ground to the hole's floor, with a thin rim.
         _holeScale = new() { CenterX = hole / 2, CenterY = depth / 2, ScaleX = 0, ScaleY = 0 };
         _hole = new()
         {
            Width = hole, Height = depth, Fill = new RadialGradientBrush { GradientStops = { new() { Color = Theme.Ground, Offset = 0 }, new() { Color = Theme.HoleFloor, Offset = 1 } } },
            Stroke = Theme.Brush(Theme.HoleRim), StrokeThickness = 1,
            RenderTransform = _holeScale,
         };
         Canvas.SetLeft(_hole, x + icon - hole / 2);
         Canvas.SetTop(_hole, y + _height - depth / 2);
         // The clip's bottom edge is the artwork's base, the hole's line, so whatever sinks below
         // it is hidden; it reaches one size out sideways and two above.
         _clip = new()
         {
            Width = size, Height = _height,
            // open above and beside, cut at the hole's line
            Clip = new RectangleGeometry { Rect = new(-size, -size * 2, size * 3, _height + size * 2) },
         };
         Canvas.SetLeft(_clip, x);
         Canvas.SetTop(_clip, y);
         // Scaling about the circle's axis at the base keeps the flip in place over the hole.
         _move = new() { CenterX = icon, CenterY = _height };
         _rabbit.RenderTransform = _move;
         _clip.Children.Add(_rabbit);
         Set(0, 0, 1);
      }

      public void AddTo(Canvas stage)
      {
         stage.Children.Add(_hole); // beneath the rabbit's clip
         stage.Children.Add(_clip);
      }

      /**<summary>open: the hole's scale; lift: 1 standing on the hole, 0 sunk
       *below it; look: which way it faces (the glance passes through 0)</summary>*/
      public void Set(double open, double lift, double look)
      {
         _holeScale.ScaleX = _holeScale.ScaleY = open;
         _hole.Opacity = open > 0.001 ? 1 : 0;
         // At lift 0 the rabbit drops its full height plus 2 pixels, clearing the clip's edge.
         _move.TranslateY = (1 - lift) * (_height + 2);
         // A zero scale would flatten the rabbit, so a look near zero is held at 0.05 wide with
         // its sign kept; exactly 0 faces the usual way.
         _move.ScaleX = Math.Abs(look) < .05 ? .05 * Math.Sign(look == 0 ? 1 : look) : look;
         _rabbit.Opacity = lift > 0.001 ? 1 : 0;
      }
   }
}
