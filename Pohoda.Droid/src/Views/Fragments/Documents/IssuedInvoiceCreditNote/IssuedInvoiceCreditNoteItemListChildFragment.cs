/*
 * Credit note item-list child fragment. It closes the generic document item list over credit note
 * types given by aliases and adds no members, so its whole lifecycle is the base's.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceCreditNoteNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceCreditNoteNumericalSerie;
using IssuedInvoiceCreditNoteDocument=Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
using IssuedInvoiceCreditNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceCreditNoteDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel;
using IssuedInvoiceCreditNoteDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemViewModel;
using IssuedInvoiceCreditNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceCreditNoteFactory;
using IssuedInvoiceCreditNoteItemListChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemListChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// The internal modifier limits the C# type to this assembly, while Register still gives Android
  /// a fixed Java class name. The list view model comes first here, followed by document, item,
  /// parent view model, series, factory and item view model. The item is the corrective tax
  /// document item.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteItemListChildFragment")]
  internal class IssuedInvoiceCreditNoteItemListChildFragment : DocumentItemListFragment<IssuedInvoiceCreditNoteItemListChildViewModel,IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteDocumentItem, IssuedInvoiceCreditNoteDocumentViewModel,IssuedInvoiceCreditNoteNumericalSerie,IssuedInvoiceCreditNoteDocumentFactory,IssuedInvoiceCreditNoteDocumentItemViewModel>
  {

  }
}
