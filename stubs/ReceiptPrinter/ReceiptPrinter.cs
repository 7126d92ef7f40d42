// Stand-in for a network receipt printer, a device: a listener on 127.0.0.1 that takes each receipt the program
// sends (one connection a receipt, as the print jobs send it) and reads it as the printer's code page (852) does.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ReceiptPrinter
{
    /// <summary>
    /// The network receipt printer: a listener on this machine that takes what the program sends to it and reads it as
    /// the printer's code page (852) does.
    /// </summary>
    public sealed class ReceiptPrinter : IDisposable
    {
        private readonly TcpListener listener;

        static ReceiptPrinter() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>Listens on the port (0: a free one).</summary>
        public ReceiptPrinter(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>The next receipt sent: the text of what the program wrote until it closed the connection.</summary>
        public string NextReceipt() => NextReceipt(TimeSpan.FromMinutes(1));

        /// <summary>The next receipt sent within that time (Timeout.InfiniteTimeSpan: however long it takes).</summary>
        public string NextReceipt(TimeSpan wait)
        {
            var accept = listener.AcceptTcpClientAsync();
            if (!accept.Wait(wait))
                throw new TimeoutException("No receipt came to the printer.");
            using var client = accept.Result;
            var bytes = new MemoryStream();
            client.GetStream().CopyTo(bytes);
            return Encoding.GetEncoding(852).GetString(bytes.ToArray());
        }

        public void Dispose() => listener.Stop();
    }
}
