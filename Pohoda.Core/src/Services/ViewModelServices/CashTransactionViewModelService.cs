/*
 * Binds cash transactions and their items to the shared document view-model service base, adding
 * no members of its own.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices;

public class CashTransactionViewModelService : DocumentViewModelServiceBase<CashTransaction, CashTransactionItem>
{
}
