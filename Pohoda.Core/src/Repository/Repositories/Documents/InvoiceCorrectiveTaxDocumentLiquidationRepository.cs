/*
 * Repository for corrective tax document liquidations of issued invoices, adding no members.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Liquidations;

    public class InvoiceCorrectiveTaxDocumentLiquidationRepository : InvoiceLiquidationRepositoryBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
