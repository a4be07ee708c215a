using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.System;
using Windows.UI.ViewManagement;
using FenteLix.Core;
using Action = System.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using FenteLix.Screens;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using WinRT.Interop;

namespace FenteLix.Kit;

/// Full resolution look at the thumbnail the user opened, above the window's
/// own content and everything layered on it.
sealed class PhotoViewer : Grid
{
    public static PhotoViewer? Current { get; private set; }

    public PhotoViewer(string closeLabel, string saveLabel, Window window)
    {
        // The most recently built viewer is the one reached through Current.
        Current = this;
        _window = window;
        Visibility = Visibility.Collapsed;

        Children.Add(_shade);

        _play = new Border
        {
            Width = 64, Height = 64, CornerRadius = new CornerRadius(32),
            Background = Theme.Glass(), BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Visibility = Visibility.Collapsed,
            Child = new FontIcon
            {
                Glyph = "\uE768", FontFamily = Theme.Icons, FontSize = 24,
                Foreground = Theme.Brush(Theme.Text),
            },
        };
        // Handled here so the tap neither reaches the shade, which would close, nor the zoom.
        _play.Tapped += (_, e) => { e.Handled = true; Play(); };
        _play.DoubleTapped += (_, e) => e.Handled = true;
        Pieces.Focusable(_play, Play);

        _frame.Child = new Grid { Children = { _image, _play } };
        _stage.Children.Add(_frame);
        Children.Add(_stage);

        // Outside the zoom, so the control stays where it is while the
        // picture under it moves.
        _close = Pieces.GlassClose(closeLabel, Close, 44);
        _close.HorizontalAlignment = HorizontalAlignment.Left;
        _close.VerticalAlignment = VerticalAlignment.Top;
        _close.Margin = new Thickness(12);
        Children.Add(_close);
        _save = Pieces.GlassCircle("\uE896", saveLabel, Save, 44);
        _save.HorizontalAlignment = HorizontalAlignment.Right;
        _save.VerticalAlignment = VerticalAlignment.Top;
        _save.Margin = new Thickness(12);
        _save.Visibility = Visibility.Collapsed;
        // The save control's taps stop here so they don't reach the shade beneath.
        _save.Tapped += (_, e) => e.Handled = true;
        _save.DoubleTapped += (_, e) => e.Handled = true;
        Children.Add(_save);

        _count.HorizontalAlignment = HorizontalAlignment.Center;
        _count.VerticalAlignment = VerticalAlignment.Top;
        _count.Margin = new Thickness(0, 24, 0, 0);
        _count.Visibility = Visibility.Collapsed;
        // Over the picture and outside the zoom, so the count stays put
        // while the picture under it moves.
        Children.Add(_count);

        Children.Add(_strip);

        _chip = new Border
        {
            Child = _chipWords, Padding = new Thickness(12, 5, 12, 5),
            CornerRadius = new CornerRadius(14), Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 20, 0, 0), IsHitTestVisible = false,
            Visibility = Visibility.Collapsed,
        };
        Children.Add(_chip);

        _postBottom.Children.Add(_dots);
        _postBottom.Children.Add(_panel);
        _panel.Tapped += (_, e) => e.Handled = true;
        _panel.DoubleTapped += (_, e) => e.Handled = true;
        // The panel takes its room from the picture, so the picture is
        // fitted again once the panel has its size.
        _postBottom.SizeChanged += (_, _) =>
        {
            // Only a fit picture is moved; a zoom keeps its place, and a flight places the picture
            // at its end.
            if (Active && !_moving && _post != null && !Zoomed) Place(Fit(), 0);
        };
        Children.Add(_postBottom);

        _previous = Arrow("‹", HorizontalAlignment.Left, -1);
        _next = Arrow("›", HorizontalAlignment.Right, 1);
        Children.Add(_previous);
        Children.Add(_next);
        // The arrows show only while the pointer is over the viewer.
        PointerMoved += (_, _) => { if (!_hover) { _hover = true; Arrows(); } };
        PointerExited += (_, _) => { _hover = false; Arrows(); };

        // A tap beside the picture undoes a zoom, or else closes.
        _shade.Tapped += (_, _) =>
        {
            if (Zoomed) ZoomTo(1, 0, 0, true);
            else Close();
        };

