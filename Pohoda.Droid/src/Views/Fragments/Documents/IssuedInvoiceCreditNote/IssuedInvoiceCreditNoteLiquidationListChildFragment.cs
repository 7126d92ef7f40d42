/*
 * Supplies credit note document, item and liquidation types to the generic document-liquidations
 * fragment, mostly through aliases; the class is an empty closure of that base.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceCreditNoteDocument=Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
using IssuedInvoiceCreditNoteDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceCreditNoteDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel;
using IssuedInvoiceCreditNoteDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemViewModel;
using IssuedInvoiceCreditNoteDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceCreditNoteFactory;
using IssuedInvoiceCreditNoteLiquidation = Pohoda.Core.DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation;
using IssuedInvoiceCreditNoteLiquidationViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteLiquidationViewModel;
using IssuedInvoiceCreditNoteLiquidationListChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteLiquidationListChildViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCreditNote
{
  /// <summary>
  /// Nine arguments bind by position: list view model, document, item, liquidation, parent view
  /// model, series, factory, item view model, liquidation view model. The series type has no alias
  /// in this file and resolves through the NumericalSeries namespace import. The item is the
  /// corrective tax document item, and the class is internal while Register still fixes its Java
  /// name.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecreditnote.IssuedInvoiceCreditNoteLiquidationListChildFragment")]
  internal class
  IssuedInvoiceCreditNoteLiquidationListChildFragment: DocumentLiquidationsFragment<IssuedInvoiceCreditNoteLiquidationListChildViewModel,IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteDocumentItem, IssuedInvoiceCreditNoteLiquidation, IssuedInvoiceCreditNoteDocumentViewModel,IssuedInvoiceCreditNoteNumericalSerie,IssuedInvoiceCreditNoteDocumentFactory,IssuedInvoiceCreditNoteDocumentItemViewModel,IssuedInvoiceCreditNoteLiquidationViewModel>
  {

  }
}
