/*
 * Drives the business partner screen inside the already started program: two new partners with the
 * same number are opened and saved one after the other. The first must be stored and leave edit
 * mode, and the second must be refused. All test classes in the collection share one started
 * program. Dispose reopens the company after each test. OpenNewPartner navigates, takes the view
 * model now shown and fills its Data directly, so a save acts on values that no view has touched.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    /// <summary>
    /// An xUnit collection keeps its tests from running in parallel and hands each class the same
    /// StartedProgram fixture instance.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class BusinessPartnerViewModelTests : IDisposable
    {
        private readonly StartedProgram program;

        public BusinessPartnerViewModelTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task ANewPartnerIsSaved_ASecondOneWithItsNumberIsRefusedWithTheNumberMessage()
        {
            var first = await OpenNewPartner("BP-0001", "Alpha s.r.o.");
            await StartedProgram.Tap(first.MainFabCommand);
            Assert.False(first.IsInEditMode);
            // Reading the partner back through the service proves it was stored, which leaving
            // edit mode alone does not.
            Assert.Equal("Alpha s.r.o.", (await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(first.Data.Guid)).CompanyName);

            var second = await OpenNewPartner("BP-0001", "Beta a.s.");
            await StartedProgram.Tap(second.MainFabCommand);

            // Errors is keyed by property name, so the refusal must be reported on Number itself.
            Assert.Equal(SharedStrings.BusinessPartnerValidationNumber, second.Errors[nameof(second.Data.Number)]);
            Assert.True(second.IsInEditMode);
            Assert.False(await Mvx.IoCProvider.Resolve<BusinessPartnerService>().ExistsAsync(second.Data.Guid));
            // The wait stops when both lists are non-null or after 250 tries of 20 ms, about 5
            // seconds, and asserts nothing if time runs out.
            for (var wait = 0; (first.DocumentListViewModel.Items == null || second.DocumentListViewModel.Items == null) && wait < 250; wait++)
                await Task.Delay(20); // the partners' document lists end loading
        }

        private static async Task<BusinessPartnerViewModel> OpenNewPartner(string number, string companyName)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<BusinessPartnerViewModel, DocumentAddressInitParameters>(new DocumentAddressInitParameters());
            var partner = StartedProgram.Shown<BusinessPartnerViewModel>();
            partner.Data.Number = number;
            partner.Data.CompanyName = companyName;
            partner.Data.City = "Brno";
            partner.Data.ZIP = "60200";
            return partner;
        }
    }
}
