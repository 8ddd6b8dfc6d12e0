/*
 * Wraps the Geolocator and Permissions plugins for location checks, permission requests and
 * position lookups. The permission request shows dialogs on the current main page, so it needs a
 * running application with a page set. GetCurrentPosition prefers a cached position. It waits for
 * a new reading only when there is no cached one and location is both available and enabled.
 */
using System;
using Plugin.Permissions;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.GoogleMaps;
using Plugin.Permissions.Abstractions;

namespace ValtaRen.Core.Services
{
    public static class GeolocationService
    {
        /// <summary>
        /// A new Position with fixed coordinates is built on each read.
        /// </summary>
        public static Xamarin.Forms.GoogleMaps.Position DefaultPosition => new Xamarin.Forms.GoogleMaps.Position(47.081012, 2.398782);

        public static bool IsLocationByNetAvailable()
        {
            // Checking IsSupported first avoids touching CrossGeolocator.Current on a platform
            // without an implementation; the two methods below skip that check.
            if (!CrossGeolocator.IsSupported)
                return false;

            return CrossGeolocator.Current.IsGeolocationAvailable;
        }

        public static bool IsGPSEnabled()
        {
            return CrossGeolocator.Current.IsGeolocationEnabled;
        }

        public static bool IsGPSAvailable()
        {
            return CrossGeolocator.Current.IsGeolocationAvailable;
        }

        public static async Task<PermissionStatus> RequestLocalisationPermissionAsync()
        {
            try
            {
                //This function take the current Permission status of the Localisation 
                //(otherwhise : will ask for permission if it is not already set).
                //Returns the resulting permission status.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
                {
                    // The explanation alert is awaited, so the system permission prompt appears
                    // only after the user dismisses it.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                    {
                        await Application.Current.MainPage.DisplayAlert("Demande de permission",
                            "RENVEFEN souhaiterait avoir votre localisation pour rechercher les praticiens autour de vous.", "OK");
                    }


                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                    // If the result has no entry for Location, the status is reported as Unknown
                    // rather than denied.
                    if (results.ContainsKey(Permission.Location))
                    {
                        return results[Permission.Location];
                    }

                    return PermissionStatus.Unknown;
                }
                return PermissionStatus.Granted;
            }
            catch (System.Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erreur geolocalisation",
                    "Géolocalisation non disponible", "OK");
                return PermissionStatus.Unknown;
            }
        }

        public static async Task<Plugin.Geolocator.Abstractions.Position> GetCurrentPosition()
        {
            Plugin.Geolocator.Abstractions.Position position = null;
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 100;

                position = await locator.GetLastKnownLocationAsync();

                if (position != null)
                {
                    return position; //got a cahched position, so let's use it.
                }

                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                {
                    return null; //not available or enabled
                }

                // Waits up to 20 seconds for a new reading. Any exception leaves position null,
                // because the cached branch has already returned whenever it was non-null, so the
                // method then returns null.
                position = await locator.GetPositionAsync(TimeSpan.FromSeconds(20), null, true);
            }
            catch (Exception ex)
            {

            }

            return position;
        }
    }
}
