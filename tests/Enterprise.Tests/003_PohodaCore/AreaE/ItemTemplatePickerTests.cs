using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.ItemTemplates;
using Xunit;

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class ItemTemplatePickerTests
    {
        [Fact]
        public async Task AStockItemPickedIntoAnInvoice_TwoOfIt_BecomesAnItemOfTwoAtItsPrice()
        {
            var tea = await ItemTemplateFactory.GetInstance().Instantiate();
            (tea.Code, tea.Name, tea.UnitPrice, tea.Quantity) = ("TEA-1", "Green tea", 50m, 1m);
            await Mvx.IoCProvider.Resolve<ItemTemplateService>().InsertEntityAsync(tea); // as the server sends the price list
            var invoice = await IssuedInvoiceViewModelTests.OpenNewInvoice();

            invoice.PickItemTemplateCommamd.Execute(null);
            var picker = await CoreProgram.Screen.Top<ItemTemplatePickerViewModel>();
            for (var wait = 0; !picker.Items.Any(row => row.Data.Guid == tea.Guid) && wait < 250; wait++)
                await Task.Delay(20);
            var row = picker.Items.Single(r => r.Data.Guid == tea.Guid);
            row.IsSelected = true; // its check box
            row.IncrementTransferredQuantityCommand.Execute(null);
            await CoreProgram.Tap(picker.ConfirmCommand);
            for (var wait = 0; invoice.Data.Items.Count == 0 && wait < 250; wait++)
                await Task.Delay(20);

            var item = Assert.Single(invoice.Data.Items);
            Assert.Equal(("Green tea", 2m, 50m, 100m), (item.Text, item.Quantity, item.UnitPrice, invoice.Data.PriceHigh));
        }
    }
}
