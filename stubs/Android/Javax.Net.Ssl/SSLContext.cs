// Stand-in for Mono.Android's Javax.Net.Ssl socket classes (SSLContext, SSLSocketFactory, SSLSocket,
// HttpsURLConnection, IKeyManager), Javax.Net.SocketFactory, Java.Net.Socket and
// Java.Security.SecureRandom. The default context's factory makes TLS client sockets that keep the
// host, port and protocols asked of them; HTTP itself goes through .NET's stack here.
using System;
using Android.Runtime;
using Java.Interop;
using Java.Net;

namespace Java.Net
{
    [Register("java/net/Socket", DoNotGenerateAcw = true)]
    public class Socket : Java.Lang.Object
    {
        public Socket() { }
        /// <summary>
        /// Only host and port are kept and no connection is opened, where Java's Socket(host, port)
        /// connects.
        /// </summary>
        internal Socket(string host, int port) { Host = host; Port = port; }

        internal string Host { get; }
        internal int Port { get; }
    }
}

namespace Java.Security
{
    [Register("java/security/SecureRandom", DoNotGenerateAcw = true)]
    public class SecureRandom : Java.Lang.Object
    {
        public void NextBytes(byte[] bytes) => System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
    }
}

namespace Javax.Net
{
    [Register("javax/net/SocketFactory", DoNotGenerateAcw = true)]
    public abstract class SocketFactory : Java.Lang.Object
    {
        public abstract Socket CreateSocket(string host, int port);
        public abstract Socket CreateSocket(string host, int port, InetAddress localHost, int localPort);
        public abstract Socket CreateSocket(InetAddress host, int port);
        public abstract Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort);
    }
}

namespace Javax.Net.Ssl
{
    [Register("javax/net/ssl/KeyManager", DoNotGenerateAcw = true)]
    public interface IKeyManager : IJavaObject, IJavaPeerable
    {
    }

    [Register("javax/net/ssl/SSLSocketFactory", DoNotGenerateAcw = true)]
    public abstract class SSLSocketFactory : Javax.Net.SocketFactory
    {
        public abstract Socket CreateSocket(Socket s, string host, int port, bool autoClose);
        public abstract string[] GetDefaultCipherSuites();
        public abstract string[] GetSupportedCipherSuites();
    }

    [Register("javax/net/ssl/SSLSocket", DoNotGenerateAcw = true)]
    public class SSLSocket : Socket
    {
        static readonly string[] Supported = { "TLSv1.2", "TLSv1.3" };
        string[] enabled = { "TLSv1.2", "TLSv1.3" };

        internal SSLSocket(string host, int port) : base(host, port) { }

        public virtual string[] GetSupportedProtocols() => (string[])Supported.Clone();
        public virtual string[] GetEnabledProtocols() => (string[])enabled.Clone();

        public virtual void SetEnabledProtocols(string[] protocols)
        {
            foreach (var protocol in protocols)
                if (Array.IndexOf(Supported, protocol) < 0)
                    throw new Java.Lang.IllegalArgumentException("Protocol " + protocol + " is not supported");
            enabled = (string[])protocols.Clone();
        }
    }

    internal sealed class DefaultSSLSocketFactory : SSLSocketFactory
    {
        static readonly string[] CipherSuites = { "TLS_AES_128_GCM_SHA256", "TLS_AES_256_GCM_SHA384", "TLS_ECDHE_RSA_WITH_AES_128_GCM_SHA256", "TLS_ECDHE_RSA_WITH_AES_256_GCM_SHA384" };

        public override Socket CreateSocket(string host, int port) => new SSLSocket(host, port);
        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) => new SSLSocket(host, port);
        public override Socket CreateSocket(InetAddress host, int port) => new SSLSocket(host?.ToString(), port);
        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) => new SSLSocket(address?.ToString(), port);
        /// <summary>
        /// The given socket and autoClose are ignored; a fresh socket keeps only the host and port.
        /// </summary>
        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) => new SSLSocket(host, port);
        public override string[] GetDefaultCipherSuites() => (string[])CipherSuites.Clone();
        public override string[] GetSupportedCipherSuites() => (string[])CipherSuites.Clone();
    }

    [Register("javax/net/ssl/SSLContext", DoNotGenerateAcw = true)]
    public class SSLContext : Java.Lang.Object
    {
        SSLSocketFactory socketFactory;

        SSLContext() { }

        /// <summary>
        /// Any name starting with "TLS" is accepted, while Java's "SSL" and "Default" throw here.
        /// </summary>
        public static SSLContext GetInstance(string protocol) =>
            protocol.StartsWith("TLS", StringComparison.Ordinal) ? new SSLContext() : throw new Java.Security.NoSuchAlgorithmException(protocol + " SSLContext not available");

        /// <summary>
        /// The key managers, trust managers and random source are ignored; every context gets the
        /// same default factory.
        /// </summary>
        public void Init(IKeyManager[] km, ITrustManager[] tm, Java.Security.SecureRandom random) => socketFactory = new DefaultSSLSocketFactory();

        public SSLSocketFactory SocketFactory => socketFactory ?? throw new Java.Lang.IllegalStateException("SSLContext is not initialized");
    }

    [Register("javax/net/ssl/HttpsURLConnection", DoNotGenerateAcw = true)]
    public abstract class HttpsURLConnection : HttpURLConnection
    {
        protected HttpsURLConnection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// A null value is accepted here, where Java's setter throws IllegalArgumentException.
        /// </summary>
        public static SSLSocketFactory DefaultSSLSocketFactory { get; set; } = new DefaultSSLSocketFactory();
    }
}
