/*
 * Keeps the cross-platform current-activity pointer in step with the Android activity lifecycle
 * for the whole process. The application registers itself as its own lifecycle listener on create.
 * The fingerprint plugin gets a resolver that reads that pointer when it is called, so it sees the
 * activity set by the latest create, start or resume callback.
 */
using System;
using Android.App;
using Android.OS;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;

namespace ValtaRen.Droid
{
    public abstract class CoreApplication : Application, Application.IActivityLifecycleCallbacks
	{
		public CoreApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transer) : base(handle, transer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();

			RegisterActivityLifecycleCallbacks(this);

			CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);

		}

		public override void OnTerminate()
		{
			base.OnTerminate();

			UnregisterActivityLifecycleCallbacks(this);
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
			// Pausing any activity, even briefly, returns its window brightness to automatic mode.
			new Core.Helpers.ScreenBrightness(activity.Window).BackToAuto();
		}

		public void OnActivityResumed(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityStopped(Activity activity)
		{
		}
	}
}
