/*
 * VAT tab of the cash transaction document, added only when the view model allows it. It binds the
 * cash transaction types to the shared document VAT fragment base.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction;

[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionVatChildFragment")]
public class CashTransactionVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.CashTransaction,
    CashTransactionItem, CashTransactionVatChildViewModel, CashTransactionViewModel,
    CashTransactionNumericalSerie, CashTransactionFactory, CashTransactionItemViewModel>
{
}
