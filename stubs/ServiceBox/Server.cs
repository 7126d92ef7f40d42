// Stand-in for the support service (ServiceBox), an outside server that cannot be had here. It
// listens on 127.0.0.1 and receives the SOAP InsertMessage that Pohoda.Core's ServiceBoxService posts
// (the customer report or feature suggestion form, with its zipped attachment: INFO.ZIP, or DATA.ZIP
// with the database when the form's switch asks for it). Each message is kept in its own numbered
// folder (0001, 0002, ...) of the messages folder: form.xml (the form's fields as received) and each
// attached file under its name. It answers with InsertMessageResult: Success true, or false with an
// ErrorMessage when the message holds no form.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ServiceBox
{
    public static class Server
    {
        public static string DefaultFolder => Path.Combine(Path.GetTempPath(), "servicebox-messages");

        /// <summary>Starts the service on the port (0: a free one), keeping messages in the folder (default: servicebox-messages in the temp folder).</summary>
        public static Running Start(int port = 0, string folder = null) => new Running(port, folder ?? DefaultFolder);
    }

    public sealed class Running : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/", Box = "http://vendor.example/zc/ServiceBox";

        private readonly HttpListener listener = new HttpListener();

        internal Running(int port, string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Url = $"http://127.0.0.1:{port}/zc/ServiceBoxWebService.asmx";
            Task.Run(Serve);
        }

        /// <summary>The service's address (the SERVICEBOX_URL setting).</summary>
        public string Url { get; }

        /// <summary>Where the messages are kept, one numbered folder each.</summary>
        public string Folder { get; }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                XElement form = null, files = null;
                try
                {
                    XElement message = XDocument.Load(context.Request.InputStream).Descendants(Box + "InsertMessage").Single();
                    form = message.Element(Box + "ServiceBoxForm");
                    files = message.Element(Box + "ServiceBoxFiles");
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }

                if (form != null)
                {
                    string kept = Path.Combine(Folder, (Directory.GetDirectories(Folder).Length + 1).ToString("0000"));
                    Directory.CreateDirectory(kept);
                    form.Save(Path.Combine(kept, "form.xml"));
                    foreach (XElement file in files?.Elements(Box + "ServiceBoxFile") ?? Enumerable.Empty<XElement>())
                        File.WriteAllBytes(Path.Combine(kept, Path.GetFileName((string)file.Element(Box + "Name"))), Convert.FromBase64String((string)file.Element(Box + "Content")));
                }

                var answer = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body",
                        new XElement(Box + "InsertMessageResponse", new XAttribute("xmlns", Box.NamespaceName),
                            new XElement(Box + "InsertMessageResult",
                                new XElement(Box + "Success", form != null),
                                form != null ? null : new XElement(Box + "ErrorMessage", "The message holds no form.")))));
                byte[] body = Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", null) + "\n" + answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        }
    }
}
