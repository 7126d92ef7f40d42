using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Ares.PCL;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.Services;
using Xunit;

namespace Enterprise.Tests.Core.AreaD
{
    [Collection(CoreProgramCollection.Name)]
    public class BusinessPartnerAresTests
    {
        // The register answers with one element a line.
        private const string AresAnswer = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<are:Ares_odpovedi xmlns:are=""urn:test:ares"" xmlns:D=""urn:test:ares:data"">
 <are:Odpoved>
  <D:VBAS>
   <D:ICO>25596641</D:ICO>
   <D:DIC>CZ25596641</D:DIC>
   <D:OF>Testovací firma s.r.o.</D:OF>
   <D:AA>
    <D:N>Praha</D:N>
    <D:NU>Hlavní</D:NU>
    <D:CD>1200</D:CD>
    <D:CO>5a</D:CO>
    <D:PSC>11000</D:PSC>
   </D:AA>
  </D:VBAS>
 </are:Odpoved>
</are:Ares_odpovedi>";

        /// <summary>Points the register's address at a listener on this machine that gives one answer; returns the query it was asked.</summary>
        private static async Task<(T result, string query)> AskTheRegister<T>(string answer, Func<Task<T>> ask)
        {
            int port = FreePort();
            string requestedQuery = null;
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task serving = Task.Run(async () =>
            {
                HttpListenerContext context = await listener.GetContextAsync();
                requestedQuery = context.Request.Url.Query;
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });

            string previousUrl = AresService.BasicDataUrl;
            AresService.BasicDataUrl = $"http://127.0.0.1:{port}/ares";
            try
            {
                T result = await ask();
                await serving;
                return (result, requestedQuery);
            }
            finally
            {
                AresService.BasicDataUrl = previousUrl;
            }
        }

        private static IBusinessPartnerExternalDataService Register => Mvx.IoCProvider.Resolve<IBusinessPartnerExternalDataService>();

        [Fact]
        public async Task RegisterAnswer_FillsThePartnerFields()
        {
            var (partners, query) = await AskTheRegister(AresAnswer, () => Register.GetSubjectExternalSystemDataList("25596641", null));

            Assert.Equal("?ico=25596641", query);
            var partner = Assert.Single(partners);
            Assert.Equal("25596641", partner.Cin);
            Assert.Equal("CZ25596641", partner.Tin);
            Assert.Equal("Testovací firma s.r.o.", partner.Name);
            Assert.Equal("Hlavní", partner.Street);
            Assert.Equal("1200/5a", partner.StreetNumber);
            Assert.Equal("11000", partner.PostalCode);
            Assert.Equal("Praha", partner.Municipality);
        }

        [Fact]
        public async Task ASubjectTheRegisterDoesNotKnow_IsReportedToTheUserAsNotFound()
        {
            CoreProgram.User.Messages.Clear();
            const string noSubject = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<are:Ares_odpovedi xmlns:are=\"urn:test:ares\">\n <are:Odpoved>\n  <are:Pocet_zaznamu>0</are:Pocet_zaznamu>\n </are:Odpoved>\n</are:Ares_odpovedi>";

            var (partners, _) = await AskTheRegister(noSubject, () => Register.GetSubjectExternalSystemDataList("12345679", null));

            Assert.Null(partners);
            Assert.Equal(new[] { SharedStrings.AresNotFound }, CoreProgram.User.Messages);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
