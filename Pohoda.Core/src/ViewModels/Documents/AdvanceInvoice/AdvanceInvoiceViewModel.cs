/*
 * Detail screen of an advance invoice that composes its section view models and narrows base
 * editability. Items are locked once the invoice is linked to a demand for payment. The foreign
 * currency is locked once the invoice relates to an invoice.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceViewModel : DocumentWithLiquidationViewModelBase<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation,AdvanceInvoiceLiquidationViewModel, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {

        #region Public properties

        /// <summary>
        /// Is document connected to demand for payment document
        /// </summary>
        public bool HasDocumentDemandForPayment => Data?.DemandForPaymentGuid != null;

        /// <inheritdoc />
        public override bool CanEditDocumentItemAnyData => base.CanEditDocumentItemAnyData && !HasDocumentDemandForPayment;

        /// <inheritdoc />
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && Data != null && !Data.HasRelationToInvoice;

        public override string Title => SharedStrings.AdvanceInvoice;

        #endregion

        #region Protected methods

        #region Childs

        /// <summary>
        /// Creates seven child view models. The payment and liquidation-list children lead to the
        /// liquidation detail handled by AdvanceInvoiceLiquidationViewModel.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new AdvanceInvoiceHeaderChildViewModel();
            PaymentViewModel = new AdvanceInvoicePaymentChildViewModel();
            DetailViewModel = new AdvanceInvoiceDetailChildViewModel();
            ItemsViewModel = new AdvanceInvoiceItemListChildViewModel();
            NoteViewModel = new AdvanceInvoiceNoteChildViewModel();
            LiquidationsChildViewModel = new AdvanceInvoiceLiquidationListChildViewModel();
            VatViewModel = new AdvanceInvoiceVatChildViewModel();
        }

        /// <summary>
        /// Returns this instance, so the document view model acts as its own parent.
        /// </summary>
        protected override AdvanceInvoiceViewModel GetParentViewModel()
        {
            return this;
        }

        #endregion

        #endregion
    }
}
