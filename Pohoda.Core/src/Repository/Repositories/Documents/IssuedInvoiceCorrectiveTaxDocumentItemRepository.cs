/*
 * Repository for IssuedInvoiceCorrectiveTaxDocumentItem rows, with no members beyond
 * IssuedInvoiceItemRepositoryBase.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.DocumentItems;

    public class IssuedInvoiceCorrectiveTaxDocumentItemRepository : IssuedInvoiceItemRepositoryBase<IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
