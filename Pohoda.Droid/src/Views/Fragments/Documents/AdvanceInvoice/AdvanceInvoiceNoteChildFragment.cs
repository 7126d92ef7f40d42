/*
 * Binds the note tab of an advance invoice to the generic note fragment, with
 * NavigationParentItemDetail as the fourth type argument. The class has no members of its own.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceNoteChildFragment")]
    public class AdvanceInvoiceNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.AdvanceInvoice, AdvanceInvoiceNoteChildViewModel, AdvanceInvoiceViewModel, NavigationParentItemDetail>
    {
    }
}
