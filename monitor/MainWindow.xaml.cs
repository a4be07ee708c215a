using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using FenteLix.Models;
using FenteLix.ViewModels;
using FenteLix.Views;

namespace FenteLix;

/// <summary>
/// The board window. Everything it shows and does comes from the MainViewModel it is attached
/// to; the code here only does what needs the window: its place on the screen, the scroll
/// position, the viewport width, and the guard on close.
/// </summary>
public partial class MainWindow : Window
{
    private MainViewModel? _viewModel;

    public MainWindow()
    {
        InitializeComponent();
        WindowHelper.UseDarkTitleBar(this);
    }

    /// <summary>Called once by App, before Show, so the kept placement applies to the first show.</summary>
    public void Attach(MainViewModel viewModel)
    {
        _viewModel = viewModel;
        DataContext = viewModel;
        RestorePlacement(viewModel.Settings);
        viewModel.ScrollRequested += (x, y) =>
        {
            BoardScroll.ScrollToHorizontalOffset(x);
            BoardScroll.ScrollToVerticalOffset(y);
        };
        // ScrollChanged also reports viewport changes, from the first layout on.
        BoardScroll.ScrollChanged += (_, e) => viewModel.ViewportWidth = e.ViewportWidth;
        Closing += OnClosing;
    }

    private void Board_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // A press on a tile is handled by the tile, so this is a press on the empty board.
        _viewModel?.CancelLink();
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        if (_viewModel is null)
        {
            return;
        }
        if (!_viewModel.ConfirmDiscardChanges())
        {
            e.Cancel = true;
            return;
        }
        // Kept before Shutdown, which saves the settings.
        KeepPlacement(_viewModel.Settings);
        _viewModel.Shutdown();
    }

    /// <summary>
    /// The size and place of the last session. A place no longer on the screens (a monitor that
    /// went away) is dropped and the window opens centred.
    /// </summary>
    private void RestorePlacement(AppSettings settings)
    {
        var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
            SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
        if (settings.WindowWidth is { } width && settings.WindowHeight is { } height && width > 0 && height > 0)
        {
            Width = Math.Min(width, screen.Width);
            Height = Math.Min(height, screen.Height);
        }
        // The middle of the title bar must be on a screen, so the window can still be dragged.
        if (settings.WindowLeft is { } left && settings.WindowTop is { } top
            && screen.Contains(new Point(left + Width / 2, top + 10)))
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = left;
            Top = top;
        }
        if (settings.WindowMaximized)
        {
            WindowState = WindowState.Maximized;
        }
    }

    private void KeepPlacement(AppSettings settings)
    {
        // Maximized or minimized, the bounds to keep are the ones it returns to.
        var bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
        if (!bounds.IsEmpty)
        {
            settings.WindowLeft = bounds.Left;
            settings.WindowTop = bounds.Top;
            settings.WindowWidth = bounds.Width;
            settings.WindowHeight = bounds.Height;
        }
        settings.WindowMaximized = WindowState == WindowState.Maximized;
    }
}
