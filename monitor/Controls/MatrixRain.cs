/*
 * Draws a decorative backdrop of falling characters. The canvas is split into 20-pixel strips, and
 * each strip gets one column child: a vertical run of random glyphs that a TranslateTransform
 * slides from above the top edge to below the bottom. Rebuild throws away every column and creates
 * new ones; it runs on Loaded, whenever IsActive or Intensity changes, and 250 ms after the last
 * size change. Brushes are read from colour resources, with built-in fallback colours when a
 * resource is missing. When animation is turned off, each column is placed at a random point on
 * its path and stays still.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace FenteLix.Controls;

public sealed class MatrixRain : Canvas
{
    /// <summary>
    /// Pool of characters that MakeGlyphs picks from uniformly at random.
    /// </summary>
    const string Glyphs = "ｦｱｳｴｵｶｷｹｻｽｾｿﾀﾂﾃﾅﾆﾇﾈﾊﾋﾎﾏﾐﾑﾒﾓﾔﾕﾗﾘﾜ0123456789:.=*+-<>¦｜";

    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
        nameof(IsActive), typeof(bool), typeof(MatrixRain), new PropertyMetadata(true, (d, _) => ((MatrixRain)d).Rebuild()));
    public static readonly DependencyProperty IntensityProperty = DependencyProperty.Register(
        nameof(Intensity), typeof(double), typeof(MatrixRain), new PropertyMetadata(0.35, (d, _) => ((MatrixRain)d).Rebuild()));

    public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
    public double Intensity { get => (double)GetValue(IntensityProperty); set => SetValue(IntensityProperty, value); }

    const double ColumnPitch = 20;
    const double GlyphSize = 18;
    const double LineHeight = 19.8;
    /// <summary>
    /// Frame rate requested for hardware-rendered animations; SoftwareFrameRate is used instead
    /// when the render tier reports no acceleration.
    /// </summary>
    const int FrameRate = 30;
    const int SoftwareFrameRate = 12;

    readonly DispatcherTimer _resizeTimer;
    readonly Random _random = new();
    readonly Typeface _typeface;

    public MatrixRain()
    {
        IsHitTestVisible = false;
        ClipToBounds = true;
        Focusable = false;
        // Uses a fixed list of font families when no FontRain FontFamily resource can be found.
        var family = TryFindResource("FontRain") as FontFamily
                     ?? new FontFamily("MS Gothic, Courier New");
        _typeface = new Typeface(family, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        // WPF resizes synchronously as the window border moves, rebuilding the
        // whole animation for every single pixel of the drag.
        _resizeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        // The tick stops the timer before rebuilding, so a burst of size changes produces exactly
        // one rebuild.
        _resizeTimer.Tick += (_, _) => { _resizeTimer.Stop(); Rebuild(); };

        Loaded += (_, _) => Rebuild();
        // Clearing the children also discards their running animations; the next Loaded rebuilds
        // them.
        Unloaded += (_, _) => { _resizeTimer.Stop(); Children.Clear(); };
        // Restarting the timer on every size change delays the rebuild until 250 ms after the last
        // change.
        SizeChanged += (_, _) => { _resizeTimer.Stop(); _resizeTimer.Start(); };
    }

    void Rebuild()
    {
        Children.Clear();
        // Visibility follows IsActive even when the build is skipped below, so turning the effect
        // off hides the canvas at once.
        Visibility = IsActive ? Visibility.Visible : Visibility.Collapsed;
        var width = ActualWidth;
        var height = ActualHeight;
        // Before Loaded, or at zero size, there is nothing to fill; the Loaded handler or the
        // resize timer calls Rebuild again later.
        if (!IsActive || !IsLoaded || width <= 0 || height <= 0)
            return;

        // Intensity becomes the brush opacity, clamped to 0..1; the default of 0.35 gives glyphs
        // that are 35% opaque.
        var opacity = Math.Clamp(Intensity, 0, 1);
        var whiteBrush = MakeBrush("MxWhiteColor", Color.FromRgb(0xCC, 0xFF, 0xCC), opacity);
        var hiBrush    = MakeBrush("MxHiColor",    Color.FromRgb(0x62, 0xFF, 0x9D), opacity);
        var matrixBrush = MakeBrush("MxColor",    Color.FromRgb(0x00, 0xA8, 0x30), opacity);
        var dimBrush    = MakeBrush("MxDimColor", Color.FromRgb(0x00, 0x3B, 0x00), opacity);
        // Scale factor that FormattedText needs to lay out text correctly on high-DPI displays.
        var pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        // Columns animate when client-area animation is enabled or the session is remote;
        // otherwise they are static.
        var animate = SystemParameters.ClientAreaAnimation || SystemParameters.IsRemoteSession;
        // The high word of RenderCapability.Tier is the rendering tier; a value of 0 means
        // software rendering, which gets the lower frame rate.
        var frameRate = RenderCapability.Tier >> 16 > 0 ? FrameRate : SoftwareFrameRate;

        // Only whole columns are created: a width of 1010 gives 50 columns, placed at x = 0
        // through 980.
        var columns = (int)Math.Floor(width / ColumnPitch);
        for (var column = 0; column < columns; column++)
        {
            // Each column has a random length of 8 to 29 glyphs.
            var length = 8 + _random.Next(22);
            var child = new RainColumn(MakeGlyphs(length), _typeface, pixelsPerDip,
                whiteBrush, hiBrush, matrixBrush, dimBrush);
            var fullHeight = length * LineHeight;
            var transform = new TranslateTransform();
            child.RenderTransform = transform;
            SetLeft(child, column * ColumnPitch);
            SetTop(child, 0);
            Children.Add(child);

            // The column starts fully hidden, with its bottom at the canvas top, and ends at 110%
            // of the height so it is fully gone before it loops; a 10-glyph column runs from -198
            // to 1.1 × height.
            var from = -fullHeight;
            var to = height * 1.1;
            // Each pass takes a random 6 to 16 seconds.
            var duration = 6 + _random.NextDouble() * 10;
            if (animate)
            {
                // A negative BeginTime starts each column partway through its cycle, so the
                // columns don't all enter together when the canvas loads.
                var animation = new System.Windows.Media.Animation.DoubleAnimation(from, to, TimeSpan.FromSeconds(duration))
                {
                    RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever,
                    BeginTime = TimeSpan.FromSeconds(-_random.NextDouble() * duration)
                };
                System.Windows.Media.Animation.Timeline.SetDesiredFrameRate(animation, frameRate);
                transform.BeginAnimation(TranslateTransform.YProperty, animation);
            }
            else
            {
                // Static case: the column is placed at a random point along the same path it would
                // have animated over.
                transform.Y = from + _random.NextDouble() * (to - from);
            }
        }
    }

    string MakeGlyphs(int length)
    {
        var chars = new char[length];
        for (var j = 0; j < length; j++)
            chars[j] = Glyphs[_random.Next(Glyphs.Length)];
        return new string(chars);
    }

    /// <summary>
    /// Freezing lets every column share the brush. The resource must be a Color, not a Brush;
    /// anything else falls back to the built-in colour.
    /// </summary>
    SolidColorBrush MakeBrush(string colorKey, Color fallback, double opacity)
    {
        var color = TryFindResource(colorKey) is Color c ? c : fallback;
        var brush = new SolidColorBrush(color) { Opacity = opacity };
        brush.Freeze();
        return brush;
    }

    /// <summary>
    /// Renders one column from FormattedText objects built once in the constructor; glyph 0 is the
    /// leading head and is drawn at the bottom.
    /// </summary>
    sealed class RainColumn : FrameworkElement
    {
        readonly FormattedText[] _glyphs;

        public RainColumn(string glyphs, Typeface typeface, double pixelsPerDip,
                          Brush head, Brush bright, Brush normal, Brush dim)
        {
            IsHitTestVisible = false;
            TextOptions.SetTextRenderingMode(this, TextRenderingMode.Grayscale);
            // BitmapCache lets the column move as a cached bitmap, so its text is not redrawn on
            // every frame of the translation.
            CacheMode = new System.Windows.Media.BitmapCache { SnapsToDevicePixels = true };

            var length = glyphs.Length;
            _glyphs = new FormattedText[length];
            for (var i = 0; i < length; i++)
            {
                // The brush depends on position: glyph 0 is the head, glyphs 1–2 are bright, the
                // last three are dim and the rest are normal. For length 8: 0 head, 1–2 bright,
                // 3–4 normal, 5–7 dim.
                var brush = i == 0 ? head : i < 3 ? bright : i >= length - 3 ? dim : normal;
                _glyphs[i] = new FormattedText(glyphs[i].ToString(), CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight, typeface, GlyphSize, brush, pixelsPerDip);
            }
            Width = ColumnPitch;
            Height = length * LineHeight;
        }

        protected override void OnRender(DrawingContext dc)
        {
            var length = _glyphs.Length;
            for (var i = 0; i < length; i++)
            {
                var formattedText = _glyphs[i];
                // Centres each glyph within the 20-pixel pitch, but never places a wide glyph left
                // of 0.
                var x = Math.Max(0, (ColumnPitch - formattedText.Width) / 2);
                // Draws in reverse index order, so glyph 0 sits at the bottom and leads the fall.
                var y = (length - 1 - i) * LineHeight;
                dc.DrawText(formattedText, new Point(x, y));
            }
        }
    }
}
