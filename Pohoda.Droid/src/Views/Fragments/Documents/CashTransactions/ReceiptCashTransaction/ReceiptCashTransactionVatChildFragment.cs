/*
 * Gives the receipt cash transaction its VAT tab by closing the generic document VAT fragment base
 * over the receipt transaction's document, item, view model, series and factory types. Nothing is
 * overridden.
 */
using Android.Runtime;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.receiptcashtransaction.ReceiptCashTransactionVatChildFragment")]
    public class ReceiptCashTransactionVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.ReceiptCashTransaction, Core.DataModels.DocumentItems.ReceiptCashTransactionItem, ReceiptCashTransactionVatChildViewModel, ReceiptCashTransactionViewModel, Core.DataModels.NumericalSeries.ReceiptCashTransactionNumericalSerie, Core.DataFactory.ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
    {
    }
}
