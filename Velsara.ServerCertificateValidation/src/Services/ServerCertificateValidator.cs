/*
 * Decides whether an API server's certificate is trusted by handing each handshake check to
 * ApiCertificateVerificationService. The constructor builds that service once, from a
 * trusted-certificate provider filled from the static host-to-thumbprint table and two root
 * thumbprint lists, plus the injected logger and system certificate service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator;
using Velsara.CertValidator.Classes;
using Velsara.CertValidator.Interfaces;
using Velsara.ServerCertificateValidation.Constants;
using Velsara.ServerCertificateValidation.Services.Interfaces;

namespace Velsara.ServerCertificateValidation.Services {
    public class ServerCertificateValidator : IServerCertificateValidator {
        /// <summary>
        /// Created once in the constructor and reused for every check, so the pinned lists are
        /// fixed for this instance's lifetime.
        /// </summary>
        private readonly ApiCertificateVerificationService apiCertificateVerificationService;

        public ServerCertificateValidator(ICertificateErrorLogger certificateErrorLogger,
            ISystemCertificateService systemCertificateService) {
            // The provider is built before the service because the service needs it as a
            // constructor argument.
            ITrustedCertificateProvider trustedCertificateProvider = GetTrustedCertificateProvider();

            apiCertificateVerificationService = new ApiCertificateVerificationService(trustedCertificateProvider,
                certificateErrorLogger, systemCertificateService);
        }

        public bool IsCertificateTrusted(object sender, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors) {
            // All four handshake arguments are forwarded unchanged, and the service's answer is
            // returned as is.
            return apiCertificateVerificationService.IsCertificateTrusted(sender, certificate, chain,
                sslPolicyErrors);
        }

        private ITrustedCertificateProvider GetTrustedCertificateProvider() {
            return new ListTrustedCertificateProvider(GetApiEndpointCertificates(),
                GetTrustedRootCertificates());
        }

        /// <summary>
        /// Turns each table entry into one ApiEndpointCertificate, for example the test host with
        /// its thumbprint; the order follows dictionary enumeration.
        /// </summary>
        private List<ApiEndpointCertificate> GetApiEndpointCertificates() {
            return ApiCertificateThumbprintsByHostNameConstants.ApiCertificateThumbprintsByHostName
                .Select(thumbprintByHostName =>
                    new ApiEndpointCertificate(thumbprintByHostName.Key, thumbprintByHostName.Value)).ToList();
        }

        private List<TrustedRootCertificate> GetTrustedRootCertificates() {
            // Roots from the main constant list come first, one TrustedRootCertificate per
            // thumbprint.
            List<TrustedRootCertificate> rootCertificates =
                AppTrustedRootCertificateConstants.ThumbprintList.Select(thumbprint =>
                    new TrustedRootCertificate(thumbprint)).ToList();

            // The manually added roots are appended after them; a thumbprint present in both lists
            // appears twice, since List keeps duplicates.
            rootCertificates.AddRange(
                AppTrustedRootCertificateManuallyAddedConstants.ThumbprintList.Select(thumbprint =>
                    new TrustedRootCertificate(thumbprint)).ToList());

            return rootCertificates;
        }
    }
}
