/*
 * Maps each API host name to the certificate thumbprint expected from it, giving the validator its
 * per-endpoint pinning table.
 */
using System.Collections.Generic;

namespace Velsara.ServerCertificateValidation.Constants {
    internal static class ApiCertificateThumbprintsByHostNameConstants {
        /// <summary>
        /// Keys use the default case-sensitive comparer and repeat the host literals rather than
        /// referencing ApiServerUrlConstants, so a renamed host must change in both places.
        /// </summary>
        public static readonly Dictionary<string, string> ApiCertificateThumbprintsByHostName = new Dictionary<string, string> {
            // Test
            {"test.api-host.example", ApiCertificateThumbprintConstants.MphTest},
            // Beta
            {"beta.app-cz.example", ApiCertificateThumbprintConstants.MphCzBeta},
            // Production standalone
            {"app-cz.example", ApiCertificateThumbprintConstants.MphCzProd},
            {"app-sk.example", ApiCertificateThumbprintConstants.MphSkProd},
            // Development
            {"dev-ops", ApiCertificateThumbprintConstants.DevOps}
        };
    }
}
