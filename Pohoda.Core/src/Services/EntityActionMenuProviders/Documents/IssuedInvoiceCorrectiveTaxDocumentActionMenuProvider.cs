/*
 * Concrete menu for corrective tax documents, taking its copy and liquidation rules entirely from
 * its generic base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentActionMenuProvider : IssuedInvoiceCorrectiveTaxDocumentActionMenuProviderBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
