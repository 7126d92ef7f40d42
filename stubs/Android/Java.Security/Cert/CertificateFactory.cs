// Stand-in for Mono.Android's Java.Security.Cert.CertificateFactory and CertPath: X.509
// certificates, paths and CRLs read from DER (or PEM) by .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;

namespace Java.Security.Cert
{
    [Register("java/security/cert/CertificateFactory", DoNotGenerateAcw = true)]
    public class CertificateFactory : Java.Lang.Object
    {
        CertificateFactory() { }

        public static CertificateFactory GetInstance(string type) =>
            string.Equals(type, "X.509", StringComparison.OrdinalIgnoreCase) ? new CertificateFactory() : throw new CertificateException(type + " not found");

        public Certificate GenerateCertificate(Stream inStream)
        {
            try
            {
                // ReadAll consumes the whole stream, so a later certificate in it is lost, unlike
                // Java, which reads one and leaves the rest.
                return new X509Certificate(X509CertificateLoader.LoadCertificate(ReadAll(inStream)));
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                throw new CertificateException(e.Message);
            }
        }

        public CertPath GenerateCertPath(IList<Certificate> certificates) => new CertPath(certificates.ToList());

        public CRL GenerateCRL(Stream inStream)
        {
            try
            {
                return new X509CRL(ReadAll(inStream));
            }
            catch (System.Formats.Asn1.AsnContentException e)
            {
                // A malformed CRL gives CertificateException here; Java's generateCRL throws
                // CRLException.
                throw new CertificateException(e.Message);
            }
        }

        static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                throw new CertificateException("No input");
            using var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }

    [Register("java/security/cert/CertPath", DoNotGenerateAcw = true)]
    public class CertPath : Java.Lang.Object
    {
        internal CertPath(IList<Certificate> certificates) { Certificates = certificates; }

        public IList<Certificate> Certificates { get; }
    }
}
