using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Xunit;

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class IssuedInvoiceListViewModelTests
    {
        [Fact]
        public async Task TheInvoiceListFindsASavedInvoiceByItsNumber_AndNothingForAnUnknownOne()
        {
            var invoice = await IssuedInvoiceViewModelTests.OpenNewInvoice();
            invoice.Data.Text = "Invoice for consulting";
            await IssuedInvoiceViewModelTests.AddItem(invoice, "Consulting", 1m, 100m);
            await CoreProgram.Tap(invoice.MainFabCommand);

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceListViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var list = await CoreProgram.Screen.Top<IssuedInvoiceListViewModel>();

            Assert.Equal(invoice.Data.Guid, Assert.Single(await Search(list, invoice.Data.DocumentNumber)).Guid);
            Assert.Empty(await Search(list, "XX999"));
        }

        /// <summary>The user types into the list's search box; the list reloads once typing pauses.</summary>
        private static async Task<System.Collections.Generic.List<Pohoda.Core.DataModels.Documents.IssuedInvoiceBase<Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItemBase>>> Search(IssuedInvoiceListViewModel list, string keyword)
        {
            list.Keyword = keyword;
            for (var wait = 0; (list.SearchKeyword != keyword.ToLowerInvariant() || list.IsLoadListInProgress) && wait < 250; wait++)
                await Task.Delay(20);
            return list.Items.ToList();
        }
    }
}
