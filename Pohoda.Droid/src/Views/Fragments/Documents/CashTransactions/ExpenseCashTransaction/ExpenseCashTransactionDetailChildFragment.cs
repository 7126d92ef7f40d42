/*
 * Supplies expense cash transaction types to the accountable-document detail fragment base, which
 * renders and binds the detail tab. The class itself is empty. Its Register attribute gives
 * Android a stable Java-side name for creating the fragment.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.expensecashtransaction.ExpenseCashTransactionDetailChildFragment")]
    public class ExpenseCashTransactionDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.ExpenseCashTransaction, Core.DataModels.DocumentItems.ExpenseCashTransactionItem, ExpenseCashTransactionDetailChildViewModel, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, Core.DataFactory.ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
    {
    }
}
