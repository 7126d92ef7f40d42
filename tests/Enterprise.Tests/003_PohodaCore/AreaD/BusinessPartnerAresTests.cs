using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ares.PCL;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Xunit;

namespace Enterprise.Tests.Core.AreaD
{
    [Collection(StartedProgramCollection.Name)]
    public class BusinessPartnerAresTests
    {
        private readonly StartedProgram program;

        public BusinessPartnerAresTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>Points the register's address at the register stand-in (stubs/Ares, its own subjects) and asks it for the number.</summary>
        private static async Task<List<SubjectExternalSystemData>> AskTheRegister(string number)
        {
            using var register = Ares.Server.Start();
            string previousUrl = AresService.BasicDataUrl;
            AresService.BasicDataUrl = register.Url;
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
        public async Task ASubjectTheRegisterDoesNotKnow_IsReportedToTheUserAsNotFound()
        {
            Assert.Null(await AskTheRegister("87654326"));
            program.Phone.Until(() => program.Phone.Message == SharedStrings.AresNotFound, "the register's answer shown");
        }
    }
}
