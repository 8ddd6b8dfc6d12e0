/*
 * Static shortcuts that fetch the IGAService implementation from Xamarin.Forms DependencyService
 * on each call and pass page and event tracking to it unchanged.
 */
using Xamarin.Forms;

namespace ValtaRen.Core.Analytics
{
    public static class GASCall
    {
        public static void Track_App_Page(string PageNameToTrack)
        {
            DependencyService.Get<IGAService>().Track_App_Page(PageNameToTrack);
        }

        public static void Track_App_Event(string GAEventCategory, string EventToTrack, string Label = null)
        {
            DependencyService.Get<IGAService>().Track_App_Event(GAEventCategory, EventToTrack, Label);
        }
    }
}
