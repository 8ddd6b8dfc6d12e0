// Stand-ins for the Android parts of outside libraries: Plugin.CurrentActivity (2.x), the Android Init of
// Rg.Plugins.Popup and of Xamarin.Forms.GoogleMaps (Xamarin.FormsGoogleMaps), Firebase Analytics and Google
// Analytics (Android.Gms.Analytics). The analytics keep what they are sent.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        /// <summary>
        /// Only stores the activity it is given, unlike Plugin.CurrentActivity, which also
        /// registers for activity lifecycle callbacks so that Activity follows later activities;
        /// here it stays the first one until set again.
        /// </summary>
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The popup stack (Rg.Plugins.Popup.Services.PopupNavigation) needs nothing from the activity.
        public static void Init(Context context, Bundle bundle) { }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        // The maps (Xamarin.Forms.GoogleMaps.Map) need nothing from the activity.
        public static void Init(Activity activity, Bundle bundle) { }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public bool CollectionEnabled { get; private set; } = true;

        /// <summary>Events logged while collection was enabled, oldest first.</summary>
        public List<KeyValuePair<string, Bundle>> Events { get; } = new List<KeyValuePair<string, Bundle>>();

        public void LogEvent(string name, Bundle parameters)
        {
            if (CollectionEnabled)
                lock (Events) Events.Add(new KeyValuePair<string, Bundle>(name, parameters));
        }

        public void SetAnalyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;
    }
}

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics
    {
        static readonly GoogleAnalytics instance = new GoogleAnalytics();

        public static GoogleAnalytics GetInstance(Context context) => instance;

        public int LocalDispatchPeriod { get; private set; }
        public List<Tracker> Trackers { get; } = new List<Tracker>();

        public void SetLocalDispatchPeriod(int seconds) => LocalDispatchPeriod = seconds;

        public Tracker NewTracker(string trackingId)
        {
            var tracker = new Tracker(trackingId);
            Trackers.Add(tracker);
            return tracker;
        }
    }

    public class Tracker
    {
        internal Tracker(string trackingId)
        {
            TrackingId = trackingId;
        }

        public string TrackingId { get; }
        public bool ExceptionReporting { get; private set; }
        public bool AdvertisingIdCollection { get; private set; }
        public bool AutoActivityTracking { get; private set; }

        public void EnableExceptionReporting(bool enable) => ExceptionReporting = enable;
        public void EnableAdvertisingIdCollection(bool enable) => AdvertisingIdCollection = enable;
        public void EnableAutoActivityTracking(bool enable) => AutoActivityTracking = enable;
    }
}
