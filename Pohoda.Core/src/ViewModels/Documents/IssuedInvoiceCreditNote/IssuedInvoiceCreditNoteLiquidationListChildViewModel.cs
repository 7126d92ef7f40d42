using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Liquidation list view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteLiquidation, IssuedInvoiceCreditNoteViewModel, IssuedInvoiceCreditNoteNumericalSerie, IssuedInvoiceCreditNoteFactory, IssuedInvoiceCreditNoteItemViewModel, IssuedInvoiceCreditNoteLiquidationViewModel>
    {
    }
}
