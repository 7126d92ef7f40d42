/*
 * Maps a service environment to its SOAP endpoint URL; RegisterSale calls it on every send.
 */
using Velsara.Eet.Constants;
using System;

namespace Velsara.Eet.Clients
{
    public static class EetServiceUrlProvider
    {
        public const string EetPlaygroundHostName = "pg.eet.cz";
        private const string EetPlaygroundUrl = "https://pg.eet.cz/eet/services/EETServiceSOAP/v3";

        public const string EetProductionHostName = "prod.eet.cz";
        private const string EetProductionUrl = "https://prod.eet.cz/eet/services/EETServiceSOAP/v3";

        public static string GetUrl(EetServiceEnvironment environmentType)
        {
            switch (environmentType)
            {
                case EetServiceEnvironment.Playground:
                    return EetPlaygroundUrl;

                case EetServiceEnvironment.Production:
                    return EetProductionUrl;

                default:
                    // Any environment outside the two known values, for example an out-of-range
                    // cast, throws here.
                    throw new Exception("Unsupported EET service environment");
            }
        }
    }
}
