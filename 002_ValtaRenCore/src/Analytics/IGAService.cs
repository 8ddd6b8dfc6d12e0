/*
 * Contract for the analytics service: page views, categorised events with an optional label, login
 * outcomes with their details, and turning collection on or off.
 */
namespace ValtaRen.Core.Analytics
{
    public interface IGAService
    {
        void Track_App_Page(string PageNameToTrack);
        void Track_App_Event(string GAEventCategory, string EventToTrack, string Label = null);
        void Track_App_Connexion(bool connexionSuccess, string userLogin, string partner, bool fingerPrintUsed, bool offline, string errorCode = null);

        void AnalyticsCollectionEnabled(bool value);
    }
}
