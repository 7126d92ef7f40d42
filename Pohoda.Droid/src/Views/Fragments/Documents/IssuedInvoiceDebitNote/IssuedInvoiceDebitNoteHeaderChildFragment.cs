/*
 * Closes the generic accountable-document header fragment over the debit note types given by
 * Local* aliases, adding nothing of its own.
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
using LocalChildHeaderViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteHeaderChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// The order matches the debit note detail fragment, with the header child view model third and
  /// the corrective tax document item second. The internal class still gets a fixed Java name from
  /// Register.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteHeaderChildFragment")]
  internal class IssuedInvoiceDebitNoteHeaderChildFragment : AccountableDocumentHeaderChildFragment<LocalDocument,LocalDocumentItem,LocalChildHeaderViewModel,LocalDocumentViewModel,LocalNumericalSerie,LocalFactory,LocalDocumentItemViewModel>
  {

  }
}
