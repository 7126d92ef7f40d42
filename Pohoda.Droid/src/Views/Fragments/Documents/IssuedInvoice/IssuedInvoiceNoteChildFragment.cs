/*
 * Binds the generic note child fragment to the issued invoice, its note view model and parent view
 * model, with NavigationParentItemDetail as the fourth type argument; nothing is added.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceNoteChildFragment")]
  public class IssuedInvoiceNoteChildFragment: NoteChildFragment<Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceNoteChildViewModel, IssuedInvoiceViewModel, NavigationParentItemDetail>
  {

  }
}
