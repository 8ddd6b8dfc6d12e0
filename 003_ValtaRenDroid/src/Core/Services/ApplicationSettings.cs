using Stubs;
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
            Phone.Tell("settings opened: application details");
        }
    }
}
