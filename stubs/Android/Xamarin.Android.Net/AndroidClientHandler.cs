// Stand-in for Xamarin.Android.Net.AndroidClientHandler (Mono.Android): the HTTP handler that on a
// device sends through Android's network stack; here .NET's own handler sends. Its server
// certificate check keeps Android's hooks: a subclass's ConfigureTrustManagerFactory (given the
// app's key store) replaces the system's trusted authorities with the ones its factory accepts, and
// GetSSLHostnameVerifier replaces the host name check.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Java.Security;
using Javax.Net.Ssl;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        public AndroidClientHandler()
        {
            ServerCertificateCustomValidationCallback = ValidateServerCertificate;
        }

        protected virtual IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection) => null;

        protected virtual KeyStore ConfigureKeyStore(KeyStore keyStore) => keyStore;

        protected virtual TrustManagerFactory ConfigureTrustManagerFactory(KeyStore keyStore) => null;

        bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            var keyStore = KeyStore.GetInstance(KeyStore.DefaultType);
            keyStore.Load(null, null);
            var trustManagers = ConfigureTrustManagerFactory(ConfigureKeyStore(keyStore));
            bool trusted;
            if (trustManagers == null)
                trusted = (errors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;
            else
            {
                var accepted = trustManagers.GetTrustManagers().OfType<IX509TrustManager>().SelectMany(m => m.GetAcceptedIssuers()).ToList();
                using var own = new X509Chain();
                own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                own.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                foreach (var issuer in accepted)
                    own.ChainPolicy.CustomTrustStore.Add(issuer.Value);
                foreach (var element in chain.ChainElements)
                    own.ChainPolicy.ExtraStore.Add(element.Certificate);
                trusted = own.Build(certificate) && own.ChainElements.Cast<X509ChainElement>()
                    .Any(e => accepted.Any(a => a.Value.RawData.AsSpan().SequenceEqual(e.Certificate.RawData)));
            }
            if (!trusted)
                return false;
            // The verifier is requested with a null connection, not the HttpsURLConnection that
            // the Android handler passes.
            var verifier = GetSSLHostnameVerifier(null);
            return verifier == null
                ? (errors & SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None
                : verifier.Verify(request.RequestUri.Host, new SSLSession(request.RequestUri.Host, chain));
        }
    }
}

namespace Javax.Net.Ssl
{
    [Android.Runtime.Register("javax/net/ssl/HostnameVerifier", DoNotGenerateAcw = true)]
    public interface IHostnameVerifier : Android.Runtime.IJavaObject, Java.Interop.IJavaPeerable
    {
        bool Verify(string hostname, ISSLSession session);
    }

    [Android.Runtime.Register("javax/net/ssl/SSLSession", DoNotGenerateAcw = true)]
    public interface ISSLSession : Android.Runtime.IJavaObject, Java.Interop.IJavaPeerable
    {
        string PeerHost { get; }
        Java.Security.Cert.Certificate[] GetPeerCertificates();
    }

    internal sealed class SSLSession : Java.Lang.Object, ISSLSession
    {
        readonly Java.Security.Cert.Certificate[] peerCertificates;

        internal SSLSession(string peerHost, X509Chain chain)
        {
            PeerHost = peerHost;
            // Peer certificates come from the chain that .NET built, which may add a root from the
            // store, not only the certificates the server sent.
            peerCertificates = chain.ChainElements.Cast<X509ChainElement>()
                .Select(e => (Java.Security.Cert.Certificate)new Java.Security.Cert.X509Certificate(X509CertificateLoader.LoadCertificate(e.Certificate.RawData))).ToArray();
        }

        public string PeerHost { get; }
        public Java.Security.Cert.Certificate[] GetPeerCertificates() => (Java.Security.Cert.Certificate[])peerCertificates.Clone();
    }
}
