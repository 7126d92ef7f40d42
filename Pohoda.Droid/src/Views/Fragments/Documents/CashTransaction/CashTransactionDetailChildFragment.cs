/*
 * Detail tab of the cash transaction document. It binds the cash transaction data, item, numerical
 * series, factory and view model types to the shared accountable document detail fragment, which
 * holds all the behaviour.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction;

/// <summary>
/// Registers a fixed Java class name so Android can find and recreate this fragment by name.
/// </summary>
[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionDetailChildFragment")]
public class CashTransactionDetailChildFragment
    : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.CashTransaction,
        CashTransactionItem, CashTransactionDetailChildViewModel, CashTransactionViewModel,
        CashTransactionNumericalSerie, CashTransactionFactory, CashTransactionItemViewModel>
{
}
