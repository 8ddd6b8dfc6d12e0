using Android.Content;
using Android.Provider;
using Plugin.CurrentActivity;
using ValtaRen.Core.Helpers;
using ValtaRen.Droid.Core.Services;

[assembly: Xamarin.Forms.Dependency(typeof(ApplicationSettings))]

namespace ValtaRen.Droid.Core.Services
{
    public class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Opens the system settings page of this app, where the user can grant the permissions refused before.
        /// </summary>
        public void AccessToSettings()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            activity.StartActivity(new Intent(Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + activity.PackageName)));
        }
    }
}
