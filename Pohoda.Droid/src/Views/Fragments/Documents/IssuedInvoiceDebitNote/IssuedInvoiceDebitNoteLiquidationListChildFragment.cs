/*
 * Supplies debit note document, item and liquidation types to the generic document-liquidations
 * fragment through aliases; the class body is empty.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceDebitNoteNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceDebitNoteNumericalSerie;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
using IssuedInvoiceDebitNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceDebitNoteDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel;
using IssuedInvoiceDebitNoteDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteItemViewModel;
using IssuedInvoiceDebitNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceDebitNoteFactory;
using IssuedInvoiceDebitNoteLiquidation = Pohoda.Core.DataModels.Liquidations.IssuedInvoiceDebitNoteLiquidation;
using IssuedInvoiceDebitNoteLiquidationViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteLiquidationViewModel;
using IssuedInvoiceDebitNoteLiquidationListChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteLiquidationListChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote
{
  /// <summary>
  /// Nine arguments bind by position: list view model, document, item, liquidation, parent view
  /// model, series, factory, item view model, liquidation view model. Unlike the credit note
  /// counterpart, the series is aliased here and the class is public. The item is the corrective
  /// tax document item, and the Register string fixes the Java name Android sees regardless of the
  /// C# name.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicedebitnote.IssuedInvoiceDebitNoteLiquidationListChildFragment")]
  public class
  IssuedInvoiceDebitNoteLiquidationListChildFragment: DocumentLiquidationsFragment<IssuedInvoiceDebitNoteLiquidationListChildViewModel,IssuedInvoiceDebitNoteDocument,IssuedInvoiceDebitNoteDocumentItem,IssuedInvoiceDebitNoteLiquidation,IssuedInvoiceDebitNoteDocumentViewModel,IssuedInvoiceDebitNoteNumericalSerie,IssuedInvoiceDebitNoteDocumentFactory,IssuedInvoiceDebitNoteDocumentItemViewModel,IssuedInvoiceDebitNoteLiquidationViewModel>
  {

  }
}
