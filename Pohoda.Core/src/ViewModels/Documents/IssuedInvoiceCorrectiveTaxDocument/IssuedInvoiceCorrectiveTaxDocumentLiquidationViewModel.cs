/*
 * Concrete liquidation detail view model for the corrective tax document. It fixes the document
 * and liquidation types and inherits its title from the base.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel 
        : IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentLiquidation> 
    {

    }
}
