/*
 * Closes the accountable-document header fragment base over receipt cash transaction types. The
 * header tab is built and bound entirely by the base. The Register attribute sets the Java-side
 * name Android uses for this class.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionHeaderChildFragment")]
    public class ReceiptCashTransactionHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.ReceiptCashTransaction, Core.DataModels.DocumentItems.ReceiptCashTransactionItem, ReceiptCashTransactionHeaderChildViewModel, ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, Core.DataFactory.ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
    {
    }
}
