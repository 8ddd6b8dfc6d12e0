/*
 * Answers network questions from Phone.Online: online maps to ConnectedViaWifi and offline to
 * Disconnected. OpenStore goes to the store page through the context given at construction.
 */
using System;
using Android.Content;
using Stubs;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Droid.Core.Services
{
    public class Reachability : IReachability
    {
        readonly Context context;
        readonly string probeUrl;

        public Reachability(Context context, string probeUrl)
        {
            this.context = context;
            this.probeUrl = probeUrl;
        }

        /// <summary>
        /// Answered from the phone's network state, as Android's connectivity manager tells it.
        /// </summary>
        public bool IsHostReachable(string hostName)
        {
            return InternetConnectionStatus() != NetworkStatus.Disconnected;
        }

        public NetworkStatus RemoteHostStatus()
        {
            // probeUrl goes through IsHostReachable, so the result matches
            // InternetConnectionStatus.
            return IsHostReachable(probeUrl) ? InternetConnectionStatus() : NetworkStatus.Disconnected;
        }

        public NetworkStatus InternetConnectionStatus()
        {
            return Phone.Online ? NetworkStatus.ConnectedViaWifi : NetworkStatus.Disconnected;
        }

        public NetworkStatus LocalWifiConnectionStatus()
        {
            return InternetConnectionStatus();
        }

        public void OpenStore(string storeAppId)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + storeAppId));
            // NewTask is needed because the context may be the application rather than an
            // activity.
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}
