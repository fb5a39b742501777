using Xamarin.Forms;

namespace Fennotra.NativeApp
{
    /// <summary>
    /// Shown when the app is launched without a command.
    /// </summary>
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
