/*
 * Starts the Android app and picks its mode from the launching intent. Without a Command extra it
 * shows the plain App. Otherwise it checks the Token extra, builds each service by hand and passes
 * them to App with the deserialized Command. Each helper is created once and shared by every
 * service that takes it.
 */
using Android.App;
using Android.OS;
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Constants;
using Fennotra.Native.Common.Services;
using Fennotra.Native.Services;
using Fennotra.NativeApp.BusinessLayer.Services;
using Fennotra.NativeApp.Common.Services;
using Fennotra.NativeApp.Droid.BusinessLayer.Services;
using Fennotra.NativeApp.Droid.Common.Services;
using Plugin.CurrentActivity;
using System.Net.Http;

namespace Fennotra.NativeApp.Droid
{
    /// <summary>
    /// The app's start. Launched by the web page with a "Command" extra (JSON of Command) and a
    /// "Token" extra it runs that command; launched with no command it shows MainPage.
    /// </summary>
    [Activity(Label = "Fennotra", MainLauncher = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Both initializations must run before LoadApplication or any Xamarin.Forms call,
            // including the dialog alerts.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            var commandJson = Intent.GetStringExtra("Command");
            if (commandJson == null)
            {
                LoadApplication(new App());
                return;
            }

            var dialogService = new DialogService();
            var hostingService = new HostingServiceDroid(this, dialogService);
            // A token equal to the last one recorded means this workflow already ran.
            if (!hostingService.IsValidWorkFlow(Intent.GetStringExtra("Token")))
            {
                // Finish closes the activity before any page loads.
                Finish();
                return;
            }
            var serializationUtilities = new SerializationUtilities();
            var loggerUtility = new LoggerUtility();
            var fileOperationUtility = new FileOperationUtility();
            // Requests go to FENNOTRA_SERVER_URL, or to the web server URL when that variable is
            // unset.
            var jdHttpClient = new JDHttpClient(new HttpClientWrapper(new HttpClient()), serializationUtilities, AppSettings.FennotraServerUrl);
            // The Command JSON is read without gzip, and malformed JSON throws here, inside
            // OnCreate.
            LoadApplication(new App(
                jdHttpClient,
                new DocumentServiceEx(jdHttpClient, hostingService, loggerUtility, fileOperationUtility),
                hostingService,
                new CompressionUtility(),
                serializationUtilities,
                loggerUtility,
                fileOperationUtility,
                serializationUtilities.Deserialize<Command>(commandJson, false),
                dialogService,
                new MailAPIDroid(dialogService, hostingService, loggerUtility),
                new FilePickerDroid(hostingService)));
        }
    }
}
