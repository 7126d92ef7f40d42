/*
 * Note tab of the cash transaction document, always added last. It binds the cash transaction data
 * and note view model types to the shared note fragment.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction;

[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionNoteChildFragment")]
public class CashTransactionNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.CashTransaction,
    CashTransactionNoteChildViewModel, CashTransactionViewModel>
{
}
