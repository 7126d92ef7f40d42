/*
 * View model for issued invoice debit notes. It wires up the debit note child view models and
 * reports itself as the parent. Unlike the credit note, it keeps the inherited IBAN icon and cash
 * liquidation rules.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// View model for issued invoice debit note document
    /// </summary>
	public class IssuedInvoiceDebitNoteViewModel : IssuedInvoiceCorrectiveTaxDocumentViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceDebitNoteLiquidationViewModel, IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteFactory, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteLiquidation>
	{
        /// <summary>
        /// All seven sections are built from debit note variants, so each works with the same
        /// document and item types.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
			HeaderViewModel = new IssuedInvoiceDebitNoteHeaderChildViewModel();
            PaymentViewModel = new IssuedInvoiceDebitNotePaymentChildViewModel();
            DetailViewModel = new IssuedInvoiceDebitNoteDetailChildViewModel();
            ItemsViewModel = new IssuedInvoiceDebitNoteItemListChildViewModel();
            NoteViewModel = new IssuedInvoiceDebitNoteNoteChildViewModel();
            LiquidationsChildViewModel = new IssuedInvoiceDebitNoteLiquidationListChildViewModel();
            VatViewModel = new IssuedInvoiceDebitNoteVatChildViewModel();
	    }

        /// <summary>
        /// Returns itself, so the generic base gets the concrete debit note view model.
        /// </summary>
        protected override IssuedInvoiceDebitNoteViewModel GetParentViewModel()
        {
            return this;
        }
    }
}
