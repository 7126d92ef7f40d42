using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Liquidation view model for issued invoice debit note
    /// </summary>
    public class IssuedInvoiceDebitNoteLiquidationViewModel : IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
