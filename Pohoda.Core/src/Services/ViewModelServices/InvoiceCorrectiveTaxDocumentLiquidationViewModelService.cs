/*
 * Liquidation view model service for issued invoice corrective tax documents; all of its behaviour
 * comes from DocumentLiquidationViewModelService.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class InvoiceCorrectiveTaxDocumentLiquidationViewModelService : DocumentLiquidationViewModelService<IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
