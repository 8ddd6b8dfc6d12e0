// Stand-in for Xamarin.Essentials (1.x): what the app asks of the phone (browser, dialer, mail, share,
// maps, clipboard) goes to the Stubs.Phone log.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Stubs;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : Exception
    {
    }

    public static class VersionTracking
    {
        /// <summary>
        /// Records nothing, unlike Xamarin.Essentials, which saves the current version and build in
        /// preferences here.
        /// </summary>
        public static void Track() { }
    }

    public static class AppInfo
    {
        /// <summary>
        /// Gives the entry assembly's name, not the Android package name from the manifest as
        /// Xamarin.Essentials does.
        /// </summary>
        public static string PackageName => Assembly.GetEntryAssembly()?.GetName().Name;
    }

    public struct DevicePlatform
    {
        readonly string name;
        DevicePlatform(string name) { this.name = name; }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && this == other;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(Uri uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Phone.Tell("browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Phone.Tell("dialer: " + number);
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Phone.Tell("clipboard: " + text);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Phone.Tell("mail: to=" + string.Join(",", to) + " subject=" + subject + " body=" + body);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Phone.Tell("share: title=" + request.Title + " subject=" + request.Subject + " text=" + request.Text);
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            Phone.Tell(FormattableString.Invariant($"map: {location.Latitude}, {location.Longitude} {options.Name}"));
            return Task.CompletedTask;
        }
    }

    public static class Platform
    {
        /// <summary>
        /// Ignores both arguments, unlike Xamarin.Essentials, which keeps the activity here for the
        /// features that need it.
        /// </summary>
        public static void Init(object activity, object bundle) { }

        /// <summary>
        /// Does nothing, unlike Xamarin.Essentials, which completes its pending permission requests
        /// from these results.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults) { }
    }
}
