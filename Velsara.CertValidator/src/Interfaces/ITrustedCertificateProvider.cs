/*
 * Supplies the per-host endpoint thumbprints and trusted root thumbprints that the services load
 * at construction.
 */
using System.Collections.Generic;
using Velsara.CertValidator.Classes;

namespace Velsara.CertValidator.Interfaces
{
    public interface ITrustedCertificateProvider
    {
        List<ApiEndpointCertificate> GetApiEndpointCertificates();
        List<TrustedRootCertificate> GetTrustedRootCertificates();
    }
}
