/*
 * Debit note item-list child fragment. It closes the generic document item list over debit note
 * types given by aliases and declares no members, so its whole lifecycle is the base's.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceDebitNoteNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceDebitNoteNumericalSerie;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
using IssuedInvoiceDebitNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceDebitNoteDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel;
using IssuedInvoiceDebitNoteDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteItemViewModel;
using IssuedInvoiceDebitNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceDebitNoteFactory;
using IssuedInvoiceDebitNoteItemListChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteItemListChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// The list view model comes first, then document, item, parent view model, series, factory and
  /// item view model. The item is the corrective tax document item. The class is internal to the
  /// assembly, while Register keeps a fixed Java class name for Android.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteItemListChildFragment")]
  internal class IssuedInvoiceDebitNoteItemListChildFragment : DocumentItemListFragment<IssuedInvoiceDebitNoteItemListChildViewModel,IssuedInvoiceDebitNoteDocument,IssuedInvoiceDebitNoteDocumentItem, IssuedInvoiceDebitNoteDocumentViewModel,IssuedInvoiceDebitNoteNumericalSerie,IssuedInvoiceDebitNoteDocumentFactory,IssuedInvoiceDebitNoteDocumentItemViewModel>
  {

  }
}
