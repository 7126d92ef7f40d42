/*
 * Closes the generic accountable-document detail fragment over the credit note types, named
 * through Local* aliases; no members are added.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Droid.Views.Fragments.Documents;
using LocalNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceCreditNoteNumericalSerie;
using LocalDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
using LocalDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using LocalDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel;
using LocalDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemViewModel;
using LocalFactory = Pohoda.Core.DataFactory.IssuedInvoiceCreditNoteFactory;
using LocalChildDetailViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteDetailChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// The item type is the corrective tax document item, the same item type the corrective tax
  /// document and debit note fragments use. Arguments bind by position: document, item, detail view
  /// model, parent view model, series, factory, item view model.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteDetailChildFragment")]
  public class IssuedInvoiceCreditNoteDetailChildFragment : AccountableDocumentDetailChildFragmentBase<LocalDocument,LocalDocumentItem,LocalChildDetailViewModel,LocalDocumentViewModel,LocalNumericalSerie,LocalFactory,LocalDocumentItemViewModel>
  {


  }
}
