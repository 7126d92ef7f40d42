/*
 * Holds one root thumbprint; the trust store matches it case-sensitively against a lower-cased
 * certificate thumbprint.
 */
namespace Velsara.CertValidator.Classes
{
    public class TrustedRootCertificate
    {
        public string CertificateThumbprint { get; set; }

        public TrustedRootCertificate(string certificateThumbprint)
        {
            CertificateThumbprint = certificateThumbprint;
        }
    }
}
