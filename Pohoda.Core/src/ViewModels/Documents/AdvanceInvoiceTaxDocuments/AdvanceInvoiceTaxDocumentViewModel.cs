/*
 * Drives the detail screen of an advance invoice tax document and builds its header, detail, note,
 * items and VAT child view models. Edits to Data while in edit mode set WasChanged. After loading,
 * it asks AdvanceInvoiceService whether the related advance invoice was transferred to an issued
 * invoice; if so, item editing is turned off through CanEditDocumentItemAnyData. After a new
 * document is saved online or offline, it publishes a CHANGE message with the related advance
 * invoice's liquidation. AdvanceInvoiceLiquidationViewModel uses that message to reload a matching
 * open liquidation.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.Util;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentViewModel : AccountableDocumentViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
        #region Public properties
        /// <inheritdoc />
        public override string Title => SharedStrings.AdvanceInvoiceTaxDocument;

        /// <inheritdoc />
        public override bool IsForeignCurrencyEditable => false;

        /// <inheritdoc />
        public override bool IsExchangeRateEditable => true;

        /// <summary>
        /// Adding items is always offered, independent of the transfer state.
        /// </summary>
        public bool CanAddItem => true;

        /// <summary>
        /// Filled by LoadDataAsync. Until then it is false, so item editing is not blocked by it.
        /// </summary>
        public bool IsRelatedAdvanceInvoiceTransferredToIssuedInvoice { set; get; }

        #endregion

        #region Protected methods

        #region Child ViewModels

        /// <inheritdoc />
        protected override void LoadChildrenViewModels()
        {
            this.HeaderViewModel = new AdvanceInvoiceTaxDocumentHeaderChildViewModel();
            this.DetailViewModel = new AdvanceInvoiceTaxDocumentDetailChildViewModel();
            this.NoteViewModel = new AdvanceInvoiceTaxDocumentNoteChildViewModel();
            this.ItemsViewModel = new AdvanceInvoiceTaxDocumentItemListChildViewModel();
            this.VatViewModel = new AdvanceInvoiceTaxDocumentVatChildViewModel();
        }

        #endregion

        #endregion

        public AdvanceInvoiceTaxDocumentViewModel()
        {
        }

        /// <summary>
        /// In edit mode, any change of Data marks the document as changed before the base handler
        /// runs.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsInEditMode)
            {
                WasChanged = true;
            }

            base._data_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Item editing also requires that the related advance invoice has not been transferred to
        /// an issued invoice.
        /// </summary>
        public override bool CanEditDocumentItemAnyData => base.CanEditDocumentItemAnyData && !IsRelatedAdvanceInvoiceTransferredToIssuedInvoice;

        /// <summary>
        /// Data must come from the base load, because its AdvanceInvoiceGuid keys the transfer
        /// check.
        /// </summary>
        protected override async Task LoadDataAsync(CancellationToken token)
        {
            await base.LoadDataAsync(token);

            var hasIsDocumentTransferredToIssuedInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().IsAdvanceInvoiceTransferredToIssuedInvoice(Data.AdvanceInvoiceGuid, token);
            this.IsRelatedAdvanceInvoiceTransferredToIssuedInvoice = hasIsDocumentTransferredToIssuedInvoice;
        }
        /// <summary>
        /// The liquidation notification follows the base save without looking at its result, which
        /// is returned unchanged. The offline variant below behaves the same way.
        /// </summary>
        public override async Task<CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>>> SaveNewDocumentOnline()
        {
            CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>> result = await base.SaveNewDocumentOnline();

            await SendMessageThatAdvanceInvoiceLiquidationHasChangedIfNeeded();

            return result;
        }

        /// <inheritdoc />
        public override async Task<CommonOperationResult> SaveNewDocumentOffline(CancellationToken token)
        {
            CommonOperationResult result = await base.SaveNewDocumentOffline(token);

            await SendMessageThatAdvanceInvoiceLiquidationHasChangedIfNeeded();

            return result;
        }

        protected override AdvanceInvoiceTaxDocumentViewModel GetParentViewModel()
        {
            return this;
        }

        /// <summary>
        /// Skips the lookup when nobody listens for liquidation changes. It publishes only if a
        /// liquidation exists for Data.AdvanceInvoiceGuid. Subscribers such as
        /// AdvanceInvoiceLiquidationViewModel reload when its Guid matches their own.
        /// </summary>
        private async Task SendMessageThatAdvanceInvoiceLiquidationHasChangedIfNeeded()
        {
            var messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
            if (!messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Liquidations.AdvanceInvoiceLiquidation>>()) return;

            var advanceInvoiceLiquidation = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().GetLiquidationByInvoiceGuidAsync(Data.AdvanceInvoiceGuid);
            if (advanceInvoiceLiquidation != null)
            {
                var message = new ItemChangedMessage<DataModels.Liquidations.AdvanceInvoiceLiquidation>(this, ItemActionEnum.CHANGE, advanceInvoiceLiquidation);
                messenger.Publish(message);
            }
        }
    }
}
