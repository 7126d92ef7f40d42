/*
 * Binds the generic note child fragment to the credit note, its note view model and parent view
 * model, with NavigationParentItemDetail fourth; the internal class adds nothing.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteNoteChildFragment")]
  internal class IssuedInvoiceCreditNoteNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.IssuedInvoiceCreditNote,IssuedInvoiceCreditNoteNoteChildViewModel,IssuedInvoiceCreditNoteViewModel,NavigationParentItemDetail>
  {

  }
}
