/*
 * Serves endpoint and root certificate lists supplied in code; each getter returns the very list
 * given to the constructor, so later changes to it show in later calls, though the verification
 * service reads them once at construction.
 */
using System.Collections.Generic;
using Velsara.CertValidator.Interfaces;

namespace Velsara.CertValidator.Classes
{
    public class ListTrustedCertificateProvider : ITrustedCertificateProvider
    {
        private readonly List<ApiEndpointCertificate> endpointCertificates;
        private readonly List<TrustedRootCertificate> rootCertificates;

        public ListTrustedCertificateProvider(List<ApiEndpointCertificate> endpointCertificates, List<TrustedRootCertificate> rootCertificates)
        {
            this.endpointCertificates = endpointCertificates;
            this.rootCertificates = rootCertificates;
        }

        public List<ApiEndpointCertificate> GetApiEndpointCertificates() => endpointCertificates;

        public List<TrustedRootCertificate> GetTrustedRootCertificates() => rootCertificates;
    }
}
