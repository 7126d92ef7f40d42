/*
 * Item service for issued corrective tax document items; it binds the item type to its repository
 * with no added behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemService : DocumentItemServiceBase<IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentItemRepository>
    {
    }
}
