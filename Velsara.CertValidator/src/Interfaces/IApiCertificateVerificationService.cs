/*
 * Entry point whose parameters match a remote certificate validation callback, so the method can
 * be passed where one is expected.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Velsara.CertValidator.Interfaces
{
    public interface IApiCertificateVerificationService
    {
        bool IsCertificateTrusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
