using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Item list view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteItemListChildViewModel : IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteViewModel, IssuedInvoiceCreditNoteFactory, IssuedInvoiceCreditNoteItemViewModel, IssuedInvoiceCreditNoteNumericalSerie, IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
