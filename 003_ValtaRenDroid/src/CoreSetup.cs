/*
 * MvvmCross Android setup that fills the service container early in startup and supplies the Forms
 * page presenter. InitializeFirstChance registers the platform, localization, reachability,
 * biometric and encrypted SQLite configuration singletons. It reads database and certificate
 * options from the configuration settings singleton, which must already be registered.
 * CreateViewPresenter builds a subclassed Forms presenter that hands the root navigation page to
 * the shared App once the platform is initialized.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Android.Content;
using MvvmCross.Droid.Platform;
using ValtaRen.Core;
using MvvmCross.Forms.Droid.Presenters;
using MvvmCross.Droid.Views;
using MvvmCross.Forms.Core;
using Xamarin.Forms;
using MvvmCross.Core.Views;
using ValtaRen.Droid.Core.Services;
using ValtaRen.Core.Interfaces;
using Plugin.Fingerprint;
using Plugin.CurrentActivity;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using ValtaRen.Core.Security.Interfaces;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Services.SQLite;

namespace ValtaRen.Droid
{
    public abstract class CoreSetup : MvxAndroidSetup
    {
        public CoreSetup(Context applicationContext)
            : base(applicationContext)
        {
        }

        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();

            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);

            // These singletons are registered in InitializeFirstChance so they are in the
            // container before MvvmCross creates the app and its view models.
            Mvx.RegisterSingleton<IPlatform>(new PlatformService());
			Mvx.RegisterSingleton<ILocalizeService>(new LocalizeService());

			Mvx.RegisterSingleton<IReachability>(new Reachability(ApplicationContext, "http://www.bing.com"));
			Mvx.RegisterSingleton<IBiometricService>(new BiometricService());

			// SQlite (on encrypted database)
			Mvx.RegisterSingleton<ISQLiteConnectionSecureConfiguration>(new SQLiteConnectionSecureConfiguration()
			{
				Dbfile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "myDatabaseAndroid.db3"),
				KeySeed = Mvx.GetSingleton<IConfigurationSettings>().DatabaseKeySeed,
				DbFileCopyPath = "/sdcard/myDatabaseAndroid.db3"

			});

			if (Mvx.GetSingleton<IConfigurationSettings>().AcceptInvalidCertificates)
			{
				ServicePointManager.ServerCertificateValidationCallback += delegate (object sender, X509Certificate cert,
				X509Chain chain, SslPolicyErrors sslPolicyErrors)
				{
					return sslPolicyErrors == SslPolicyErrors.None;
				};
			}
		}

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override IMvxApplication CreateApp()
        {
            return new MvxApp();
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new MyMvxFormsDroidPagePresenter();
            // The same instance is also registered as IMvxViewPresenter, so resolving either
            // presenter interface yields the object the activity later gives the App to.
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);

            return presenter;
        }

        /// <summary>
        /// Derives from MvxFormsDroidPagePresenter so the activity's cast of the resolved presenter
        /// to that type succeeds.
        /// </summary>
        public class MyMvxFormsDroidPagePresenter : MvxFormsDroidPagePresenter
        {
            public MyMvxFormsDroidPagePresenter()
                : base()
            {
            }

            public MyMvxFormsDroidPagePresenter(MvxFormsApplication mvxFormsApp)
                : base(mvxFormsApp)
            {
            }

            protected override void CustomPlatformInitialization(NavigationPage mainPage)
            {
                base.CustomPlatformInitialization(mainPage);

                // Runs after the base initialization, so App.OnInitMainPage receives the root
                // NavigationPage once the platform has set it up.
                ValtaRen.Core.App.OnInitMainPage(mainPage);
            }
        }
    }
}
