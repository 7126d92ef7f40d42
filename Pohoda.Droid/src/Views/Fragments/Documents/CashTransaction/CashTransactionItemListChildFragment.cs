/*
 * Items tab of the cash transaction document, at index 2, which controls whether the activity's
 * item button appears. It binds the cash transaction types to the shared document item list
 * fragment.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction;

[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionItemListChildFragment")]
public class CashTransactionItemListChildFragment : DocumentItemListFragment<CashTransactionItemListChildViewModel,
    Core.DataModels.Documents.CashTransaction, CashTransactionItem, CashTransactionViewModel,
    CashTransactionNumericalSerie, CashTransactionFactory, CashTransactionItemViewModel>
{
}
