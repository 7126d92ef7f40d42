/*
 * Loads the private key and the first certificate of a KeyChain alias and exposes them for signing
 * and for describing the chosen certificate. Init must succeed before PrivateKey,
 * PublicCertificate or the base64 export are used, because both fields stay null until then.
 * GetCertificateInfo treats a null CertificateAlias as "nothing chosen". Init sets the alias only
 * after both loads succeed.
 */
using Android.Security;
using Java.Security;
using System;
using Java.Security.Cert;
using System.Threading.Tasks;
using Android.Content;
using Velsara.Common.Exceptions;
using Velsara.Common.Util;
using Velsara.Eet.Models;
using Velsara.Eet.Security;
using Exception = System.Exception;

namespace Velsara.Eet.Droid.Security
{
    public class AndroidCertificateProvider : CertificateProvider, ICertificateProvider
    {
        private IPrivateKey privateKey;
        private Certificate publicCertificate;

        public override string CertificateAlias { get; set; }

        public IPrivateKey PrivateKey
        {
            get
            {
                return privateKey;
            }
        }

        public Certificate PublicCertificate
        {
            get
            {
                return publicCertificate;
            }
        }

        public async Task<bool> Init(string certificateAlias)
        {
            // The context has to be registered in this container beforehand, or Init throws before
            // touching the KeyChain.
            var applicationContext = AlredorDependencyContainerProvider.Container.Resolve<Context>();
            if (applicationContext == null)
                throw new Exception("Application context cannot be resolved.");

            try
            {
                // KeyChain lookups block, and Android does not allow them on the main thread, so
                // each load runs on the thread pool.
                await Task.Run(() => privateKey = KeyChain.GetPrivateKey(applicationContext, certificateAlias));
                // Index 0 of the chain is the end-entity certificate, which is the one exported
                // and described later.
                await Task.Run(() => publicCertificate = KeyChain.GetCertificateChain(applicationContext, certificateAlias)[0]);

                CertificateAlias = certificateAlias;
                return true;
            }
            catch (KeyChainException e)
            {
                // Only KeyChainException is turned into an AppException. Any other failure
                // propagates unchanged, and CertificateAlias keeps its previous value.
                throw new AppException("EetCertificateAccessDenied", $"Application cannot access certificate with alias {certificateAlias}.", e);
            }
        }

        public string GetBase64EncodedPublicCertificate()
        {
            return Convert.ToBase64String(publicCertificate.GetEncoded());
        }

        public CertificateInfo GetCertificateInfo()
        {
            if (CertificateAlias == null)
            {
                return new CertificateInfo
                {
                    IsChosen = false
                };
            }
            var x509Cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(PublicCertificate.GetEncoded());
            // Captures the word characters after CN=. For example, the subject "CN=Test Shop,
            // O=Org" gives the label "Test", because \w+ stops at the space.
            var cn = System.Text.RegularExpressions.Regex.Match(x509Cert.SubjectName.Name, @"CN=(?<name>[\w]+)");

            var result = new CertificateInfo
            {
                IsChosen = true
            };

            result.CertificateAlias = CertificateAlias;

            // If there is no CN match, the whole distinguished name is used as the label.
            if(!cn.Success)
                result.Label = x509Cert.SubjectName.Name;
            else
                result.Label = cn.Groups["name"].Value;

            result.Thumbprint = x509Cert.Thumbprint;
            result.ValidFrom = x509Cert.NotBefore;
            result.ValidTo = x509Cert.NotAfter;
            return result;
        }
    }
}
