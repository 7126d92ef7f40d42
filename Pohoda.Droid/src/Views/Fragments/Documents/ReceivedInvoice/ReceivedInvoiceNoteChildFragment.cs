/*
 * Binds the generic note child fragment to the received invoice, its note view model and parent
 * view model, with NavigationParentItemDetail fourth; nothing is added.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice
{
  [Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceNoteChildFragment")]
  public class ReceivedInvoiceNoteChildFragment :NoteChildFragment<Core.DataModels.Documents.ReceivedInvoice, ReceivedInvoiceNoteChildViewModel, ReceivedInvoiceViewModel, NavigationParentItemDetail>
  {
  }
}
