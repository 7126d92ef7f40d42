using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Liquidation list view model for issued invoice debit note
    /// </summary>
	public class IssuedInvoiceDebitNoteLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<IssuedInvoiceDebitNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteLiquidation, IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteFactory, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteLiquidationViewModel>
    {
	}
}
