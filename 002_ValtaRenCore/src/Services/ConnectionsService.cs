/*
 * Reports whether the device currently has a network connection, as seen by the Connectivity
 * plugin.
 */
using Plugin.Connectivity;

namespace ValtaRen.Core.Services
{
    public static class ConnectionsService
    {
        public static bool CheckConnectionInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
