/*
 * Debit note payment child fragment. It reuses the issued-invoice payment base, imported from the
 * IssuedInvoice fragments namespace, by supplying debit note types and the debit note liquidation
 * pair, and it declares no members.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice;
using IssuedInvoiceDebitNoteNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceDebitNoteNumericalSerie;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
using IssuedInvoiceDebitNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceDebitNoteDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel;
using IssuedInvoiceDebitNoteDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteItemViewModel;
using IssuedInvoiceDebitNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceDebitNoteFactory;
using IssuedInvoiceDebitNoteDocumentPaymentChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNotePaymentChildViewModel;
using IssuedInvoiceDebitNoteLiquidation = Pohoda.Core.DataModels.Liquidations.IssuedInvoiceDebitNoteLiquidation;
using IssuedInvoiceDebitNoteLiquidationViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteLiquidationViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// The order follows the base: document, item, parent view model, series, factory, item view
  /// model, payment view model, liquidation, liquidation view model. The base's constraints require
  /// the debit note to derive from IssuedInvoiceBase of the corrective tax document item, and the
  /// liquidation to derive from IssuedInvoiceLiquidationBase with a parameterless constructor. Both
  /// view models must agree on these same types, or compilation fails.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNotePaymentChildFragment")]
  public class
    IssuedInvoiceDebitNotePaymentChildFragment: IssuedInvoicePaymentChildFragmentBase<IssuedInvoiceDebitNoteDocument,IssuedInvoiceDebitNoteDocumentItem, IssuedInvoiceDebitNoteDocumentViewModel,IssuedInvoiceDebitNoteNumericalSerie,IssuedInvoiceDebitNoteDocumentFactory,IssuedInvoiceDebitNoteDocumentItemViewModel, IssuedInvoiceDebitNoteDocumentPaymentChildViewModel,IssuedInvoiceDebitNoteLiquidation,IssuedInvoiceDebitNoteLiquidationViewModel>
  {

  }
}
