/*
 * Holds one host name and the certificate thumbprint configured or cached for it; the constructor
 * takes the host name first.
 */
namespace Velsara.CertValidator.Classes
{
    public class ApiEndpointCertificate
    {
        public string CertificateThumbprint { get; set; }
        public string EndpointHostName { get; set; }

        public ApiEndpointCertificate(string hostname, string certificateThumbprint)
        {
            CertificateThumbprint = certificateThumbprint;
            EndpointHostName = hostname;
        }
    }
}
