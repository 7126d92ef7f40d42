/*
 * Corrective tax documents use the shared issued-invoice calculation, including its VAT rate date
 * choice, and calculation is reported as supported for each one.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentCalculationService : IssuedInvoiceCalculationServiceBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, DataModels.Liquidations.IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
        protected override bool IsCalculationSupportedByDocument(IssuedInvoiceCorrectiveTaxDocument document)
        {
            return true;
        }
    }
}
