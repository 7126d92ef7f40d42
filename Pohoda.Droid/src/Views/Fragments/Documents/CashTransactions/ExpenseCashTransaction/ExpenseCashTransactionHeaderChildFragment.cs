/*
 * Closes the accountable-document header fragment base over expense cash transaction types, so the
 * header tab is built and bound entirely by the base. The Register attribute sets the Java-side
 * name Android uses for this class.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.expensecashtransaction.ExpenseCashTransactionHeaderChildFragment")]
    public class ExpenseCashTransactionHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.ExpenseCashTransaction, Core.DataModels.DocumentItems.ExpenseCashTransactionItem, ExpenseCashTransactionHeaderChildViewModel, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, Core.DataFactory.ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
    {
    }
}
