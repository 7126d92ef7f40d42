// Stand-in for Xam.Plugin.Connectivity's IConnectivity (not served): whether the device has a network.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}
