using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Liquidation view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteLiquidationViewModel : IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
