using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Item list view model for issued invoice debit note
    /// </summary>
    public class IssuedInvoiceDebitNoteItemListChildViewModel : IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteFactory, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
