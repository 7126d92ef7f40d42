/*
 * Finds which root certificate trusted by the Android system signed a given .NET certificate, and
 * returns that root as an X509Certificate2. FindIssuerCertificateFor gets the root list from
 * GetTrustedRootCerts. That method first asks the default X509 trust manager for its accepted
 * issuers and turns to the AndroidCAStore key store only when the trust manager gives null. The
 * input certificate is parsed again as a Java certificate from its DER bytes, so that its
 * signature can be checked against each root's public key. Failures are logged and returned as
 * null instead of being thrown.
 */
using Pohoda.Core.Api.Core.Security;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using Pohoda.Droid.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Java.Security;
using Java.Security.Cert;
using Javax.Net.Ssl;
using X509Certificate = Java.Security.Cert.X509Certificate;

namespace Pohoda.Droid.Api.Core.Security
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class DroidSystemCertificateService : ISystemCertificateService
    {
        /// <summary>
        /// Returns the first root, in the order of the loaded list, whose public key verifies the
        /// certificate's signature. It returns null when no roots can be loaded, when none match,
        /// or when any step throws.
        /// </summary>
        public X509Certificate2 FindIssuerCertificateFor(X509Certificate2 certificate)
        {
            try
            {
                var trustedRootCerts = GetTrustedRootCerts();
                if (trustedRootCerts == null)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create("Cannot load Android system trusted root certificates.", nameof(DroidSystemCertificateService) + ".FindIssuerCertificateFor"));
                    return null;
                }

                // The Java factory parses the raw DER bytes of the .NET certificate so that
                // IsCertificateIssuedBy can call Java's Verify on it.
                var certificateFactory = CertificateFactory.GetInstance("X.509");
                var inStream = new MemoryStream(certificate.RawData);
                var cert = certificateFactory.GenerateCertificate(inStream);
                foreach (var rootCert in trustedRootCerts)
                {
                    if (IsCertificateIssuedBy(cert, rootCert))
                    {
                        // The matching root is turned back into a .NET certificate from its
                        // encoded DER bytes, so the caller gets a new X509Certificate2 and not the
                        // Java object.
                        return new X509Certificate2(rootCert.GetEncoded());
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, nameof(DroidSystemCertificateService) + ".FindIssuerCertificateFor"));
                return null;
            }
        }

        private IEnumerable<X509Certificate> GetTrustedRootCerts()
        {
            IEnumerable<X509Certificate> trustedRootCerts;

            // metoda 1: ziskani root certifikatu z TrustManagera
            trustedRootCerts = GetTrustedRootCertsFromTrustManager();
            if (trustedRootCerts != null)
            {
                return trustedRootCerts;
            }

            // metoda 2: ziskani root certifikatu z KeyStore AndroidCAStore
            return GetTrustedRootCertsFromKeyStore();
        }

        private IEnumerable<X509Certificate> GetTrustedRootCertsFromTrustManager()
        {
            try
            {
                var trustManagerFactory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);

                // A null KeyStore makes the factory fall back to the platform's default trust
                // store, which holds the system CAs.
                trustManagerFactory.Init((KeyStore)null);
                // Only the first trust manager is checked. If it is not an X509 trust manager,
                // null is returned and the caller falls back to the key store.
                ITrustManager trustManager = trustManagerFactory.GetTrustManagers().FirstOrDefault();
                if (trustManager is IX509TrustManager x509TrustManager)
                {
                    return x509TrustManager.GetAcceptedIssuers();
                }

                return null;
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, nameof(DroidSystemCertificateService) + "." + nameof(GetTrustedRootCertsFromTrustManager)));
                return null;
            }
        }

        private IEnumerable<X509Certificate> GetTrustedRootCertsFromKeyStore()
        {
            try
            {
                var ks = KeyStore.GetInstance("AndroidCAStore");

                if (ks == null)
                {
                    return null;
                }

                // A KeyStore must be loaded before its aliases can be read; this store is loaded
                // with no stream and no password.
                ks.Load(null, null);
                // OfType drops entries that are not X509 certificates as well as null lookups.
                // ToList runs the lazy query inside the try, so errors raised while reading
                // entries are caught and logged here.
                return ks.Aliases()
                         .AsStringEnumerable()
                         .Select(a => ks.GetCertificate(a))
                         .OfType<X509Certificate>()
                         .ToList();
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, nameof(DroidSystemCertificateService) + ".GetTrustedRootCertsFromKeyStore"));
                return null;
            }
        }

        private bool IsCertificateIssuedBy(Java.Security.Cert.Certificate certificate, Java.Security.Cert.Certificate issuerCertificate)
        {
            try
            {
                // Verify throws when the signature does not match this key. Every exception,
                // including one for an unsupported algorithm, is read as "not issued by it" and is
                // not logged.
                certificate.Verify(issuerCertificate.PublicKey);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
