/*
 * An SSLSocketFactory that wraps the default TLS context's factory and enables all protocols each
 * new socket supports, not only those enabled by default. Every CreateSocket overload delegates to
 * the inner factory and passes the socket through EnableTLSOnSocket. The cipher suite queries are
 * forwarded unchanged.
 */
using Android.OS;
using Javax.Net;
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
            // Null arguments make the context use the default key managers, trust managers and
            // random source.
            context.Init(null, null, null);
            internalSSLSocketFactory = context.SocketFactory;
        }

        public override Socket CreateSocket(string host, int port)
        {
            return EnableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(string host, int port, Java.Net.InetAddress localHost, int localPort)
        {
            return EnableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port, localHost, localPort));
        }

        public override Socket CreateSocket(Java.Net.InetAddress host, int port)
        {
            return EnableTLSOnSocket(internalSSLSocketFactory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(Java.Net.InetAddress address, int port, Java.Net.InetAddress localAddress, int localPort)
        {
            return
                EnableTLSOnSocket(internalSSLSocketFactory.CreateSocket(address, port, localAddress, localPort));
        }

        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose)
        {
            return EnableTLSOnSocket(internalSSLSocketFactory.CreateSocket(s, host, port, autoClose));
        }

        public override string[] GetDefaultCipherSuites()
        {
            return internalSSLSocketFactory.GetDefaultCipherSuites();
        }

        public override string[] GetSupportedCipherSuites()
        {
            return internalSSLSocketFactory.GetSupportedCipherSuites();
        }

        private Socket EnableTLSOnSocket(Socket socket)
        {
            // Sockets that are not SSLSocket instances are returned untouched.
            if (socket is SSLSocket sslSocket)
            {
                // For example, if a socket supports TLSv1, TLSv1.1 and TLSv1.2 but only TLSv1 is
                // enabled, all three become enabled.
                sslSocket.SetEnabledProtocols(sslSocket.GetSupportedProtocols());
            }

            return socket;
        }
    }
}
