/*
 * Lists the app's open-source licences from Core.Licences as one section of tappable rows, each
 * opening the library's URL. The constructor seeds the title from Settings and calls Render once.
 * Render clears and rebuilds the body each time, showing a busy piece and hiding the intro while
 * Core.Licences is null. Row depends only on its arguments, so it can stay static.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>The open-source licences behind the app.</summary>
internal sealed class LicencesPane : ListPage
{
	private readonly Microsoft.UI.Xaml.Controls.TextBlock _title = Title("");
	private readonly Microsoft.UI.Xaml.Controls.TextBlock _intro = Pieces.Words("", 13, Theme.TextSecondary, 400, 18, true);
	private readonly Microsoft.UI.Xaml.Controls.StackPanel _body = new();

	public LicencesPane(AppCore core, MainView main) : base(core, main, new Core.Topic.Licences(), main.OpenSettings)
	{
		_title.Text = core.Settings?.Licences ?? "";
		var header = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 6 };
		header.Children.Add(_title);
		header.Children.Add(_intro);
		Page.Children.Add(header);
		Page.Children.Add(_body);
		Render();
	}

	protected override bool Mine(Core.State state) => state is Core.State.Licences;

	protected override void Render()
	{
		_body.Children.Clear();

		var licences = Core.Licences;
		if (licences is null)
		{
			_intro.Visibility = Visibility.Collapsed;
			_body.Children.Add(Pieces.Busy());
			return;
		}

		_title.Text = licences.Title;
		_intro.Text = licences.Intro;
		// An empty intro is collapsed so it leaves no gap under the title.
		_intro.Visibility = licences.Intro.Length > 0 ? Visibility.Visible : Visibility.Collapsed;

		// Rows maps every entry through Row, and the whole list is wrapped in a single section.
		_body.Children.Add(Pieces.Section(Rows(licences.Entries, e => Row(e.Name, e.Notice, e.Licence, e.Url, e.UsedFor))));
	}

	/// <summary>One library: its name, notice and licence; tapping it opens its page.</summary>
	private static Microsoft.UI.Xaml.Controls.Grid Row(string name, string notice, string licence, string url, string usedFor)
	{
		// The transparent background lets the whole row take pointer input, not just its text and
		// arrow.
		var grid = new Microsoft.UI.Xaml.Controls.Grid
		{
			Padding = new Thickness(16, 10, 16, 10),
			ColumnSpacing = 12,
			MinHeight = 48,
			Background = Theme.Brush(Colors.Transparent),
		};
		// The star column gives the text all the width the arrow doesn't need, and the auto column
		// fits the arrow.
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

		var text = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
		text.Children.Add(Pieces.Words(name, 15, Theme.Text, 500));
		// The notice and licence share one line joined by a middle dot, as "notice · licence".
		text.Children.Add(Pieces.Words($"{notice} · {licence}", 12, Theme.TextSecondary, 400, null, true));
		// The usedFor line is only added when non-empty, so rows without it stay two lines high.
		if (usedFor.Length > 0)
			text.Children.Add(Pieces.Words(usedFor, 12, Theme.TextTertiary, 400, null, true));

		grid.Children.Add(text);

		// The outward arrow marks the row as a link.
		var arrow = Pieces.Words("↗", 14, Theme.TextSecondary);
		arrow.VerticalAlignment = VerticalAlignment.Center;
		Microsoft.UI.Xaml.Controls.Grid.SetColumn(arrow, 1);
		grid.Children.Add(arrow);

		// Screen readers get the name and licence joined by a comma, for example "Foo, MIT".
		AutomationProperties.SetName(grid, $"{name}, {licence}");
		Pieces.Tappable(grid, () => ShellView.OpenLink(url, false), null); return grid;
	}
}
