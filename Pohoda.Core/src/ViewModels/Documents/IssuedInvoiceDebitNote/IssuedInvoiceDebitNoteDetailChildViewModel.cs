using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Detail view model for issued invoice debit note document
    /// </summary>
    public class IssuedInvoiceDebitNoteDetailChildViewModel : IssuedInvoiceDetailChildViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteFactory, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteLiquidationViewModel, IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
