/*
 * Answers whether a certificate is a trusted root by looking up its thumbprint among root
 * thumbprints read once from the provider at construction.
 */
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator.Classes;
using Velsara.CertValidator.Interfaces;

namespace Velsara.CertValidator
{
    public class AppCertificateTrustStoreService : ICertificateTrustStoreService
    {
        private ITrustedCertificateProvider CertificateProvider { get; set; }
        /// <summary>
        /// Keyed by the configured thumbprint text; duplicate thumbprints make ToDictionary throw
        /// during construction.
        /// </summary>
        private Dictionary<string, TrustedRootCertificate> AllowedRootCertificates { get; set; }

        public AppCertificateTrustStoreService(ITrustedCertificateProvider certificateProvider)
        {
            CertificateProvider = certificateProvider;
            InitializeAllowedEndpointCertificates(CertificateProvider);
        }

        private void InitializeAllowedEndpointCertificates(ITrustedCertificateProvider certificateProvider) =>
            AllowedRootCertificates = certificateProvider
                .GetTrustedRootCertificates()
                .ToDictionary(c => c.CertificateThumbprint, c => c);

        /// <summary>
        /// Exact, case-sensitive key lookup; the argument is not normalised here.
        /// </summary>
        public bool IsRootCATrusted(string thumbprint) => AllowedRootCertificates.ContainsKey(thumbprint);

        public bool IsCertificateTrusted(X509Certificate2 certificate)
        {
            // The certificate's thumbprint is lower-cased before lookup, so configured roots match
            // only when written in lower case; a missing or blank thumbprint is never trusted.
            var thumbprint = certificate.Thumbprint?.ToLower();
            if (string.IsNullOrWhiteSpace(thumbprint))
                return false;

            return IsRootCATrusted(thumbprint);
        }
    }
}
