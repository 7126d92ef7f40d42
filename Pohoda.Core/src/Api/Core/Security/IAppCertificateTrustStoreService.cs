/*
 * Contract for checking a root certificate against the app's own trust list.
 */
using System.Security.Cryptography.X509Certificates;

namespace Pohoda.Core.Api.Core.Security
{
    public interface IAppCertificateTrustStoreService
    {
        bool IsCertificateTrusted(X509Certificate2 certificate);
    }
}
