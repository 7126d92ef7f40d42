/*
 * Exposes one trust decision for a server certificate during a TLS handshake.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Velsara.ServerCertificateValidation.Services.Interfaces {
    public interface IServerCertificateValidator {
        /// <summary>
        /// The signature matches RemoteCertificateValidationCallback, so an implementation's method
        /// can be passed directly as that callback.
        /// </summary>
        bool IsCertificateTrusted(object sender, X509Certificate certificate,
            X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
