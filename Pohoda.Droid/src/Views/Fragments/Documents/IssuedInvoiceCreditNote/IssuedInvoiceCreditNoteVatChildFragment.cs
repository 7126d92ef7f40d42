/*
 * Closes the generic document VAT child fragment over credit note types named by Local* aliases;
 * the internal class declares nothing.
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

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// Type arguments bind by position: document, item, VAT view model, parent view model, series,
  /// factory, item view model. Only the VAT view model is named directly, through the imported
  /// credit note view model namespace. The item is the corrective tax document item.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteVatChildFragment")]
  internal class IssuedInvoiceCreditNoteVatChildFragment : DocumentVatChildFragmentBase<LocalDocument, LocalDocumentItem,IssuedInvoiceCreditNoteVatChildViewModel, LocalDocumentViewModel, LocalNumericalSerie, LocalFactory, LocalDocumentItemViewModel>
  {

  }
}
