using System;
using System.Windows;
using System.Windows.Threading;
using FenteLix.Services;
using FenteLix.ViewModels;
using FenteLix.Views;

namespace FenteLix;

/// <summary>
/// Composition root. This is the only place where the services are built
/// and the main window is connected to its view-model —
/// there is no service locator and no dependency injection container.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// The event log. Created at start-up and disposed when the app closes.
    /// </summary>
    private EventLog? _log;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        DispatcherUnhandledException += OnUnhandledException;

        string? dataDirectory = null;
        string? importFile = null;
        // The loop stops one short of the end so every flag has a value after it. A flag given as
        // the last argument is ignored, and a repeated flag keeps its last value.
        for (var i = 0; i < e.Args.Length - 1; i++)
        {
            if (string.Equals(e.Args[i], "--data", StringComparison.OrdinalIgnoreCase))
            {
                dataDirectory = e.Args[i + 1];
            }
            else if (string.Equals(e.Args[i], "--import", StringComparison.OrdinalIgnoreCase))
            {
                importFile = e.Args[i + 1];
            }
        }

        // Only the default data folder is moved from where older versions kept it.
        if (dataDirectory == null)
        {
            LayoutStore.MigrateOldData(LayoutStore.OldDefaultRoot, LayoutStore.DefaultRoot);
        }

        var store = new LayoutStore(dataDirectory);
        var window = new MainWindow();
        _log = new EventLog(null, null, 10000);
        var viewModel = new MainViewModel(store, new DialogService(window), _log);
        window.Attach(viewModel);
        window.Show();
        viewModel.Start();

        if (importFile != null)
        {
            // Importing through the dispatcher, so the window is loaded and
            // connected to the view-model before the dialogs open.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => viewModel.ImportFile(importFile)));
        }
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Null if start-up failed before the log was created.
        _log?.Dispose();
        base.OnExit(e);
    }

    /// <summary>An error nobody caught: it is logged and shown, and the app goes on.</summary>
    private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        e.Handled = true;
        _log?.Write(LogLevel.Errors, "ERROR", e.Exception.GetType().Name + ": " + e.Exception.Message, "", "", "", null);
        MessageBox.Show(e.Exception.Message, "FENTELIX — ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
    }
}
