/*
 * Builds one post card entirely in code. The constructor lays out a two-row grid, with a stroked
 * background path behind a media area and a text panel, wires pointer, wheel and key input, and
 * then shows item 0. Show is the one place that swaps the picture, overlays, dots, count and
 * accessible name for the current index. Move, ShowItem, the arrow buttons, the horizontal wheel
 * and the arrow keys all reach it. Drawing waits for a real size: Draw runs on SizeChanged and on
 * SetCuts, and subtracts the cuts from both the background and the picture. Static helpers also
 * build network plates, the open pill, quote thumbnails and the viewer's post record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;
using FenteLix.Core;
using Action = System.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace FenteLix.Kit;

// One social post as it appears inline: network plate, account, caption and media
// in one grey block whose corners a user cut may give any shape. Everything here is code behind:
// the arrows, the dots, the drawing.
sealed class PostCardView : ContentControl, ICuttable
{
    /// <summary>
    /// The post being shown; every label, caption and item below is read from it.
    /// </summary>
    readonly PostCard _post;
    /// <summary>
    /// Own posts get their margin on the right and rounded joins on the right-hand corners. Other
    /// posts get both on the left.
    /// </summary>
    readonly bool _mine;
    // A post joined to its neighbours loses the matching corners, so no seam forms between the
    // joined blocks.
    readonly bool _joinAbove;
    readonly bool _joinBelow;
    /// <summary>
    /// The post's items, kept as given; _index always points into this array once Show has run.
    /// </summary>
    readonly PostItem[] _items;
    readonly double _width;
    /// <summary>
    /// Fixed height of the media area for every item. It is zero when there is no media, so Draw
    /// skips the picture path.
    /// </summary>
    readonly double _mediaHeight;
    /// <summary>
    /// False when the post has no items or carries an Unavailable reason. In that case no media
    /// grid is added, and every media branch below is skipped.
    /// </summary>
    readonly bool _hasMedia;
    /// <summary>
    /// Background outline of the whole card, with its geometry rebuilt in Draw.
    /// </summary>
    readonly Path _back = new();
    /// <summary>
    /// Picture path inside the media area. Its Fill is the thumbnail brush set in Show, and its
    /// Data is the clipped rounded top set in Draw.
    /// </summary>
    readonly Path _picture = new();
    readonly Grid _media = new();
    readonly Grid _card = new();
    /// <summary>
    /// Supplies the cut shapes for a given card size. It stays null until SetCuts, and Draw then
    /// uses an empty list.
    /// </summary>
    Func<Size, IReadOnlyList<Cut>>? _cuts;
    /// <summary>
    /// Index of the item on show, written only by Show.
    /// </summary>
    int _index;
    /// <summary>
    /// True while the pointer is over the media, so the arrows may show.
    /// </summary>
    bool _hover;
    /// <summary>
    /// Horizontal wheel delta gathered since the last step; one step fires once its size reaches
    /// 60.
    /// </summary>
    double _swipe;
    /// <summary>
    /// Time of the last wheel step, used to hold off further steps for 350 ms. It starts at
    /// MinValue, so the first swipe is never held back.
    /// </summary>
    DateTime _swiped = DateTime.MinValue;
    readonly Border _play;
    readonly Border _duration;
    readonly TextBlock _durationWords;
    /// <summary>
    /// The count chip and the dots exist only when there is media with more than one item, so they
    /// stay null otherwise.
    /// </summary>
    readonly Border? _count;
    readonly TextBlock? _countWords;
    readonly StackPanel? _dots;
    /// <summary>
    /// Arrow buttons, created under the same condition as the count chip; Arrows returns early
    /// while they are null.
    /// </summary>
    readonly Button? _previous;
    readonly Button? _next;
    readonly FontIcon _placeholder;

    /// <summary>
    /// Called with the current index and the media grid when the media is tapped, or when Enter or
    /// Space is pressed on the card itself.
    /// </summary>
    public Action<int, FrameworkElement>? OpenItem { get; init; }
    /// <summary>
    /// Called by the open pill in the author row.
    /// </summary>
    public Action? OpenLink { get; init; }

    public PostCardView(
        PostCard post,
        bool mine,
        double maxWidth,
        bool joinAbove = false,
        bool joinBelow = false
    )
    {
        _post = post;
        _mine = mine;
        _joinAbove = joinAbove;
        _joinBelow = joinBelow;
        _items = post.Items;
        // Items alone are not enough: an Unavailable reason hides the media even when items exist.
        _hasMedia = _items.Length > 0 && post.Unavailable is null;
        _width = Math.Min(Theme.PostCardWidth, maxWidth);
        // One height for the whole card, taken from its first item: the thread does not jump while
        // a viewer steps between pictures, and a cut near the media's foot stays where it was.
        _mediaHeight = _hasMedia ? MediaHeight(_items[0], _width) : 0;

        // The card is a single tab stop, so the arrow keys and Enter reach the KeyDown handler
        // below.
        IsTabStop = true;
        UseSystemFocusVisuals = true;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        Padding = new Thickness(0);
        // Own posts sit 7 in from the right edge, and others 7 in from the left.
        Margin = new Thickness(mine ? 0 : 7, 0, mine ? 7 : 0, 0);
        AutomationProperties.SetName(this, A11y());

        _card.Width = _width;
        // Row 0 holds the media, and row 1 holds the author row and the caption.
        _card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _back.Fill = Theme.PlasticDark();
        _back.Stroke = Theme.Brush(Theme.PostCardRim);
        _back.StrokeThickness = 1;
        _back.HorizontalAlignment = HorizontalAlignment.Left;
        _back.VerticalAlignment = VerticalAlignment.Top;
        // The background spans both rows, so one outline covers the media and the text together.
        Grid.SetRowSpan(_back, 2);
        _card.Children.Add(_back);

        _placeholder = Pieces.Glyph("", 28, Theme.TextSecondary);
        _placeholder.HorizontalAlignment = HorizontalAlignment.Center;
        _placeholder.VerticalAlignment = VerticalAlignment.Center;

        _durationWords = Pieces.Words("", 12, Theme.Text, 600);
        _duration = Chip(_durationWords, HorizontalAlignment.Left, VerticalAlignment.Bottom);

        var play = new Border
        {
            Width = 48,
            Height = 48,
            CornerRadius = new CornerRadius(24),
            Background = Theme.Glass(),
            BorderBrush = Theme.GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false,
        };
        // While the post is loading, the round badge shows PawPrints instead of the icon glyph.
        // Show then keeps it visible even for pictures.
        play.Child = post.Loading
            ? new PawPrints(Theme.Text)
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            }
            : new FontIcon
            {
                Glyph = "\uE768",
                FontFamily = Theme.Icons,
                FontSize = 18,
                Foreground = Theme.Brush(Theme.Text),
            };
        _play = play;

        if (_hasMedia)
        {
            _media.Width = _width;
            _media.Height = _mediaHeight;
            // The clip keeps the picture and the overlay chips inside the media rectangle,
            // whatever their own sizes.
            _media.Clip = new RectangleGeometry
            {
                Rect = new Rect(0, 0, _width, _mediaHeight),
            };
            // A transparent background, unlike a null one, makes the whole media rectangle
            // hit-testable. Taps and pointer events therefore fire over empty parts too.
            _media.Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
            _picture.HorizontalAlignment = HorizontalAlignment.Left;
            _picture.VerticalAlignment = VerticalAlignment.Top;
            if (post.Loading)
                _picture.Opacity = .5;
            _media.Children.Add(_picture);
            _media.Children.Add(_placeholder);
            _media.Children.Add(_play);
            _media.Children.Add(_duration);

            // Steps between items exist only for posts with several items: count chip, dots,
            // arrows, hover and wheel.
            if (_items.Length > 1)
            {
                _countWords = Pieces.Words("", 12, Theme.Text, 600);
                _count = Chip(_countWords, HorizontalAlignment.Right, VerticalAlignment.Top);
                _media.Children.Add(_count);

                _dots = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 5,
                };
                // One dot per item; Show colours the dot at the current index and dims the rest.
                for (var i = 0; i < _items.Length; i++)
                    _dots.Children.Add(
                        new Border { Width = Theme.PostDot, Height = Theme.PostDot, CornerRadius = new CornerRadius(3) }
                    );
                _media.Children.Add(
                    new Border
                    {
                        Child = _dots,
                        Padding = new Thickness(6, 5, 6, 5),
                        CornerRadius = new CornerRadius(8),
                        Background = Theme.Glass(),
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Margin = new Thickness(0, 0, 0, 10),
                        IsHitTestVisible = false,
                    }
                );

                _previous = Arrow("‹", HorizontalAlignment.Left, -1, post.PreviousLabel);
                _next = Arrow("›", HorizontalAlignment.Right, 1, post.NextLabel);
                _media.Children.Add(_previous);
                _media.Children.Add(_next);
                _media.PointerEntered += (_, _) => Hover(true);
                _media.PointerExited += (_, _) => Hover(false);
                _media.PointerCanceled += (_, _) => Hover(false);
                // Only horizontal wheel input steps through items, and vertical scrolling passes
                // on to the page. Deltas that arrive within 350 ms of a step are dropped rather
                // than stored. Otherwise they add up: deltas of 30 then 40 make 70, which reaches
                // 60 and steps forward, while a total of -60 or less steps back. The total then
                // resets and the cooldown starts.
                _media.PointerWheelChanged += (_, e) =>
                {
                    var point = e.GetCurrentPoint(_media);
                    if (!point.Properties.IsHorizontalMouseWheel)
                        return;
                    e.Handled = true;
                    if ((DateTime.UtcNow - _swiped).TotalMilliseconds < 350)
                        return;
                    _swipe += point.Properties.MouseWheelDelta;
                    if (Math.Abs(_swipe) < 60)
                        return;
                    // Move does nothing at either end, but the total is still cleared and the
                    // cooldown still starts.
                    Move(_swipe > 0 ? 1 : -1);
                    _swipe = 0;
                    _swiped = DateTime.UtcNow;
                };
            }

            // Taps here open the current item, but the arrow buttons mark their own Tapped as
            // handled, so an arrow click does not also open the item.
            _media.Tapped += (_, e) =>
            {
                // The inner controls take their own taps.
                e.Handled = true;
                OpenItem?.Invoke(_index, _media);
            };
            // The double click otherwise falls through to the page and zooms it.
            _media.DoubleTapped += (_, e) => e.Handled = true;
            _card.Children.Add(_media);
        }

        var content = new StackPanel
        {
            Spacing = Theme.PostGap,
            Padding = new Thickness(Theme.PostPadH, Theme.PostPadTop, Theme.PostPadH, Theme.PostPadBottom),
        };
        Grid.SetRow(content, 1);
        content.Children.Add(AuthorRow());
        // A non-empty Unavailable reason is shown as secondary text under the author row. An empty
        // string shows nothing.
        if (post.Unavailable is string why && why.Length > 0)
            content.Children.Add(
                Pieces.Words(
                    why,
                    15,
                    Theme.TextSecondary,
                    400,
                    lineHeight: 20,
                    wrap: true
                )
            );
        // Caption returns null when the post has neither a plain nor a rich caption, so no empty
        // panel is added.
        if (Caption() is StackPanel caption)
            content.Children.Add(caption);
        _card.Children.Add(content);

        Content = _card;
        // Shows item 0 straight away, which fills the picture, the overlays and the accessible
        // name before the first layout.
        Show(0);
        // Draw needs a real height, so the outline is first drawn here after layout and again on
        // every resize.
        _card.SizeChanged += (_, _) => Draw();
        // Clicking anywhere on the card takes focus, so the arrow keys work after a pointer press
        // without tabbing.
        PointerPressed += (_, _) => Focus(FocusState.Programmatic);
        // Arrows step through pictures; Space and Enter open the one on show.
        KeyDown += (_, e) =>
        {
            // Move returns false at either end, so the key stays unhandled there and can go on to
            // other handlers.
            switch (e.Key)
            {
                case Windows.System.VirtualKey.Left
                    when _items.Length > 1 && _hasMedia:
                    e.Handled = Move(-1);
                    break;
                case Windows.System.VirtualKey.Right
                    when _items.Length > 1 && _hasMedia:
                    e.Handled = Move(1);
                    break;
                // Enter and Space only open the item when the key came to the card itself. A
                // focused inner button, such as the open pill, keeps its own activation.
                case Windows.System.VirtualKey.Enter or Windows.System.VirtualKey.Space
                    when _hasMedia && ReferenceEquals(e.OriginalSource, this):
                    e.Handled = true;
                    OpenItem?.Invoke(_index, _media);
                    break;
            }
        };
    }

    // A picture's own shape, from its source pixels, held between 165 and 340 high; without
    // sizes a video gets the tall frame.
    static double MediaHeight(PostItem item, double width)
    {
        // Source sizes win when both are positive. For example, width 300 and a 1080 by 1350
        // source give 375, clamped to 340, while 1920 by 1080 gives 168.75, which stays. With any
        // size missing, videos and pictures fall back to their theme heights.
        var media = item.Media;
        if (media.Width > 0 && media.Height > 0)
            return Math.Clamp(width * media.Height / media.Width, 165, 340);
        return item.IsVideo ? Theme.PostVideoHeight : Theme.PostMediaHeight;
    }

    /// <summary>
    /// Base accessible name: the account label, then the plain caption after ". " when there is
    /// one. Show adds the item count to it.
    /// </summary>
    string A11y()
    {
        var label = _post.Label;
        if (_post.CaptionPlain.Length > 0)
            label += ". " + _post.CaptionPlain;
        return label;
    }

    /// <summary>
    /// A non-interactive glass label pinned to one corner of the media, 10 in from the edges. Taps
    /// go through it to the media.
    /// </summary>
    static Border Chip(
        TextBlock words,
        HorizontalAlignment h,
        VerticalAlignment v
    ) =>
        new()
        {
            Child = words,
            Padding = new Thickness(8, 3, 8, 3),
            CornerRadius = new CornerRadius(10),
            Background = Theme.Glass(),
            HorizontalAlignment = h,
            VerticalAlignment = v,
            Margin = new Thickness(10),
            IsHitTestVisible = false,
        };

    // A round glass button over the media's side, shown only while the pointer is over it; it
    // stays out of the tab order so the card reads as one stop.
    Button Arrow(string mark, HorizontalAlignment side, int step, string label)
    {
        // The negative top margin lifts the chevron character slightly inside the round button.
        var chevron = Pieces.Words(mark, 18, Theme.Text, 600);
        chevron.HorizontalAlignment = HorizontalAlignment.Center;
        chevron.VerticalAlignment = VerticalAlignment.Center;
        chevron.Margin = new Thickness(0, -3, 0, 0);
        var button = new Button
        {
            Width = Theme.PostArrow,
            Height = Theme.PostArrow,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(16),
            Background = Theme.Glass(),
            BorderBrush = Theme.Brush(Theme.C(0x2EFBFAF6)),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = side,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(10, 0, 10, 0),
            Content = chevron,
            IsTabStop = false,
            Visibility = Visibility.Collapsed,
        };
        Pieces.GlassStates(button);
        SetArrowName(button, label);
        // The click steps by -1 or 1 through Move, which ignores steps past either end.
        button.Click += (_, _) => Move(step);
        // Marking Tapped and DoubleTapped as handled keeps an arrow click from also opening the
        // item or reaching the page.
        button.Tapped += (_, e) => e.Handled = true;
        button.DoubleTapped += (_, e) => e.Handled = true;
        return button;
    }

    void Hover(bool on)
    {
        _hover = on;
        Arrows();
    }

    /// <summary>
    /// The previous arrow hides on the first item and the next arrow hides on the last one, so an
    /// arrow shows only when its step can happen. Both hide whenever the pointer is away.
    /// </summary>
    void Arrows()
    {
        if (_previous is null || _next is null)
            return;
        _previous.Visibility = _hover && _index > 0 ? Visibility.Visible : Visibility.Collapsed;
        _next.Visibility =
            _hover && _index < _items.Length - 1 ? Visibility.Visible : Visibility.Collapsed;
    }

    static void SetArrowName(Button button, string label)
    {
        AutomationProperties.SetName(button, label);
        // An empty label sets no tooltip, so no blank tooltip pops up, though the automation name
        // is still set to the empty string.
        ToolTipService.SetToolTip(button, label.Length > 0 ? label : null);
    }

    /// <summary>
    /// Public way to jump to an item. Out-of-range indexes and the current index are ignored, so no
    /// redundant redraw happens.
    /// </summary>
    public void ShowItem(int index)
    {
        if (index >= 0 && index < _items.Length && index != _index)
            Show(index);
    }

    /// <summary>
    /// The one path for user steps: it checks the range, plays the tap sound only when the index
    /// really changes, and reports success so key handlers know whether to mark the key as handled.
    /// </summary>
    bool Move(int step)
    {
        var next = _index + step;
        if (next < 0 || next >= _items.Length)
            return false;
        Sounds.Tap();
        Show(next);
        return true;
    }

    void Show(int index)
    {
        // The index is stored even without media, while everything after depends on the media grid
        // and its overlays.
        _index = index;
        if (!_hasMedia)
            return;
        var item = _items[index];
        var path = item.Media.ThumbnailPath;
        // A thumbnail is used only if its path is non-empty and the file exists now. Otherwise the
        // picture gets the flat raised surface colour.
        var file = path is { Length: > 0 } && File.Exists(path) ? path : null;
        _picture.Fill =
            file is null
                ? Theme.Brush(Theme.SurfaceRaised)
                : new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(file))
                    {
                        DecodePixelWidth = (int)(_width * 2),
                    },
                    Stretch = Stretch.UniformToFill,
                };
        // The placeholder glyph marks a missing picture only. Videos show the play badge instead,
        // and loading posts show the loading badge.
        _placeholder.Visibility =
            file is null && !item.IsVideo && !_post.Loading ? Visibility.Visible : Visibility.Collapsed;
        _play.Visibility =
            item.IsVideo || _post.Loading ? Visibility.Visible : Visibility.Collapsed;
        _durationWords.Text = item.Duration ?? "";
        // The duration chip needs both a video and a non-empty duration; its text is cleared
        // anyway so an old value never shows.
        _duration.Visibility =
            item.IsVideo && item.Duration is { Length: > 0 }
                ? Visibility.Visible
                : Visibility.Collapsed;
        if (_countWords is not null)
            _countWords.Text = item.CountLabel;
        if (_dots is not null)
            for (var i = 0; i < _dots.Children.Count; i++)
                ((Border)_dots.Children[i]).Background = Theme.Brush(
                    i == index ? Theme.Text : Theme.PostDotOff
                );
        // The arrows are re-checked here because the index may now be at either end.
        Arrows();
        var a11y = A11y();
        // For multi-item posts, the accessible name ends with the item's count label, so screen
        // readers hear the position as it changes.
        if (item.CountLabel.Length > 0)
            a11y += ". " + item.CountLabel;
        AutomationProperties.SetName(this, a11y);
    }

    Grid AuthorRow()
    {
        // Three columns: the network plate at its own size, the account label taking the remaining
        // width, and the open pill at its own size.
        var row = new Grid { ColumnSpacing = 8 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var mark = Mark(_post.Network, Theme.PostMark);
        mark.VerticalAlignment = VerticalAlignment.Center;
        ToolTipService.SetToolTip(mark, _post.NetworkName);
        AutomationProperties.SetName(mark, _post.NetworkName);
        row.Children.Add(mark);
        var label = Pieces.Words(_post.Label, 15, Theme.Text, 600);
        label.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(label, 1);
        row.Children.Add(label);
        var open = OpenPill(_post.OpenLabel, _post.OpenA11y, () => OpenLink?.Invoke());
        Grid.SetColumn(open, 2);
        row.Children.Add(open);
        return row;
    }

    // The open pill: the label and the external-site cue, with its own name for screen readers.
    public static Button OpenPill(string label, string a11y, Action click)
    {
        // The text shows the label with an outward-arrow cue added, while the tooltip and
        // automation name both use the separate accessible text.
        var open = new Button
        {
            Content = Pieces.Words(label + " ↗", Theme.PostOpenText, Theme.Text, 600),
            Height = Theme.PostOpenHeight,
            Padding = new Thickness(12, 0, 10, 0),
            CornerRadius = new CornerRadius(13),
            Background = Theme.Brush(Theme.PostOpenFill),
            BorderBrush = Theme.Brush(Theme.PostOpenRim),
            BorderThickness = new Thickness(1),
            VerticalAlignment = VerticalAlignment.Center,
        };
        Pieces.GlassStates(open);
        AutomationProperties.SetName(open, a11y);
        ToolTipService.SetToolTip(open, a11y);
        open.Click += (_, _) => click();
        // Handling the taps keeps a pill click from reaching the caption, the card or the page
        // behind it.
        open.Tapped += (_, e) => e.Handled = true;
        open.DoubleTapped += (_, e) => e.Handled = true;
        return open;
    }

    StackPanel? Caption()
    {
        // No caption panel is built unless there is a plain caption or a rich one.
        if (_post.CaptionPlain.Length == 0 && _post.Caption.Length == 0)
            return null;
        var holder = new StackPanel { Spacing = 2 };
        // Three lines under media, six without; a More line shows while the text is trimmed.
        var cut = Pieces.Words(
            _post.CaptionPlain,
            Theme.PostCaption,
            Theme.Text,
            400,
            lineHeight: Theme.PostCaptionLine,
            wrap: true
        );
        // The plain caption is shown first, limited to three lines under media and six without,
        // with ellipsis trimming.
        cut.MaxLines = _hasMedia ? Theme.PostCaptionLines : Theme.PostCaptionLinesAlone;
        cut.TextTrimming = TextTrimming.CharacterEllipsis;
        holder.Children.Add(cut);

        var more = Pieces.Words(
            _post.MoreLabel,
            15,
            Theme.TextSecondary,
            600
        );
        more.Visibility = Visibility.Collapsed;
        holder.Children.Add(more);
        // IsTextTrimmed changes after layout, so the More line follows it through this event
        // rather than being set once.
        cut.IsTextTrimmedChanged += (_, _) =>
            more.Visibility = cut.IsTextTrimmed ? Visibility.Visible : Visibility.Collapsed;

        // A tap only expands a caption the card trimmed; the rest is already showing.
        holder.Background = Theme.Brush(Microsoft.UI.Colors.Transparent);
        holder.Tapped += (_, e) =>
        {
            if (!cut.IsTextTrimmed)
                return;
            e.Handled = true;
            // Expanding clears the panel, which also drops the More line. The rich caption
            // replaces the plain text when it exists. Otherwise MaxLines 0 lifts the line limit on
            // the same text block. After that nothing is trimmed, so later taps fall through.
            holder.Children.Clear();
            if (_post.Caption.Length > 0)
                holder.Children.Add(RichText.Build(_post.Caption, Theme.Text, false, Theme.PostCaption, Theme.PostCaptionLine));
            else
            {
                cut.MaxLines = 0;
                holder.Children.Add(cut);
            }
        };
        return holder;
    }

    public void SetCuts(Func<Size, IReadOnlyList<Cut>> cuts)
    {
        // The cut source is kept for later resizes, and the card is redrawn at once if it already
        // has a height.
        _cuts = cuts;
        Draw();
    }

    void Draw()
    {
        // Before the first layout the height is zero, so drawing waits for SizeChanged.
        var height = _card.ActualHeight;
        if (height <= 0)
            return;
        var size = new Size(_width, height);
        // Cuts are asked for at the card's current size every time, so they can follow its height
        // as the caption grows.
        var cuts = _cuts?.Invoke(size) ?? [];
        var (tl, tr, br, bl) = Corners(height);
        // The outline is inset by half a pixel on each side, so the 1-pixel stroke, which is
        // centred on the path, stays inside the card's bounds.
        var back = Rounded(0.5, 0.5, _width - 1, height - 1, tl, tr, br, bl);
        _back.Data = Cutout.Subtract(back, cuts);
        // The picture shares the card's top corners but keeps square bottom corners, so it meets
        // the text area in a straight line. The same cuts are removed from it, together with the
        // media rectangle.
        if (_hasMedia)
            _picture.Data = Cutout.Subtract(
                Rounded(0, 0, _width, _mediaHeight, tl, tr, 0, 0),
                cuts,
                new Rect(0, 0, _width, _mediaHeight)
            );
    }

    // The block's corners: a joined post's meeting corners shrink to a near-square radius on the
    // side away from the margin it hangs from.
    (double tl, double tr, double br, double bl) Corners(double height)
    {
        // The full radius is 19, but never more than half the height or width. For example, height
        // 200 and width 300 give 19, and height 20 gives 10. A joined corner takes 6, or less if
        // the full radius is smaller.
        var full = Math.Min(19, Math.Min(height / 2, _width / 2));
        var join = Math.Min(6, full);
        var top = _joinAbove ? join : full;
        var bottom = _joinBelow ? join : full;
        // The result is ordered top-left, top-right, bottom-right, bottom-left. Own posts shrink
        // their right-hand corners when joined, and other posts shrink their left-hand ones.
        return _mine ? (full, top, bottom, full) : (top, full, full, bottom);
    }

    // A rounded rectangle as a polygon, each corner with its own radius.
    internal static Cut Rounded(
        double x,
        double y,
        double w,
        double h,
        double tl,
        double tr,
        double br,
        double bl
    )
    {
        var points = new List<Point>();
        // Adds one quarter arc of radius r around the centre (cx, cy), starting at angle from. A
        // radius of zero or less adds only the sharp corner point (px, py).
        void Corner(double r, double cx, double cy, double px, double py, double from)
        {
            if (r <= 0)
            {
                points.Add(new Point(px, py));
                return;
            }
            // About one segment per 1.5 units of arc length, between 2 and 64 segments. For
            // example, radius 19 gives ceil(29.85 / 1.5) = 20 segments, or 21 points, and radius 6
            // gives 7 segments.
            var steps = Math.Clamp((int)Math.Ceiling(Math.PI / 2 * r / 1.5), 2, 64);
            for (var i = 0; i <= steps; i++)
            {
                var radians = from + Math.PI / 2 * i / steps;
                points.Add(new Point(cx + r * Math.Cos(radians), cy + r * Math.Sin(radians)));
            }
        }
        // With y pointing down, the corners are added clockwise from the top of the top-right arc.
        // Each arc sweeps a quarter turn from its start angle, so each corner's end meets the next
        // corner's start along a straight edge.
        Corner(tr, x + w - tr, y + tr, x + w, y, -Math.PI / 2);
        Corner(br, x + w - br, y + h - br, x + w, y + h, 0);
        Corner(bl, x + bl, y + h - bl, x, y + h, Math.PI / 2);
        Corner(tl, x + tl, y + tl, x, y, Math.PI);
        return new([.. points]);
    }

    // A post as the viewer takes it, at the picture on show.
    public static ViewerPost ViewerPostOf(PostCard post, string roomId, string root, string lineId, int index) =>
        new(
            post.Network,
            post.NetworkName,
            post.Label,
            post.Caption,
            post.CaptionPlain,
            post.Url,
            post.OpenLabel,
            post.OpenA11y,
            post.MoreLabel,
            roomId,
            root,
            lineId,
            (uint)index,
            (uint)post.Items.Length,
            index >= 0 && index < post.Items.Length ? post.Items[index].CountLabel : "",
            post.PreviousLabel,
            post.NextLabel
        );

    // The network marks as path data on a 24-unit grid.
    static string MarkPath(PostNetwork network) =>
        network switch
        {
            PostNetwork.Instagram =>
                "M7.03 0.08 C5.75 0.14 4.88 0.35 4.12 0.65 C3.33 0.95 2.66 1.37 2 2.04 C1.33 2.7 0.92 3.37 0.62 4.16 C0.32 4.93 0.12 5.8 0.06 7.08 C0.01 8.35 0 8.76 0 12.02 C0.01 15.28 0.02 15.69 0.08 16.97 C0.14 18.25 0.35 19.12 0.65 19.88 C0.96 20.67 1.37 21.34 2.04 22 C2.7 22.67 3.37 23.08 4.16 23.38 C4.93 23.68 5.8 23.88 7.08 23.94 C8.35 23.99 8.77 24 12.02 24 C15.28 23.99 15.69 23.98 16.97 23.92 C18.25 23.86 19.12 23.65 19.88 23.35 C20.67 23.05 21.34 22.63 22 21.97 C22.67 21.3 23.08 20.63 23.38 19.84 C23.68 19.07 23.88 18.2 23.94 16.92 C23.99 15.64 24 15.24 24 11.98 C23.99 8.72 23.98 8.31 23.92 7.03 C23.86 5.75 23.65 4.88 23.35 4.12 C23.05 3.33 22.63 2.66 21.97 2 C21.3 1.33 20.63 0.92 19.84 0.62 C19.07 0.32 18.2 0.12 16.92 0.06 C15.65 0.01 15.24 -0.01 11.98 0 C8.72 0.01 8.31 0.02 7.03 0.08 M7.17 21.78 C6 21.73 5.37 21.53 4.94 21.37 C4.38 21.15 3.98 20.89 3.56 20.47 C3.14 20.06 2.88 19.66 2.66 19.1 C2.5 18.67 2.3 18.04 2.24 16.87 C2.18 15.6 2.17 15.22 2.16 12.02 C2.16 8.82 2.17 8.44 2.22 7.17 C2.27 6 2.47 5.37 2.63 4.94 C2.85 4.38 3.11 3.98 3.53 3.56 C3.95 3.14 4.35 2.88 4.91 2.66 C5.33 2.5 5.96 2.3 7.13 2.24 C8.4 2.18 8.78 2.17 11.98 2.17 C15.18 2.16 15.56 2.17 16.83 2.23 C18 2.28 18.64 2.47 19.06 2.63 C19.62 2.85 20.02 3.11 20.44 3.53 C20.86 3.95 21.12 4.35 21.34 4.91 C21.51 5.33 21.7 5.96 21.76 7.13 C21.82 8.4 21.83 8.78 21.84 11.98 C21.84 15.19 21.83 15.57 21.78 16.83 C21.72 18 21.53 18.64 21.37 19.06 C21.15 19.62 20.89 20.02 20.47 20.44 C20.05 20.86 19.65 21.12 19.09 21.34 C18.67 21.51 18.04 21.7 16.87 21.76 C15.6 21.82 15.22 21.83 12.02 21.84 C8.81 21.84 8.44 21.83 7.17 21.78 M16.95 5.59 C16.95 6.17 17.31 6.69 17.84 6.92 C18.38 7.14 19 7.01 19.41 6.6 C19.82 6.19 19.95 5.57 19.72 5.03 C19.5 4.49 18.97 4.14 18.39 4.14 C17.59 4.15 16.95 4.79 16.95 5.59 M5.84 12.01 C5.85 15.42 8.61 18.17 12.01 18.16 C15.41 18.15 18.17 15.39 18.16 11.99 C18.16 8.58 15.39 5.83 11.99 5.84 C8.59 5.84 5.83 8.61 5.84 12.01 M8 12.01 C8 9.8 9.78 8 11.99 8 C14.2 8 16 9.78 16 11.99 C16 14.2 14.22 16 12.01 16 C10.95 16 9.93 15.58 9.18 14.83 C8.43 14.09 8 13.07 8 12.01",
            PostNetwork.Facebook =>
                "M9.1 23.69 L9.1 15.71 L6.63 15.71 L6.63 12.04 L9.1 12.04 L9.1 10.46 C9.1 6.38 10.95 4.49 14.96 4.49 C15.36 4.49 15.91 4.53 16.43 4.59 C16.81 4.63 17.19 4.69 17.57 4.78 L17.57 8.11 C17.35 8.09 17.13 8.08 16.91 8.07 C16.67 8.07 16.43 8.06 16.18 8.06 C15.47 8.06 14.92 8.16 14.51 8.37 C14.23 8.51 13.99 8.73 13.83 8.99 C13.57 9.41 13.45 9.99 13.45 10.75 L13.45 12.04 L17.37 12.04 L16.99 14.15 L16.7 15.71 L13.45 15.71 L13.45 23.96 C19.4 23.24 24 18.18 24 12.04 C24 5.42 18.63 0.04 12 0.04 C5.37 0.04 0 5.42 0 12.04 C0 17.67 3.87 22.39 9.1 23.69 Z",
            PostNetwork.X =>
                "M14.23 10.16 L22.98 0 L20.91 0 L13.31 8.82 L7.25 0 L0.26 0 L9.43 13.34 L0.26 24 L2.33 24 L10.35 14.68 L16.75 24 L23.74 24 Z M11.4 13.46 L10.47 12.13 L3.08 1.56 L6.26 1.56 L12.22 10.09 L13.15 11.42 L20.91 22.51 L17.72 22.51 Z",
            PostNetwork.Bluesky =>
                "M5.2 2.86 C7.95 4.92 10.91 9.11 12 11.36 C13.09 9.11 16.05 4.92 18.8 2.86 C20.78 1.37 24 0.21 24 3.88 C24 4.62 23.58 10.04 23.33 10.92 C22.48 13.98 19.35 14.76 16.58 14.29 C21.43 15.12 22.67 17.85 20 20.59 C14.93 25.78 12.72 19.29 12.15 17.62 C12.05 17.31 12 17.17 12 17.29 C12 17.17 11.95 17.31 11.85 17.62 C11.28 19.29 9.06 25.79 4 20.59 C1.33 17.85 2.57 15.12 7.42 14.29 C4.64 14.76 1.52 13.98 0.67 10.92 C0.42 10.04 0 4.62 0 3.88 C0 0.21 3.22 1.37 5.2 2.86",
            PostNetwork.Threads =>
                "M18.26 11.1 C18.23 7.61 16.34 5.51 13.15 5.51 C11.02 5.51 9.23 6.47 8.29 8.01 L10.35 9.45 C10.89 8.61 11.62 7.91 12.98 7.91 C14.51 7.91 15.3 8.76 15.52 10.34 C14.78 10.22 14.04 10.16 13.29 10.16 C9.16 10.16 7.22 12.03 7.22 14.5 C7.22 16.97 9.16 18.49 12.02 18.49 C15.16 18.49 17.04 16.37 17.8 13.75 C18.6 14.12 19.15 14.96 19.15 16.22 C19.15 19.61 15.25 21.46 11.93 21.46 C7.05 21.46 3.86 18.25 3.86 13.03 C3.86 6.64 8.08 2.54 13.76 2.54 C17.56 2.54 19.45 4.22 20.73 6.46 L22.83 4.98 C21.44 2.08 18.33 0 13.66 0 C6.23 0 1.17 5.28 1.17 12.93 C1.17 19.93 6.12 24 12.02 24 C16.9 24 21.83 21.15 21.83 16.28 C21.83 13.74 20.37 12.05 18.26 11.1 M11.93 15.95 C10.86 15.95 9.91 15.44 9.91 14.5 C9.91 13.02 11.73 12.56 13.51 12.56 C14.19 12.56 14.85 12.61 15.44 12.74 C15.02 14.66 13.77 15.95 11.93 15.95 Z",
            PostNetwork.TikTok =>
                "M12.53 0.02 C13.84 0 15.13 0.01 16.44 0 C16.52 1.53 17.07 3.09 18.19 4.17 C19.31 5.28 20.89 5.79 22.43 5.96 L22.43 9.99 C20.99 9.94 19.54 9.64 18.23 9.02 C17.66 8.76 17.13 8.43 16.61 8.09 C16.6 11.01 16.62 13.93 16.59 16.84 C16.51 18.24 16.05 19.63 15.24 20.78 C13.93 22.7 11.66 23.95 9.33 23.99 C7.9 24.07 6.47 23.68 5.25 22.96 C3.23 21.77 1.81 19.59 1.6 17.25 C1.58 16.75 1.57 16.25 1.59 15.76 C1.77 13.86 2.71 12.04 4.17 10.8 C5.83 9.36 8.15 8.67 10.32 9.08 C10.34 10.56 10.28 12.04 10.28 13.52 C9.29 13.2 8.13 13.29 7.26 13.89 C6.63 14.3 6.15 14.93 5.9 15.64 C5.69 16.15 5.75 16.71 5.76 17.25 C6 18.89 7.58 20.27 9.26 20.12 C10.38 20.11 11.45 19.46 12.03 18.51 C12.22 18.18 12.43 17.84 12.44 17.45 C12.54 15.66 12.5 13.88 12.51 12.09 C12.52 8.06 12.5 4.04 12.53 0.02 Z",
            PostNetwork.YouTube =>
                "M23.5 6.19 C23.22 5.15 22.41 4.33 21.38 4.05 C19.5 3.54 12 3.54 12 3.54 C12 3.54 4.5 3.54 2.62 4.05 C1.59 4.33 0.78 5.15 0.5 6.19 C0 8.07 0 12 0 12 C0 12 0 15.93 0.5 17.81 C0.78 18.85 1.59 19.67 2.62 19.95 C4.49 20.45 12 20.45 12 20.45 C12 20.45 19.5 20.45 21.38 19.95 C22.41 19.67 23.22 18.85 23.5 17.81 C24 15.93 24 12 24 12 C24 12 24 8.07 23.5 6.19 Z M9.54 15.57 L9.54 8.43 L15.82 12 L9.54 15.57 Z",
            PostNetwork.Reddit =>
                "M12 0 C5.37 0 0 5.37 0 12 C0 15.31 1.34 18.31 3.52 20.48 L1.23 22.77 C0.78 23.23 1.1 24 1.74 24 L12 24 C18.63 24 24 18.63 24 12 C24 5.37 18.63 0 12 0 Z M16.39 3.2 C17.49 3.2 18.39 4.09 18.39 5.2 C18.39 6.3 17.49 7.2 16.39 7.2 C15.44 7.2 14.65 6.54 14.44 5.66 L14.44 5.66 C13.29 5.82 12.41 6.81 12.41 8 L12.41 8.01 C14.18 8.08 15.81 8.58 17.09 9.37 C17.57 9.01 18.16 8.79 18.8 8.79 C20.35 8.79 21.6 10.05 21.6 11.59 C21.6 12.71 20.95 13.67 20 14.12 C19.91 17.38 16.37 20 12.01 20 C7.65 20 4.1 17.38 4.01 14.13 C3.05 13.68 2.39 12.72 2.39 11.59 C2.39 10.04 3.65 8.79 5.2 8.79 C5.84 8.79 6.44 9.01 6.91 9.38 C8.18 8.59 9.79 8.09 11.55 8.01 L11.55 8 C11.55 6.34 12.81 4.97 14.43 4.79 C14.62 3.88 15.42 3.2 16.39 3.2 Z M8.3 11.57 C7.52 11.57 6.84 12.35 6.8 13.37 C6.75 14.39 7.44 14.8 8.22 14.8 C9.01 14.8 9.59 14.43 9.64 13.42 C9.69 12.4 9.09 11.58 8.3 11.58 Z M15.71 11.57 C14.92 11.57 14.32 12.4 14.37 13.42 C14.42 14.43 15 14.8 15.79 14.8 C16.57 14.8 17.26 14.39 17.21 13.37 C17.17 12.35 16.49 11.57 15.71 11.57 Z M12.01 15.59 C11.03 15.59 10.1 15.64 9.24 15.72 C9.09 15.74 8.99 15.89 9.05 16.03 C9.54 17.18 10.67 17.99 12.01 17.99 C13.34 17.99 14.48 17.18 14.96 16.03 C15.02 15.89 14.92 15.74 14.77 15.72 C13.91 15.64 12.98 15.59 12.01 15.59 Z",
            PostNetwork.Webpunk =>
                "M9.52 10.12 C10.48 8.07 11.31 5.49 12 2.4 C12.69 5.49 13.52 8.07 14.48 10.12 C16.04 9.28 17.83 8.09 19.84 6.54 C18.48 8.89 17.51 11 16.94 12.88 C18.29 13.85 20 14.73 22.08 15.5 C20 15.86 18.25 16.34 16.84 16.94 C16.72 17.78 16.75 18.63 16.92 19.48 C16.28 19.24 15.69 19.11 15.14 19.08 L12.9 21.6 L11.1 21.6 L8.86 19.08 C8.31 19.11 7.72 19.24 7.08 19.48 C7.25 18.63 7.28 17.78 7.16 16.94 C5.75 16.34 4 15.86 1.92 15.5 C4 14.73 5.71 13.85 7.06 12.88 C6.49 11 5.52 8.89 4.16 6.54 C6.17 8.09 7.96 9.28 9.52 10.12 Z",
            _ => "",
        };

    /// <summary>
    /// Plate background for each network, with a raised surface colour for any other network.
    /// </summary>
    static Color PlateColor(PostNetwork network) =>
        network switch
        {
            PostNetwork.Instagram => Theme.Plates.Instagram,
            PostNetwork.Facebook => Theme.Plates.Facebook,
            PostNetwork.X => Theme.Plates.X,
            PostNetwork.Bluesky => Theme.Plates.Bluesky,
            PostNetwork.Threads => Theme.Plates.Threads,
            PostNetwork.TikTok => Theme.Plates.Tiktok,
            PostNetwork.YouTube => Theme.Plates.Youtube,
            PostNetwork.Reddit => Theme.Plates.Reddit,
            PostNetwork.Webpunk => Theme.Plates.Webpunk,
            _ => Theme.SurfaceRaised,
        };

    // The ink each mark carries in its plate.
    static Color MarkInk(PostNetwork network) =>
        network switch
        {
            PostNetwork.X or PostNetwork.Webpunk => Theme.Plates.MarkDark,
            PostNetwork.Threads => Theme.C(0xFF000000),
            PostNetwork.TikTok => Theme.C(0xFF000000),
            PostNetwork.Facebook => Theme.C(0xFFFFFFFF),
            PostNetwork.YouTube => Theme.C(0xFFFFFFFF),
            PostNetwork.Reddit => Theme.C(0xFFFFFFFF),
            _ => Theme.Plates.MarkLight,
        };

    /// <summary>
    /// The "F0 " prefix sets the even-odd fill rule in path markup, so inner rings in a mark become
    /// holes rather than filled areas.
    /// </summary>
    static Path MarkShape(PostNetwork network, double size, Color ink)
    {
        var path = new Path();
        var data = MarkPath(network);
        path.Data =
            data.Length > 0
                ? (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(
                    typeof(Geometry),
                    "F0 " + data
                )
                : null;
        path.Fill = Theme.Brush(ink);
        // Uniform stretch scales the 24-unit path data to the requested square size without
        // distorting it.
        path.Stretch = Stretch.Uniform;
        path.Width = size;
        path.Height = size;
        path.HorizontalAlignment = HorizontalAlignment.Center;
        path.VerticalAlignment = VerticalAlignment.Center;
        return path;
    }

    // A mark in its rounded plate; Webpunk's mark sits on a slightly larger light copy of itself.
    public static Border Mark(PostNetwork network, double size)
    {
        // The plate's corner radius grows with its size. For example, a 32 plate gets 32 * 112 /
        // 512 = 7.
        var plate = new Border
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(size * 112 / 512),
            Background = Theme.Brush(PlateColor(network)),
        };
        // The mark fills 60 percent of the plate. For a 32 plate it is 19.2, and the light copy
        // under the Webpunk mark adds 32 * 32 / 512 = 2 to make 21.2.
        var markSize = size * 0.6;
        if (network != PostNetwork.Webpunk)
            plate.Child = MarkShape(network, markSize, MarkInk(network));
        else
        {
            var stack = new Grid();
            stack.Children.Add(
                MarkShape(network, markSize + size * 32 / 512, Theme.Plates.MarkLight)
            );
            // In a Grid the later child draws on top, so the inked mark sits over its larger light
            // copy.
            stack.Children.Add(MarkShape(network, markSize, MarkInk(network)));
            plate.Child = stack;
        }
        return plate;
    }

    // A quoted note's picture at its corner, with a play circle over a video's.
    public static Grid QuoteThumb(Media media, double size, bool video)
    {
        var path = media.ThumbnailPath;
        // As in Show, only an existing non-empty thumbnail path is used, and otherwise the square
        // shows the raised surface colour.
        var file = path is { Length: > 0 } && File.Exists(path) ? path : null;
        var root = new Grid { Width = size, Height = size, VerticalAlignment = VerticalAlignment.Center };
        root.Children.Add(
            new Border
            {
                CornerRadius = new CornerRadius(8),
                Background =
                    file is null
                        ? Theme.Brush(Theme.SurfaceRaised)
                        : new ImageBrush
                        {
                            ImageSource = new BitmapImage(new Uri(file))
                            {
                                DecodePixelWidth = (int)(size * 2),
                            },
                            Stretch = Stretch.UniformToFill,
                        },
            }
        );
        // The play circle is 55 percent of the square, with half that as its radius so it stays
        // round. For a 40 square it is 22 across with an icon of round(9.6) = 10.
        if (video)
            root.Children.Add(
                new Border
                {
                    Width = size * .55,
                    Height = size * .55,
                    CornerRadius = new CornerRadius(size * .275),
                    Background = Theme.Glass(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Child = new FontIcon
                    {
                        Glyph = "\uE768",
                        FontFamily = Theme.Icons,
                        FontSize = Math.Round(size * .24),
                        Foreground = Theme.Brush(Theme.Text),
                    },
                }
            );
        return root;
    }
}
