/*
 * Binds the generic document copy flow to expense cash transactions, their detail view model and
 * their numerical series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class ExpenseCashTransactionCopyService : DocumentCopyServiceBase<ExpenseCashTransaction, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie>
    {
    }
}
