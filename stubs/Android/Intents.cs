// Stand-in for Android's intents and what starts activities from them (Android.Content.Intent, Context.StartActivity,
// PackageManager, Android.Net.Uri, and the actions of Android.Provider.Settings and ContactsContract). The phone knows
// no other installed app; the activity it starts is written to its log (Stubs.Phone.Log).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Stubs;

namespace Android.Net
{
    public class Uri
    {
        readonly string uriString;

        Uri(string uriString) { this.uriString = uriString; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => uriString;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly List<KeyValuePair<string, string>> extras = new List<KeyValuePair<string, string>>();

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { extras.Add(new KeyValuePair<string, string>(name, value)); return this; }

        public override string ToString() => Action + (Data != null ? " " + Data : "") + (Type != null ? " " + Type : "")
            + (extras.Count > 0 ? " " + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) : "");
    }

    public abstract partial class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();
        /// <summary>The app's package: the assembly of its [Application].</summary>
        public string PackageName => ApplicationContext.GetType().Assembly.GetName().Name;

        public void StartActivity(Intent intent)
        {
            if (!(this is Activity) && !intent.Flags.HasFlag(ActivityFlags.NewTask))
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            Phone.Tell("intent: " + intent);
        }
    }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        /// <summary>
        /// This stub always returns null, even for the app's own package, for which Android returns
        /// the intent that starts its main launcher activity.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }

    public static class ContactsContract
    {
        public static class Intents
        {
            public static class Insert
            {
                public const string Action = "android.intent.action.INSERT";
                public const string Name = "name", JobTitle = "job_title", Phone = "phone", SecondaryPhone = "secondary_phone", Postal = "postal";
            }
        }

        public static class RawContacts
        {
            public const string ContentType = "vnd.android.cursor.dir/raw_contact";
        }
    }
}
