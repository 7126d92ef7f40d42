using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Header view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteHeaderChildViewModel : IssuedInvoiceHeaderChildViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteViewModel, IssuedInvoiceCreditNoteNumericalSerie, IssuedInvoiceCreditNoteFactory, IssuedInvoiceCreditNoteItemViewModel, IssuedInvoiceCreditNoteLiquidationViewModel, IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
