using System.Windows;

namespace can3DInstall;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
}
