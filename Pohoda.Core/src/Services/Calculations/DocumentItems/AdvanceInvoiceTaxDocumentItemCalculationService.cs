/*
 * Reports every advance invoice tax document item as a non-liquidation item, leaving all other
 * item calculation to the shared item calculation base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class AdvanceInvoiceTaxDocumentItemCalculationService : DocumentItemCalculationServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        protected override bool IsLiquidation(AdvanceInvoiceTaxDocumentItem item)
        {
            return false;
        }
    }
}
