/*
 * Narrows the item repository base to IssuedInvoiceItemBase types; it adds no members.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedInvoiceItemRepositoryBase<TDocumentItem> : DocumentItemRepositoryBase<TDocumentItem>
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
    }
}
