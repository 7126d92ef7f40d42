// Stand-in for ARES, the Czech business register, a state server that cannot be had here. It listens
// on 127.0.0.1 and answers the basic-data query of Ares.PCL's AresService (GET <BasicDataUrl>?ico=N)
// with the XML that AresService reads: the subject's elements D:ICO, D:DIC, D:OF, D:NU, D:CD, D:CO,
// D:PSC and D:N, taken from its data file (ares-subjects.xml); a number that no subject holds gets
// an answer without a subject (no D:ICO), which the program reports as not found. The answer is
// written one element a line, as AresService reads it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Ares
{
    public static class Server
    {
        public static string DefaultDataFile => Path.Combine(AppContext.BaseDirectory, "ares-subjects.xml");

        /// <summary>Starts the register on the port (0: a free one) with the subjects of the data file (default: ares-subjects.xml beside the program).</summary>
        public static Running Start(int port = 0, string dataFile = null) => new Running(port, XDocument.Load(dataFile ?? DefaultDataFile));
    }

    public sealed class Running : IDisposable
    {
        private static readonly XNamespace Answer = "urn:stand-in:ares:answer", Data = "urn:stand-in:ares:data";

        private readonly HttpListener listener = new HttpListener();
        private readonly XDocument subjects;

        internal Running(int port, XDocument subjects)
        {
            this.subjects = subjects;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Url = $"http://127.0.0.1:{port}/darv_bas.cgi";
            Task.Run(Serve);
        }

        /// <summary>The register's basic-data address, for AresService.BasicDataUrl (the ARES_URL setting).</summary>
        public string Url { get; }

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

                string number = context.Request.QueryString["ico"];
                if (string.IsNullOrEmpty(number))
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }

                XElement subject = subjects.Root.Elements("subject").FirstOrDefault(s => (string)s.Attribute("ICO") == number);
                var answer = new XElement(Answer + "Ares_odpovedi",
                    new XAttribute(XNamespace.Xmlns + "are", Answer),
                    new XAttribute(XNamespace.Xmlns + "D", Data),
                    new XElement(Answer + "Odpoved",
                        new XElement(Answer + "Pocet_zaznamu", subject == null ? 0 : 1),
                        subject == null ? null : new XElement(Data + "VBAS", subject.Attributes().Select(a => new XElement(Data + a.Name.LocalName, a.Value)))));
                byte[] body = Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", null) + "\n" + answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        }
    }
}
