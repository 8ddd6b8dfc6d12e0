/*
 * Launches an installed app by package name, or else opens its store page.
 */
using Android.Content;
using Plugin.CurrentActivity;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Droid.Core.Services
{
    public class PlatformService : IPlatform
    {
        public void OpenAppOrStore(string packageName)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var intent = activity.PackageManager.GetLaunchIntentForPackage(packageName);
            // A null launch intent means no launchable app with that package, so the store's
            // market: link opens instead.
            if (intent == null)
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + packageName));
            activity.StartActivity(intent);
        }
    }
}
