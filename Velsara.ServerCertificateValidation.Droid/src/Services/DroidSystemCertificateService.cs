/*
 * Looks through the Android system's trusted root certificates for one whose public key verifies
 * the signature on a given certificate. The roots come first from the default trust manager's
 * accepted issuers. If that source returns null, they come from the Android CA key store instead.
 * The .NET certificate is re-parsed as a Java X.509 certificate so that Java APIs can check it,
 * and a matching root is turned back into a .NET certificate from its encoding. Any failure is
 * logged through the caller's logger and returned as null, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Java.Security;
using Javax.Net.Ssl;
using Velsara.CertValidator.Interfaces;
using Velsara.DependencyInjection;
using Velsara.ServerCertificateValidation.Droid.Extensions;
using TrustManagerFactory=Javax.Net.Ssl.TrustManagerFactory;
using X509TrustManager=Javax.Net.Ssl.IX509TrustManager;
using X509Certificate=Java.Security.Cert.X509Certificate;
using JavaCertificate=Java.Security.Cert.Certificate;
using CertificateFactory=Java.Security.Cert.CertificateFactory;
using KeyStore=Java.Security.KeyStore;

namespace Velsara.ServerCertificateValidation.Droid.Services
{
    [global::Velsara.DependencyInjection.StwDi.Transient]
    public class DroidSystemCertificateService : ISystemCertificateService
    {
        public X509Certificate2? FindIssuerCertificateFor(X509Certificate2 certificate, 
            ICertificateErrorLogger certificateErrorLogger)
        {
            try
            {
                // Null means both sources failed, and each has already logged its own exception;
                // an empty collection is not null and simply finds no match.
                var trustedRootCerts = GetTrustedRootCerts(certificateErrorLogger);
                if (trustedRootCerts == null)
                {
                    certificateErrorLogger.LogError(
                        "Cannot load Android system trusted root certificates.", string.Empty);
                    return null;
                }
                
                // The raw DER bytes are parsed again so that Java's Verify can run against Java
                // public keys.
                var factory = CertificateFactory.GetInstance("X.509");
                var javaCertificate = factory.GenerateCertificate(new MemoryStream(certificate.RawData));
                
                // The first root that verifies wins, in whatever order the source returned them.
                foreach (var trustedRoot in trustedRootCerts)
                {
                    if (IsCertificateIssuedBy(javaCertificate, trustedRoot))
                    {
                        return new X509Certificate2(trustedRoot.GetEncoded());
                    }
                }
            
                return null;
            }
            catch (Exception e)
            {
                // This catches parse and factory errors, logging only the message.
                certificateErrorLogger.LogError(e.Message, string.Empty);
                return null;
            }
        }
        
        private IEnumerable<X509Certificate>? GetTrustedRootCerts(
            ICertificateErrorLogger certificateErrorLogger)
        {
            // The key store fallback runs only when the trust manager path returns null, not when
            // it returns an empty set.
            var certs1 = GetTrustedRootCertsFromTrustManager(certificateErrorLogger);
            if (certs1 != null)
                return certs1;
            return GetTrustedRootCertsFromKeyStore(certificateErrorLogger);
        }
        
        private IEnumerable<X509Certificate>? GetTrustedRootCertsFromTrustManager(
            ICertificateErrorLogger certificateErrorLogger)
        {
            try
            {
                var trustManagerFactory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);
                // A null KeyStore makes the factory use the platform's default trust store.
                trustManagerFactory.Init((KeyStore) null);
                // Only the first trust manager is inspected; if it is not an X.509 one, null
                // triggers the fallback.
                var x509TrustManager = trustManagerFactory.GetTrustManagers().FirstOrDefault<ITrustManager>() as X509TrustManager;
                if (x509TrustManager == null)
                    return null;
                return x509TrustManager.GetAcceptedIssuers();
            }
            catch (Exception e)
            {
                certificateErrorLogger.LogError(e.Message, string.Empty);
                return null;
            }
        }
        
        private IEnumerable<X509Certificate>? GetTrustedRootCertsFromKeyStore(ICertificateErrorLogger certificateErrorLogger)
        {
            try
            {
                var keyStore = KeyStore.GetInstance("AndroidCAStore");
                if (keyStore == null)
                    return null;
                // A KeyStore must be loaded before its aliases can be read; the null stream and
                // password suit this system-backed store.
                keyStore.Load((Stream) null, (char[]) null);
                // ToList walks the enumeration once, inside the try, and OfType drops entries that
                // are not X.509 certificates.
                return keyStore.Aliases().AsStringEnumerable()
                    .Select(a => keyStore.GetCertificate(a))
                    .OfType<X509Certificate>().ToList();
            }
            catch (Exception e)
            {
                certificateErrorLogger.LogError(e.Message, string.Empty);
                return null;
            }
        }

        private bool IsCertificateIssuedBy(JavaCertificate certificate, JavaCertificate issuerCertificate)
        {
            try
            {
                // Verify throws when the signature does not match this key. Any exception counts
                // as "not issued by", so matching rests on the signature, not on issuer names.
                certificate.Verify(issuerCertificate.PublicKey);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
