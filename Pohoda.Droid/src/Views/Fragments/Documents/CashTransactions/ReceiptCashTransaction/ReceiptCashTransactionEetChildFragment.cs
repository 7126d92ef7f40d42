using Android.Runtime;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    /// <summary>
    /// Entity edit child fragment - Eet cash sales
    /// </summary>
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionEetChildFragment")]
    public class ReceiptCashTransactionEetChildFragment : DocumentEetChildFragmentBase<Core.DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionEetChildViewModel, ReceiptCashTransactionViewModel>
    {
    }
}
