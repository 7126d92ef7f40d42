/*
 * Closes the generic accountable-document detail fragment over the debit note types, named through
 * Local* aliases; no members are added.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid.Views.Fragments.Documents;
using LocalNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceDebitNoteNumericalSerie;
using LocalDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
using LocalDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using LocalDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel;
using LocalDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteItemViewModel;
using LocalFactory = Pohoda.Core.DataFactory.IssuedInvoiceDebitNoteFactory;
using LocalChildDetailViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteDetailChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// The item is the corrective tax document item, shared with the credit note and corrective tax
  /// document fragments. Arguments bind by position: document, item, detail view model, parent view
  /// model, series, factory, item view model. The class is internal.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteDetailChildFragment")]
  internal class IssuedInvoiceDebitNoteDetailChildFragment : AccountableDocumentDetailChildFragmentBase<LocalDocument,LocalDocumentItem,LocalChildDetailViewModel,LocalDocumentViewModel,LocalNumericalSerie,LocalFactory,LocalDocumentItemViewModel>
  {


  }
}
