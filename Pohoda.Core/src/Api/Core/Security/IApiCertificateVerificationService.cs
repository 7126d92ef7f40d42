/*
 * Contract for accepting or rejecting a server certificate, given the sender, the certificate, its
 * chain and the platform's policy errors.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Pohoda.Core.Api.Core.Security
{
    public interface IApiCertificateVerificationService
    {
        bool IsCertificateTrusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
