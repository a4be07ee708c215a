/*
 * Builds a side panel that shows a model card and a grouped chat history from a RabbitState, and
 * can swap that content for a "leave out" list of rooms. Render stores the latest state in _drawn
 * and Draw rebuilds every control from it; the card's open flag and the leave-out flag live in
 * fields, so they survive redraws. Showing the leave-out list holds a topic on AppCore and hiding
 * it releases that topic, while core Changed events rebuild the list as its data arrives. User
 * taps go back to the core as Action messages, and the new-chat button raises the NewChat event.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Action = FenteLix.Core.Action;

namespace FenteLix.Screens;

internal sealed class RabbitSideMenu : Grid
{
	readonly AppCore _core;
	readonly StackPanel _content = new() { Spacing = 10 };
	readonly StackPanel _leaveOut = new() { Spacing = 10, Visibility = Visibility.Collapsed };
	readonly Border _newChat = new() { Padding = new(20, 12, 20, 20) };
	/// <summary>
	/// Kept outside the state, so the card stays expanded or collapsed across Render calls.
	/// </summary>
	bool _cardOpen;
	/// <summary>
	/// True while the leave-out panel is shown and its topic is held; ShowLeaveOut is the only
	/// writer.
	/// </summary>
	bool _leaving;
	/// <summary>
	/// Last rendered state; Draw and the toggle handlers read it.
	/// </summary>
	RabbitState? _drawn;

	public event System.Action? NewChat;

	public RabbitSideMenu(AppCore core)
	{
		_core = core;
		Background = Theme.Brush(Theme.Surface);
		BorderBrush = Theme.Brush(Theme.Hairline);
		BorderThickness = new(1, 0, 0, 0);

		var root = new StackPanel { Padding = new(20, 86, 20, 24) };
		root.Children.Add(_content);
		root.Children.Add(_leaveOut);
		RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
		RowDefinitions.Add(new() { Height = GridLength.Auto });
		Children.Add(new ScrollViewer { Content = root, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
		Grid.SetRow(_newChat, 1);
		Children.Add(_newChat);

		// Removing before adding keeps a single subscription if Loaded fires more than once.
		Loaded += (_, _) => { _core.Changed -= OnChanged; _core.Changed += OnChanged; };
		// Leaving the visual tree also releases a held leave-out topic.
		Unloaded += (_, _) => { _core.Changed -= OnChanged; if (_leaving) ShowLeaveOut(false); };
	}

	void OnChanged(State state)
	{
		// Rebuilds the list only while it is on screen, for example once data first arrives after
		// the busy indicator.
		if (state is State.RabbitLeaveOut && _leaving) LeaveOut();
	}

	public void Closed()
	{
		if (_leaving) ShowLeaveOut(false);
	}

	public void Render(RabbitState rabbit)
	{
		// Skips a rebuild when the menu is deeply equal by Structural and the labels are equal, so
		// repeated identical states don't recreate controls.
		if (_drawn is { } before && Structural.Equal(before.Menu, rabbit.Menu) && before.Labels.Equals(rabbit.Labels)) return;
		_drawn = rabbit;
		Draw();
	}

	void Draw()
	{
		if (_drawn is not { } rabbit) return;
		var menu = rabbit.Menu;
		_newChat.Child = Pieces.Plastic(rabbit.Labels.NewChat, true, () => NewChat?.Invoke());
		_content.Children.Clear();
		_content.Children.Add(Title(menu.ModelTitle));
		_content.Children.Add(ModelCard(menu.Model));
		var history = Title(menu.HistoryTitle);
		history.Margin = new(0, 18, 0, 0);
		_content.Children.Add(history);
		// An empty history shows only the empty text, and the early return leaves out any group
		// headings.
		if (menu.History.Length == 0)
		{
			_content.Children.Add(Pieces.Words(menu.HistoryEmpty, 15, Theme.TextSecondary, 400, wrap: true));
			return;
		}
		foreach (var group in menu.History)
		{
			var label = Pieces.Heading(group.Title);
			label.Margin = new(4, 8, 0, 0);
			_content.Children.Add(label);
			var rows = new StackPanel { Spacing = 2 };
			foreach (var row in group.Rows) rows.Children.Add(HistoryRow(row));
			_content.Children.Add(rows);
		}
	}

	static Microsoft.UI.Xaml.Controls.TextBlock Title(string text) => Pieces.Words(text, 28, Theme.Text, 700);

	Grid HistoryRow(RabbitHistoryRow row)
	{
		var grid = new Grid
		{
			Padding = new(12, 10, 12, 10),
			ColumnSpacing = 10,
			CornerRadius = new(12),
			Background = row.Selected ? Theme.SelectedRow() : Theme.Brush(Colors.Transparent),
		};
		grid.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
		var title = Pieces.Words(row.Title, 15, Theme.Text, 500);
		title.TextTrimming = TextTrimming.CharacterEllipsis;
		title.VerticalAlignment = VerticalAlignment.Center;
		grid.Children.Add(title);
		var time = Pieces.Words(row.Time, 13, Theme.TextSecondary);
		time.VerticalAlignment = VerticalAlignment.Center;
		Grid.SetColumn(time, 1);
		grid.Children.Add(time);
		Pieces.Tappable(grid, () => _core.Send(new Action.RabbitOpen(row.RoomId)));
		return grid;
	}

	Border ModelCard(RabbitModel model)
	{
		var stack = new StackPanel();
		var top = new Grid { Padding = new(16, 12, 14, 12), ColumnSpacing = 12, Background = Theme.Brush(Colors.Transparent) };
		top.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
		top.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
		var words = new StackPanel { Spacing = 2 };
		words.Children.Add(Pieces.Words(model.Name, 17, Theme.Text, 600));
		words.Children.Add(Pieces.Words(model.Place, 13, Theme.TextSecondary));
		top.Children.Add(words);
		var chev = Pieces.Glyph(_cardOpen ? "\uE70E" : "\uE70D", 12, Theme.TextSecondary);
		chev.VerticalAlignment = VerticalAlignment.Center;
		Grid.SetColumn(chev, 1);
		top.Children.Add(chev);
		// Flips the card and redraws everything from the stored state, since there is no partial
		// update.
		Pieces.Tappable(top, () => { _cardOpen = !_cardOpen; Draw(); });
		stack.Children.Add(top);

		if (_cardOpen)
		{
			if (model.RemoveDownload is { } remove)
			{
				stack.Children.Add(Pieces.Hairline(false));
				stack.Children.Add(Pieces.TapRow(remove, null, Theme.Text, () => _core.Send(new Action.RabbitRemoveDownload())));
			}
			stack.Children.Add(Pieces.Hairline(false));
			stack.Children.Add(SmallHeading(model.ReadsTitle));
			var everywhere = Pieces.TapRow(model.AllChats, null, Theme.Text, null);
			var check = Pieces.Glyph("\uE73E", 14, Theme.Text);
			check.VerticalAlignment = VerticalAlignment.Center;
			Grid.SetColumn(check, 2);
			everywhere.Children.Add(check);
			stack.Children.Add(everywhere);
			var leaveOut = Pieces.TapRow(model.LeaveOut, null, Theme.Text, () => ShowLeaveOut(true),
				model.LeftOutCount.Length > 0 ? model.LeftOutCount + "  ›" : "›");
			stack.Children.Add(leaveOut);
			var note = Pieces.Words(model.ReadsNote, 12, Theme.TextSecondary, 400, wrap: true);
			note.Margin = new(16, 2, 16, 10);
			stack.Children.Add(note);
			stack.Children.Add(Pieces.Hairline(false));
			stack.Children.Add(SmallHeading(model.MoreTitle));
			var toggle = Pieces.Switch(model.SuggestionsOn, model.Suggestions);
			// A message is sent only when the switch differs from the last drawn value, so setting
			// it to the state's own value sends nothing; with no drawn state the fallback equals
			// IsOn and nothing is sent.
			toggle.Toggled += (_, _) => { if (toggle.IsOn != (_drawn?.Menu.Model.SuggestionsOn ?? toggle.IsOn)) _core.Send(new Action.RabbitSetSuggestions(toggle.IsOn)); };
			stack.Children.Add(Pieces.ControlRow(model.Suggestions, toggle));
			stack.Children.Add(Pieces.TapRow(model.ClearHistory, null, Theme.Orange, () => _core.Send(new Action.RabbitClearHistory())));
		}
		return new Border
		{
			Child = stack,
			CornerRadius = new(20),
			Background = Theme.Brush(Theme.SurfaceRaised),
			BorderBrush = Theme.Brush(Theme.Hairline),
			BorderThickness = new(1),
		};
	}

	static Microsoft.UI.Xaml.Controls.TextBlock SmallHeading(string text)
	{
		var block = Pieces.Heading(text);
		block.Margin = new(16, 12, 16, 2);
		return block;
	}

	void ShowLeaveOut(bool on)
	{
		// Repeated calls with the same value return at once, so Hold and Release stay paired one
		// to one.
		if (on == _leaving) return;
		_leaving = on;
		// The topic is held only while the panel is visible.
		if (on) _core.Hold(new Topic.RabbitLeaveOut()); else _core.Release(new Topic.RabbitLeaveOut());
		_content.Visibility = on ? Visibility.Collapsed : Visibility.Visible;
		_leaveOut.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
		_newChat.Visibility = on ? Visibility.Collapsed : Visibility.Visible;
		if (on) LeaveOut();
	}

	void LeaveOut()
	{
		_leaveOut.Children.Clear();
		var back = Pieces.GlassCircle("\uE72B", _drawn?.Labels.Back ?? "", () => ShowLeaveOut(false));
		back.HorizontalAlignment = HorizontalAlignment.Left;
		_leaveOut.Children.Add(back);
		// Until the core has leave-out data, only the back button and a busy indicator are shown.
		if (_core.RabbitLeaveOut is not { } state) { _leaveOut.Children.Add(Pieces.Busy()); return; }

		_leaveOut.Children.Add(Title(state.Title));
		_leaveOut.Children.Add(Pieces.Words(state.Note, 12, Theme.TextSecondary, 400, wrap: true));
		var rows = new StackPanel();
		foreach (var row in state.Rows)
		{
			// Locked rows display as switched on and are disabled, whatever LeftOut holds.
			var toggle = Pieces.Switch(row.LeftOut || row.Locked, row.Name);
			toggle.IsEnabled = !row.Locked;
			if (row.Locked) toggle.Opacity = 0.5;
			// The id is copied for the closure; the handler sends only when the new value differs
			// from the row's state, so a redraw that sets the same value is silent.
			var id = row.RoomId;
			toggle.Toggled += (_, _) => { if (!row.Locked && toggle.IsOn != row.LeftOut) _core.Send(new Action.RabbitLeaveOut(id, toggle.IsOn)); };
			var line = Pieces.PersonRow(row.Avatar, row.Name, null, null, toggle);
			line.Padding = new(4, 8, 0, 8);
			rows.Children.Add(line);
		}
		_leaveOut.Children.Add(rows);
	}
}
