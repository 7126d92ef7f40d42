using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Views;
using Pohoda.Core.ViewModels.Messaging;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class IssuedInvoiceListViewModelTests : IDisposable
    {
        private readonly StartedProgram program;

        public IssuedInvoiceListViewModelTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task TheInvoiceListFindsASavedInvoiceByItsNumber_AndNothingForAnUnknownOne()
        {
            var invoice = await IssuedInvoiceViewModelTests.OpenNewInvoice();
            invoice.Data.Text = "Invoice for consulting";
            await IssuedInvoiceViewModelTests.AddItem(invoice, "Consulting", 1m, 100m);
            await StartedProgram.Tap(invoice.MainFabCommand);

            program.OpenCompany(); // the invoice closed, then the main menu's issued invoices
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)Android.Views.GravityFlags.Start);
            program.Phone.TapText(SharedStrings.InvoiceFVList);
            var list = StartedProgram.Shown<IssuedInvoiceListViewModel>();

            Assert.Equal(invoice.Data.Guid, Assert.Single(await Search(list, invoice.Data.DocumentNumber)).Guid);
            Assert.Empty(await Search(list, "XX999"));
        }

        /// <summary>The user types into the list's search box; the list reloads once typing pauses.</summary>
        private static async Task<System.Collections.Generic.List<Pohoda.Core.DataModels.Documents.IssuedInvoiceBase<Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItemBase>>> Search(IssuedInvoiceListViewModel list, string keyword)
        {
            list.Keyword = keyword;
            // until the search's load has replaced the rows (a load begun before it, as the list comes back, may end after it)
            for (var wait = 0; (list.SearchKeyword != keyword.ToLowerInvariant() || list.IsLoadListInProgress || list.Items.Any(item => item.DocumentNumber?.Contains(keyword) != true)) && wait < 250; wait++)
                await Task.Delay(20);
            return list.Items.ToList();
        }
    }
}
