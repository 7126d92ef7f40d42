/*
 * Binds the note tab of an expense cash transaction to the generic note fragment.
 * NavigationParentItemDetail is the navigation parameter type, and there are no members of its
 * own.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.expensecashtransaction.ExpenseCashTransactionNoteChildFragment")]
    public class ExpenseCashTransactionNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionNoteChildViewModel, ExpenseCashTransactionViewModel, NavigationParentItemDetail>
    {
    }
}
