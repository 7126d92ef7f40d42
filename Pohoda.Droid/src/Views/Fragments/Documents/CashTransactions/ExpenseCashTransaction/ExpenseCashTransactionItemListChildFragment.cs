/*
 * Shows the items of an expense cash transaction through the generic document item list fragment.
 * The header child view model's counterpart here is the item list child view model, which comes
 * first in the type list. The Register name is given explicitly, so it does not follow the C#
 * namespace.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransaction.expensecashtransaction.ExpenseCashTransactionItemListChildFragment")]
    public class ExpenseCashTransactionItemListChildFragment : DocumentItemListFragment<ExpenseCashTransactionItemListChildViewModel, Core.DataModels.Documents.ExpenseCashTransaction, Core.DataModels.DocumentItems.ExpenseCashTransactionItem, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, Core.DataFactory.ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
    {
    }
}
