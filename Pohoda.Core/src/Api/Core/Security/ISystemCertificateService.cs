/*
 * Contract for finding the issuer of a certificate among system certificates; callers treat null
 * as not found.
 */
using System.Security.Cryptography.X509Certificates;

namespace Pohoda.Core.Api.Core.Security
{
    public interface ISystemCertificateService
    {
        X509Certificate2 FindIssuerCertificateFor(X509Certificate2 certificate);
    }
}
