using Stubs;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Droid.Core.Services
{
    public class PlatformService : IPlatform
    {
        public void OpenAppOrStore(string packageName)
        {
            // The other app is not installed on the phone, so its store page is opened.
            Phone.Tell("store opened: market://details?id=" + packageName);
        }
    }
}
