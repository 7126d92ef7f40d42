using System;
using System.Linq;

namespace Velsara.Common.Services
{
    public static class NetValidationUtils
    {
        /// <summary>
        /// Determines whether given IP address belongs to valid IPv4 format.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <returns>
        ///   <c>true</c> if ip match IPv4 format; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsIpAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            var octets = ipAddress.Split('.');
            if (octets.Length != 4)
            {
                return false;
            }
            return octets.All(octet => byte.TryParse(octet, out _));
        }

        /// <summary>
        /// Port 0 counts as valid; the range is 0 to 65535 inclusive.
        /// </summary>
        public static bool IsPort(int port)
        {
            return port >= 0 && port <= 65535;
        }
    }
}
