using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.XamlTypeInfo;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix;

/// <summary>
/// The rest of App (App.Constructor.cs): what a WinUI App.xaml would declare, done in code, as the
/// messenger has no XAML file. The controls' type information comes from WinUI's own provider;
/// the one app type that markup names, the scaled menu panel, is answered here.
/// </summary>
public partial class App : IXamlMetadataProvider
{
    readonly XamlControlsXamlMetaDataProvider _controls = new();
    readonly MenuPanelType _menuPanel = new(typeof(ScaledMenuItems), new MenuPanelType(typeof(Panel), null));
    MainWindow? _window;

    /// <summary>The dark theme, the standard control resources, and the app's palette over them;
    /// then the items panel that PopupScale gives menus at another interface scale.</summary>
    void InitializeComponent()
    {
        RequestedTheme = ApplicationTheme.Dark;
        Resources.MergedDictionaries.Add(new XamlControlsResources());
        Theme.Install(Resources);
        Resources["ScaledMenuPanel"] = (ItemsPanelTemplate)XamlReader.Load(
            """
            <ItemsPanelTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:kit="using:FenteLix.Kit">
              <kit:ScaledMenuItems/>
            </ItemsPanelTemplate>
            """);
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

    public IXamlType GetXamlType(Type type)
        => type == typeof(ScaledMenuItems) ? _menuPanel : _controls.GetXamlType(type);

    public IXamlType GetXamlType(string fullName)
        => fullName == typeof(ScaledMenuItems).FullName ? _menuPanel : _controls.GetXamlType(fullName);

    public XmlnsDefinition[] GetXmlnsDefinitions() => _controls.GetXmlnsDefinitions();
}

/// <summary>
/// What markup needs to know of ScaledMenuItems: a panel that is made with no arguments and has
/// no members of its own to set. Its base, Panel, is named only: the framework knows it itself.
/// </summary>
sealed class MenuPanelType(Type type, IXamlType? baseType) : IXamlType
{
    public IXamlType? BaseType => baseType;
    public IXamlType? BoxedType => null;
    public IXamlMember? ContentProperty => null;
    public string FullName => type.FullName!;
    public bool IsArray => false;
    public bool IsBindable => false;
    public bool IsCollection => false;
    public bool IsConstructible => type == typeof(ScaledMenuItems);
    public bool IsDictionary => false;
    public bool IsMarkupExtension => false;
    public IXamlType? ItemType => null;
    public IXamlType? KeyType => null;
    public Type UnderlyingType => type;
    public object ActivateInstance() => new ScaledMenuItems();
    public object CreateFromString(string input) => throw new NotSupportedException();
    public IXamlMember? GetMember(string name) => null;
    public void AddToMap(object instance, object key, object value) => throw new NotSupportedException();
    public void AddToVector(object instance, object value) => throw new NotSupportedException();
    public void RunInitializer() { }
}
