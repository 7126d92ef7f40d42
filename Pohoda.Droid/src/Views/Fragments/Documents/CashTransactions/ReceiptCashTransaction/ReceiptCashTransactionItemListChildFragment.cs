/*
 * Shows the items of a receipt cash transaction through the generic document item list fragment,
 * with the item list child view model first in the type list. The class declares no overrides, so
 * all list behaviour comes from the base.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionItemListChildFragment")]
    public class ReceiptCashTransactionItemListChildFragment : DocumentItemListFragment<ReceiptCashTransactionItemListChildViewModel, Core.DataModels.Documents.ReceiptCashTransaction, Core.DataModels.DocumentItems.ReceiptCashTransactionItem, ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, Core.DataFactory.ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
    {
    }
}
