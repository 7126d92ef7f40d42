/*
 * Cash transaction item service for expense items; it binds the item type to its repository and
 * adds nothing.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ExpenseCashTransactionItemService : CashTransactionItemService<ExpenseCashTransactionItem,
        ExpenseCashTransactionItemRepository>
    {
    }
}