        _frame.RenderTransform = _zoom;
        // One manipulation reports both scale and travel, so a pinch can
        // spread the picture and move it in one gesture.
        ManipulationMode = ManipulationModes.Scale | ManipulationModes.TranslateX
            | ManipulationModes.TranslateY;
        ManipulationDelta += (_, e) =>
        {
            if (!Active || _moving) return;
            var k = e.Delta.Scale;
            // Before any zoom, only a spreading pinch is taken; a drag or an inward pinch at full
            // fit is left unhandled and moves nothing.
            if (!Zoomed && k <= 1.0001) return;
            e.Handled = true;
            ZoomAt(_scale * k, e.Position, e.Delta.Translation.X, e.Delta.Translation.Y);
        };
        PointerWheelChanged += (_, e) =>
        {
            if (!Active || _moving || !e.KeyModifiers.HasFlag(VirtualKeyModifiers.Control)) return;
            e.Handled = true;
            var p = e.GetCurrentPoint(this);
            // One wheel notch of 120 scales by about 1.197, and one of −120 by about 0.835.
            ZoomAt(_scale * Math.Pow(1.0015, p.Properties.MouseWheelDelta), p.Position, 0, 0);
        };
        // A double tap puts back what pinching changed, or zooms in two
        // times on the point it landed on; one outside the picture does
        // nothing.
        DoubleTapped += (_, e) =>
        {
            if (!Active || _moving) return;
            e.Handled = true;
            if (Zoomed) { ZoomTo(1, 0, 0, true); return; }
            var at = e.GetPosition(this);
            var rect = Fit();
            if (!rect.Contains(at)) return;
            // A pan of minus the tap's offset keeps the tapped point still at scale 2. A tap 100
            // in gets pan −100, and 100 − 100 + 2 × 100 lands at the tap again.
            var (px, py) = Clamp(DoubleZoom, (at.X - rect.X) * -1, (at.Y - rect.Y) * -1);
            ZoomTo(DoubleZoom, px, py, true);
        };

        // Once a picture has opened, its real shape replaces the one it was
        // opened with.
        _image.ImageOpened += (_, _) =>
        {
            if (_image.Source is BitmapImage b && b.PixelWidth > 0 && b.PixelHeight > 0)
            {
                var aspect = (double)b.PixelWidth / b.PixelHeight;
                // Small differences are ignored; 1.7778 against 1.78 does not re-place the
                // picture.
                if (Math.Abs(aspect - _aspect) > 0.01)
                {
                    _aspect = aspect;
                    // The zoom's pan was worked out on the old shape, so it is given up along with
                    // the old placement.
                    if (Active && !_moving) { ResetZoom(); Place(Fit(), 0); }
                }
            }
        };

        void Key(VirtualKey key, Action act)
        {
            var accelerator = new KeyboardAccelerator { Key = key };
            accelerator.Invoked += (_, e) =>
            {
                if (!Active) return;
                e.Handled = true; act();
            };
            KeyboardAccelerators.Add(accelerator);
        }
        Key(VirtualKey.Escape, () => { if (Zoomed) ZoomTo(1, 0, 0, true); else Close(); });
        Key(VirtualKey.Left, () => Go(-1));
        Key(VirtualKey.Right, () => Go(1));
        var save = new KeyboardAccelerator { Key = VirtualKey.S, Modifiers = VirtualKeyModifiers.Control };
        save.Invoked += (_, e) =>
        {
            // With nothing to save, Ctrl+S is left unhandled for others.
            if (!Active || _savePath == null) return;
            e.Handled = true;
            Save();
        };
        KeyboardAccelerators.Add(save);
        // The accelerators stay out of tooltips.
        KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;

