// Stand-in for Xamarin.Forms' Android platform: Forms.Init installs what Xamarin.Forms needs to
// run, LoadApplication starts the app and shows its pages, and alerts and action sheets become
// prompts on the phone. Nothing is drawn: stubs/Device prints the pages as text.
using System.Reflection;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object Subscriber = new();

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, async (page, alert) =>
                alert.SetResult(await Phone.Ask(alert.Title, alert.Message, alert.Accept, alert.Cancel) == alert.Accept));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, async (page, sheet) =>
                sheet.SetResult(await Phone.Ask(sheet.Title, null, [sheet.Destruction, .. sheet.Buttons, sheet.Cancel])));
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Only what the app's pages call works; the rest is not supported.</summary>
        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Phone.OnMainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light in this stub, whereas Xamarin.Forms on Android reports the device's
            /// current theme.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size switch { NamedSize.Micro => 10, NamedSize.Medium => 17, NamedSize.Large => 22, _ => 14 };
            public Color GetNamedColor(string name) => Color.Default;
            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                Task.Delay(interval).ContinueWith(_ => Phone.Post(() => { if (callback()) StartTimer(interval, callback); }));
            public void QuitApplication() => Phone.EndApp();
            /// <summary>
            /// Returns the offered constraints instead of measuring a native view, so every view
            /// here measures as all the space it is given.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(new Size(widthConstraint, heightConstraint));
            /// <summary>
            /// These throw in this stub, whereas Xamarin.Forms on Android gives a ticker, hashes, a
            /// stream and isolated storage, and opens the URI.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>Makes the app current, starts it and shows its main page.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
            Show(application.MainPage);
        }

        static void Show(Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                navigationPage.CurrentPage.IsPlatformEnabled = true;
                navigationPage.Pushed += (sender, e) => Show(e.Page);
            }
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }
    }
}
