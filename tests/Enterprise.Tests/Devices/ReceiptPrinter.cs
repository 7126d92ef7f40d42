using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Enterprise.Tests.Devices
{
    /// <summary>
    /// The network receipt printer: a listener on this machine that takes what the program sends to it and reads it as
    /// the printer's code page (852) does.
    /// </summary>
    public sealed class ReceiptPrinter : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        static ReceiptPrinter() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        public ReceiptPrinter() => listener.Start();

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>The next receipt sent: the text of what the program wrote until it closed the connection.</summary>
        public string NextReceipt()
        {
            var accept = listener.AcceptTcpClientAsync();
            if (!accept.Wait(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("No receipt came to the printer.");
            using var client = accept.Result;
            var bytes = new MemoryStream();
            client.GetStream().CopyTo(bytes);
            return Encoding.GetEncoding(852).GetString(bytes.ToArray());
        }

        public void Dispose() => listener.Stop();
    }
}
