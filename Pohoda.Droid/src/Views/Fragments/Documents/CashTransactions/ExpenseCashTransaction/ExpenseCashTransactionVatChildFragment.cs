/*
 * Gives the expense cash transaction its VAT tab by closing the generic document VAT fragment base
 * over the expense transaction's document, item, view model, series and factory types. Nothing is
 * overridden.
 */
using Android.Runtime;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction
{
    [Register("pohoda.droid.views.fragments.documents.cashtransactions.expensecashtransaction.ExpenseCashTransactionVatChildFragment")]
    public class ExpenseCashTransactionVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.ExpenseCashTransaction, Core.DataModels.DocumentItems.ExpenseCashTransactionItem, ExpenseCashTransactionVatChildViewModel, ExpenseCashTransactionViewModel, Core.DataModels.NumericalSeries.ExpenseCashTransactionNumericalSerie, Core.DataFactory.ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
    {
    }
}
