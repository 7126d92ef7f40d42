/*
 * Checks the lookup of a business partner in the ARES register through the external data service.
 * AskTheRegister swaps the service's static BasicDataUrl for the test's address during the call
 * and restores it afterwards, so every lookup goes through it. The tests cover a full answer from
 * the Ares server, a single-line XML answer served once by an HttpListener, and an unknown number.
 * The unknown number yields null and a message on the phone.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Ares.PCL;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Xunit;

namespace Enterprise.Tests.Core.Services
{
    [Collection(StartedProgramCollection.Name)]
    public class BusinessPartnerAresTests
    {
        private readonly StartedProgram program;

        public BusinessPartnerAresTests(StartedProgram program)
        {
            // The fixture is kept for its phone, which the not-found test watches.
            this.program = program;
        }

        /// <summary>Points the register's address at the register stand-in (stubs/Ares, its own subjects), or at the given address, and asks it for the number.</summary>
        private static async Task<List<SubjectExternalSystemData>> AskTheRegister(string number, string registerUrl = null)
        {
            // When no address is given, the server starts here and is disposed by the using
            // declaration when the method returns, after the finally block has already restored
            // the URL.
            using var register = registerUrl == null ? Ares.Server.Start() : null;
            string previousUrl = AresService.BasicDataUrl;
            AresService.BasicDataUrl = registerUrl ?? register.Url;
            try
            {
                return await Mvx.IoCProvider.Resolve<IBusinessPartnerExternalDataService>().GetSubjectExternalSystemDataList(number, null);
            }
            finally
            {
                AresService.BasicDataUrl = previousUrl;
            }
        }

        [Fact]
        public async Task RegisterAnswer_FillsThePartnerFields()
        {
            var partner = Assert.Single(await AskTheRegister("25596641"));

            Assert.Equal("25596641", partner.Cin);
            Assert.Equal("CZ25596641", partner.Tin);
            Assert.Equal("Testovací firma s.r.o.", partner.Name);
            Assert.Equal("Hlavní", partner.Street);
            Assert.Equal("1200/5a", partner.StreetNumber);
            Assert.Equal("11000", partner.PostalCode);
            Assert.Equal("Praha", partner.Municipality);
        }

        [Fact]
        public async Task ARegisterAnswerWithoutLineBreaks_FillsEveryField()
        {
            const string answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><are:Ares_odpovedi xmlns:are=\"urn:a\" xmlns:D=\"urn:d\"><are:Odpoved><D:VBAS>"
                + "<D:ICO>25596641</D:ICO><D:DIC>CZ25596641</D:DIC><D:OF>Testovací firma s.r.o.</D:OF><D:NU>Hlavní</D:NU><D:CD>1200</D:CD><D:CO>5a</D:CO><D:PSC>11000</D:PSC><D:N>Praha</D:N>"
                + "</D:VBAS></are:Odpoved></are:Ares_odpovedi>";
            // Binding to port 0 lets the system pick a free port, which is read and released so
            // that the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var register = new HttpListener();
            register.Prefixes.Add($"http://127.0.0.1:{port}/");
            register.Start();
            // The handler answers exactly one request and is not awaited; the awaited lookup below
            // is what waits for it.
            _ = Task.Run(async () =>
            {
                var context = await register.GetContextAsync();
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(answer));
                context.Response.Close();
            });

            var partner = Assert.Single(await AskTheRegister("25596641", $"http://127.0.0.1:{port}/darv_bas.cgi"));

            // D:CD 1200 and D:CO 5a come back joined as "1200/5a", and D:N becomes the
            // municipality.
            Assert.Equal(("25596641", "CZ25596641", "Testovací firma s.r.o.", "Hlavní", "1200/5a", "11000", "Praha"),
                (partner.Cin, partner.Tin, partner.Name, partner.Street, partner.StreetNumber, partner.PostalCode, partner.Municipality));
        }

        [Fact]
        public async Task ASubjectTheRegisterDoesNotKnow_IsReportedToTheUserAsNotFound()
        {
            Assert.Null(await AskTheRegister("87654326"));
            // Until waits for the phone's message to equal the not-found text; the second argument
            // describes what is awaited.
            program.Phone.Until(() => program.Phone.Message == SharedStrings.AresNotFound, "the register's answer shown");
        }
    }
}
