/*
 * Closes the generic accountable-document header fragment over the credit note types, given
 * through Local* aliases; the class adds nothing.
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
using LocalChildHeaderViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteHeaderChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// The order matches the credit note detail fragment, with the header child view model third. Its
  /// item is the corrective tax document item. The Register string gives Android a fixed Java class
  /// name for this fragment.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteHeaderChildFragment")]
  public class IssuedInvoiceCreditNoteHeaderChildFragment : AccountableDocumentHeaderChildFragment<LocalDocument, LocalDocumentItem, LocalChildHeaderViewModel,LocalDocumentViewModel,LocalNumericalSerie,LocalFactory,LocalDocumentItemViewModel>
  {

  }
}
