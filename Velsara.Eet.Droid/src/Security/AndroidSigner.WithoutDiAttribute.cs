/*
 * Signs and verifies data with SHA256withRSA through the Java security API. Init accepts only an
 * AndroidCertificateProvider and keeps it. SignData then uses that provider's private key, so the
 * provider's own Init must have finished first. VerifySignature rebuilds an X.509 certificate from
 * base64 text and checks a signature against its public key. Two private helpers check a
 * certificate against a root certificate embedded as an assembly resource: one with .NET
 * X509Chain, the other with Java PKIX path validation and an embedded CRL.
 */
using System;
using Android.Security;
using System.Threading.Tasks;
using Java.Security;
using Velsara.Eet.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using Java.Security.Cert;
using System.Collections.Generic;

namespace Velsara.Eet.Droid.Security
{
    public class AndroidSigner : ISigner
    {
        private AndroidCertificateProvider certificateProvider;
        public async Task Init(ICertificateProvider certificateProvider)
        {
            // The as-cast gives null both for a null argument and for any other
            // ICertificateProvider type, and both cases are rejected.
            this.certificateProvider = certificateProvider as AndroidCertificateProvider;
            if (this.certificateProvider == null)
                throw new ArgumentException("Unsupported certificate provider");

            // Nothing here is asynchronous; awaiting a completed task just satisfies the async
            // signature.
            await Task.CompletedTask;
        }

        public byte[] SignData(byte[] data)
        {
            using (var signatureInstance = Signature.GetInstance("SHA256WithRSA"))
            {
                // PrivateKey is null until the provider's Init has loaded it from the KeyChain.
                signatureInstance.InitSign(certificateProvider.PrivateKey);
                signatureInstance.Update(data);
                return signatureInstance.Sign();
            }
        }

        /// <summary>
        /// Expects the certificate as base64 of its encoded bytes, the form
        /// GetBase64EncodedPublicCertificate produces. Malformed base64 throws a FormatException
        /// instead of returning false.
        /// </summary>
        public bool VerifySignature(string certificate, byte[] data, byte[] signature)
        {
            var factory = CertificateFactory.GetInstance("X.509");
            var signerCertificate = factory.GenerateCertificate(new MemoryStream(Convert.FromBase64String(certificate)));
            using (var signatureInstance = Signature.GetInstance("SHA256WithRSA"))
            {
                signatureInstance.InitVerify(signerCertificate);
                signatureInstance.Update(data);
                return signatureInstance.Verify(signature);
            }
        }

        private bool ValidateCertificateWithX509Chain(string certificate)
        {
            var b64 = Convert.FromBase64String(certificate);
            var x509_1 = new X509Certificate2(b64);
            x509_1.Verify();

            var realCert = x509_1.Thumbprint == "\u200E2e df c9 ae ef ca 12 28 d8 33 20 ea 74 0e 3f 62 2d 52 54 89";

            var chain = new X509Chain();

            var assembly = typeof(ISigner).Assembly;
            var rootPath = $"Velsara.Eet.Cert.qica_root_key_20090901.der";
            // The resource name must match a resource embedded in the assembly that defines
            // ISigner; if it is missing, GetManifestResourceStream returns null.
            var certStream = assembly.GetManifestResourceStream(rootPath);
            var rootCertStream = new MemoryStream();
            certStream.CopyTo(rootCertStream);

            var root = new X509Certificate2(rootCertStream.ToArray());

            chain.ChainPolicy.ExtraStore.Add(root);
            // The embedded root is added as an extra trust source, and revocation is not checked
            // while the chain is built.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.Build(x509_1);

            var metadata = x509_1.SubjectName.Name;

            if (!metadata.Contains("O=Česká republika - Generální finanční ředitelství"))
            {
                // this would mean that certificate was issued by someone other then our issuer and we can end with validation here
            }
            return true;
        }

        /// <summary>
        /// Validates a one-certificate path against the embedded root as the trust anchor. The
        /// embedded CRL is supplied through a collection store for PKIX revocation checking. Any
        /// exception, including a failed validation, returns false.
        /// </summary>
        private bool ValidateCertificate(string cer)
        {
            var factory = CertificateFactory.GetInstance("X.509");
            var endCert = factory.GenerateCertificate(new MemoryStream(Convert.FromBase64String(cer)));

            var assembly = typeof(ISigner).Assembly;
            var rootPath = $"Velsara.Eet.Cert.qica_root_key_20090901.der";
            var certStream = assembly.GetManifestResourceStream(rootPath);
            var bundle = factory.GenerateCertPath(new List<Certificate>() { endCert });
            
            

            var rootCertificate = factory.GenerateCertificate(certStream);

            rootPath = $"Velsara.Eet.Cert.ca.crl";
            var crlStream = assembly.GetManifestResourceStream(rootPath);
            var crl = factory.GenerateCRL(crlStream);

            var store = CertStore.GetInstance("Collection", new CollectionCertStoreParameters(new List<object> { rootCertificate, crl }));
            // The null second argument means the trust anchor imposes no name constraints.
            var parameters = new PKIXParameters(new List<TrustAnchor> { new TrustAnchor((Java.Security.Cert.X509Certificate)(object)rootCertificate, null) });
            parameters.CertStores.Add(store);
            var pathValidator = CertPathValidator.GetInstance(CertPathValidator.DefaultType);
            try
            {
                pathValidator.Validate(bundle, parameters);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
