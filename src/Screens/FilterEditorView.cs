/*
 * A modal editor for one filter, with an emoji button and inline picker, a name box with a
 * counter, chat checkboxes, a list of hidden spaces, and Save and Cancel buttons. The view never
 * changes filter state itself: every edit is sent to the core as an action, and the core's next
 * FilterEditor snapshot comes back through Update, which redraws the view from it. Keystrokes in
 * the name box are logged in _sent, so replies that lag behind typing do not overwrite the box.
 * Update shows and hides the modal through MainView, and sets the picker and focus only when a
 * filter with a new Id opens.
 */
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using FenteLix.Core;
using static FenteLix.Core.Action;
using FenteLix.Host;
using FenteLix.Kit;
using static FenteLix.Core.FentelixCoreMethods;
using static FenteLix.Kit.Pieces;
using static FenteLix.Kit.Theme;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens;

/// The filter editor, shown as a modal.
sealed class FilterEditorView : Grid
{
    const double CardWidth = 420;

    readonly AppCore _core;
    readonly MainView _main;
    readonly TextBlock _title = Words("", 20, Text, 600);
    readonly Button _emoji = new();
    readonly TextBlock _emojiGlyph = new() { FontFamily = FenteLix.Kit.Theme.Emoji, FontSize = 22, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
    readonly TextBox _name = new();
    readonly TextBlock _count = Words("", 12, TextSecondary, 400);
    readonly TextBlock _tooLong = Words("", 12, Orange, 500);
    readonly ScrollViewer _gridScroll;
    readonly ScrollViewer _chatsScroll;
    readonly Border _picker = new() { Visibility = Visibility.Collapsed };
    readonly TextBox _search = new();
    readonly StackPanel _tabs = new() { Orientation = Orientation.Horizontal };
    readonly StackPanel _grid = new() { Spacing = 8 };
    readonly TextBlock _chatsHeading = Words("", 13, TextSecondary, 600);
    readonly StackPanel _chats = new();
    readonly TextBlock _hiddenHeading = Words("", 13, TextSecondary, 600);
    readonly StackPanel _hidden = new();
    readonly StackPanel _hiddenSection = new() { Spacing = 8 };
    readonly Button _save;
    readonly Button _cancel;
    /// <summary>
    /// Id of the emoji tab in use; empty until the picker first opens, when it becomes the first
    /// group's Id.
    /// </summary>
    string _group = "";
    /// <summary>
    /// Full emoji catalogue, loaded on the first picker open and then reused.
    /// </summary>
    EmojiGroup[] _all = System.Array.Empty<EmojiGroup>();
    /// <summary>
    /// Latest snapshot from the core; null while the editor is closed.
    /// </summary>
    FilterEditor? _editor;
    /// <summary>
    /// _syncing is true only while Update writes the name into the box, so the TextChanged handler
    /// does not send that write back as a new FilterName.
    /// </summary>
    bool _shown, _pickerOpen, _syncing;
    /// <summary>
    /// Names sent from keystrokes, oldest first and already cut to NameMax, each waiting for the
    /// core to echo it back.
    /// </summary>
    readonly System.Collections.Generic.List<string> _sent = new();
    /// <summary>
    /// The last name the core reported, used to tell a stale repeat from a real change.
    /// </summary>
    string? _answered;

    public FilterEditorView(AppCore core, MainView main)
    {
        _core = core;
        _main = main;
        Background = Brush(C(0x99000000));
        // Backdrop click swallowed -- does not close.
        Tapped += (_, e) => e.Handled = true;
        Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(this, 100);

        var stack = new StackPanel { Padding = new Thickness(24), Spacing = 16 };
        stack.Children.Add(_title);

        // Emoji button, then the name box with its counter.
        var previewRow = new Grid { ColumnSpacing = 12 };
        previewRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        previewRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        _emoji.Width = 48;
        _emoji.Height = 48;
        _emoji.Padding = new Thickness(0);
        _emoji.CornerRadius = new CornerRadius(24);
        _emoji.Background = PlasticDark();
        _emoji.BorderThickness = new Thickness(2);
        _emoji.BorderBrush = Brush(Colors.Transparent);
        _emoji.Content = _emojiGlyph;
        GlassStates(_emoji);
        _emoji.Resources["ButtonBackgroundPointerOver"] = PlasticDark(); // fill steady per-element
        _emoji.Resources["ButtonBackgroundPressed"] = PlasticDark();
        _emoji.Click += (_, _) => { Sounds.Tap(); Picker(!_pickerOpen); };
        previewRow.Children.Add(_emoji);
        var nameBox = new Grid();
        _name.FontFamily = Inter;
        _name.FontSize = 15;
        _name.MinHeight = 48;
        // The 56 px right padding keeps typed text clear of the counter, which sits over the box's
        // right edge.
        _name.Padding = new Thickness(14, 13, 56, 11);
        _name.CornerRadius = new CornerRadius(12);
        _name.IsSpellCheckEnabled = false;
        _name.TextChanged += (_, _) =>
        {
            if (_syncing) return;
            // The cut form is logged because that is what the core is expected to store and echo.
            _sent.Add(Cut(_name.Text));
            _core.Send(new FilterName(_name.Text));
        };
        nameBox.Children.Add(_name);
        _count.HorizontalAlignment = HorizontalAlignment.Right;
        _count.VerticalAlignment = VerticalAlignment.Center;
        _count.Margin = new Thickness(0, 0, 14, 0);
        _count.IsHitTestVisible = false;
        nameBox.Children.Add(_count);
        Grid.SetColumn(nameBox, 1);
        previewRow.Children.Add(nameBox);
        var column = new StackPanel { Spacing = 6 };
        column.Children.Add(previewRow);
        // 60 px is the 48 px emoji button plus the 12 px column spacing.
        _tooLong.Margin = new Thickness(60, 0, 0, 0); // aligned under the name box's left
        column.Children.Add(_tooLong);
        stack.Children.Add(column);

        // The emoji picker is an inline panel, collapsed until the emoji
        // button opens it.
        var picker = new StackPanel { Spacing = 10 };
        _search.PlaceholderText = "";
        _search.FontFamily = Inter;
        _search.FontSize = 14;
        _search.Height = 32;
        _search.MinHeight = 32; // stock TextBox minimum would override the height
        _search.Padding = new Thickness(34, 6, 10, 4);
        _search.CornerRadius = new CornerRadius(6);
        // FillGrid returns at once while the picker is closed, so typing here only matters when it
        // is open.
        _search.TextChanged += (_, _) => FillGrid();
        var searchRow = new Grid();
        searchRow.Children.Add(_search);
        var searchGlyph = Glyph(Glyphs.Search, 14, TextSecondary);
        searchGlyph.HorizontalAlignment = HorizontalAlignment.Left;
        searchGlyph.VerticalAlignment = VerticalAlignment.Center;
        searchGlyph.Margin = new Thickness(11, 0, 0, 0);
        searchGlyph.IsHitTestVisible = false;
        searchRow.Children.Add(searchGlyph); // the magnifier, on the standard box
        picker.Children.Add(searchRow);
        picker.Children.Add(_tabs);
        _gridScroll = new ScrollViewer { Content = _grid, Height = 228, VerticalScrollBarVisibility = ScrollBarVisibility.Hidden };
        picker.Children.Add(_gridScroll);
        _picker.Child = picker;
        _picker.Padding = new Thickness(13);
        _picker.CornerRadius = new CornerRadius(12);
        _picker.Background = Brush(Theme.Surface);
        _picker.BorderBrush = Brush(Theme.Hairline);
        _picker.BorderThickness = new Thickness(1);
        stack.Children.Add(_picker);

        var chatsColumn = new StackPanel { Spacing = 8 };
        chatsColumn.Children.Add(_chatsHeading);
        _chatsScroll = new ScrollViewer { Content = _chats, MaxHeight = 320, VerticalScrollBarVisibility = ScrollBarVisibility.Hidden };
        chatsColumn.Children.Add(_chatsScroll);
        stack.Children.Add(chatsColumn);
        _hiddenSection.Children.Add(_hiddenHeading);
        _hiddenSection.Children.Add(_hidden);
        stack.Children.Add(_hiddenSection);

        // Action row, pinned below the scrolling content.
        var actions = new Grid
        {
            Padding = new Thickness(24),
            ColumnSpacing = 8,
            Background = Brush(Theme.Surface),
        };
        actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Save and Cancel only send actions; the modal closes when a later Update passes a null
        // editor.
        _save = Plastic("", true, () => _core.Send(new SaveFilter()));
        _save.CornerRadius = new CornerRadius(6);
        _cancel = Plastic("", false, () => _core.Send(new CancelFilter()));
        _cancel.CornerRadius = new CornerRadius(6);
        // Labels are restyled only when Plastic produced a TextBlock as the button content.
        foreach (var button in new[] { _save, _cancel })
            if (button.Content is TextBlock label)
            {
                label.FontSize = 14;
                label.FontFamily = FenteLix.Kit.Theme.Inter;
                label.FontWeight = FontWeights.Normal;
            }
        actions.Children.Add(_save);
        Grid.SetColumn(_cancel, 1);
        actions.Children.Add(_cancel);

        // Card: scrolling content above the pinned actions, opaque raised surface.
        var card = new Grid
        {
            Width = CardWidth,
            CornerRadius = new CornerRadius(8),
            Background = Brush(SurfaceRaised),
            BorderBrush = GlassRim(),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        // The content scrolls in the star row, so the auto-height action row below it stays
        // visible.
        card.Children.Add(new ScrollViewer { Content = stack, VerticalScrollBarVisibility = ScrollBarVisibility.Hidden });
        Grid.SetRow(actions, 1);
        card.Children.Add(actions);
        var host = new Grid { Margin = new Thickness(24) };
        host.Children.Add(card);
        Children.Add(host);

        KeyDown += (_, e) =>
        {
            // Escape always cancels; Enter saves only when the snapshot allows it and the key did
            // not come from a checkbox.
            if (e.Key == VirtualKey.Escape) { e.Handled = true; _core.Send(new CancelFilter()); return; }
            if (e.Key == VirtualKey.Enter && _editor is { CanSave: true } && e.OriginalSource is not CheckBox)
            { e.Handled = true; _core.Send(new SaveFilter()); }
        };
    }

    public void Update(FilterEditor? editor, FilterLabels labels)
    {
        // True when an editor appears or one with a different Id replaces it; this drives clearing
        // the echo log and the one-time picker and focus setup.
        bool opened = editor is not null && (_editor is null || _editor.Id != editor.Id);
        _editor = editor;
        if (editor is null)
        {
            // Closing resets the picker flag and echo state, so the next open starts collapsed
            // with an empty log.
            if (_shown) _main.HideModal(this);
            _shown = false;
            _pickerOpen = false; // reopens collapsed next time
            _sent.Clear();
            _answered = null;
            return;
        }
        if (!_shown) { _main.ShowModal(this); _shown = true; }

        _title.Text = editor.Title;
        _emojiGlyph.Text = editor.Emoji;
        ToolTipService.SetToolTip(_emoji, labels.ChangeEmoji);
        _name.PlaceholderText = labels.NameHint;
        if (opened) { _sent.Clear(); _answered = null; }
        // Echoes of our own keystrokes leave the box alone; any other name
        // is written back into it.
        int echo = _sent.IndexOf(editor.Name);
        bool trim;
        if (echo >= 0) { _sent.RemoveRange(0, echo + 1); trim = _sent.Count == 0; }
        else { trim = _sent.Count == 0 || editor.Name != _answered; if (trim) _sent.Clear(); }
        _answered = editor.Name;
        // Writing only when the text differs avoids resetting the caret on every reply.
        if (trim && _name.Text != editor.Name)
        {
            _syncing = true;
            _name.Text = editor.Name;
            // The caret goes to the end after a write, since replacing Text would otherwise move
            // it.
            _name.SelectionStart = editor.Name.Length;
            _syncing = false;
        }
        bool over = editor.TooLong is not null;
        _count.Text = editor.NameCount;
        _count.Foreground = Brush(over ? Theme.Orange : TextSecondary);
        // Warn state: recolor the box itself.
        var warn = over ? Brush(Theme.Orange) : null;
        // These keys override the TextBox's border in each visual state; removing them lets theme
        // defaults apply again.
        foreach (var key in new[] { "TextControlBorderBrush", "TextControlBorderBrushPointerOver", "TextControlBorderBrushFocused" })
        {
            if (warn is not null) _name.Resources[key] = warn;
            else _name.Resources.Remove(key);
        }
        // The plain BorderBrush is set too, covering the state the resource keys do not reach.
        _name.BorderBrush = warn ?? Brush(Theme.Hairline);
        _tooLong.Text = editor.TooLong ?? "";
        _tooLong.Visibility = over ? Visibility.Visible : Visibility.Collapsed;

        _search.PlaceholderText = labels.SearchEmoji;
        _chatsHeading.Text = labels.Chats;
        // Spaces have no chat list, so its heading and scroller are hidden.
        _chatsHeading.Visibility = editor.IsSpace ? Visibility.Collapsed : Visibility.Visible;
        _chatsScroll.Visibility = editor.IsSpace ? Visibility.Collapsed : Visibility.Visible;
        // Chat rows and hidden-space rows are rebuilt on every Update from the snapshot.
        Chats(editor);
        Hidden(editor, labels);

        if (_save.Content is TextBlock sl) sl.Text = editor.SaveLabel;
        if (_cancel.Content is TextBlock cl) cl.Text = labels.Cancel;
        _save.IsEnabled = editor.CanSave;
        _save.Opacity = editor.CanSave ? 1.0 : 0.45;
        // Refilling moves the selection border to the emoji the core now reports.
        if (_pickerOpen) FillGrid();
        if (!opened) return;
        // Picker and focus are set once, on open.
        _pickerOpen = false;
        Picker(editor.Focus == FilterFocus.Emoji);
        // Deferred through the dispatcher so the rebuilt rows exist in the tree before focus is
        // set.
        DispatcherQueue.TryEnqueue(() =>
        {
            // With Chats focus, the first row's checkbox gets focus; if no row has one, focus
            // falls through to the name box below.
            if (editor.Focus == FilterFocus.Chats && _chats.Children.Count > 0
                && _chats.Children[0] is Grid first
                && first.Children.OfType<CheckBox>().FirstOrDefault() is { } box)
                box.Focus(FocusState.Programmatic);
            else if (editor.Focus != FilterFocus.Emoji) // reopen with focus=Name
            {
                _name.Focus(FocusState.Programmatic);
                _name.SelectionStart = _name.Text.Length; // caret to end
            }
        });
    }

    void Picker(bool open)
    {
        _pickerOpen = open;
        _picker.Visibility = open ? Visibility.Visible : Visibility.Collapsed;
        _emoji.BorderBrush = Brush(open ? Theme.Text : Colors.Transparent);
        if (!open) return;
        // An empty query returns every group, which is cached for later opens.
        if (_all.Length == 0) _all = EmojiCatalogue("");
        // The first group is selected by default, and only the first time.
        if (_group.Length == 0 && _all.Length > 0) _group = _all[0].Id;
        // Both the tabs and the grid are rebuilt each time the picker opens.
        Tabs();
        FillGrid();
    }

    /// <summary>
    /// Rebuilds the tab chips from the catalogue and highlights the chip for _group.
    /// </summary>
    void Tabs()
    {
        _tabs.Children.Clear();
        foreach (var group in _all)
        {
            string id = group.Id;
            // Chips share 346 px evenly; the Max guard avoids dividing by zero with an empty
            // catalogue.
            var chip = new Button
            {
                Width = 346.0 / System.Math.Max(1, _all.Length),
                Height = 26,
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(6),
                Background = Brush(id == _group ? Ink14 : Colors.Transparent),
                BorderThickness = new Thickness(0),
                Content = new TextBlock
                {
                    Text = group.Icon,
                    FontFamily = Emoji,
                    FontSize = 14,
                    HorizontalAlignment = HorizontalAlignment.Center
                },
            };
            GlassStates(chip);
            ToolTipService.SetToolTip(chip, group.Name);
            // Clearing the search also fires its TextChanged handler, which refills the grid,
            // before the explicit refill here.
            chip.Click += (_, _) => { _group = id; _search.Text = ""; Tabs(); FillGrid(); };
            _tabs.Children.Add(chip);
        }
    }

    /// <summary>
    /// Redraws the emoji grid: search results when there is a query, otherwise the selected tab's
    /// group.
    /// </summary>
    void FillGrid()
    {
        if (!_pickerOpen || _editor is null) return;
        _grid.Children.Clear();
        string query = _search.Text.Trim();
        // A non-empty query searches the catalogue across groups, and tabs are ignored until the
        // search is cleared.
        var groups = query.Length > 0 ? EmojiCatalogue(query) : _all.Where(g => g.Id == _group).ToArray();
        foreach (var group in groups)
        {
            _grid.Children.Add(Words(group.Name, 12, TextSecondary, 600));
            // The 36 px cells in 40 px slots leave the 4 px between them.
            var wrap = new VariableSizedWrapGrid { Orientation = Orientation.Horizontal, ItemWidth = 40, ItemHeight = 40 };
            foreach (string emoji in group.Emoji)
            {
                // The cell matching the snapshot's emoji gets a 2 px border.
                bool selected = emoji == _editor.Emoji;
                var cell = new Button
                {
                    Width = 36,
                    Height = 36,
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(8),
                    Background = Brush(Colors.Transparent),
                    BorderBrush = Brush(selected ? Theme.Text : Colors.Transparent),
                    BorderThickness = new Thickness(selected ? 2 : 0),
                    Content = new TextBlock
                    {
                        Text = emoji,
                        FontFamily = Emoji,
                        FontSize = 20,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    },
                };
                GlassStates(cell);
                cell.Click += (_, _) =>
                {
                    Sounds.Tap();
                    _core.Send(new FilterEmoji(emoji));
                    // The picker closes at once; the new emoji shows after the core replies
                    // through Update.
                    Picker(false);
                };
                wrap.Children.Add(cell);
            }
            _grid.Children.Add(wrap);
        }
    }

    /// <summary>
    /// Rebuilds the hidden-space rows, each with a Show button; the whole section collapses when
    /// there are none.
    /// </summary>
    void Hidden(FilterEditor editor, FilterLabels labels)
    {
        _hiddenHeading.Text = labels.HiddenSpaces;
        _hiddenSection.Visibility = editor.HiddenSpaces.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        _hidden.Children.Clear();
        foreach (var space in editor.HiddenSpaces)
        {
            // Copied per iteration so each Show button's lambda sends its own space Id.
            string id = space.Id;
            var row = new Grid { Height = 40, ColumnSpacing = 12 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var face = Face(space.Avatar, 28, true);
            face.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(face);
            var name = Words(space.Name, 15, Text);
            name.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            var show = Small(labels.Show, false, () => _core.Send(new ShowFilter(id)));
            show.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(show, 2);
            row.Children.Add(show);
            _hidden.Children.Add(row);
        }
    }

    /// <summary>
    /// Rebuilds one row per chat, with avatar, name and a checkbox that reflects the snapshot's
    /// Chosen flag.
    /// </summary>
    void Chats(FilterEditor editor)
    {
        _chats.Children.Clear();
        foreach (var chat in editor.Chats)
        {
            string room = chat.RoomId;
            var row = new Grid { Height = 40, ColumnSpacing = 12, Background = Brush(Colors.Transparent) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var face = Face(chat.Avatar, 28);
            face.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(face);
            var name = Words(chat.Name, 15, Text);
            name.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            // A click flips the box locally and sends the toggle; the next Update rebuilds the row
            // from the core's state.
            var box = new CheckBox { IsChecked = chat.Chosen, MinWidth = 0, Padding = new Thickness(0), VerticalAlignment = VerticalAlignment.Center };
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(box, chat.Name); // the checkbox carries the row's accessible name
            // Both the box and the row send the same toggle action; the row handler below skips
            // taps that land inside the box.
            box.Click += (_, _) => _core.Send(new FilterToggleChat(room));
            Grid.SetColumn(box, 2);
            row.Children.Add(box);
            row.Tapped += (_, e) =>
            { // the box handles its own hit; else toggle
                // Taps anywhere else on the row toggle the chat, so the whole row acts as the hit
                // target.
                if (!IsIn(e.OriginalSource as DependencyObject, box))
                { e.Handled = true; _core.Send(new FilterToggleChat(room)); }
            };
            _chats.Children.Add(row);
        }
    }

    /// Predicts the stored name: at most NameMax characters, so a reply can
    /// be matched against what was typed.
    string Cut(string name)
    {
        // With no editor open the name is left uncut; otherwise it is cut by Unicode scalar
        // values, so surrogate pairs stay whole, e.g. NameMax 3 turns abcd into abc.
        if (_editor is not { } e) return name;
        return string.Concat(name.EnumerateRunes().Take((int)e.NameMax).Select(r => r.ToString()));
    }

    static bool IsIn(DependencyObject? d, DependencyObject parent)
    {
        // Walks up the visual tree from the tapped element, returning true if it reaches parent or
        // is parent itself.
        for (var n = d; n is not null; n = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(n))
            if (n == parent) return true;
        return false;
    }
}
