/*
 * Loads, filters and deletes issue slips and links them to received orders and issued invoices.
 * Lookups follow item links: an item's ReceivedOrderItemGuid leads to received order items, and
 * item MasterGuid values lead back to parent documents. The async variants run the same queries
 * inside a transaction. Grid loads and single-document loads both end in
 * UpdateInfoIfRelatedDocumentCanBeDisplayed, which fills in related-document info and the
 * zero-delivered flag. Deleting a slip after API synchronization also subtracts its quantities
 * from the delivered amounts of linked received orders and saves those orders.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using ServiceStack;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssueSlipService : DocumentServiceBase<IssueSlip, IssueSlipItem, IssueSlipRepository, IssueSlipAgendaFilterModel>
    {
        /// <summary>
        /// Each repository is resolved from the MvvmCross container the first time its property is
        /// read, then cached in this field.
        /// </summary>
        private ReceivedOrderItemRepository? receivedOrderItemRepository;
        private ReceivedOrderRepository? receivedOrderRepository;

        protected ReceivedOrderItemRepository ReceivedOrderItemRepository => receivedOrderItemRepository ?? (receivedOrderItemRepository = Mvx.IoCProvider.Resolve<ReceivedOrderItemRepository>());
        protected ReceivedOrderRepository ReceivedOrderRepository => receivedOrderRepository ?? (receivedOrderRepository = Mvx.IoCProvider.Resolve<ReceivedOrderRepository>());

        /// <summary>
        /// Null gives false; only Unfinished and PartiallyFinished slips can be transferred, so any
        /// other status returns false.
        /// </summary>
        public bool CanTransferIssueSlip(IssueSlip? issueSlip)
        {
            if (issueSlip is null)
            {
                return false;
            }

            return issueSlip.IssueSlipStatus.In(IssueSlipStatusEnum.Unfinished, IssueSlipStatusEnum.PartiallyFinished);
        }

        public Task<List<IssueSlip>> GetIssueSlipsWithRelationToReceivedOrderItemAsync(
            Guid receivedOrderItemGuid,
            CancellationToken token = default
        )
        {
            // Runs the synchronous lookup inside a transaction on the base executor, honouring the
            // token.
            return ExecuteAsyncInTransaction(
                () => GetIssueSlipsWithRelationToReceivedOrderItem(receivedOrderItemGuid),
                token
            );
        }

        public List<IssueSlip> GetIssueSlipsWithRelationToReceivedOrderItem(Guid receivedOrderItemGuid)
        {
            // Items are matched by their link to the received order item. Distinct on MasterGuid
            // then loads each parent slip once, so two matching items on slip A yield just A.
            IssueSlipItem[] issueSlipItems = DocumentItemRepository.GetQuery()
                .Where(x => x.ReceivedOrderItemGuid == receivedOrderItemGuid)
                .ToList()
                .ToArray();

            return GetEntityList(
                issueSlipItems.Select(x => x.MasterGuid).Distinct()
            );
        }

        public Task<List<ReceivedOrder>> GetReceivedOrdersWithRelationToIssueSlipItemAsync(
            Guid issueSlipItemGuid,
            CancellationToken token = default
        )
        {
            return ExecuteAsyncInTransaction(
                () => GetReceivedOrdersWithRelationToIssueSlipItem(issueSlipItemGuid),
                token
            );
        }

        public List<ReceivedOrder> GetReceivedOrdersWithRelationToIssueSlipItem(Guid issueSlipItemGuid)
        {
            // Follows the link the other way: from the slip item to the received order item it
            // points to, then to the distinct parent orders of those items.
            IssueSlipItem issueSlipItem = DocumentItemRepository.GetQuery()
                .FirstOrDefault(x => x.Guid == issueSlipItemGuid);

            ReceivedOrderItem[] receivedOrderItems = ReceivedOrderItemRepository.GetQuery()
                .Where(x => x.Guid == issueSlipItem.ReceivedOrderItemGuid)
                .ToList()
                .ToArray();

            return ReceivedOrderRepository.GetEntityList(
                receivedOrderItems.Select(x => x.MasterGuid).Distinct()
            );
        }

        /// <summary>
        /// Status filtering happens in memory after the base query. Only slips whose status is in
        /// the filter's status list are kept, and related-document info is computed only for those.
        /// </summary>
        protected override List<IssueSlip> LoadGridData(IssueSlipAgendaFilterModel issueSlipAgendaFilterModel)
        {
            List<IssueSlip> issueSlips = base.LoadGridData(issueSlipAgendaFilterModel);

            List<IssueSlipStatusEnum> queryList = issueSlipAgendaFilterModel.IssueSlipStatusList.Select(x => x.DocumentStatus).ToList();

            List<IssueSlip> filteredIssueSlips = issueSlips.Where(x => x.IssueSlipStatus.In(queryList)).ToList();

            UpdateInfoIfRelatedDocumentCanBeDisplayed(filteredIssueSlips);

            return filteredIssueSlips;
        }

        /// <summary>
        /// A single loaded slip gets the same related-document info as grid rows, passed in a
        /// one-element list.
        /// </summary>
        protected override void ComputeAdditionalDataAfterLoading(IssueSlip issueSlip)
        {
            base.ComputeAdditionalDataAfterLoading(issueSlip);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<IssueSlip> { issueSlip });
        }

        /// <summary>
        /// Fills in info with the slip as transfer source toward issued invoices, then as transfer
        /// target from received orders, then sets the zero-delivered flag. Both transfer services
        /// are resolved from the container on every call.
        /// </summary>
        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<IssueSlip> issueSlips)
        {
            var issueSlipTransferService = Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<IssueSlip, IssueSlipItem, IssuedInvoice, IssuedInvoiceItem>>();
            issueSlipTransferService.UpdateInfoOfTargetDocuments(issueSlips);

            var issueSlipTransferServiceWithReceivedOrder = Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, IssueSlip, IssueSlipItem>>();
            issueSlipTransferServiceWithReceivedOrder.UpdateInfoOfSourceDocuments(issueSlips);

            UpdateFlagHasAllItemsWithZeroDeliveredQuantity(issueSlips);
        }

        /// <summary>
        /// Supplies the per-slip delivered sums from the slip repository for the zero-delivered
        /// flag.
        /// </summary>
        protected override List<DocumentDeliveredSumInfo> GetInfoIfDocumentHasAllItemsWithZeroDeliveredQuantity(List<IssueSlip> issueSlips)
        {
            return Repository.GetInfoIfHasAllItemsWithZeroDeliveredQuantity(issueSlips);
        }

        /// <summary>
        /// Returns the issued invoice items linked to the given issue slip item.
        /// </summary>
        public override List<IssuedInvoiceItem> GetIssuedInvoiceItemsRelatedToDocumentItem(Guid documentItemId)
        {
            return IssuedInvoiceItemRepository.GetInvoiceItemsRelatedToIssueSlipItem(documentItemId);
        }

        /// <summary>
        /// The base deletion runs first; received orders are adjusted afterwards.
        /// </summary>
        public override void DeleteEntityAfterSynchronizationToApi(IssueSlip issueSlip)
        {
            base.DeleteEntityAfterSynchronizationToApi(issueSlip);

            // Only items linked to a received order item matter. If none are linked, the method
            // returns without touching any order.
            List<IssueSlipItem> issueSlipItemsWithReceivedOrderItem = issueSlip.Items.Where(x => !x.ReceivedOrderItemGuid.IsNullOrEmpty()).ToList();

            if (!issueSlipItemsWithReceivedOrderItem.Any())
            {
                return;
            }

            IEnumerable<Guid> receivedOrderItemIdList = issueSlipItemsWithReceivedOrderItem.Select(x => x.ReceivedOrderItemGuid!.Value).Distinct();
            var receivedOrderList = Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(receivedOrderItemIdList);
            // Orders in any status other than PartiallyFinished or Finished are left unchanged.
            receivedOrderList = receivedOrderList.Where(x => x.OrderStatus.In(OrderStatusEnum.PartiallyFinished, OrderStatusEnum.Finished)).ToList();

            List<ReceivedOrder> receivedOrdersForUpdate = new();
            foreach (IssueSlipItem issueSlipItem in issueSlipItemsWithReceivedOrderItem)
            {
                foreach (ReceivedOrder receivedOrder in receivedOrderList)
                {
                    // Each slip item adjusts only the first order that holds its linked item; the
                    // break then moves on to the next slip item.
                    var receivedOrderItem = receivedOrder.Items.FirstOrDefault(x => x.Guid == issueSlipItem.ReceivedOrderItemGuid);
                    if (receivedOrderItem != null)
                    {
                        // Example: Delivered 5 with slip Quantity 3 leaves 2, and a null quantity
                        // subtracts 0. If every item of the order then has Delivered 0, the status
                        // becomes PermanentOrder; otherwise it becomes PartiallyFinished.
                        receivedOrderItem.Delivered -= issueSlipItem.Quantity.GetValueOrDefault();
                        var zeroDeliveredItems = receivedOrder.Items.Where(x => x.Delivered == 0);
                        receivedOrder.OrderStatus = zeroDeliveredItems.Count() == receivedOrder.Items.Count ? OrderStatusEnum.PermanentOrder : OrderStatusEnum.PartiallyFinished;

                        // Changed orders are gathered here and saved only after all subtractions
                        // are applied.
                        receivedOrdersForUpdate.AddIfNotExists(receivedOrder);
                        break;
                    }
                }
            }

            var receivedOrderService = Mvx.IoCProvider.Resolve<ReceivedOrderService>();
            foreach (ReceivedOrder order in receivedOrdersForUpdate)
            {
                // Each save runs inside the scope returned by
                // DoWithEntityChangedMessageRaisingEnabled, which is disposed right after that
                // order's update.
                using (receivedOrderService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    receivedOrderService.UpdateDocumentWithItems(order);
                }
            }
        }
    }
}
