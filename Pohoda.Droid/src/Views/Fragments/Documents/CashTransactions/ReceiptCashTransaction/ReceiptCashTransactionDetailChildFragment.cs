/*
 * Supplies receipt cash transaction types to the accountable-document detail fragment base, which
 * renders and binds the detail tab. The class adds nothing. The Register attribute gives Android a
 * fixed Java-side name for instantiating it.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionDetailChildFragment")]
    public class ReceiptCashTransactionDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.ReceiptCashTransaction, Core.DataModels.DocumentItems.ReceiptCashTransactionItem, ReceiptCashTransactionDetailChildViewModel, ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, Core.DataFactory.ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
    {
    }
}
