using System.Windows;

namespace elvito
{
    /// <summary>
    /// Interaction logic for App.xaml: the program's start, which opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
