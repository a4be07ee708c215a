using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.XamlTypeInfo;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix;

/// <summary>
/// The rest of App (App.2.xaml.cs): what a WinUI App.xaml would declare, done in code, as the
/// messenger has no XAML file. The controls' type information comes from WinUI's own provider.
/// </summary>
public partial class App : IXamlMetadataProvider
{
    readonly XamlControlsXamlMetaDataProvider _controls = new();
    MainWindow? _window;

    /// <summary>The dark theme, the standard control resources, and the app's palette over them.</summary>
    void InitializeComponent()
    {
        RequestedTheme = ApplicationTheme.Dark;
        Resources.MergedDictionaries.Add(new XamlControlsResources());
        Theme.Install(Resources);
    }

    /// <summary>
    /// Creates the window once the resources are in place. A start at login or for a quiet
    /// toast action stays hidden (MainWindow reports it as background); a demo always shows.
    /// </summary>
    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        var options = Program.Options;
        _window = new MainWindow(options);
        bool hidden = options.Demo is null && options.Shot is null
            && (Startup.StartedAtLogin(Environment.GetCommandLineArgs()) || Activation.Quiet);
        if (!hidden)
            _window.Activate();
    }

    public IXamlType GetXamlType(Type type) => _controls.GetXamlType(type);

    public IXamlType GetXamlType(string fullName) => _controls.GetXamlType(fullName);

    public XmlnsDefinition[] GetXmlnsDefinitions() => _controls.GetXmlnsDefinitions();
}
