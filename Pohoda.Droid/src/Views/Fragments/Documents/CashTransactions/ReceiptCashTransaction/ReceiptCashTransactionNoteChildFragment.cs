/*
 * Binds the note tab of a receipt cash transaction to the generic note fragment.
 * NavigationParentItemDetail is the navigation parameter type, and there are no members of its
 * own.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionNoteChildFragment")]
    public class ReceiptCashTransactionNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionNoteChildViewModel, ReceiptCashTransactionViewModel, NavigationParentItemDetail>
    {
    }
}
