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
    /// Vat view model for issued invoice debit note
    /// </summary>
	public class IssuedInvoiceDebitNoteVatChildViewModel : IssuedInvoiceVatChildViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteFactory, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteLiquidation>
	{
	}
}
