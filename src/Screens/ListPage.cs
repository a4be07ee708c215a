using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// <summary>
/// The shape every settings sub-page shares, laid out as RoomInfoPane is: a centred page in a
/// scroller over the ground, a back button at the top left, and one topic held while it is shown.
/// The page redraws when a state it calls its own arrives. Subclasses call Render themselves once
/// their own parts exist.
/// </summary>
internal abstract class ListPage : Grid, IDisposable
{
    readonly Topic _topic;
    bool _disposed;

    protected AppCore Core { get; }
    protected MainView Main { get; }

    /// The page's column; its width follows the pane, capped at 560 or at a MaxWidth of its own.
    protected StackPanel Page { get; } = new()
    {
        Spacing = 18,
        HorizontalAlignment = HorizontalAlignment.Center,
        Margin = new Thickness(24, 68, 24, 32),
    };

    protected ListPage(AppCore core, MainView main, Topic topic, System.Action back)
    {
        Core = core;
        Main = main;
        _topic = topic;
        Background = Theme.Brush(Theme.Ground);
        SizeChanged += (_, e) => Page.Width = Math.Max(0, Math.Min(560, e.NewSize.Width - 48));
        Children.Add(new ScrollViewer { Content = Page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        var button = Pieces.GlassCircle("\uE72B", core.Word(l => l.Back), () => { Closing(); back(); }, 44);
        button.Margin = new Thickness(12, 4, 12, 12);
        button.HorizontalAlignment = HorizontalAlignment.Left;
        button.VerticalAlignment = VerticalAlignment.Top;
        Children.Add(button);
        core.Hold(topic);
        core.Changed += OnChanged;
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        Core.Changed -= OnChanged;
        Core.Release(_topic);
    }

    void OnChanged(State state)
    {
        if (Mine(state)) Render();
    }

    /// Whether a pushed state is one this page draws.
    protected abstract bool Mine(State state);

    protected abstract void Render();

    /// Runs before the back button leaves the page.
    protected virtual void Closing() { }

    /// The page's heading.
    protected static Microsoft.UI.Xaml.Controls.TextBlock Title(string text) => Pieces.Words(text, 28, Theme.Text, 700);

    /// One row apiece, hairlined between.
    protected static StackPanel Rows<T>(IEnumerable<T> items, Func<T, UIElement> row)
    {
        var stack = new StackPanel();
        foreach (var item in items)
        {
            if (stack.Children.Count > 0) stack.Children.Add(Pieces.Hairline());
            stack.Children.Add(row(item));
        }
        return stack;
    }
}
