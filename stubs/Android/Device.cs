// The device, not a library's API: starts an app as Android does and lets a host or a test drive it (back key,
// leaving and coming back) and look at the Xamarin.Forms pages on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Page = Xamarin.Forms.Page;

namespace Stubs
{
    public static class Device
    {
        public static Application Application { get; private set; }
        public static Activity Activity { get; private set; }

        /// <summary>Creates the app's [Application] and calls OnCreate, then takes its main launcher activity through
        /// OnCreate, OnStart and OnResume, on the main thread.</summary>
        public static void Launch(Assembly app)
        {
            HttpClient.DefaultProxy = network;
            MainThread.Instance.MarkIdleWorkers();
            MainThread.Instance.Run(() => Start(app));
        }

        static void Start(Assembly app)
        {
            // The phone's language.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");
            var types = app.GetTypes();
            Application = (Application)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Application.OnCreate();
            Activity = (Activity)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            Activity.Application = Application;
            Activity.OnCreate(null);
            Activity.OnStart();
            Activity.OnResume();
        }

        /// <summary>The phone's network: while Phone.Online is off, the app's HTTP calls (through HttpClient's default
        /// proxy) go to a loopback port that refuses them, as they fail on a phone without network.</summary>
        class Network : IWebProxy
        {
            readonly Socket refusing = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            public Network() => refusing.Bind(new IPEndPoint(IPAddress.Loopback, 0));

            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => new Uri("http://" + refusing.LocalEndPoint);
            public bool IsBypassed(Uri host) => Phone.Online;
        }

        static readonly Network network = new Network();

        /// <summary>The back key; when the activity finishes, it is paused, stopped and destroyed.</summary>
        public static void Back() => MainThread.Instance.Run(() =>
        {
            Activity.OnBackPressed();
            if (Activity.IsFinishing)
            {
                Activity.OnPause();
                Activity.OnStop();
                Activity.OnDestroy();
            }
        });

        /// <summary>The user leaves the app (home key).</summary>
        public static void Pause() => MainThread.Instance.Run(() =>
        {
            Activity.OnPause();
            Activity.OnStop();
        });

        /// <summary>The user comes back to the app.</summary>
        public static void Resume() => MainThread.Instance.Run(() =>
        {
            Activity.OnStart();
            Activity.OnResume();
        });

        public static bool WaitIdle(int timeoutMilliseconds = 30000) => MainThread.Instance.WaitIdle(timeoutMilliseconds);

        // Read these on the main thread (MainThread.Instance.Run) while the app may be working.
        public static Page MainPage => Xamarin.Forms.Application.Current?.MainPage;
        public static IReadOnlyList<Page> ModalStack => MainPage?.Navigation.ModalStack ?? new List<Page>();

        /// <summary>The pages on the screen, from the top modal page (or MainPage) down to the page the user sees.</summary>
        public static IReadOnlyList<Page> ShownPages => (Activity as FormsAppCompatActivity)?.Pages?.Shown ?? new List<Page>();

        public static Page CurrentPage => ShownPages.LastOrDefault();

        /// <summary>The navigation stack that the page the user sees belongs to.</summary>
        public static IReadOnlyList<Page> NavigationStack => CurrentPage?.Navigation.NavigationStack ?? new List<Page>();
    }
}
