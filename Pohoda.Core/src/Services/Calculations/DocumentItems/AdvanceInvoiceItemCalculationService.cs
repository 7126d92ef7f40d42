/*
 * Reports every advance invoice item as a non-liquidation item to the shared item calculation
 * base, which handles all other item calculation.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class AdvanceInvoiceItemCalculationService : DocumentItemCalculationServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override bool IsLiquidation(AdvanceInvoiceItem item)
        {
            return false;
        }
    }
}
