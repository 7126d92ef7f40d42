/*
 * Wraps the default TLS socket factory so each SSL socket it creates has every protocol version
 * the platform supports enabled, not only the default ones. Each CreateSocket overload delegates
 * to the inner factory and passes the result through EnableTLSOnSocket. Cipher-suite queries are
 * forwarded unchanged. An instance can be given to Java APIs that accept an SSLSocketFactory.
 */
using Javax.Net.Ssl;
using Java.Net;

namespace Velsara.Eet.Droid.Security
{
    public class TlsSocketFactory : SSLSocketFactory
    {
        private readonly SSLSocketFactory internalSSLSocketFactory;

        public TlsSocketFactory()
        {
            var context = SSLContext.GetInstance("TLS");
            // Null key managers, trust managers and random source make the context fall back to
            // platform defaults.
            context.Init(null, null, null);
            this.internalSSLSocketFactory = context.SocketFactory;
        }

        public override Socket CreateSocket(string host, int port)
        {
            return this.EnableTLSOnSocket(this.internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort)
        {
            return this.EnableTLSOnSocket(this.internalSSLSocketFactory.CreateSocket(host, port, localHost, localPort));
        }

        public override Socket CreateSocket(InetAddress host, int port)
        {
            return this.EnableTLSOnSocket(this.internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort)
        {
            return this.EnableTLSOnSocket(this.internalSSLSocketFactory.CreateSocket(address, port, localAddress, localPort));
        }

        /// <summary>
        /// Layers TLS over an already connected socket. autoClose decides whether closing the TLS
        /// socket also closes s.
        /// </summary>
        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose)
        {
            return this.EnableTLSOnSocket(this.internalSSLSocketFactory.CreateSocket(s, host, port, autoClose));
        }

        public override string[] GetDefaultCipherSuites()
        {
            return this.internalSSLSocketFactory.GetDefaultCipherSuites();
        }

        public override string[] GetSupportedCipherSuites()
        {
            return this.internalSSLSocketFactory.GetSupportedCipherSuites();
        }


        private Socket EnableTLSOnSocket(Socket socket)
        {
            // Sockets that are not SSLSockets come back untouched.
            if (socket is SSLSocket)
            {
                var ssl = (SSLSocket)socket;
                // Enabling the full supported list turns on versions that the platform supports
                // but leaves off by default.
                ssl.SetEnabledProtocols(ssl.GetSupportedProtocols());
            }

            return socket;
        }
    }
}
