/*
 * Generic item service for cash transaction items that adds no members to DocumentItemServiceBase;
 * it only fixes the item and repository types through its constraints.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class CashTransactionItemService<TDocumentItem, TCashTransactionItemRepository> : DocumentItemServiceBase<TDocumentItem, TCashTransactionItemRepository>
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionItemRepository : CashTransactionItemRepositoryBase<TDocumentItem>
    {

    }
}
