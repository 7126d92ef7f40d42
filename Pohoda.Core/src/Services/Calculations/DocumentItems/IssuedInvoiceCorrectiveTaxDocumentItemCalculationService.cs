/*
 * Item calculations for issued corrective tax documents, where no item ever counts as a
 * liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemCalculationService
        : DocumentItemCalculationServiceBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        protected override bool IsLiquidation(IssuedInvoiceCorrectiveTaxDocumentItem item) => false;
    }
}
