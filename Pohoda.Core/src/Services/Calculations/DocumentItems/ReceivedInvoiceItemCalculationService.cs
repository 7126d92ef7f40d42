/*
 * Item calculations for received invoices, where no item ever counts as a liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ReceivedInvoiceItemCalculationService
        : DocumentItemCalculationServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
    {
        protected override bool IsLiquidation(ReceivedInvoiceItem item) => false;
    }
}
