/*
 * Credit notes reuse the corrective tax document item type with the shared issued-invoice
 * calculation, and calculation is reported as supported for each one.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class IssuedInvoiceCreditNoteCalculationService : IssuedInvoiceCalculationServiceBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem, DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation>
    {
        protected override bool IsCalculationSupportedByDocument(IssuedInvoiceCreditNote document)
        {
            return true;
        }
    }
}
