// Stand-in for Plugin.Geolocator (4.x): the position is Stubs.Phone.Latitude/Longitude, known while GPS is on
// and the location permission granted.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Stubs;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        double DesiredAccuracy { get; set; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static bool IsSupported => true;
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    class GeolocatorImplementation : IGeolocator
    {
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => Phone.GpsEnabled;
        public double DesiredAccuracy { get; set; } = 100;

        public Task<Position> GetLastKnownLocationAsync() => GetPositionAsync();

        /// <summary>
        /// Timeout, token and heading are ignored, unlike the plugin, which gives up at the
        /// timeout.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            if (!Phone.GpsEnabled || PermissionsImplementation.Status(Permission.Location) != PermissionStatus.Granted)
                return Task.FromResult<Position>(null);
            return Task.FromResult(new Position { Latitude = Phone.Latitude, Longitude = Phone.Longitude });
        }
    }
}
