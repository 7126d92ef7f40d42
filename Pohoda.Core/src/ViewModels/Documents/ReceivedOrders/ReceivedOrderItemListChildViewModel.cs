/*
 * Extends the shared item list for received orders with links to downstream documents. After the
 * base list loads, it asks the received-order service for relations from this order's items into
 * issued invoices, issue slips and sale vouchers, and flags each item accordingly. Selecting an
 * item outside edit mode, when it has any such link or an issued offer source, opens a choice
 * dialog with the item detail and each linked document; otherwise it navigates straight to the
 * item detail. Changing items forces the parent to save online.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using ServiceStack;
using SharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderItemListChildViewModel : DocumentItemListChildViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel, ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel>
    {
        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);

            // Three queries, one per target document type, all keyed by the parent order's Guid
            // and sharing the token; they run one after another.
            var receivedOrderIntoInvoiceRelationInfos = await Mvx.IoCProvider.Resolve<ReceivedOrderService>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync
                    <DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>(Parent.Data.Guid, token);
            var receivedOrderToIssueSlipRelationInfos = await Mvx.IoCProvider.Resolve<ReceivedOrderService>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync
                    <IssueSlip, IssueSlipItem>(Parent.Data.Guid, token);
            var receivedOrderToSaleVoucherRelationInfos = await Mvx.IoCProvider.Resolve<ReceivedOrderService>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync
                    <DataModels.Documents.SaleVoucher, SaleVoucherItem>(Parent.Data.Guid, token);

            // An item is flagged when any relation names it as the source item; for example, an
            // item whose Guid appears in two invoice relations and no slip relation gets
            // HasInvoice true and HasIssueSlip false.
            foreach (var item in Parent.Data.Items)
            {
                item.SetHasInvoice(receivedOrderIntoInvoiceRelationInfos.FirstOrDefault(x => x.SourceDocumentItemId == item.Guid) != null);
                item.SetHasIssueSlip(receivedOrderToIssueSlipRelationInfos.FirstOrDefault(x => x.SourceDocumentItemId == item.Guid) != null);
                item.SetHasSaleVoucher(receivedOrderToSaleVoucherRelationInfos.FirstOrDefault(x => x.SourceDocumentItemId == item.Guid) != null);
            }
        }

        /// <summary>
        /// After any item edit the parent is told to require an internet connection when saving,
        /// with the received-order specific message.
        /// </summary>
        protected override void AfterItemChanged(CancellationToken token)
        {
            base.AfterItemChanged(token);
            Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        /// <summary>
        /// Replacing the whole item set triggers the same online-save requirement as a single item
        /// edit.
        /// </summary>
        public override void ChangeDocumentItems(List<ReceivedOrderItem> items)
        {
            base.ChangeDocumentItems(items);
            Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        /// <summary>
        /// Supplies the base class with the issued invoices linked to one received order item.
        /// </summary>
        protected override async Task<List<DataModels.Documents.IssuedInvoice>> GetRelatedInvoicesAsync(System.Guid itemGuid)
        {
            return await Mvx.IoCProvider.Resolve<IssuedInvoiceService>()
                .GetInvoicesWithRelationToReceivedOrderItemAsync(itemGuid);
        }

        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<ReceivedOrderItem> item)
        {
            List<ChoiceDialogItem<ItemDetailChoiceEnum>> options = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

            // Linked-document choices are offered only when viewing; in edit mode, or when the
            // item has no links, the item detail opens directly.
            if (Parent.IsInEditMode == false)
            {
                if (item.Data.HasInvoice || item.Data.HasIssueSlip || item.Data.HasIssuedOffer || item.Data.HasSaleVoucher)
                {
                    //show detail to item
                    options.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToItemDetail, ItemDetailChoiceEnum.ShowItemDetail, async () => await NavigateToItemDetailAsync(item)));

                    // Related documents are fetched before the dialog opens, so each action uses
                    // the list captured at this point.
                    if (item.Data.HasInvoice)
                    {
                        var invoices = await GetRelatedInvoicesAsync(item.Guid);
                        options.Add(ChoiceDialogItem.Create(SharedStrings.DocShowFV, ItemDetailChoiceEnum.ShowIssuedInvoice, async () => await ShowInvoice(invoices)));
                    }
                    if (item.Data.HasIssueSlip)
                    {
                        var issueSlips = await GetRelatedIssueSlipsAsync(item.Guid);
                        options.Add(ChoiceDialogItem.Create(SharedStrings.IssueSlip, ItemDetailChoiceEnum.ShowIssueSlip, async () => await ShowIssueSlip(issueSlips)));
                    }
                    if (item.Data.HasIssuedOffer)
                    {
                        // The offer is looked up only when this choice runs, starting from the
                        // item's stored offer item Guid rather than a prefetched list.
                        options.Add(ChoiceDialogItem.Create(SharedStrings.IssuedOffer, ItemDetailChoiceEnum.ShowIssuedOffer, async () => await ShowIssuedOffer(item.Data)));
                    }
                    if (item.Data.HasSaleVoucher)
                    {
                        var saleVouchers = await GetRelatedSaleVouchersAsync(item.Guid);
                        options.Add(ChoiceDialogItem.Create(SharedStrings.DocShowSaleVoucher, ItemDetailChoiceEnum.ShowSaleVoucher, async () => await ShowSaleVoucher(saleVouchers)));
                    }

                    var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, options, true);

                    await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
                    // Returning here keeps the direct navigation below from also running after the
                    // dialog.
                    return;
                }
            }

            //show detail to item directly
            await NavigateToItemDetailAsync(item);
        }

        /// <summary>
        /// Get related issue slips to received order item
        /// </summary>
        /// <param name="itemGuid"></param>
        /// <returns></returns>
        private async Task<List<IssueSlip>> GetRelatedIssueSlipsAsync(System.Guid itemGuid)
        {
            return await Mvx.IoCProvider.Resolve<IssueSlipService>()
                .GetIssueSlipsWithRelationToReceivedOrderItemAsync(itemGuid);
        }

        /// <summary>
        /// Only the first invoice is opened; nothing happens when the list is null or empty, or
        /// when the view model service reports it missing or inaccessible.
        /// </summary>
        public async Task ShowInvoice(List<DataModels.Documents.IssuedInvoice> invoices)
        {
            if (invoices.IsNullOrEmpty() || await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>()
                    .CheckIfDocumentExistAndUserHasAccess(invoices[0].Guid) == false)
            {
                return;
            }

            await NavigateToAsync<IssuedInvoiceViewModel>(new NavigationParentItemDetail
            {
                Guid = invoices[0].Guid
            });
        }

        /// <summary>
        /// Same rule as ShowInvoice for issue slips: the first slip opens only if it exists and the
        /// user has access.
        /// </summary>
        private async Task ShowIssueSlip(List<IssueSlip> issueSlips)
        {
            if (issueSlips.IsNullOrEmpty() || await Mvx.IoCProvider.Resolve<IssueSlipViewModelService>()
                                               .CheckIfDocumentExistAndUserHasAccess(issueSlips[0].Guid) == false)
            {
                return;
            }

            await NavigateToAsync<IssueSlipViewModel>(new NavigationParentItemDetail
            {
                Guid = issueSlips[0].Guid
            });
        }

        /// <summary>
        /// Resolves the offer item by Guid and navigates to its master document, the issued offer;
        /// an item without an offer item Guid does nothing, and a Guid that no longer resolves
        /// shows a document-not-exist message.
        /// </summary>
        private async Task ShowIssuedOffer(ReceivedOrderItem receivedOrderItem)
        {
            if (receivedOrderItem.IssuedOfferItemGuid.HasValue)
            {
                var issuedOfferItem = await Mvx.IoCProvider.Resolve<IssuedOfferItemService>()
                    .GetEntityAsync(receivedOrderItem.IssuedOfferItemGuid.Value);

                if (issuedOfferItem == null)
                {
                    await Mvx.IoCProvider.Resolve<IssuedOfferViewModelService>().ShowMessageThatDocumentNotExist();
                    return;
                }

                await NavigateToAsync<IssuedOfferViewModel>(new NavigationParentItemDetail
                {
                    Guid = issuedOfferItem.MasterGuid
                });
            }
        }

        /// <summary>
        /// Loads sale vouchers linked to the given received order item for the choice dialog.
        /// </summary>
        private async Task<List<DataModels.Documents.SaleVoucher>> GetRelatedSaleVouchersAsync(System.Guid itemGuid)
        {
            return await Mvx.IoCProvider.Resolve<SaleVoucherService>()
                .GetSaleVouchersWithRelationToReceivedOrderItemAsync(itemGuid);
        }

        /// <summary>
        /// Opens the first sale voucher under the same existence and access check used for invoices
        /// and issue slips.
        /// </summary>
        private async Task ShowSaleVoucher(List<DataModels.Documents.SaleVoucher> saleVouchers)
        {
            if (saleVouchers.IsNullOrEmpty() || await Mvx.IoCProvider.Resolve<SaleVoucherViewModelService>()
                    .CheckIfDocumentExistAndUserHasAccess(saleVouchers[0].Guid) == false)
            {
                return;
            }

            await NavigateToAsync<SaleVoucherViewModel>(new NavigationParentItemDetail
            {
                Guid = saleVouchers[0].Guid
            });
        }
    }
}