        SizeChanged += (_, _) =>
        {
            // The panel is never wider than 520 or than the viewer less 32. At 400 wide it is 368,
            // and it never goes below 0.
            _panel.Width = Math.Max(0, Math.Min(Theme.PostPanelWidth, ActualWidth - 32));
            // Mid flight the picture's own size is being interpolated, so the
            // final rect would snap it there; the ending places it instead.
            if (!Active || _moving) return;
            // Zoom is work done on the displayed size, so a changed window
            // gives it up rather than carrying scale and position onto a
            // different picture area.
            ResetZoom();
            // The current corners are kept, which are square once the open flight has landed.
            Place(Fit(), _frame.CornerRadius.TopLeft);
        };
    }

    /// On while it is the topmost thing the window shows; Close turns it
    /// off at once and only the fading leaves again.
    public bool Active { get; private set; }

    readonly Border _shade = new() { Background = Theme.Brush(Theme.Ground), Opacity = 0 };
    readonly Canvas _stage = new();
    readonly Border _frame = new() { CornerRadius = new CornerRadius(Theme.PhotoRadius), Background = Theme.PlasticDark() };
    readonly Image _image = new() { Stretch = Stretch.Uniform };
    string? _savePath;
    string _saveMime = "";
    string _saveTitle = "";
    bool _saving;
    readonly Button _close, _save;
    readonly StackPanel _strip = new()
    {
        Orientation = Orientation.Horizontal, Spacing = 6,
        HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom,
        Margin = new Thickness(0, 0, 0, 20), Visibility = Visibility.Collapsed,
    };
    readonly TextBlock _count = Pieces.Words("", 13, Theme.TextSecondary, 600);
    double _aspect = 1;
    /// Where the picture was opened from, captured at once where there is an
    /// element to measure; kept through closing when there is not, on a
    /// gallery because the element may already be gone.
    Rect _origin;
    (UIElement what, double opacity)? _held;
    string _shown = "", _nOfM = "";
    readonly Window _window;
    Media[]? _items;
    int _index;
    Action<int>? _open;
    Func<int, FrameworkElement?>? _slot;
    readonly CompositeTransform _zoom = new();
    double _panX, _panY, _scale = 1;
    Storyboard? _zooming;

    /// <summary>
    /// The small margin over 1 absorbs drift from multiplying many pinch steps together.
    /// </summary>
    bool Zoomed => _scale > 1.001;

    /// Keeps the point under the fingers where it is while scaling to the
    /// requested factor, moving by the pinch's own travel too.
    void ZoomAt(double scale, Point at, double dx, double dy)
    {
        scale = Math.Clamp(scale, 1, MaxZoom);
        var rect = Fit();
        // The point under the fingers in the picture's unscaled terms, since its place on screen
        // is rect.X + pan + point × scale.
        var px = (at.X - rect.X - _panX) / _scale;
        var py = (at.Y - rect.Y - _panY) / _scale;
        // This pan keeps that point where it was. Say rect.X is 100, the pointer is at 300, pan is
        // 0 and scale is 1: the point is 200 in. At scale 2 the pan is 300 − 100 − 400 = −200, and
        // 100 − 200 + 400 puts it back at 300.
        var (x, y) = Clamp(scale, at.X - rect.X - px * scale + dx, at.Y - rect.Y - py * scale + dy);
        ZoomTo(scale, x, y, false);
    }

    /// One axis at a time: filling the place when the picture is wider or
    /// taller than it, centering when it is smaller, so no empty strip ever
    /// opens between the picture and the window.
    (double x, double y) Clamp(double scale, double x, double y)
    {
        double Axis(double pan, double origin, double size, double room)
        {
            var p = origin + pan;
            // When the scaled picture is larger than the room, its edge is held between room −
            // size and 0. For a room of 1000 and a size of 1600 that is −600 to 0, so neither side
            // ever comes inside the window.
            p = size <= room ? (room - size) / 2 : Math.Clamp(p, room - size, 0);
            return p - origin;
        }
        // At fit size there is nothing to pan, whatever was asked.
        if (scale <= 1.001) return (0, 0);
        var rect = Fit();
        return (Axis(x, rect.X, rect.Width * scale, ActualWidth),
            Axis(y, rect.Y, rect.Height * scale, ActualHeight));
    }

    void ZoomTo(double scale, double x, double y, bool animate)
    {
        _zooming?.Stop();
        _zooming = null;
        // The target is stored before any animation runs, so Zoomed, Clamp and ZoomAt read where
        // the zoom is going while it is still on its way.
        _scale = scale; _panX = x; _panY = y;
        // Gestures set the transform directly on every step, and an animation on each delta would
        // trail the fingers.
        if (!animate || !Motion) { Apply(); return; }
        var story = new Storyboard();
        foreach (var (target, value) in new[] { ("ScaleX", scale), ("ScaleY", scale), ("TranslateX", x), ("TranslateY", y) })
        {
            var animation = new DoubleAnimation
            {
                To = value, Duration = TimeSpan.FromMilliseconds(220),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
            };
            Storyboard.SetTarget(animation, _zoom);
            Storyboard.SetTargetProperty(animation, target);
            story.Children.Add(animation);
        }
        story.Completed += (_, _) =>
        {
            // A story that has since been replaced must not write its values over the newer zoom.
            if (_zooming != story) return;
            // Stopping gives up the held animated values, and Apply then writes the same numbers
            // as the transform's own.
            story.Stop();
            _zooming = null;
            Apply();
        };
        _zooming = story;
        story.Begin();
    }

    void Apply()
    {
        _zoom.ScaleX = _zoom.ScaleY = _scale;
        _zoom.TranslateX = _panX;
        _zoom.TranslateY = _panY;
    }

    void ResetZoom() => ZoomTo(1, 0, 0, false);

    /// Opens on one thumbnail.
    public void Begin(FrameworkElement? source, string? thumb, double aspect)
    {
        _items = null;
        EndPost();
        _strip.Visibility = Visibility.Collapsed;
        _count.Visibility = Visibility.Collapsed;
        Open(source, thumb, aspect);
    }

    /// Opens on one of a gallery's pictures with the others reachable
    /// through the strip below the picture.
    public void BeginGallery(Media[] items, int index, Action<int> open, Func<int, FrameworkElement?> slot, string nOfM)
    {
        _items = items;
        _index = index;
        _open = open;
        _slot = slot;
        _nOfM = nOfM;
        EndPost();
        // The strip is shown before Open for the same reason: Fit reads its visibility.
        Strip();
        var media = items[index];
        Open(slot(index)!, media.ThumbnailPath, Aspect(media));
        // This runs after Open because Open clears the save target and the shown path. A page that
        // answers at once through Saveable, Full or FromCore would otherwise have its answer
        // wiped.
        open(index);
    }

    /// Opens on one of a post's pictures or videos with the others reachable,
    /// and says what post they belong to.
    public void BeginPost(Media[] items, bool[] videos, int index,
        Func<int, ViewerPost?> postAt, Action<int> open, Func<int, FrameworkElement?> slot)
    {
        _items = items;
        _videos = videos;
        _postAt = postAt;
        _index = index;
        _open = open;
        _slot = slot;
        Strip();
        // The panel is made visible before Open, whose UpdateLayout sizes it, so the Fit used for
        // the flight already leaves room for it.
        PostStep();
        var media = items[index];
        Open(slot(index)!, media.ThumbnailPath, Aspect(media));
        open(index);
    }

    bool[]? _videos;
    Func<int, ViewerPost?>? _postAt;
    ViewerPost? _post;
    string? _videoPath;
    bool _arrived;
    readonly Border _play;
    readonly Border _chip;
    readonly TextBlock _chipWords = Pieces.Words("", 13, Theme.Text, 600);
    readonly Border _panel = new()
    {
        Width = Theme.PostPanelWidth, CornerRadius = new CornerRadius(Theme.PostPanelRadius), Background = Theme.Glass(),
        BorderBrush = Theme.GlassRim(), BorderThickness = new Thickness(1),
        Padding = new Thickness(16, 12, 16, 14),
    };
    readonly StackPanel _dots = new()
    {
        Orientation = Orientation.Horizontal, Spacing = 6, HorizontalAlignment = HorizontalAlignment.Center,
    };
    readonly StackPanel _postBottom = new()
    {
        Spacing = 13, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom,
        Margin = new Thickness(16, 0, 16, 12), Visibility = Visibility.Collapsed,
    };
    readonly Button _previous, _next;

    public bool ShowsPost => Active && _post != null;

    /// On a post, only the report for the picture now shown is taken.
    public void FromCore(ViewerPost post, string path, bool image)
    {
        // In a post, reports for a picture the user has already stepped away from are dropped.
        // Outside a post, every report is taken.
        if (_videos != null && post.Index != _index) return;
        _post = post;
        _arrived = true;
        PostShow();
        if (image) Full(path);
        else _videoPath = path;
    }

    void PostStep()
    {
        _videoPath = null;
        _arrived = false;
        _post = _postAt?.Invoke(_index);
        PostShow();
    }

    void PostShow()
    {
        _postBottom.Visibility = _post != null ? Visibility.Visible : Visibility.Collapsed;
        // The index is checked against the flags, since the two arrays come from the caller
        // separately.
        _play.Visibility = _videos != null && _index < _videos.Length && _videos[_index]
            ? Visibility.Visible : Visibility.Collapsed;
        var post = _post;
        if (post == null)
        {
            _chip.Visibility = Visibility.Collapsed;
            Arrows();
            return;
        }
        _chipWords.Text = post.CountLabel;
        _chip.Visibility = post.CountLabel.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        Panel(post);
        _dots.Children.Clear();
        for (var i = 0; post.Count > 1 && i < post.Count; i++)
            _dots.Children.Add(new Border
            {
                Width = Theme.PostViewerDot, Height = Theme.PostViewerDot, CornerRadius = new CornerRadius(3.5),
                Background = Theme.Brush(i == post.Index ? Theme.Text : Theme.PostDotOff),
            });
        _dots.Visibility = post.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
        SetName(_previous, post.PreviousLabel);
        SetName(_next, post.NextLabel);
        Arrows();
    }

    void Panel(ViewerPost post)
    {
        // The author and a link to the post, then a caption cut at three
        // lines that a tap opens in full.
        var stack = new StackPanel { Spacing = 6 };
        var head = new Grid { ColumnSpacing = 8 };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var badge = PostCardView.Mark(post.Network, 20);
        badge.VerticalAlignment = VerticalAlignment.Center;
        ToolTipService.SetToolTip(badge, post.NetworkName);
        AutomationProperties.SetName(badge, post.NetworkName);
        head.Children.Add(badge);
        var who = Pieces.Words(post.Label, 15, Theme.Text, 600);
        who.TextTrimming = TextTrimming.CharacterEllipsis;
        who.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(who, 1);
        head.Children.Add(who);
        var go = post.Url;
        var open = PostCardView.OpenPill(post.OpenLabel, post.OpenA11y, () => ShellView.OpenLink(go));
        Grid.SetColumn(open, 2);
        head.Children.Add(open);
        stack.Children.Add(head);
        if (post.CaptionPlain.Length != 0 || post.Caption.Length != 0)
        {
            // A transparent background makes the gaps between the lines take taps too; with no
            // background, only the text would.
            var holder = new StackPanel { Spacing = 2, Background = Theme.Brush(Colors.Transparent) };
            var cut = Pieces.Words(post.CaptionPlain, 15, Theme.Text, 400, 20, true);
            cut.MaxLines = 3;
            cut.TextTrimming = TextTrimming.CharacterEllipsis;
            holder.Children.Add(cut);
            var more = Pieces.Words(post.MoreLabel, 15, Theme.TextSecondary, 600);
            more.Visibility = Visibility.Collapsed;
            holder.Children.Add(more);
            cut.IsTextTrimmedChanged += (_, _) =>
                more.Visibility = cut.IsTextTrimmed ? Visibility.Visible : Visibility.Collapsed;
            holder.Tapped += (_, e) =>
            {
                // When the caption already fits, a tap does nothing.
                if (!cut.IsTextTrimmed) return;
                e.Handled = true;
                holder.Children.Clear();
                var words = post.Caption.Length != 0
                    ? RichText.Build(post.Caption, Theme.Text, false, 15, 20)
                    : Pieces.Words(post.CaptionPlain, 15, Theme.Text, 400, 20, true);
                // The full caption scrolls within at least 120, or a third of the viewer; at 900
                // high that is 300.
                holder.Children.Add(new ScrollViewer
                {
                    Content = words,
                    MaxHeight = Math.Max(120, ActualHeight / 3),
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                });
            };
            stack.Children.Add(holder);
        }
        _panel.Child = stack;
    }

    void Play()
    {
        // With no video path, once the post's report has arrived the post itself is opened. Before
        // any report, a tap does nothing.
        if (_videoPath is { } path) ShellView.OpenFile(path);
        else if (_arrived && _post is { } post) ShellView.OpenLink(post.Url);
    }

    void EndPost()
    {
        _videos = null;
        _postAt = null;
        _post = null;
        _videoPath = null;
        _arrived = false;
        PostShow();
    }

    Button Arrow(string mark, HorizontalAlignment side, int step)
    {
        // Raised a little, as the marks sit low in the round control.
        var glyph = Pieces.Words(mark, 22, Theme.Text, 600);
        glyph.HorizontalAlignment = HorizontalAlignment.Center;
        glyph.VerticalAlignment = VerticalAlignment.Center;
        glyph.Margin = new Thickness(0, -4, 0, 0);
        var button = new Button
        {
            Width = Theme.PostViewerArrow, Height = Theme.PostViewerArrow, Padding = new Thickness(0),
            CornerRadius = new CornerRadius(22),
            Background = Theme.Glass(), BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = side, VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(16, 0, 16, 0), Content = glyph, IsTabStop = false,
            Visibility = Visibility.Collapsed,
        };
        Pieces.GlassStates(button);
        button.Click += (_, _) => Go(step);
        button.Tapped += (_, e) => e.Handled = true;
        button.DoubleTapped += (_, e) => e.Handled = true;
        return button;
    }

    static void SetName(Button button, string label)
    {
        AutomationProperties.SetName(button, label);
        ToolTipService.SetToolTip(button, label.Length > 0 ? label : null);
    }

    void Arrows()
    {
        // Arrows belong to posts only; a gallery steps with its strip.
        var total = _videos != null && _items != null ? _items.Length : 0;
        var on = Active && _hover && total > 1;
        _previous.Visibility = on && _index > 0 ? Visibility.Visible : Visibility.Collapsed;
        _next.Visibility = on && _index < total - 1 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// The side of a thumbnail in the strip.
    const double StripThumb = 48;
    const double MaxZoom = 8;
    /// The scale a single double tap turns to, and takes off again.
    const double DoubleZoom = 2;

    static double Aspect(Media media) =>
        media.Width > 0 && media.Height > 0 ? (double)media.Width / media.Height : 1;

    void Open(FrameworkElement? source, string? thumb, double aspect)
    {
        // A zero or negative aspect would break the division in Fit, so it is taken as square.
        _aspect = aspect > 0 ? aspect : 1;
        ResetZoom();
        ClosedEarly = false;
        // Active from here rather than from the end of the flight, so Esc and
        // the buttons already work while the picture is still landing.
        Active = true;
        Saveable(null, "", "", false);
        Visibility = Visibility.Visible;
        // Focus lets the viewer's keyboard accelerators fire. UpdateLayout makes the sizes that
        // Fit and Bounds read current.
        Focus(FocusState.Programmatic);
        UpdateLayout();
        // Cleared so Show loads the thumbnail even when it is the file shown last time.
        _shown = "";
        Show(thumb);
        // The source is hidden while the picture flies out of it, so the
        // picture never shows twice.
        Hold(source);
        var stage = Fit();
        // Where the source is, or a little inside the picture's place where
        // there is nothing to measure.
        _origin = Bounds(source) ?? new Rect(
            stage.X + stage.Width * 0.12, stage.Y + stage.Height * 0.12,
            stage.Width * 0.76, stage.Height * 0.76);
        Place(_origin, Theme.PhotoRadius);
        // The controls fade in with the flight.
        _close.Opacity = 0;
        _save.Opacity = 0;
        // The 1 ms duration still raises Completed, so the ending runs whether motion is on or
        // off.
        Animate(stage, 1, 1, TimeSpan.FromMilliseconds(Motion ? 300 : 1),
            new CubicEase { EasingMode = EasingMode.EaseOut }, () => _frame.CornerRadius = new CornerRadius(0));
    }

    /// Where the element the picture came from is on this viewer now, so a
    /// page that moved between opening and closing gets a close that
    /// follows it.
    Rect? Bounds(FrameworkElement? source)
    {
        if (source == null || source.ActualWidth <= 0) return null;
        try
        {
            return source.TransformToVisual(this)
                .TransformBounds(new Rect(0, 0, source.ActualWidth, source.ActualHeight));
        }
        catch (ArgumentException) { return null; }
    }

    /// The higher resolution copy, put in once it is on disk.
    public void Full(string path) => Show(path);

    public bool ClosedEarly { get; set; }

    /// What the save control puts where; null while there is none, and the
    /// control stays hidden rather than appearing ready to do nothing.
    public void Saveable(string? path, string mime, string title, bool save)
    {
        // An empty path counts as no file, so the control stays hidden.
        _savePath = save && path != null && path.Length > 0 ? path : null;
        _saveMime = mime;
        _saveTitle = title;
        // While the viewer is closed, the control stays hidden even with a file to save.
        _save.Visibility = Active && _savePath != null ? Visibility.Visible : Visibility.Collapsed;
    }

    /// Names the save control where a page has words to give.
    public void SaveLabel(string label)
    {
        if (label.Length == 0) return;
        ToolTipService.SetToolTip(_save, label);
        AutomationProperties.SetName(_save, label);
    }

    public void PlayLabel(string label)
    {
        if (label.Length != 0) AutomationProperties.SetName(_play, label);
    }

    /// Copies the file to a place and name the user picks; the viewer stays
    /// open.
    async void Save()
    {
        // This flag keeps a second picker from opening while one is up.
        if (_saving || !Active) return;
        // The path is copied before the picker waits, so stepping to another picture meanwhile
        // still saves the one asked for.
        var path = _savePath;
        if (path == null) return;
        _saving = true;
        try
        {
            if (File.Exists(path))
            {
                var ext = Extension(path, _saveTitle, _saveMime);
                var name = Path.GetFileNameWithoutExtension(_saveTitle.Trim());
                if (name.Length == 0) name = Path.GetFileNameWithoutExtension(path);
                var picker = new FileSavePicker { SuggestedFileName = name };
                // The only choice is the extension itself, so ".jpg" is offered as "JPG".
                picker.FileTypeChoices.Add(ext.TrimStart('.').ToUpperInvariant(), new List<string> { ext });
                picker.SuggestedStartLocation = _saveMime.StartsWith("image/", StringComparison.OrdinalIgnoreCase)
                    ? PickerLocationId.PicturesLibrary
                    : _saveMime.StartsWith("video/", StringComparison.OrdinalIgnoreCase)
                        ? PickerLocationId.VideosLibrary
                        : PickerLocationId.Downloads;
                // A picker in a desktop app needs the owning window's handle before it can show.
                InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(_window));
                var file = await picker.PickSaveFileAsync();
                if (file != null)
                {
                    var target = file.Path;
                    if (target is { Length: > 0 })
                    {
                        // Overwriting is allowed because the picker has already asked about
                        // replacing. The copy runs off the UI thread.
                        await Task.Run(() => File.Copy(path, target, true));
                    }
                    else
                    {
                        // Without a path the write goes through the file's
                        // own stream.
                        await Task.Run(async () =>
                        {
                            using var input = File.OpenRead(path);
                            using var output = await file.OpenStreamForWriteAsync();
                            // Truncating first means a longer file being replaced leaves no old
                            // bytes at its end.
                            output.SetLength(0);
                            await input.CopyToAsync(output);
                        });
                    }
                }
            }
        }
        catch (Exception) { }
        finally { _saving = false; }
    }

    /// The extension the saved file gets: the cached file's own where it is
    /// a good one, else the title's, else the one its kind calls for, and
    /// ".bin" where nothing says.
    static string Extension(string path, string title, string mime)
    {
        // A dot and one to seven letters or digits. ".jpeg" passes; "." and ".a b" do not.
        static bool Good(string e) => e.Length is > 1 and <= 8 && e.Skip(1).All(char.IsLetterOrDigit);
        var current = Path.GetExtension(path);
        if (Good(current)) return current.ToLowerInvariant();
        string named;
        try { named = Path.GetExtension(title.Trim()); }
        catch (ArgumentException) { named = ""; }
        if (Good(named)) return named.ToLowerInvariant();
        // Parameters are dropped, so "image/jpeg; charset=x" is looked up as "image/jpeg".
        var media = mime.Split(';')[0].Trim().ToLowerInvariant();
        var kind = media switch
        {
            "image/jpeg" or "image/jpg" => ".jpg",
            "image/png" => ".png",
            "image/gif" => ".gif",
            "image/webp" => ".webp",
            "image/heic" => ".heic",
            "image/heif" => ".heif",
            "image/avif" => ".avif",
            "image/bmp" => ".bmp",
            "image/svg+xml" => ".svg",
            "video/mp4" => ".mp4",
            "video/quicktime" => ".mov",
            "video/webm" => ".webm",
            "video/x-matroska" => ".mkv",
            "audio/mpeg" => ".mp3",
            "audio/ogg" => ".ogg",
            "audio/mp4" or "audio/x-m4a" => ".m4a",
            "audio/wav" or "audio/x-wav" => ".wav",
            "application/pdf" => ".pdf",
            "application/zip" => ".zip",
            "text/plain" => ".txt",
            _ => "",
        };
        if (kind.Length > 0) return kind;
        // The system's own table of what each kind of content calls itself
        // when nothing above named one.
        try
        {
            using var key = Registry.ClassesRoot.OpenSubKey($@"MIME\Database\Content Type\{media}");
            if (key?.GetValue("Extension") is string { Length: > 0 } e && Good(e))
                return e.ToLowerInvariant();
        }
        catch (Exception) { }
        return ".bin";
    }

    void Go(int by)
    {
        var items = _items;
        if (items == null || _open == null) return;
        var next = _index + by;
        if (next < 0 || next >= items.Length) return;
        _index = next;
        var source = _slot?.Invoke(next);
        // The new picture's element is hidden in its turn, so the closing flight lands in an empty
        // spot. Hold gives the previous one back first.
        if (source != null) Hold(source);
        ResetZoom();
        // No save is offered until the page reports the new picture's file.
        Saveable(null, "", "", false);
        var media = items[next];
        _aspect = Aspect(media);
        _shown = "";
        Show(media.ThumbnailPath);
        // The thumbnail's own shape now, the full picture the same shape
        // once it lands.
        Place(Fit(), 0);
        // A short fade in of the new picture; none with the motion setting
        // off.
        if (!Motion) _frame.Opacity = 1;
        else
        {
            var animation = new DoubleAnimation
            {
                From = 0.4, To = 1, Duration = TimeSpan.FromMilliseconds(180),
            };
            Storyboard.SetTarget(animation, _frame);
            Storyboard.SetTargetProperty(animation, "Opacity");
            var story = new Storyboard();
            story.Children.Add(animation);
            story.Begin();
        }
        Strip();
        // The post panel is brought to the new index before _open, so a report for it is not
        // dropped.
        if (_videos != null) PostStep();
        // This is last, so a reply that comes at once finds the new index and the cleared save
        // state.
        _open(next);
    }

    void Strip()
    {
        _strip.Children.Clear();
        var items = _items;
        // The strip is for galleries only, and only with two or more pictures; a post steps with
        // the arrows instead.
        if (items == null || items.Length < 2 || _videos != null)
        {
            _strip.Visibility = Visibility.Collapsed;
            _count.Visibility = Visibility.Collapsed;
            return;
        }
        _strip.Visibility = Visibility.Visible;
        _count.Visibility = Visibility.Visible;
        // A label "{n} of {total}" on the third of five pictures reads "3 of 5".
        _count.Text = _nOfM.Replace("{n}", (_index + 1).ToString(System.Globalization.CultureInfo.CurrentCulture), StringComparison.Ordinal)
            .Replace("{total}", items.Length.ToString(System.Globalization.CultureInfo.CurrentCulture), StringComparison.Ordinal);
        for (var i = 0; i < items.Length; i++)
        {
            var media = items[i];
            var current = i == _index;
            var cell = new Border
            {
                Width = StripThumb, Height = StripThumb, CornerRadius = new CornerRadius(8),
                Background = media.ThumbnailPath is { Length: > 0 } thumb && File.Exists(thumb)
                    ? new ImageBrush
                    {
                        ImageSource = new BitmapImage(new Uri(thumb)) { DecodePixelWidth = 96 },
                        Stretch = Stretch.UniformToFill,
                    }
                    : Theme.PlasticDark(),
                BorderBrush = Theme.Brush(current ? Theme.Text : Colors.Transparent),
                BorderThickness = new Thickness(2),
                Opacity = current ? 1 : 0.5,
            };
            var at = i;
            cell.Tapped += (_, e) =>
            {
                e.Handled = true;
                // The step is worked out from the index at tap time, since the strip can be older
                // than the current picture.
                Go(at - _index);
            };
            _strip.Children.Add(cell);
        }
    }

    /// Turns off at once; the flight back then hides the viewer.
    public void Close()
    {
        // A second Close during the flight back does nothing.
        if (!Active) return;
        Active = false;
        // The flight back starts from the unzoomed picture, as the rect it animates from assumes.
        ResetZoom();
        // The frame takes its rounded corners for the flight back; they were squared when the open
        // flight landed.
        _frame.CornerRadius = new CornerRadius(Theme.PhotoRadius);
        // This applies only to a gallery or post, where a slot can give the element again.
        if (_items != null && _slot?.Invoke(_index) is { } source)
            // Where the element still is when there is one, rather than
            // where this gallery was opened; the page scrolls under the
            // viewer.
            if (Bounds(source) is { } moved) _origin = moved;
        _strip.Visibility = Visibility.Collapsed;
        _count.Visibility = Visibility.Collapsed;
        _chip.Visibility = Visibility.Collapsed;
        _postBottom.Visibility = Visibility.Collapsed;
        _play.Visibility = Visibility.Collapsed;
        Saveable(null, "", "", false);
        Arrows();
        Animate(_origin, 0, 0, TimeSpan.FromMilliseconds(Motion ? 260 : 1),
            new CubicEase { EasingMode = EasingMode.EaseInOut }, () =>
            {
                // The source gets its opacity back only once the picture has landed on it, then
                // the lists are cleared, then listeners hear of the close.
                Visibility = Visibility.Collapsed;
                Release();
                _items = null;
                EndPost();
                Closed?.Invoke();
            });
    }

    public event Action? Closed;

    /// Whether the system's animation setting is on; off, every transition
    /// here ends in one frame.
    static bool Motion => new UISettings().AnimationsEnabled;

    /// The element whose opacity is borrowed while the flight covers it, so
    /// the picture never shows twice; null when there was nothing to hold.
    void Hold(UIElement? element)
    {
        // Holding the same element twice would record its borrowed 0 as its own opacity, which
        // would then never come back.
        if (_held?.what == element) return;
        // The previous element gets its opacity back before another is taken.
        Release();
        if (element == null) return;
        _held = (element, element.Opacity);
        element.Opacity = 0;
    }

    void Release()
    {
        if (_held is var (what, opacity)) what.Opacity = opacity;
        _held = null;
    }

    void Show(string? path)
    {
        // A missing file or a repeat of the shown path leaves the current picture as it is.
        if (path is not { Length: > 0 } || !File.Exists(path) || path == _shown) return;
        _shown = path;
        _image.Source = new BitmapImage(new Uri(path));
    }

    Rect Fit()
    {
        // Before the first layout, 800 × 600 stands in so the math never divides into zero room.
        var width = ActualWidth > 0 ? ActualWidth : 800;
        var height = ActualHeight > 0 ? ActualHeight : 600;
        // The strip or the post's panel takes its room from the picture's
        // height.
        var top = 0.0;
        if (_strip.Visibility == Visibility.Visible)
        {
            top = 56;
            // The count takes 56 above, and the strip 48 plus 40 below. A 900-high viewer leaves
            // 756 for the picture.
            height -= top + StripThumb + 40;
        }
        else if (_postBottom.Visibility == Visibility.Visible)
        {
            top = 68;
            // 68 is left above for the chip, and the panel plus its 12 margin and 16 more below.
            // The picture keeps at least 80.
            height = Math.Max(80, height - top - _postBottom.ActualHeight - 12 - 16);
        }
        var pictureWidth = width;
        // The picture is fitted to the width first, then to the height if it would be too tall. In
        // 1000 × 600 at aspect 2 that gives 1000 × 500 at 0, 50; at aspect 1 it gives 600 × 600 at
        // 200, 0.
        var pictureHeight = width / _aspect;
        if (pictureHeight > height)
        {
            pictureHeight = height;
            pictureWidth = height * _aspect;
        }
        return new Rect((width - pictureWidth) / 2, top + (height - pictureHeight) / 2, pictureWidth, pictureHeight);
    }

    void Place(Rect rect, double radius)
    {
        Canvas.SetLeft(_frame, rect.X);
        Canvas.SetTop(_frame, rect.Y);
        _frame.Width = rect.Width;
        _frame.Height = rect.Height;
        _frame.CornerRadius = new CornerRadius(radius);
    }

    bool _moving;
    bool _hover;

    /// One flight carries the place, the shade and the controls together,
    /// and ends by placing the picture where it now belongs.
    void Animate(Rect to, double shade, double close, TimeSpan time, EasingFunctionBase ease, Action done)
    {
        _moving = true;
        var story = new Storyboard();

        void Handoff(DependencyObject target, string property, double value, bool dependent)
        {
            var animation = new DoubleAnimation
            {
                To = value, Duration = time, EasingFunction = ease,
                EnableDependentAnimation = dependent,
            };
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, property);
            story.Children.Add(animation);
        }
        Handoff(_frame, "(Canvas.Left)", to.X, true);
        Handoff(_frame, "(Canvas.Top)", to.Y, true);
        Handoff(_frame, "Width", to.Width, true);
        Handoff(_frame, "Height", to.Height, true);
        Handoff(_shade, "Opacity", shade, false);
        Handoff(_close, "Opacity", close, false);
        Handoff(_save, "Opacity", close, false);
        void Ended(object? sender, object args)
        {
            _moving = false;
            // Stopping gives up the held animated values, so the end values are written as the
            // elements' own and later placements take effect.
            story.Stop();
            _shade.Opacity = shade;
            _close.Opacity = close;
            _save.Opacity = close;
            // A window resize during the flight was skipped, so an open ends on the fit for the
            // current size. A close ends where it was sent.
            Place(Active ? Fit() : to, _frame.CornerRadius.TopLeft);
            done();
        }
        story.Completed += Ended;
        story.Begin();
    }
}
