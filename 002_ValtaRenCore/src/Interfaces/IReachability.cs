/*
 * Network status values and a contract for checking whether a host, the internet or local Wi-Fi is
 * reachable, and for opening a store page.
 */
namespace ValtaRen.Core.Interfaces
{
    public enum NetworkStatus : int
    {
        /// <summary>
        /// Unknown is 0, so a default NetworkStatus reads as Unknown; the other values follow as 1,
        /// 2 and 3.
        /// </summary>
        Unknown = 0,
        Disconnected,
        ConnectedViaWifi,
        ConnectedViaMobile
    }
    
    public interface IReachability
    {
        bool IsHostReachable(string hostName);
        NetworkStatus RemoteHostStatus();
        NetworkStatus InternetConnectionStatus();
        NetworkStatus LocalWifiConnectionStatus();
        void OpenStore(string storeAppId);
    }
}
