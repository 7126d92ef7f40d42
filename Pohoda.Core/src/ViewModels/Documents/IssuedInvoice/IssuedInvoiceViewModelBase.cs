/*
 * Shared logic for issued invoice view models. Item data and foreign currency stop being editable
 * once a demand for payment is linked. The constructor subscribes to messenger deduction updates,
 * and OnDisposed releases that subscription. Each update for this invoice replaces Data and
 * recalculates totals. A document opened after a transfer gets its selling prices and totals set
 * up again, then a warning about items that still lack registration numbers. Subclasses supply the
 * transfer dialog, and this base adjusts transferred quantities for items that have issue slips.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Velsara.Common.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    /// <summary>
    /// Base view model for issued invoice
    /// </summary>
    public abstract class IssuedInvoiceViewModelBase<TDocument, TDocumentItem, TLiquidationViewModel, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation> :
        DocumentWithLiquidationViewModelBase<
            TDocument,
            TDocumentItem,
            TLiquidation,
            TLiquidationViewModel,
            TDocumentViewModel,
            TNumericalSeries,
            TDocumentFactory,
            TDocumentItemViewModel>
            where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
            where TDocumentItem : IssuedInvoiceItemBase, new()
            where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
            where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TNumericalSeries : NumericalSeriesBase, new()
            where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
            where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
            where TLiquidation : IssuedInvoiceLiquidationBase, new()

    {
        /// <summary>
        /// True only when Data is a TDocument with a DemandForPaymentGuid set. A null Data, or one
        /// of another type, yields false.
        /// </summary>
        public bool HasDocumentDemandForPayment => Data is TDocument document && document.DemandForPaymentGuid != null;

        /// <summary>
        /// Adds one lock to the base rule: a linked demand for payment makes item data read-only.
        /// </summary>
        public override bool CanEditDocumentItemAnyData => base.CanEditDocumentItemAnyData && !HasDocumentDemandForPayment;

        /// <summary>
        /// Currency stays editable only while the base allows it and the document has neither
        /// liquidations nor a demand for payment.
        /// </summary>
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && !HasLiquidation && !HasDocumentDemandForPayment;

        public override string Title => SharedStrings.InvoiceFV;

        /// <summary>
        /// Each read of the property builds a new command around the subclass dialog.
        /// </summary>
        public MvxAsyncCommand DocumentTransferCommand => new(ShowDocumentTransferChoiceDialog);

        /// <summary>
        /// Hidden by default; subclasses that offer a transfer override this.
        /// </summary>
        public virtual bool IsDocumentTransferCommandVisible => false;

        /// <summary>
        /// Kept so OnDisposed can unsubscribe. It is set to null after disposal.
        /// </summary>
        protected MvxSubscriptionToken OnDeductionDeliverySubscriptionToken;

        protected abstract Task ShowDocumentTransferChoiceDialog();

        /// <summary>
        /// The tax date wins when present. For example, DateTax null with Date set returns Date.
        /// </summary>
        public override DateTime DocumentVatRateValidityDate => Data.DateTax ?? Data.Date;

        public IssuedInvoiceViewModelBase() : base()
        {
            // Subscribing in the constructor means updates are received for the whole lifetime of
            // the view model, until OnDisposed.
            OnDeductionDeliverySubscriptionToken =
                    Messenger.Subscribe<ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>>(
                        OnDeductionDelivery);
        }

        protected override void OnDisposed()
        {
            // The null check plus clearing the field makes a second disposal a no-op.
            if (OnDeductionDeliverySubscriptionToken != null)
            {
                OnDeductionDeliverySubscriptionToken.Dispose();
                OnDeductionDeliverySubscriptionToken = null;
            }

            base.OnDisposed();
        }

        /// <summary>
        /// Messages about another invoice, matched by Guid, are ignored.
        /// </summary>
        protected void OnDeductionDelivery(ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids> message)
        {
            if (message.Item.IssuedInvoice.Guid != Data.Guid)
            {
                return;
            }

            // Marked as changed before Data is swapped, so the edit counts as unsaved.
            WasChanged = true;

            //přečísluju pořadí
            for (var i = 0; i < message.Item.IssuedInvoice.Items.Count; i++)
            {
                // Renumbers items from 1 in list order. Three items get Order 1, 2 and 3, whatever
                // values they arrived with.
                message.Item.IssuedInvoice.Items[i].Order = i + 1;
            }
            
            Data = message.Item.IssuedInvoice as TDocument;
            // Runs after Data is replaced, so totals reflect the delivered invoice.
            RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
        }

        protected override async Task AfterConceptInitializedFromCache()
        {
            await base.AfterConceptInitializedFromCache();

            if (InitParameters.IsOpenedAfterTransfer)
            {
                // Selling prices must be set before the recalculation, or the totals would use
                // stale prices.
                await ItemsViewModel.InitSellingPriceAsync();
                RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);

                // The warning comes last, once the items and totals are final.
                await HandleEmptyRegistrationNumberRelationAfterTransfer();
            }
        }

        private async Task HandleEmptyRegistrationNumberRelationAfterTransfer()
        {
            // Items whose template needs a registration number but have none. Only one item is
            // kept per ItemTemplateGuid, so a template is listed once.
            var easyTransferDetected = Data.Items
                .Where(x => x.ItemTemplateRegistrationNumberType.HasRegistrationNumber() && x.RegistrationNumberGuid.IsNullOrEmpty())
                .Distinct(x => x.ItemTemplateGuid)
                .ToList();

            if (easyTransferDetected.Count > 0)
            {
                ActivateTab(2);

                // The item texts start on a new line and are joined by a comma and a line break.
                var resultString = String.Format(SharedStrings.DocumentItemsWithRegistrationNumbersWereTransferred,
                    Environment.NewLine + easyTransferDetected.Select(x => x.Text).JoinStringsWith("," + Environment.NewLine));

                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, resultString);
            }
        }

        /// <inheritdoc/>
        protected override void DecreaseTransferredItemTemplateQuantityByNotAffectingStockMovement(
            TDocument document,
            List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
        {
            // A null document, item list or info list leaves every quantity unchanged.
            if (document?.Items is null || transferredItemTemplateInfos is null)
            {
                return;
            }

            foreach (var documentItem in document.Items)
            {
                // Only items with an issue slip, a template and a quantity count, and only the
                // first info with a matching Id is used. Several items of one template each
                // subtract, so transferred 10 with items of 4 and 3 leaves 3.
                if (documentItem.HasIssueSlip &&
                    documentItem.ItemTemplateGuid.HasValue &&
                    documentItem.Quantity.HasValue &&
                    transferredItemTemplateInfos.FirstOrDefault(x => x.Id == documentItem.ItemTemplateGuid.Value)
                    is TransferredItemTemplateInfo transferredItemTemplateInfo)
                {
                    transferredItemTemplateInfo.TransferredQuantity -= documentItem.Quantity.Value;

                    // When the item's registration number is in the map, that entry is reduced by
                    // the same quantity.
                    if (documentItem.RegistrationNumberGuid.HasValue &&
                        transferredItemTemplateInfo.TransferredRegistrationNumberQuantityMap.TryGetValue(documentItem.RegistrationNumberGuid.Value, out var transferredRegistrationNumberInfo))
                    {
                        transferredItemTemplateInfo.TransferredRegistrationNumberQuantityMap[documentItem.RegistrationNumberGuid.Value].TransferredQuantity =
                            transferredRegistrationNumberInfo.TransferredQuantity - documentItem.Quantity.Value;
                    }
                }
            }
        }

        public async override Task OnDocumentItemDeleted(TDocumentItem issuedInvoiceItem)
        {
            await base.OnDocumentItemDeleted(issuedInvoiceItem);

            // Deleting an item that carries a received order makes the next save require an
            // internet connection.
            if (issuedInvoiceItem.HasReceivedOrder)
            {
                ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
            }
        }

        public override bool IsDocumentInVatPayerMode()
        {
            // Reverse charge puts the document into VAT payer mode even when the base check says
            // no.
            return base.IsDocumentInVatPayerMode() ||
                Data.ReverseCharge;
        }
    }
}
