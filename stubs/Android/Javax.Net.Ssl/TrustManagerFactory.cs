// Stand-in for Mono.Android's Javax.Net.Ssl.TrustManagerFactory, ITrustManager and
// IX509TrustManager: the default ("PKIX") factory with a null key store trusts the system's
// authorities (those of the "AndroidCAStore" key store), with a key store its certificates.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;
using Java.Security;
using Java.Security.Cert;

namespace Javax.Net.Ssl
{
    [Register("javax/net/ssl/TrustManager", DoNotGenerateAcw = true)]
    public interface ITrustManager : IJavaObject, IJavaPeerable
    {
    }

    [Register("javax/net/ssl/X509TrustManager", DoNotGenerateAcw = true)]
    public interface IX509TrustManager : ITrustManager
    {
        /// <summary>
        /// The library interface also declares CheckClientTrusted and CheckServerTrusted; here only
        /// the accepted issuers exist, and AndroidClientHandler checks chains against them.
        /// </summary>
        X509Certificate[] GetAcceptedIssuers();
    }

    internal sealed class X509TrustManager : Java.Lang.Object, IX509TrustManager
    {
        readonly X509Certificate[] issuers;

        internal X509TrustManager(X509Certificate[] issuers) { this.issuers = issuers; }

        public X509Certificate[] GetAcceptedIssuers() => (X509Certificate[])issuers.Clone();
    }

    [Register("javax/net/ssl/TrustManagerFactory", DoNotGenerateAcw = true)]
    public class TrustManagerFactory : Java.Lang.Object
    {
        X509Certificate[] issuers;

        TrustManagerFactory() { }

        public static string DefaultAlgorithm => "PKIX";

        public static TrustManagerFactory GetInstance(string algorithm) =>
            algorithm == "PKIX" || algorithm == "X509" ? new TrustManagerFactory() : throw new NoSuchAlgorithmException(algorithm + " TrustManagerFactory not available");

        public void Init(KeyStore ks)
        {
            if (ks == null)
            {
                issuers = KeyStore.SystemAuthorities().Select(c => new X509Certificate(c)).ToArray();
                return;
            }
            var aliases = ks.Aliases();
            var found = new List<X509Certificate>();
            while (aliases.HasMoreElements)
                if (ks.GetCertificate((string)aliases.NextElement()) is X509Certificate certificate)
                    found.Add(certificate);
            issuers = found.ToArray();
        }

        public ITrustManager[] GetTrustManagers() =>
            issuers == null ? throw new InvalidOperationException("TrustManagerFactory is not initialized") : new ITrustManager[] { new X509TrustManager(issuers) };
    }
}
