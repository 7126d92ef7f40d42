// Stand-in for Xam.Plugin.Connectivity's CrossConnectivity (not served): the shared connectivity answer.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static readonly Lazy<IConnectivity> Implementation = new Lazy<IConnectivity>(() => new NetworkInterfaceConnectivity());

        public static IConnectivity Current => Implementation.Value;
    }
}
