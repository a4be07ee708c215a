/*
 * Shows the archived chats list, built from Core.Archived each time Render runs, and it is called
 * once at the end of the constructor. The base ListPage is given the Archived topic and
 * main.OpenSettings, and Mine picks which core states belong to this pane. While Core.Archived is
 * null, the pane hides the count and shows a busy piece. An empty Rows array shows a centred
 * headline and body. Otherwise each row carries a context menu whose single item sends
 * UnarchiveChat for that room.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>Your archived chats.</summary>
internal sealed class ArchivedPane : ListPage
{
	private readonly Microsoft.UI.Xaml.Controls.TextBlock _title = Title("");
	private readonly Microsoft.UI.Xaml.Controls.TextBlock _count = Pieces.Words("", 15, Theme.TextSecondary);
	private readonly Microsoft.UI.Xaml.Controls.StackPanel _rows = new();

	public ArchivedPane(AppCore core, MainView main) : base(core, main, new Core.Topic.Archived(), main.OpenSettings)
	{
		// The title is seeded from Settings so the header isn't blank before the archived data
		// arrives; it falls back to "" when Settings is null.
		_title.Text = core.Settings?.Archived.Title ?? "";
		var header = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 2 };
		header.Children.Add(_title);
		header.Children.Add(_count);
		Page.Children.Add(header);
		Page.Children.Add(_rows);
		Render();
	}

	protected override bool Mine(Core.State state) => state is Core.State.Archived;

	protected override void Render()
	{
		// Clearing first makes repeated renders replace the rows instead of appending a second
		// copy.
		_rows.Children.Clear();
		var archived = Core.Archived;
		if (archived is null)
		{
			_count.Visibility = Visibility.Collapsed;
			_rows.Children.Add(Pieces.Busy());
			return;
		}

		_title.Text = archived.Title;
		_count.Text = archived.Count;
		// An empty count string collapses the line so it takes no space under the title.
		_count.Visibility = archived.Count.Length > 0 ? Visibility.Visible : Visibility.Collapsed;

		if (archived.Rows.Length == 0)
		{
			_rows.Children.Add(EmptyState(archived.EmptyTitle, archived.EmptyBody));
			return;
		}

		foreach (var row in archived.Rows)
		{
			var view = Main.List.Row(row, 0);
			// Each flyout captures its own row's RoomId, so the item unarchives only that chat.
			view.ContextFlyout = Menu(row.RoomId, archived.Unarchive);
			_rows.Children.Add(view);
		}
	}

	private MenuFlyout Menu(string roomId, string unarchive)
	{
		var flyout = new MenuFlyout();
		var item = new MenuFlyoutItem
		{
			Text = unarchive,
			Icon = new FontIcon { Glyph = Glyphs.Unarchive, FontFamily = Theme.Icons },
		};
		// The pane doesn't remove the row itself; the list changes only when Render runs again
		// with new data.
		item.Click += (_, _) => Core.Send(new Core.Action.UnarchiveChat(roomId));
		flyout.Items.Add(item);
		return flyout;
	}

	/// <summary>The empty state: a bigger headline above a softer body.</summary>
	private static StackPanel EmptyState(string title, string body)
	{
		// The 48 top margin drops the empty message below the header.
		var panel = new StackPanel
		{
			Spacing = 6,
			Margin = new Thickness(0, 48, 0, 0),
			HorizontalAlignment = HorizontalAlignment.Center,
		};

		var headline = Pieces.Words(title, 17, Theme.Text, 600, null, true);
		headline.TextAlignment = TextAlignment.Center;
		headline.HorizontalAlignment = HorizontalAlignment.Center;
		panel.Children.Add(headline);

		var text = Pieces.Words(body, 15, Theme.TextSecondary, 400, null, true);
		text.TextAlignment = TextAlignment.Center;
		text.HorizontalAlignment = HorizontalAlignment.Center;
		panel.Children.Add(text);

		return panel;
	}
}
