/*
 * Extends the Android HTTP handler so that one extra certificate authority, embedded as Base64, is
 * added to the key store while the TLS trust manager factory is being built.
 * ConfigureTrustManagerFactory gets the factory for the default algorithm. It adds the
 * certificate, then initialises the factory with that same key store, so the added entry becomes
 * part of what the factory trusts. The certificate is parsed as X.509 and stored under a fixed
 * alias. If the key store or the certificate factory is null, that step is skipped and the factory
 * is initialised with the store unchanged.
 */
using System;
using System.IO;
using Java.Security;
using Java.Security.Cert;
using Javax.Net.Ssl;

namespace Pohoda.Droid.Api.Core
{
    public class AlredorAndroidClientHandlerWithTrustedTestingServerCertificate : AlredorAndroidClientHandler
    {
        /// <summary>
        /// Alias of the added entry; SetCertificateEntry under an alias that already holds a
        /// trusted certificate replaces it, so repeated calls keep a single copy.
        /// </summary>
        private const string R3CertName = "r3-lets-encrypt";
        /// <summary>
        /// DER-encoded certificate in Base64 form, decoded and parsed by AddR3CertToKeystore.
        /// </summary>
        private const string R3CertBase64 = "MIIFFjCCAv6gAwIBAgIRAJErCErPDBinU/bWLiWnX1owDQYJKoZIhvcNAQELBQAwTzELMAkGA1UEBhMCVVMxKTAnBgNVBAoTIEludGVybmV0IFNlY3VyaXR5IFJlc2VhcmNoIEdyb3VwMRUwEwYDVQQDEwxJU1JHIFJvb3QgWDEwHhcNMjAwOTA0MDAwMDAwWhcNMjUwOTE1MTYwMDAwWjAyMQswCQYDVQQGEwJVUzEWMBQGA1UEChMNTGV0J3MgRW5jcnlwdDELMAkGA1UEAxMCUjMwggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQC7AhUozPaglNMPEuyNVZLD+ILxmaZ6QoinXSaqtSu5xUyxr45r+XXIo9cPR5QUVTVXjJ6oojkZ9YI8QqlObvU7wy7bjcCwXPNZOOftz2nwWgsbvsCUJCWH+jdxsxPnHKzhm+/b5DtFUkWWqcFTzjTIUu61ru2P3mBw4qVUq7ZtDpelQDRrK9O8ZutmNHz6a4uPVymZ+DAXXbpyb/uBxa3Shlg9F8fnCbvxK/eG3MHacV3URuPMrSXBiLxgZ3Vms/EY96Jc5lP/Ooi2R6X/ExjqmAl3P51T+c8B5fWmcBcUr2Ok/5mzk53cU6cG/kiFHaFpriV1uxPMUgP17VGhi9sVAgMBAAGjggEIMIIBBDAOBgNVHQ8BAf8EBAMCAYYwHQYDVR0lBBYwFAYIKwYBBQUHAwIGCCsGAQUFBwMBMBIGA1UdEwEB/wQIMAYBAf8CAQAwHQYDVR0OBBYEFBQusxe3WFbLrlAJQOYfr52LFMLGMB8GA1UdIwQYMBaAFHm0WeZ7tuXkAXOACIjIGlj26ZtuMDIGCCsGAQUFBwEBBCYwJDAiBggrBgEFBQcwAoYWaHR0cDovL3gxLmkubGVuY3Iub3JnLzAnBgNVHR8EIDAeMBygGqAYhhZodHRwOi8veDEuYy5sZW5jci5vcmcvMCIGA1UdIAQbMBkwCAYGZ4EMAQIBMA0GCysGAQQBgt8TAQEBMA0GCSqGSIb3DQEBCwUAA4ICAQCFyk5HPqP3hUSFvNVneLKYY611TR6WPTNlclQtgaDqw+34IL9fzLdwALduO/ZelN7kIJ+m74uyA+eitRY8kc607TkC53wlikfmZW4/RvTZ8M6UK+5UzhK8jCdLuMGYL6KvzXGRSgi3yLgjewQtCPkIVz6D2QQzCkcheAmCJ8MqyJu5zlzyZMjAvnnAT45tRAxekrsu94sQ4egdRCnbWSDtY7kh+BImlJNXoB1lBMEKIq4QDUOXoRgffuDghje1WrG9ML+Hbisq/yFOGwXD9RiX8F6sw6W4avAuvDszue5L3sz85K+EC4Y/wFVDNvZo4TYXao6Z0f+lQKc0t8DQYzk1OXVu8rp2yJMC6alLbBfODALZvYH7n7do1AZls4I9d1P4jnkDrQoxB3UqQ9hVl3LEKQ73xF1OyK5GhDDX8oVfGKF5u+decIsH4YaTw7mP3GFxJSqv3+0lUFJoi5Lc5da149p90IdshCExroL1+7mryIkXPeFM5TgO9r0rvZaBFOvV2z0gp35Z0+L4WPlbuEjN/lxPFin+HlUjr8gRsI3qfJOQFy/9rKIJR0Y/8Omwt/8oTWgy1mdeHmmjk7j1nYsvC9JSQ6ZvMldlTTKB3zhThV1+XWYp6rjd5JW1zbVWEkLNxE7GJThEUG3szgBVGP7pSWTUTsqXnLRbwHOoq7hHwg==";

        protected override TrustManagerFactory ConfigureTrustManagerFactory(KeyStore keyStore)
        {
            var trustManagerFactory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);

            // Without a factory no trust manager is configured here, and null is returned as it
            // is.
            if (trustManagerFactory == null)
                return null;

            // Must run before Init, because Init reads the key store's entries at that moment.
            AddR3CertToKeystore(keyStore);

            trustManagerFactory.Init(keyStore);

            return trustManagerFactory;
        }

        private static void AddR3CertToKeystore(KeyStore keyStore)
        {
            if (keyStore == null)
                return;

            var factory = CertificateFactory.GetInstance("X.509");

            if (factory == null)
                return;

            // Base64 text becomes the raw bytes that GenerateCertificate reads through the stream.
            var data = Convert.FromBase64String(R3CertBase64);
            var memoryStream = new MemoryStream(data);
            var r3CertificateAuthority = factory.GenerateCertificate(memoryStream);

            keyStore.SetCertificateEntry(R3CertName, r3CertificateAuthority);
        }
    }
}
