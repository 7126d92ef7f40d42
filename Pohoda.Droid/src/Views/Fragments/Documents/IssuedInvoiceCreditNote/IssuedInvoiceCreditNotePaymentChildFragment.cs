/*
 * Credit note payment child fragment. It reuses the issued-invoice payment base, imported from the
 * IssuedInvoice fragments namespace, by supplying credit note types and the credit note
 * liquidation pair, and it adds no members.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice;
using IssuedInvoiceCreditNoteNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceCreditNoteNumericalSerie;
using IssuedInvoiceCreditNoteDocument=Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
using IssuedInvoiceCreditNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceCreditNoteDocumentViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel;
using IssuedInvoiceCreditNoteDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemViewModel;
using IssuedInvoiceCreditNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceCreditNoteFactory;
using IssuedInvoiceCreditNoteDocumentPaymentChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNotePaymentChildViewModel;
using IssuedInvoiceCreditNoteLiquidation = Pohoda.Core.DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation;
using IssuedInvoiceCreditNoteLiquidationViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteLiquidationViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// The order follows the base: document, item, parent view model, series, factory, item view
  /// model, payment view model, liquidation, liquidation view model. The base's constraints require
  /// the document to derive from IssuedInvoiceBase of the corrective tax document item, and the
  /// liquidation to derive from IssuedInvoiceLiquidationBase with a parameterless constructor. Both
  /// view models must agree on all these types, so a mismatch fails at compile time.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNotePaymentChildFragment")]
  public class
    IssuedInvoiceCreditNotePaymentChildFragment : IssuedInvoicePaymentChildFragmentBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteDocumentItem, IssuedInvoiceCreditNoteDocumentViewModel, IssuedInvoiceCreditNoteNumericalSerie,IssuedInvoiceCreditNoteDocumentFactory,IssuedInvoiceCreditNoteDocumentItemViewModel, IssuedInvoiceCreditNoteDocumentPaymentChildViewModel,IssuedInvoiceCreditNoteLiquidation,IssuedInvoiceCreditNoteLiquidationViewModel>
  {

  }
}
