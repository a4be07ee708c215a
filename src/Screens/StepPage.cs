/*
 * Provides the shared layout for the step screens: a centred column, at most 400 wide, holding the
 * mark, title, body, error line and a Steps panel, all inside a vertical scroller. Subclasses call
 * Header to set the text and fill Steps with their own controls. Header hides the body and error
 * lines when they are empty, and Busy makes the paw-prints indicator the subclasses place in
 * Steps.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Host;
using FenteLix.Kit;
using Theme = FenteLix.Kit.Theme;
using Pieces = FenteLix.Kit.Pieces;

namespace FenteLix.Screens;

/// <summary>The single page sign-in and verification share: the rabbit's mark above a
/// heading, a line of body copy and whatever steps the view is on.</summary>
internal class StepPage : Grid
{
    /// <summary>
    /// Subclasses send their actions and look up their words through this.
    /// </summary>
    protected readonly AppCore Core;
    protected readonly RabbitMark Mark;
    /// <summary>
    /// Subclasses clear and refill this panel for each step.
    /// </summary>
    protected readonly StackPanel Steps = new() { Spacing = 12 };

    private readonly TextBlock _title = Pieces.Words("", 28, Theme.Text, weight: 700);
    private readonly TextBlock _body = Pieces.Words("", 16, Theme.TextSecondary,
        lineHeight: 22);
    private readonly TextBlock _error = Pieces.Words("", 15, Theme.Orange, weight: 500);

    protected StepPage(AppCore core)
    {
        Core = core;
        StackPanel column = new()
        {
            Spacing = 12,
            MaxWidth = 400,
            Margin = new Thickness(24, 48, 24, 48),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        RabbitMark.EntrancePending = true;
        Mark = new RabbitMark(84) { HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(0, 0, 0, 12) };
        // All three text lines are centred to match the centred mark.
        foreach (TextBlock text in new[] { _title, _body, _error })
        {
            text.TextAlignment = TextAlignment.Center;
        }
        column.Children.Add(Mark);
        column.Children.Add(_title);
        column.Children.Add(_body);
        column.Children.Add(_error);
        column.Children.Add(Steps);
        // This top margin adds to the column's 12 spacing, so the steps sit further below the
        // error line than the text lines sit from each other.
        Steps.Margin = new Thickness(0, 12, 0, 0);
        // The column scrolls when the window is too short for it, and the scroll bar shows only
        // when needed.
        Children.Add(new ScrollViewer { Content = column,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
    }

    /// <summary>
    /// A null or empty error clears the line and collapses it; an empty body collapses too, so
    /// neither leaves a gap.
    /// </summary>
    protected void Header(string title, string body, string? error)
    {
        _title.Text = title;
        _body.Text = body;
        _body.Visibility = body.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        _error.Text = error ?? "";
        _error.Visibility = error != null && error.Length > 0
            ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Each call returns a new indicator, since one element can sit in only one panel at a time.
    /// </summary>
    protected static PawPrints Busy() => new()
    {
        HorizontalAlignment = HorizontalAlignment.Center,
        Margin = new Thickness(0, 4, 0, 4),
    };
}
