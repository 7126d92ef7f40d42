/*
 * Decides whether a root certificate is trusted by the app itself. The certificate's thumbprint is
 * lowercased to match the stored entries and must appear in either of two constant thumbprint
 * sets. A null or blank thumbprint is never trusted.
 */
using Pohoda.Core.Api.Core.Security.Constants;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System.Security.Cryptography.X509Certificates;

namespace Pohoda.Core.Api.Core.Security
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class AppCertificateTrustStoreService : IAppCertificateTrustStoreService
    {
        public bool IsCertificateTrusted(X509Certificate2 certificate)
        {
            string certificateThumbprint = certificate.Thumbprint?.ToLower();
            if (certificateThumbprint.IsNullOrWhiteSpace())
            {
                return false;
            }

            return AppTrustedRootCertificateConstants.ThumbprintList.Contains(certificateThumbprint) ||
                   AppTrustedRootCertificateManuallyAddedConstants.ThumbprintList.Contains(certificateThumbprint);
        }
    }
}
