/*
 * Base host activity that boots MvvmCross and Xamarin.Forms, wires the platform plugins and keeps
 * a session timeout. OnCreate follows a fixed order: MvvmCross setup first, then the Forms plugins
 * and analytics, then the App is loaded and handed to the presenter taken from the container.
 * OnStop stamps a shared static time, and OnStart compares it with a 120-second limit before
 * sending a disconnect message.
 */
using System;
using Android.OS;
using Android.Runtime;
using Rg.Plugins.Popup;
using ValtaRen.Core;
using ValtaRen.Core.Helpers;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using MvvmCross.Platform;
using Android.Content.PM;
using Firebase.Analytics;
using ValtaRen.Droid.Core.Analytics;
using ValtaRen.Droid.Core.Services;
using Plugin.CurrentActivity;
using MvvmCross.Forms.Droid.Presenters;
using Plugin.Fingerprint;
using MvvmCross.Droid.Platform;
using Acr.UserDialogs;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ValtaRen.Droid
{
	public abstract class CoreFormsAppCompatActivity : FormsAppCompatActivity
	{
		public const int inactiveSecondTimeLimit = 120;
		public static DateTime lastTimeAppIsRunning = DateTime.MinValue;
		public FirebaseAnalytics firebaseAnalytics { get; set; }
		protected override void OnCreate(Bundle savedInstanceState)
		{		
			// The MvvmCross setup must be initialized before base.OnCreate and LoadApplication,
			// because the presenter resolved later comes from its container.
			var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext);
			setup.EnsureInitialized();

			base.OnCreate(savedInstanceState);

			Popup.Init(this, savedInstanceState);

			CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);

			Xamarin.FormsGoogleMaps.Init(this, savedInstanceState);

			// ----- GOOGLE ANALYTICS -----
			GAService.GetGASInstance().Initialize_NativeGAS(this);

			// ----- FIREBASE ANALYTICS -----
			firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

			// Copies each Forms view's non-blank StyleId into the native view's
			// ContentDescription, so the id is visible on the Android side.
			Xamarin.Forms.Forms.ViewInitialized += (sender, e) =>
			{
				if (!string.IsNullOrWhiteSpace(e.View.StyleId))
					e.NativeView.ContentDescription = e.View.StyleId;
			};

			App globalApp = new App();
			LoadApplication(globalApp);

			App.Init(new ValtaRen.Droid.Core.Helpers.ScreenBrightness(Window));

			App.ScreenWidth = Resources.DisplayMetrics.WidthPixels;
			App.ScreenHeight = Resources.DisplayMetrics.HeightPixels;
			App.isIOS11 = false;

			UserDialogs.Init(this);

			var presenter = Mvx.Resolve<MvvmCross.Droid.Views.IMvxAndroidViewPresenter>() as MvxFormsDroidPagePresenter;

			presenter.FormsApplication = globalApp;

			Xamarin.Essentials.Platform.Init(this, savedInstanceState);

			CrossCurrentActivity.Current.Init(this, savedInstanceState);
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		public override void OnBackPressed()
		{
			// Back is passed to Android only when more than one page is on the navigation stack;
			// at the root page the press is ignored and the activity stays open.
			if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
				base.OnBackPressed();
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Example: stopped at time T and restarted at T+180 s, the cutoff is T+60 s, later
			// than T, so a disconnect is sent; restarted at T+90 s, the cutoff is T-30 s and
			// nothing happens.
			DateTime timeBeforeCloseAppInactivity = DateTime.Now.AddSeconds(-inactiveSecondTimeLimit);
			
			//if app inactivity time is exceeded, disconnect
			if ((timeBeforeCloseAppInactivity > lastTimeAppIsRunning) && (lastTimeAppIsRunning != System.DateTime.MinValue))
			{
				MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "Disconnect");
				// Resetting to MinValue, the never-stopped marker, keeps one stop time from
				// triggering a second disconnect.
				lastTimeAppIsRunning = DateTime.MinValue;
			}

			// Only coarse location is checked, but coarse and fine are both requested with code 0;
			// the answer comes back through OnRequestPermissionsResult.
			if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessCoarseLocation) != Permission.Granted)
			{
				ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation }, 0);
			}
		}

		protected override void OnStop()
		{
			base.OnStop();
			lastTimeAppIsRunning = DateTime.Now;
		}
	}
}
