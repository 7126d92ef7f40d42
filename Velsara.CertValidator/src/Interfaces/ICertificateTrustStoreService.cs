/*
 * Decides whether a single certificate is trusted by the app's own rules.
 */
using System.Security.Cryptography.X509Certificates;

namespace Velsara.CertValidator.Interfaces
{
    public interface ICertificateTrustStoreService
    {
        bool IsCertificateTrusted(X509Certificate2 certificate);
    }
}
