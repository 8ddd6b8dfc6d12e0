/*
 * Reports app usage to analytics. Track_App_Page, Track_App_Connexion and Track_App_Event each
 * build a dictionary of string parameters and hand it to SendEvent, which copies it into an
 * Android Bundle and logs it through Firebase Analytics. Initialize_NativeGAS separately sets up a
 * Google Analytics tracker in static fields, using the IConfigurationSettings resolved through
 * MvvmCross, while the event methods log through Firebase instead. Instances come from the
 * Xamarin.Forms dependency registration or from the lazy GetGASInstance singleton.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Analytics;
using Android.OS;
using Firebase.Analytics;
using MvvmCross.Platform;
using ValtaRen.Core;
using ValtaRen.Core.Analytics;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValtaRen.Droid.Core.Analytics.GAService))]

namespace ValtaRen.Droid.Core.Analytics
{
    public class GAService : IGAService
    {
        /// <summary>
        /// Declaration variables globales
        /// </summary>
        static IConfigurationSettings ConfigStaging;
        /// <summary>
        /// Static, so every GAService object shares the tracker set by the last
        /// Initialize_NativeGAS call.
        /// </summary>
        static GoogleAnalytics GAInstance = null;
        static Tracker GATracker = null;

        static GAService thisRef = null;

        public GAService()
        {
            
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterward. It
        /// is a different object from one built by the Xamarin.Forms dependency service.
        /// </summary>
        public static GAService GetGASInstance()
        {
            if (thisRef == null)
            {
                thisRef = new GAService();
            }
            return thisRef;
        }


        /// <summary>
        /// Initialiser le service GAS natif - ANDROID
        /// </summary>
        /// <param name="AppContext"></param>
        public void Initialize_NativeGAS(Context AppContext = null)
        {
            // Recuperation de la configuration
            ConfigStaging = Mvx.Resolve<IConfigurationSettings>();

            // Instance GAS Android
            GAInstance = GoogleAnalytics.GetInstance(AppContext.ApplicationContext);

            // Dispatcher interval d'envoi des données à GA en sec
            GAInstance.SetLocalDispatchPeriod(10);

            // Mettre l'ID de suivi GA
            GATracker = GAInstance.NewTracker(ConfigStaging.GATrackingId);

            // Envoyer des rapports d'exceptions non interceptées
            GATracker.EnableExceptionReporting(true);
            // Désactiver la collecte automatique ID
            GATracker.EnableAdvertisingIdCollection(false);

            // Désactiver le suivi automatique de l'activité
            GATracker.EnableAutoActivityTracking(false);
        }

        public void Track_App_Page(string PageNameToTrack)
        {
            Dictionary<string, string> eventsToTrack = new Dictionary<string, string>();
            eventsToTrack.Add(GAConstantes.EVENT_KEY_PAGE, PageNameToTrack);

            SendEvent(GAConstantes.EVENT_PAGEVUE, eventsToTrack);
        }

        public void Track_App_Connexion(bool connexionSuccess, string userLogin, string partner, bool fingerPrintUsed, bool offline, string errorCode)
        {
            // Success and failure become two distinct event names, and the boolean flags are sent
            // as their ToString text, True or False.
            string aEvent = connexionSuccess ? GAConstantes.EVENT_CONNEXIONOK : GAConstantes.EVENT_CONNEXIONKO;

            Dictionary<string, string> eventsParams = new Dictionary<string, string>();
            eventsParams.Add(GAConstantes.EVENT_LABEL_LOGINPWD, userLogin);
            eventsParams.Add(GAConstantes.EVENT_LABEL_PARTENAIRE, partner);
            eventsParams.Add(GAConstantes.EVENT_LABEL_FINGERPRINT, fingerPrintUsed.ToString());
            eventsParams.Add(GAConstantes.EVENT_LABEL_OFFLINE, offline.ToString());

            // The error code key is left out when null, so such a call sends exactly four
            // parameters.
            if (errorCode != null)
            {
                eventsParams.Add(GAConstantes.EVENT_LABEL_CODE_ERREUR, errorCode);
            }

            SendEvent(aEvent, eventsParams);
        }

        public void Track_App_Event(string GAEventCategory, string EventToTrack, string Label = null)
        {
            Dictionary<string, string> EventParams = new Dictionary<string, string>();
            EventParams.Add(GAConstantes.EVENT_KEY_ACTION, EventToTrack);
            EventParams.Add(GAConstantes.EVENT_KEY_CATEGORY, GAEventCategory);
            // The label is added only when given, as the error code of Track_App_Connexion.
            if (Label != null)
            {
                EventParams.Add(GAConstantes.EVENT_KEY_LABEL, Label);
            }

            // Every generic action shares the event name EVENT_ACTION, and category, action and
            // label are told apart only by their parameter keys.
            SendEvent(GAConstantes.EVENT_ACTION, EventParams);
        }

        public void SendEvent(string eventId, IDictionary<string, string> parameters)
        {
            // The Firebase instance is fetched from the Xamarin.Forms context on every call rather
            // than kept.
            FirebaseAnalytics firebase = FirebaseAnalytics.GetInstance(Forms.Context);

            // A null dictionary logs the bare event with no parameters, whereas an empty one logs
            // it with an empty Bundle.
            if (parameters == null)
            {
                firebase.LogEvent(eventId, null);
                return;
            }

            Bundle bundle = new Bundle();
            foreach (var param in parameters)
            {
                // All values are stored as strings, so numbers or flags reach Firebase as text.
                bundle.PutString(param.Key, param.Value);
            }

            firebase.LogEvent(eventId, bundle);
        }

        public void AnalyticsCollectionEnabled(bool value)
        {
            FirebaseAnalytics firebase = FirebaseAnalytics.GetInstance(Forms.Context);
            // Only Firebase collection is switched here, and the Google Analytics tracker is left
            // as it is.
            firebase.SetAnalyticsCollectionEnabled(value);
        }
    }
}
