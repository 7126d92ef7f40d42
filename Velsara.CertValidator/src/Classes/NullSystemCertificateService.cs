/*
 * Issuer lookup that never finds anything, so RebuildChainIfNeeded always leaves the chain
 * unchanged.
 */
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator.Interfaces;

namespace Velsara.CertValidator.Classes
{
    public class NullSystemCertificateService : ISystemCertificateService
    {
        public X509Certificate2 FindIssuerCertificateFor(X509Certificate2 certificate, ICertificateErrorLogger certificateErrorLogger) => null;
    }
}
