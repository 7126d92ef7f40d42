/*
 * Opens a new invoice with the helpers of IssuedInvoiceViewModelTests, opens the item template
 * picker from it, selects one stock row and raises its transferred quantity once, then confirms.
 * It waits for the picker's rows and then for the invoice's recalculated totals. It checks that
 * exactly one item arrived with the stock text, quantity and price.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.ItemTemplates;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class ItemTemplatePickerTests : IDisposable
    {
        private readonly StartedProgram program;

        public ItemTemplatePickerTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task AStockItemPickedIntoAnInvoice_TwoOfIt_BecomesAnItemOfTwoAtItsPrice()
        {
            var invoice = await IssuedInvoiceViewModelTests.OpenNewInvoice();

            invoice.PickItemTemplateCommamd.Execute(null);
            var picker = StartedProgram.Shown<ItemTemplatePickerViewModel>();
            // The picker loads its rows asynchronously; the wait lasts up to about 5 seconds for
            // the row with this code.
            for (var wait = 0; !picker.Items.Any(row => row.Data.Code == "HRNEK01") && wait < 250; wait++)
                await Task.Delay(20);
            var row = picker.Items.Single(r => r.Data.Code == "HRNEK01"); // the server's porcelain mug, 120 at the base rate
            row.IsSelected = true; // its check box
            // One increment is expected to end at quantity 2, as asserted below.
            row.IncrementTransferredQuantityCommand.Execute(null);
            await StartedProgram.Tap(picker.ConfirmCommand);
            // The item arrives before the totals are recalculated, so both conditions are awaited.
            for (var wait = 0; (invoice.Data.Items.Count == 0 || invoice.Data.PriceHigh == 0) && wait < 250; wait++) // the item, then the totals recalculated
                await Task.Delay(20);

            var item = Assert.Single(invoice.Data.Items);
            // 2 × 120 = 240 for PriceHigh.
            Assert.Equal(("Hrnek porcelánový", 2m, 120m, 240m), (item.Text, item.Quantity, item.UnitPrice, invoice.Data.PriceHigh));
        }
    }
}
