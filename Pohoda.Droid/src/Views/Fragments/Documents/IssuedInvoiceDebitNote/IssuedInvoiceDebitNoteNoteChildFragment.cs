/*
 * Binds the generic note child fragment to the debit note, its note view model and parent view
 * model, with NavigationParentItemDetail fourth; the internal class adds nothing.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteNoteChildFragment")]
  internal class IssuedInvoiceDebitNoteNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.IssuedInvoiceDebitNote,IssuedInvoiceDebitNoteNoteChildViewModel,IssuedInvoiceDebitNoteViewModel,NavigationParentItemDetail>
  {

  }
}
