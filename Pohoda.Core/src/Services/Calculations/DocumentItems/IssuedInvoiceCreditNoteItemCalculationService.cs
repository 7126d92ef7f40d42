/*
 * Item calculations for issued credit notes, whose items use the corrective tax document item
 * type; no item counts as liquidation.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class IssuedInvoiceCreditNoteItemCalculationService
        : DocumentItemCalculationServiceBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        protected override bool IsLiquidation(IssuedInvoiceCorrectiveTaxDocumentItem item) => false;
    }
}
