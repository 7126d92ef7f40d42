// Stand-in for Xam.Plugin.Connectivity's platform implementation (not served): answers from this
// machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public class NetworkInterfaceConnectivity : IConnectivity
    {
        /// <summary>True while an interface other than loopback or a tunnel is up.</summary>
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(networkInterface =>
            networkInterface.OperationalStatus == OperationalStatus.Up
            && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
            && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
    }
}
