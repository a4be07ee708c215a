/*
 * Runs a check of notification delivery and shows one status row per check. The constructor and
 * the run-again button both call Run, which reads whether Windows allows this app's notifications
 * and sends RunPushCheck with that flag. Render rebuilds the body from Core.PushCheck: a busy
 * piece while it is null, otherwise the rows, an optional note, and the button's enabled state.
 * The button is added to the pane's own Children, not to Page, so it stays outside the page
 * content.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.Windows.AppNotifications;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
using Colors = Microsoft.UI.Colors;

namespace FenteLix.Screens;

/// <summary>Check that notifications work on this device.</summary>
internal sealed class PushCheckPane : ListPage
{
	private readonly Microsoft.UI.Xaml.Controls.Button _again;
	private readonly Microsoft.UI.Xaml.Controls.StackPanel _body = new() { Spacing = 8 };
	private readonly Microsoft.UI.Xaml.Controls.TextBlock _title = Title("");

	public PushCheckPane(AppCore core, MainView main) : base(core, main, new Core.Topic.PushCheck(), main.OpenSettings)
	{
		_title.Text = core.Word(l => l.CheckPush);
		Page.Children.Add(_title);
		Page.Children.Add(_body);

		_again = Pieces.Plastic(core.Word(l => l.RunAgain), false, Run, 50, true, 14);
		_again.VerticalAlignment = VerticalAlignment.Bottom;
		_again.HorizontalAlignment = HorizontalAlignment.Center;
		_again.Margin = new Thickness(24, 0, 24, 24);
		Children.Add(_again);

		// The run-again button sits at the bottom, so the page leaves room for it and the button
		// follows the page's width.
		Page.Margin = new Thickness(24, 68, 24, 98);
		SizeChanged += (_, _) => _again.Width = Page.Width;

		// The check is requested before the first render; if Core.PushCheck is still null then,
		// Render shows the busy piece.
		Run();
		Render();
	}

	/// <summary>
	/// The permission is read anew on every run, so a change in Windows settings between runs is
	/// picked up.
	/// </summary>
	private void Run() => Core.Send(new Core.Action.RunPushCheck(NotificationsAllowed()));

	/// <summary>Whether Windows lets this app show notifications; false when the setting can't be read.</summary>
	private static bool NotificationsAllowed()
	{
		try
		{
			return AppNotificationManager.Default.Setting == AppNotificationSetting.Enabled;
		}
		catch
		{
			// Any failure reading the setting counts as not allowed, so neither the constructor
			// nor a button click throws from here.
			return false;
		}
	}

	protected override bool Mine(Core.State state) => state is Core.State.PushCheck;

	protected override void Render()
	{
		_body.Children.Clear();

		var check = Core.PushCheck;
		if (check is null)
		{
			_body.Children.Add(Pieces.Busy());
			return;
		}
		_title.Text = check.Title;

		_body.Children.Add(Pieces.Section(Rows(check.Rows, Row)));

		// The note appears only when it is non-null and non-empty; its 16 side margin matches the
		// rows' padding.
		if (check.Note is { Length: > 0 } note)
		{
			var words = Pieces.Words(note, 13, Theme.TextSecondary, 400, 18, true);
			words.Margin = new Thickness(16, 0, 16, 0);
			_body.Children.Add(words);
		}

		// The button stays disabled while a check runs, so taps can't send another RunPushCheck; a
		// later Render with Running false turns it back on.
		_again.IsEnabled = !check.Running;
	}

	/// <summary>One check: its label, an optional detail under it, and a mark for its status.</summary>
	private static Microsoft.UI.Xaml.Controls.Grid Row(CheckRow row)
	{
		var grid = new Microsoft.UI.Xaml.Controls.Grid
		{
			Padding = new Thickness(16, 8, 16, 8),
			ColumnSpacing = 14,
			MinHeight = 48,
		};
		// The fixed 18-wide first column holds the status mark, so labels line up across rows
		// whichever mark shows.
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

		var text = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
		text.Children.Add(Pieces.Words(row.Label, 15, Theme.Text, 500, null, true));
		if (row.Detail is { Length: > 0 } detail)
			text.Children.Add(Pieces.Words(detail, 12, Theme.TextSecondary, 400, null, true));
		Microsoft.UI.Xaml.Controls.Grid.SetColumn(text, 1);
		grid.Children.Add(text);

		// Running shows paw prints; Ok, Failed and Skipped show icons in green, orange and
		// secondary text colour; any other status shows an 8 by 8 tertiary dot.
		FrameworkElement status = row.Status switch
		{
			CheckStatus.Running => new PawPrints(null, 6),
			CheckStatus.Ok => new FontIcon
			{
				Glyph = "\ue73e",
				FontFamily = Theme.Icons,
				FontSize = 14,
				Foreground = Theme.Brush(Theme.Green),
			},
			CheckStatus.Failed => new FontIcon
			{
				Glyph = "\ue711",
				FontFamily = Theme.Icons,
				FontSize = 13,
				Foreground = Theme.Brush(Theme.Orange),
			},
			CheckStatus.Skipped => new FontIcon
			{
				Glyph = "\ue738",
				FontFamily = Theme.Icons,
				FontSize = 13,
				Foreground = Theme.Brush(Theme.TextSecondary),
			},
			_ => new Ellipse { Width = 8, Height = 8, Fill = Theme.Brush(Theme.TextTertiary) },
		};
		status.VerticalAlignment = VerticalAlignment.Center;
		status.HorizontalAlignment = HorizontalAlignment.Center;
		// With no Grid.SetColumn call, the mark falls in column 0, the 18-wide slot.
		grid.Children.Add(status);

		return grid;
	}
}
