/*
 * Closes the generic document VAT child fragment over debit note types named by Local* aliases;
 * the internal class declares nothing.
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

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// Type arguments bind by position: document, item, VAT view model, parent view model, series,
  /// factory, item view model. Only the VAT view model is named directly, through the debit note
  /// view model namespace import. The item is the corrective tax document item.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteVatChildFragment")]
  internal class IssuedInvoiceDebitNoteVatChildFragment : DocumentVatChildFragmentBase<LocalDocument, LocalDocumentItem, IssuedInvoiceDebitNoteVatChildViewModel, LocalDocumentViewModel, LocalNumericalSerie, LocalFactory, LocalDocumentItemViewModel>
  {

  }
}
