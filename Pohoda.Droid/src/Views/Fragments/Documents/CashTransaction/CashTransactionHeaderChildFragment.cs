/*
 * Header tab of the cash transaction document, always the first tab. It binds the cash transaction
 * data, item, series, factory and view model types to the shared accountable header fragment.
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
[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionHeaderChildFragment")]
public class CashTransactionHeaderChildFragment
    : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.CashTransaction,
        CashTransactionItem, CashTransactionHeaderChildViewModel, CashTransactionViewModel,
        CashTransactionNumericalSerie, CashTransactionFactory, CashTransactionItemViewModel>
{
}
