/*
 * Handles received orders on top of the shared document service base. It decides whether an order
 * may be transferred into an issue slip, a sale voucher or an invoice, using the order status, its
 * exchange rate and unfinished issue slip links. After grid or single loads, it asks transfer
 * services resolved from the MvvmCross container to annotate linked invoices, issue slips, sale
 * vouchers and issued offers, then sets the zero-delivered flag. On save it moves item template
 * ReceivedOrderQuantity as orders become active, change or become inactive. After a delete that
 * follows API synchronization, it reopens the linked issued offers.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataTypes;
using MvvmCross;
using ServiceStack;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceivedOrderService : DocumentServiceBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderRepository, ReceivedOrderAgendaFilterModel>
    {
        public override bool IsDocumentAffectingItemTemplateQuantity => false;
        /// <summary>
        /// Received order items offer batch numbers as their only registration number type.
        /// </summary>
        public override IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes
        {
            get
            {
                yield return RegistrationNumberType.Batch;
            }
        }

        /// <summary>
        /// Runs the synchronous LoadGridDataForTransfer through ExecuteAsync, passing the
        /// cancellation token along.
        /// </summary>
        public Task<List<ReceivedOrder>> LoadGridDataForTransferAsync(Guid? businessPartnerGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => LoadGridDataForTransfer(businessPartnerGuid), token);
        }

        /// <summary>
        /// Passes the partner filter straight to the repository, including a null
        /// businessPartnerGuid.
        /// </summary>
        public List<ReceivedOrder> LoadGridDataForTransfer(Guid? businessPartnerGuid)
        {
            return Repository.LoadGridDataForTransfer(businessPartnerGuid);
        }

        public Task<List<DocumentIntoDocumentRelationInfo>> LoadUnfinishedIssueSlipRelationInfoAsync(IEnumerable<Guid> receivedOrderIds, CancellationToken token = default)
        {
            return ExecuteAsync(() => LoadUnfinishedIssueSlipRelationInfo(receivedOrderIds), token);
        }

        /// <summary>
        /// Also called synchronously by CanTransferReceivedOrderIntoInvoice, which needs the answer
        /// inline.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> LoadUnfinishedIssueSlipRelationInfo(IEnumerable<Guid> receivedOrderIds)
        {
            return Repository.LoadUnfinishedIssueSlipRelationInfo(receivedOrderIds);
        }

        /// <summary>
        /// Returns an empty list when the invoice is null or none of its items link to a received
        /// order item. Otherwise it loads the orders that own the linked items.
        /// </summary>
        public List<ReceivedOrder> LoadReceivedOrdersWithChildrenByIssuedInvoice(IssuedInvoice issuedInvoice, bool onlyReceivedOrderWithReservation)
        {
            if (issuedInvoice == null)
            {
                return new List<ReceivedOrder>();
            }

            // Items whose ReceivedOrderItemGuid is null or empty have no source order and are
            // dropped.
            List<IssuedInvoiceItem> issuedInvoiceItems = issuedInvoice.Items.Where(x => !x.ReceivedOrderItemGuid.IsNullOrEmpty()).ToList();
            if (!issuedInvoiceItems.Any())
            {
                return new List<ReceivedOrder>();
            }

            // Distinct collapses repeated links. Three invoice items pointing at two order items
            // yield two guids.
            IEnumerable<Guid> receivedOrderItemGuids = issuedInvoiceItems.Select(x => x.ReceivedOrderItemGuid.Value).Distinct();

            var relatedReceivedOrders = GetDocumentsWithItemsByDocumentItemGuids(receivedOrderItemGuids);
            // When reservation is required, orders whose IsReserved is false are filtered out
            // after loading.
            if (onlyReceivedOrderWithReservation)
            {
                return relatedReceivedOrders.Where(x => x.IsReserved).ToList();
            }

            return relatedReceivedOrders;
        }

        public bool CanTransferReceivedOrderIntoIssueSlip(ReceivedOrder receivedOrder)
        {
            if (receivedOrder == null)
            {
                return false;
            }

            // Only unfinished, partially finished and permanent orders can be issued. A finished
            // order gives false.
            return receivedOrder.OrderStatus.In(OrderStatusEnum.Unfinished, OrderStatusEnum.PartiallyFinished, OrderStatusEnum.PermanentOrder);
        }

        public bool CanTransferReceivedOrderIntoSaleVoucher(ReceivedOrder receivedOrder)
        {
            if (receivedOrder == null)
            {
                return false;
            }

            // Any non-null exchange rate refuses the sale voucher transfer before the status is
            // even checked.
            if (receivedOrder.ExchangeRate != null)
            {
                return false;
            }

            return receivedOrder.OrderStatus.In(OrderStatusEnum.Unfinished, OrderStatusEnum.PartiallyFinished, OrderStatusEnum.PermanentOrder);
        }

        public bool CanTransferReceivedOrderIntoInvoice(ReceivedOrder receivedOrder)
        {
            if (receivedOrder == null)
            {
                return false;
            }

            // status prijatky umoznuje faktuaci
            if (receivedOrder.OrderStatus.In(OrderStatusEnum.Unfinished, OrderStatusEnum.PartiallyFinished, OrderStatusEnum.PermanentOrder))
            {
                return true;
            }

            // pokud zbyva neco k vydeji, umoznuji vydejky tj. i cast nezafakturovaneho vydeje existujiciho
            // ukoncene dokumenty tedy nezajimaji
            var partiallyFullyIssuedReceivedOrders = LoadUnfinishedIssueSlipRelationInfo(new List<Guid> { receivedOrder.Guid });
            // A null result and an empty list both mean no unfinished issue slip link, so the
            // invoice transfer is refused.
            return partiallyFullyIssuedReceivedOrders != null && partiallyFullyIssuedReceivedOrders.Any();
        }

        /// <summary>
        /// Grid rows get the same related-document annotations as a single loaded order.
        /// </summary>
        protected override List<ReceivedOrder> LoadGridData(ReceivedOrderAgendaFilterModel receivedOrderAgendaFilterModel)
        {
            var receivedOrders = base.LoadGridData(receivedOrderAgendaFilterModel);

            UpdateInfoIfRelatedDocumentCanBeDisplayed(receivedOrders);

            return receivedOrders;
        }

        protected override void ComputeAdditionalDataAfterLoading(ReceivedOrder receivedOrder)
        {
            base.ComputeAdditionalDataAfterLoading(receivedOrder);

            // Wraps the single order in a one-element list so it goes through the batch annotation
            // path.
            UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<ReceivedOrder>() { receivedOrder });
        }

        /// <summary>
        /// Resolves each transfer service at call time. The order is the source for invoices, issue
        /// slips and sale vouchers, and the target of issued offers, hence
        /// UpdateInfoOfSourceDocuments for offers.
        /// </summary>
        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<ReceivedOrder> receivedOrders)
        {
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, IssuedInvoice, IssuedInvoiceItem>>().UpdateInfoOfTargetDocuments(receivedOrders);

            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, IssueSlip, IssueSlipItem>>().UpdateInfoOfTargetDocuments(receivedOrders);

            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<IssuedOffer, IssuedOfferItem, ReceivedOrder, ReceivedOrderItem>>().UpdateInfoOfSourceDocuments(receivedOrders);

            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, SaleVoucher, SaleVoucherItem>>().UpdateInfoOfTargetDocuments(receivedOrders);

            // Runs after the transfer annotations, using the repository query supplied by the
            // override below.
            UpdateFlagHasAllItemsWithZeroDeliveredQuantity(receivedOrders);
        }

        /// <summary>
        /// Delegates the per-order zero-delivered-quantity check to a single repository query.
        /// </summary>
        protected override List<DocumentDeliveredSumInfo> GetInfoIfDocumentHasAllItemsWithZeroDeliveredQuantity(List<ReceivedOrder> receivedOrders)
        {
            return Repository.GetInfoIfHasAllItemsWithZeroDeliveredQuantity(receivedOrders);
        }

        /// <summary>
        /// Runs the base processing first, then collects the template-linked item changes that
        /// should move ItemTemplate.ReceivedOrderQuantity according to the order's status
        /// transition.
        /// </summary>
        protected override void ProcessRelatedEntityChanges(ReceivedOrder receivedOrder, ReceivedOrder originalReceivedOrder, EnumerableChanges<ReceivedOrderItem, ReceivedOrderItem> receivedOrderItemChanges)
        {
            base.ProcessRelatedEntityChanges(receivedOrder, originalReceivedOrder, receivedOrderItemChanges);

            var addedItemTemplateItems = receivedOrderItemChanges.NewItems.Where(x => x.ItemTemplateGuid.HasValue);
            var updatedItemTemplateItems = receivedOrderItemChanges.UpdatedItems.Where(x => x.Current.ItemTemplateGuid.HasValue);
            var deletedItemTemplateItems = receivedOrderItemChanges.RemovedItems.Where(x => x.ItemTemplateGuid.HasValue);

            IEnumerable<ReceivedOrderItem> newItems = Enumerable.Empty<ReceivedOrderItem>();
            IEnumerable<UpdatedEnumerableItem<ReceivedOrderItem, ReceivedOrderItem>> changedItems = Enumerable.Empty<UpdatedEnumerableItem<ReceivedOrderItem, ReceivedOrderItem>>();
            IEnumerable<ReceivedOrderItem> removedItems = Enumerable.Empty<ReceivedOrderItem>();

            // PermanentOrder counts as inactive here even though it still allows transfers. Its
            // items do not count toward template quantities.
            var inactiveStatuses = Enumerables.Create(OrderStatusEnum.PermanentOrder, OrderStatusEnum.Finished);

            // && binds tighter than ||. This branch covers a new active order, or an order moving
            // from PermanentOrder or Finished to an active status. All template-linked added and
            // updated items are then treated as new, using their current values.
            if (receivedOrder.OrderStatus.NotIn(inactiveStatuses) && originalReceivedOrder == null ||
                (receivedOrder.OrderStatus.NotIn(inactiveStatuses) && originalReceivedOrder != null && originalReceivedOrder.OrderStatus.In(inactiveStatuses)))
            {
                // received order is/or has been reactivated - add items
                newItems = addedItemTemplateItems.Union(updatedItemTemplateItems.Select(x => x.Current));
            }
            else if ((receivedOrder.OrderStatus.In(inactiveStatuses) || receivedOrder.IsDeleted()) &&
                originalReceivedOrder != null && !originalReceivedOrder.OrderStatus.In(inactiveStatuses) && !originalReceivedOrder.IsDeleted())
            {
                // received order became inactive - remove items
                removedItems = originalReceivedOrder.Items.Where(x =>
                {
                    // On deactivation or deletion, the original items with a template and a
                    // non-zero quantity are passed as removed, so the previously counted state is
                    // used.
                    return x.ItemTemplateGuid.HasValue && x.Quantity != 0;
                });
            }
            else if (receivedOrder.OrderStatus.NotIn(inactiveStatuses))
            {
                // received order is active - process changes
                newItems = addedItemTemplateItems;
                // For an order that stays active, only quantity changes count. An item going from
                // 4 to 4 is skipped, while 4 to 6 is passed on.
                changedItems = updatedItemTemplateItems.Where(x => x.Current.Quantity != x.Original.Quantity);
                removedItems = deletedItemTemplateItems;
            }

            // If no branch matched, all three sequences stay empty. Examples are an order saved as
            // Finished before and after, or a new order created as Finished.
            var itemTemplateChanges = DetermineQuantityChangesForItemTemplates(newItems, changedItems, removedItems);

            UpdateItemTemplateQuantities(itemTemplateChanges.itemTemplateQuantityDifferences, (it, d) =>
            {
                // Each difference is added to ReceivedOrderQuantity, so a negative difference
                // lowers it.
                it.ReceivedOrderQuantity += d;
            });
        }

        /// <summary>
        /// Looks up the invoice items created from this received order item.
        /// </summary>
        public override List<IssuedInvoiceItem> GetIssuedInvoiceItemsRelatedToDocumentItem(Guid documentItemId)
        {
            return IssuedInvoiceItemRepository.GetInvoiceItemsRelatedToReceivedOrderItem(documentItemId);
        }

        public override void DeleteEntityAfterSynchronizationToApi(ReceivedOrder document)
        {
            base.DeleteEntityAfterSynchronizationToApi(document);

            // Runs after the base deletion so the offers linked to the deleted order's items can
            // be reopened.
            UpdateIssuedOfferRelation(document);
        }

        // po smazani objednavky vrati navazane vyrizene nabidky do stavu nevyrizeno
        private void UpdateIssuedOfferRelation(ReceivedOrder receivedOrder)
        {
            // Only items created from an issued offer item matter. With none, nothing is loaded or
            // saved.
            var receivedOrderItems = receivedOrder.Items.Where(x => !x.IssuedOfferItemGuid.IsNullOrEmpty()).ToList();
            if (!receivedOrderItems.Any())
            {
                return;
            }

            IEnumerable<Guid> issuedOfferItemGuids = receivedOrderItems.Select(x => x.IssuedOfferItemGuid.Value).Distinct();

            var issuedOffers = Mvx.IoCProvider.Resolve<IssuedOfferService>().GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(issuedOfferItemGuids);
            // Offers already Unfinished need no change and are dropped before matching.
            issuedOffers = issuedOffers.Where(x => x.OfferStatus.In(DataModels.Enums.OfferStatusEnum.PartiallyFinished, DataModels.Enums.OfferStatusEnum.Finished)).ToList();

            var offersToSave = new List<IssuedOffer>();
            // For each order item, the first offer holding the linked offer item is set to
            // Unfinished. AddIfNotExists keeps an offer once even when several order items point
            // to it.
            foreach (var receivedOrderItem in receivedOrderItems)
            {
                foreach (var issuedOffer in issuedOffers)
                {
                    var issuedOfferItem = issuedOffer.Items.FirstOrDefault(x => x.Guid == receivedOrderItem.IssuedOfferItemGuid);
                    if (issuedOfferItem == null)
                    {
                        continue;
                    }

                    issuedOffer.OfferStatus = DataModels.Enums.OfferStatusEnum.Unfinished;
                    offersToSave.AddIfNotExists(issuedOffer);
                    break;
                }
            }

            var issuedOfferService = Mvx.IoCProvider.Resolve<IssuedOfferService>();
            foreach (var issuedOffer in offersToSave)
            {
                // Each offer is saved with entity-changed messages enabled, and the using block
                // ends that scope after the update.
                using (issuedOfferService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    issuedOfferService.UpdateDocumentWithItems(issuedOffer);
                }
            }
        }
    }
}
