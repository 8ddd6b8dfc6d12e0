// Stand-in for Plugin.Connectivity: the network state is Stubs.Phone.Online.
using System;
using Plugin.Connectivity.Abstractions;
using Stubs;

namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    class ConnectivityImplementation : IConnectivity
    {
        public ConnectivityImplementation()
        {
            Phone.OnlineChanged += () => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
        }

        public bool IsConnected => Phone.Online;
        public event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}
