/*
 * Application constructor; loads the XAML-defined application resources and components.
 */
using FenteLix.Kit;

namespace FenteLix;

public partial class App : Application
{
    public App() => InitializeComponent();
}
