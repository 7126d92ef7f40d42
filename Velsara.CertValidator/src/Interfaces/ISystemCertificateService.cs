/*
 * Looks up an issuer certificate for a given certificate; the caller treats null as none found.
 */
using System.Security.Cryptography.X509Certificates;

namespace Velsara.CertValidator.Interfaces
{
    public interface ISystemCertificateService
    {
        X509Certificate2 FindIssuerCertificateFor(X509Certificate2 certificate, ICertificateErrorLogger certificateErrorLogger);
    }
}
