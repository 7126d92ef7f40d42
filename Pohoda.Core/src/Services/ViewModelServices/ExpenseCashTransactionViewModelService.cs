/*
 * Document view model service for expense cash transactions and their items; all of its behaviour
 * comes from DocumentViewModelServiceBase.
 */
using Pohoda.Core.Util;
using Microsoft.AppCenter.Crashes;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class ExpenseCashTransactionViewModelService : DocumentViewModelServiceBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
    }
}
