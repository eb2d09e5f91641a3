using System.Windows;

namespace SnapShot {
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
    }
}
