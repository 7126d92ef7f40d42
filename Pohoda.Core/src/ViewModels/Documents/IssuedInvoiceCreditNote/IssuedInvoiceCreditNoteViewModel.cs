/*
 * View model for issued invoice credit notes. LoadChildrenViewModels creates the credit note
 * header, payment, detail, item list, note, liquidation list and VAT child view models. The
 * missing IBAN icon is always hidden. Cash transaction liquidations are allowed only under one
 * accountancy type.
 */
using Velsara.Common.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// View model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteViewModel : IssuedInvoiceCorrectiveTaxDocumentViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCreditNoteLiquidationViewModel, IssuedInvoiceCreditNoteViewModel, IssuedInvoiceCreditNoteFactory, IssuedInvoiceCreditNoteItemViewModel, IssuedInvoiceCreditNoteNumericalSerie, IssuedInvoiceCreditNoteLiquidation>
    {
        /// <summary>
        /// The setter ignores the value, so the icon cannot be made visible.
        /// </summary>
        public override bool IsMissingIbanIconVisible { get => false; set { } }

        /// <summary>
        /// Each child view model is the credit note variant, so every section works with the same
        /// concrete document types.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new IssuedInvoiceCreditNoteHeaderChildViewModel();
            PaymentViewModel = new IssuedInvoiceCreditNotePaymentChildViewModel();
            DetailViewModel = new IssuedInvoiceCreditNoteDetailChildViewModel();
            ItemsViewModel = new IssuedInvoiceCreditNoteItemListChildViewModel();
            NoteViewModel = new IssuedInvoiceCreditNoteNoteChildViewModel();
            LiquidationsChildViewModel = new IssuedInvoiceCreditNoteLiquidationListChildViewModel();
            VatViewModel = new IssuedInvoiceCreditNoteVatChildViewModel();
        }

        public override bool CanAddCashTransactionLiquidation
        {
            get
            {
                // The base rule decides only when the company accountancy type equals
                // AccountancyTypeEnum.Podvojne. Any other type returns false.
                if (App.Session.Company.AccountancyType == (int)Pohoda.Core.DataModels.Enums.AccountancyTypeEnum.Podvojne)
                {
                    return base.CanAddCashTransactionLiquidation;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The view model is its own parent.
        /// </summary>
        protected override IssuedInvoiceCreditNoteViewModel GetParentViewModel()
        {
            return this;
        }
    }
}
