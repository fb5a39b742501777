using Fennotra.NativeApp.Common.Interfaces;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fennotra.NativeApp.Common.Services
{
    /// <summary>
    /// Messages as alerts on the app's current main page.
    /// </summary>
    public class DialogService : IDialogService
    {
        public Task ShowMessageBox(string message)
        {
            return Application.Current.MainPage.DisplayAlert("Fennotra", message, "OK");
        }
    }
}
