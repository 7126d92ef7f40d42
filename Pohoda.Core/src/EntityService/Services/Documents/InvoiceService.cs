/*
 * Manages invoices: loading them with information about the received orders and issue slips they
 * came from, finding invoices linked to a given advance invoice, received order item or issue slip
 * item, and storing invoices received through synchronization. Lookups query item rows, take their
 * distinct MasterGuid values and load those invoices in one call. Deleting an invoice first runs
 * the base deletion, then undoes its effects on other documents: delivered and transferred
 * quantities on linked received orders and issue slips, reserved quantities on item templates, and
 * the deducted amount of advance invoices. Repositories and the other services are resolved from
 * the MvvmCross container.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Repository.Repositories.Documents;
using ServiceStack;
using Velsara.Common.Extensions;
using MvvmCross;
using Pohoda.Core.Messenger;

#endregion

namespace Pohoda.Core.EntityService.Services.Documents
{
    /// <summary>
    /// Invoice specialisation of the liquidation-aware document service; grid loading and
    /// single-invoice loading both route through the same source-document update.
    /// </summary>
    public class
        InvoiceService : DocumentWithLiquidationsService<Invoice, InvoiceItem, InvoiceLiquidation,
            InvoiceRepository, InvoiceLiquidationRepository, InvoiceAgendaFilterModel>
    {
        #region Properties

        /// <summary>
        /// Resolved once in the constructor from the container rather than injected.
        /// </summary>
        protected InvoiceLiquidationRepository InvoiceLiquidationRepository { get; set; }
        protected ReceivedOrderRepository ReceivedOrderRepository { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// Both repositories must already be registered in Mvx.IoCProvider when an InvoiceService
        /// is constructed.
        /// </summary>
        public InvoiceService()
        {
            InvoiceLiquidationRepository = Mvx.IoCProvider.Resolve<InvoiceLiquidationRepository>();
            ReceivedOrderRepository = Mvx.IoCProvider.Resolve<ReceivedOrderRepository>();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The grid rows from the base query are enriched in place before they are returned, so
        /// callers get invoices that already carry source-document information.
        /// </summary>
        protected override List<Invoice> LoadGridData(InvoiceAgendaFilterModel queryParams)
        {
            var result = base.LoadGridData(queryParams);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(result);
            return result;
        }

        /// <summary>
        /// The single invoice is wrapped in a one-element list so it goes through the same update
        /// as grid rows.
        /// </summary>
        protected override void ComputeAdditionalDataAfterLoading(Invoice invoice)
        {
            base.ComputeAdditionalDataAfterLoading(invoice);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<Invoice>() { invoice});
        }

        /// <summary>
        /// Received orders and issue slips are the two source document types handled here; each
        /// transfer service is resolved on every call and updates the given invoices in place.
        /// </summary>
        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<Invoice> invoices)
        {
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, Invoice, InvoiceItem>>().UpdateInfoOfSourceDocuments(invoices);
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<IssueSlip, IssueSlipItem, Invoice, InvoiceItem>>().UpdateInfoOfSourceDocuments(invoices);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the synchronous lookup through ExecuteAsync, passing the cancellation token along.
        /// </summary>
        public Task<List<Invoice>> GetDeductedInvoiceListAsync(Guid advanceInvoiceGuid, CancellationToken token = default(CancellationToken))
        {
            return ExecuteAsync(() => GetDeductedInvoiceList(advanceInvoiceGuid), token);
        }

        /// <summary>
        /// Finds invoices that deduct a given advance invoice by reading matching item rows and
        /// loading their parent invoices. Example: three matching items, two in invoice A and one
        /// in B, give masterGuids [A, B] and so two invoices. Items with an empty MasterGuid are
        /// excluded because they have no parent invoice to load.
        /// </summary>
        public List<Invoice> GetDeductedInvoiceList(Guid advanceInvoiceGuid)
        {
            var result = new List<Invoice>();
            var invoiceItems = Mvx.IoCProvider.Resolve<InvoiceItemRepository>()
                .GetQuery()
                .Where(i => i.AdvanceInvoiceGuid == advanceInvoiceGuid && i.MasterGuid != Guid.Empty)
                .ToList();

            var masterGuids = invoiceItems
                .Select(i => i.MasterGuid)
                .Distinct()
                .ToList();

            // With no matches the empty list is returned and the repository is not called.
            if (masterGuids.Any())
            {
                result = Repository.GetEntityList(masterGuids);
            }

            return result;
        }

        /// <summary>
        /// Async wrapper; TDocument selects which document service answers the item lookups.
        /// </summary>
        public Task<List<Invoice>> GetInvoicesWithRelationToDocumentAsync<TDocument>(TDocument document, IEnumerable<Guid> documentItemGuids, CancellationToken cancellationToken = default(CancellationToken))
            where TDocument : class, IDocument, new()
        {
            return ExecuteAsync(() => GetInvoicesWithRelationToDocument(document, documentItemGuids), cancellationToken);
        }

        /// <summary>
        /// For every document item Guid, the service for TDocument supplies the invoice items
        /// related to that item; the batches are merged, so several document items pointing into
        /// the same invoice still yield that invoice once after Distinct.
        /// </summary>
        private List<Invoice> GetInvoicesWithRelationToDocument<TDocument>(TDocument document, IEnumerable<Guid> documentItemIds)
            where TDocument : class, IDocument, new()
        {
            var result = new List<Invoice>();

            var invoiceItems = new List<InvoiceItem>();

            foreach (var documentItemGuid in documentItemIds)
            {
                // The service is resolved again on each iteration of the loop.
                var currentBatch = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetInvoiceItemsRelatedToDocumentItem(documentItemGuid);
                if (currentBatch.Any())
                {
                    invoiceItems.AddRange(currentBatch);
                }
            }

            var masterGuids = invoiceItems
                .Select(i => i.MasterGuid)
                .Distinct()
                .ToList();

            // Skips the repository call when no related invoice items were found, returning an
            // empty list.
            if (masterGuids.Any())
            {
                result = Repository.GetEntityList(masterGuids);
            }

            return result;
        }

        /// <summary>
        /// The whole batch, including the liquidation status updates, runs inside one
        /// ExecuteAsyncInTransaction call.
        /// </summary>
        public Task InsertOrUpdateBySynchronizationAsync(List<Invoice> invoices, CancellationToken token = default(CancellationToken))
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateBySynchronization(invoices), token);
        }

        /// <summary>
        /// The variable symbol is regenerated from the current document number only when it looks
        /// auto-derived. prevSymVar keeps just the digits of the previous number, e.g. "FV-2301"
        /// gives "2301". A SymVar of "2301" is then replaced, while "9999" typed by the user is
        /// kept. An empty previous number or an empty SymVar also forces regeneration.
        /// </summary>
        public override void LoadSymVar(Invoice document, string prevDocNumber)
        {
            var prevSymVar = string.Empty;
            if (!string.IsNullOrWhiteSpace(prevDocNumber))
            {
                prevSymVar = new string(prevDocNumber.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
            }

            if (string.IsNullOrWhiteSpace(prevDocNumber)
                || string.IsNullOrWhiteSpace(document.SymVar)
                || document.SymVar == prevSymVar)
            {
                document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
            }
        }

        private void InsertOrUpdateBySynchronization(List<Invoice> invoices)
        {
            // A null list is ignored; an empty list passes through without changes.
            if (invoices == null)
            {
                return;
            }

            // Entities are inserted or updated first so the status computation below sees the
            // stored items.
            InsertOrUpdateEntitiesDownloadedFromApi(invoices);
            foreach (var invoice in invoices)
            {
                // Once stored with their items, each invoice's liquidation status is recomputed.
                UpdateDocumentLiquidationStatus(invoice);
            }
        }

        /// <summary>
        /// Deletion is applied by the base class first, then the effects of the invoice on linked
        /// received orders, issue slips, item templates and advance invoices are reversed, in that
        /// order.
        /// </summary>
        public override void MarkEntityAsDeletedToSynchronizeToApi(Invoice document)
        {
            base.MarkEntityAsDeletedToSynchronizeToApi(document);

            // The distinct advance invoice Guids referenced by the items. These are the advance
            // invoices whose deduction must be lowered.
            var invoiceItemGuids = document.Items.Select(i => i.AdvanceInvoiceGuid).WhereNotNull().Distinct().ToList();

            // change ph reserved quantity on item template in stock
            UpdateReceiveOrderRelation(document);
            UpdateIssueSlipRelation(document);
            UpdateItemTemplateReservedQuantityByRemovedInvoiceItemsWithRelationOnReservedReceivedOrder(document);

            // Without advance deduction items there are no advance invoices to adjust.
            if (!invoiceItemGuids.Any())
            {
                return;
            }

            var advanceInvoiceService = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();
            // Loads the referenced advance invoices together with their items.
            var advanceInvoices = advanceInvoiceService.GetDocumentsWithItems(invoiceItemGuids);

            // Example: DeductedAmount 1000 and this invoice's deduction items for that advance
            // summing to -300 give 700.
            foreach (var advanceInvoice in advanceInvoices)
            {
                // Only this invoice's share is taken off: its deduction items of the advance carry
                // negative prices, so adding their total leaves what other invoices deduct.
                advanceInvoice.DeductedAmount += document.Items.Where(i => i.AdvanceInvoiceGuid == advanceInvoice.Guid).Sum(i => i.TotalPriceWithVat);
                advanceInvoiceService.UpdateEntity(advanceInvoice);
                // The change message is published only when message raising is enabled on this
                // service.
                if (IsEntityChangedMessageRaisingEnabled)
                {
                    var advanceInvoiceMessage = new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice);
                    Messenger.Publish(advanceInvoiceMessage);
                }
            }
        }

        /// <summary>
        /// Lowers each transferred item-template quantity by what is still undelivered on the
        /// reserved received orders linked to the invoice. Example: template T appears in two
        /// orders with undelivered 2 and 3, so a TransferredQuantity of 10 becomes 5. Templates
        /// whose undelivered sum is zero, or that have no entry in transferredItemTemplateInfos,
        /// are left alone. When no received orders are linked, nothing changes.
        /// </summary>
        public void UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(Invoice invoice, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
        {
            var receivedOrderService = Mvx.IoCProvider.Resolve<ReceivedOrderService>();
            var receivedOrders = receivedOrderService.LoadReceivedOrdersWithChildrenByInvoice(invoice, true);

            if (!receivedOrders.Any())
            {
                return;
            }

            var itemTemplateUndeliveredQuantityInfos = new List<ItemTemplateUndeliveredQuantityInfo>();

            foreach (var receivedOrder in receivedOrders)
            {
                // Only items that have both a template and a quantity take part, since both values
                // are dereferenced with .Value.
                var unDeliveredItemGuids =
                    from i in receivedOrder.Items
                        .Where(o => o.ItemTemplateGuid.HasValue && o.Quantity.HasValue)
                    select new ItemTemplateUndeliveredQuantityInfo()
                    {
                        ItemTemplateGuid = i.ItemTemplateGuid.Value,
                        TotalQuantity = i.Quantity.Value,
                        DeliveredQuantity = i.Delivered,
                    };

                itemTemplateUndeliveredQuantityInfos.AddRange(unDeliveredItemGuids);
            }

            // Grouping by template adds up the quantities of the same template across all orders
            // and items.
            var itemTemplateUndeliveredQuantityInfosGrouped = itemTemplateUndeliveredQuantityInfos.GroupBy(x => x.ItemTemplateGuid).ToList();

            foreach (var group in itemTemplateUndeliveredQuantityInfosGrouped)
            {
                var unDeliveredQuantity = group.Sum(x => x.UnDeliveredQuantity);
                if (unDeliveredQuantity == 0)
                {
                    continue;
                }

                var transferredItemTemplateInfo =
                    transferredItemTemplateInfos.FirstOrDefault(x => x.ItemTemplateGuid == @group.Key);
                if (transferredItemTemplateInfo != null)
                {
                    transferredItemTemplateInfo.TransferredQuantity -= unDeliveredQuantity;
                }
            }
        }

        /// <summary>
        /// Undoes the invoice's deliveries on linked received orders. Only orders in
        /// PartiallyFinished or Finished state are touched. Each linked order item loses the
        /// invoice item's quantity (null counts as 0). The order then becomes Unfinished if every
        /// item's Delivered is 0, otherwise PartiallyFinished. Example: items delivered 5 and 0,
        /// with an invoice item of 5 on the first, give 0 and 0, so the order becomes Unfinished.
        /// </summary>
        private void UpdateReceiveOrderRelation(Invoice invoice)
        {
            var invoiceItemWithReceivedOrderRelation = invoice.Items
                .Where(x => !x.ReceivedOrderItemGuid.IsNullOrEmpty())
                .ToList();

            if (!invoiceItemWithReceivedOrderRelation.Any())
            {
                return;
            }

            var receivedItemGuids = invoiceItemWithReceivedOrderRelation.Select(x => x.ReceivedOrderItemGuid.Value).Distinct();
            var receivedOrderService = Mvx.IoCProvider.Resolve<ReceivedOrderService>();
            var receivedOrders = receivedOrderService.GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(receivedItemGuids);

            receivedOrders = receivedOrders
                .Where(x => x.OrderStatus.In(OrderStatusEnum.PartiallyFinished, OrderStatusEnum.Finished))
                .ToList();

            var documentsToUpdate = new List<ReceivedOrder>();

            foreach (var invoiceItem in invoiceItemWithReceivedOrderRelation)
            {
                // An order item Guid is matched in one order only, so the search stops at the
                // first hit.
                foreach (var receivedOrder in receivedOrders)
                {
                    var itemToUpdate = receivedOrder.Items.FirstOrDefault(x => x.Guid == invoiceItem.ReceivedOrderItemGuid);

                    if (itemToUpdate != null)
                    {
                        itemToUpdate.Delivered -= invoiceItem.Quantity.GetValueOrDefault();
                        var notDeliveredItems = receivedOrder.Items.Where(x => x.Delivered == 0);

                        receivedOrder.OrderStatus = notDeliveredItems.Count() == receivedOrder.Items.Count
                            ? OrderStatusEnum.Unfinished
                            : OrderStatusEnum.PartiallyFinished;

                        // Several invoice items may hit the same order; AddIfNotExists keeps a
                        // single save per order.
                        documentsToUpdate.AddIfNotExists(receivedOrder);
                        break;
                    }
                }
            }

            var updateService = Mvx.IoCProvider.Resolve<ReceivedOrderService>();
            foreach (var receivedOrder in documentsToUpdate)
            {
                // Message raising is enabled just for each save, so listeners learn about the
                // changed orders.
                using (updateService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    updateService.UpdateDocumentWithItems(receivedOrder);
                }
            }
        }

        /// <summary>
        /// Counterpart of the received order update for issue slips, lowering TransferredQuantity
        /// and choosing between Unfinished and PartiallyFinished with the same all-zero test.
        /// </summary>
        private void UpdateIssueSlipRelation(Invoice invoice)
        {
            var invoiceItemWithIssueSlipRelation = invoice.Items
                .Where(x => !x.IssueSlipItemGuid.IsNullOrEmpty())
                .ToList();

            if (!invoiceItemWithIssueSlipRelation.Any())
            {
                return;
            }

            var issueSlipItemGuids = invoiceItemWithIssueSlipRelation.Select(x => x.IssueSlipItemGuid.Value).Distinct();
            var issueSlipItemService = Mvx.IoCProvider.Resolve<IssueSlipService>();
            var issueSlips = issueSlipItemService.GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(issueSlipItemGuids);

            issueSlips = issueSlips
                .Where(x => x.IssueSlipStatus.In(IssueSlipStatusEnum.PartiallyFinished, IssueSlipStatusEnum.Finished))
                .ToList();

            var documentsToUpdate = new List<IssueSlip>();

            foreach (var invoiceItem in invoiceItemWithIssueSlipRelation)
            {
                foreach (var issueSlip in issueSlips)
                {
                    var itemToUpdate = issueSlip.Items.FirstOrDefault(x => x.Guid == invoiceItem.IssueSlipItemGuid);

                    if (itemToUpdate != null)
                    {
                        itemToUpdate.TransferredQuantity -= invoiceItem.Quantity.GetValueOrDefault();
                        var notDeliveredItems = issueSlip.Items.Where(x => x.TransferredQuantity == 0);

                        issueSlip.IssueSlipStatus = notDeliveredItems.Count() == issueSlip.Items.Count
                            ? IssueSlipStatusEnum.Unfinished
                            : IssueSlipStatusEnum.PartiallyFinished;

                        documentsToUpdate.AddIfNotExists(issueSlip);
                        break;
                    }
                }
            }

            var updateService = Mvx.IoCProvider.Resolve<IssueSlipService>();
            foreach (var issueSlip in documentsToUpdate)
            {
                using (updateService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    updateService.UpdateDocumentWithItems(issueSlip);
                }
            }
        }

        /// <summary>
        /// Returns reserved quantity to item templates for removed invoice items that came from
        /// reserved received orders. Each removed item contributes its quantity, capped at the
        /// linked order item's quantity, and the totals per template are added to
        /// PhReservedQuantity. Example: invoice quantity 8 against order quantity 5 adds 5, and a
        /// second removed item of 3 on the same template raises the total to 8.
        /// </summary>
        private void UpdateItemTemplateReservedQuantityByRemovedInvoiceItemsWithRelationOnReservedReceivedOrder(
            Invoice document)
        {
            // Only the items reported as removed by GetDocumentItemChanges are considered; with
            // none the method returns early.
            var documentChanges = GetDocumentItemChanges(document);

            if (!documentChanges.RemovedItems.Any())
            {
                return;
            }

            var removedItemsWithReceivedOrderItemGuidAndItemTemplateGuid = documentChanges.RemovedItems.Where(x =>
                    !x.ReceivedOrderItemGuid.IsNullOrEmpty() && !x.ItemTemplateGuid.IsNullOrEmpty())
                .ToList();

            // Loads the orders containing the linked items, keeps only reserved ones and flattens
            // them into a single item list.
            var receivedOrderItemsWithReservation = Mvx.IoCProvider.Resolve<ReceivedOrderService>()
                .GetDocumentsWithItemsByDocumentItemGuids(removedItemsWithReceivedOrderItemGuidAndItemTemplateGuid.Select(n => n.ReceivedOrderItemGuid.Value))
                .Where(x => x.IsReserved)
                .ToList()
                .SelectMany(x => x.Items)
                .ToList();

            var relatedInvoiceItems = new List<InvoiceItem>();
            var itemTemplatesWithCountReservedQuantity = new Dictionary<Guid, decimal>();

            foreach (var invoiceItem in removedItemsWithReceivedOrderItemGuidAndItemTemplateGuid)
            {
                // A removed item with no matching item on a reserved order is skipped.
                if (receivedOrderItemsWithReservation.Count(x => x.Guid == invoiceItem.ReceivedOrderItemGuid.Value) <= 0)
                {
                    continue;
                }

                relatedInvoiceItems.Add(invoiceItem);
            }

            foreach (var invoiceItem in relatedInvoiceItems)
            {
                if (!invoiceItem.Quantity.HasValue)
                {
                    continue;
                }

                var receivedOrderItem =
                    receivedOrderItemsWithReservation.FirstOrDefault(x =>
                        x.Guid == invoiceItem.ReceivedOrderItemGuid.Value);
                if (receivedOrderItem == null)
                {
                    continue;
                }

                if (!receivedOrderItem.Quantity.HasValue)
                {
                    continue;
                }

                // The larger invoice quantity is capped at the order item's quantity; otherwise
                // the invoice quantity is used as is.
                if (invoiceItem.Quantity.Value > receivedOrderItem.Quantity.Value)
                {
                    var countReservedQuantity = receivedOrderItem.Quantity.Value;
                    if (!itemTemplatesWithCountReservedQuantity.ContainsKey(invoiceItem.ItemTemplateGuid.Value))
                    {
                        itemTemplatesWithCountReservedQuantity.Add(invoiceItem.ItemTemplateGuid.Value, countReservedQuantity);
                    }
                    else
                    {
                        itemTemplatesWithCountReservedQuantity[invoiceItem.ItemTemplateGuid.Value] += countReservedQuantity;
                    }
                }
                else
                {
                    var countReservedQuantity = invoiceItem.Quantity.Value;
                    if (!itemTemplatesWithCountReservedQuantity.ContainsKey(invoiceItem.ItemTemplateGuid.Value))
                    {
                        itemTemplatesWithCountReservedQuantity.Add(invoiceItem.ItemTemplateGuid.Value, countReservedQuantity);
                    }
                    else
                    {
                        itemTemplatesWithCountReservedQuantity[invoiceItem.ItemTemplateGuid.Value] += countReservedQuantity;
                    }
                }
            }

            // Templates no longer found in the repository are skipped; the others are saved with
            // the added reserved quantity.
            foreach (var itemTemplate in itemTemplatesWithCountReservedQuantity)
            {
                var itemTemplateInStock = ItemTemplateRepository.GetEntity(itemTemplate.Key);
                if (itemTemplateInStock == null)
                {
                    continue;
                }

                itemTemplateInStock.PhReservedQuantity += itemTemplate.Value;
                ItemTemplateRepository.UpdateEntity(itemTemplateInStock);
            }
        }
        /// <summary>
        /// This and the next two wrappers run their lookups through ExecuteAsyncInTransaction.
        /// </summary>
        public Task<List<Invoice>> GetInvoicesWithRelationToReceivedOrderItemAsync(Guid receivedOrderItemGuid, CancellationToken token = default(CancellationToken))
        {
            return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToReceivedOrderItem(receivedOrderItemGuid), token);
        }

        public Task<List<Invoice>> GetInvoicesWithRelationToAdvanceInvoiceAsync(Guid advanceInvoiceGuid, CancellationToken token = default(CancellationToken))
        {
            return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToAdvanceInvoice(advanceInvoiceGuid), token);
        }

        public Task<List<Invoice>> GetInvoicesWithRelationToIssueSlipItemAsync(Guid issueSlipItemGuid, CancellationToken token = default(CancellationToken))
        {
            return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToIssueSlipItem(issueSlipItemGuid), token);
        }

        /// <summary>
        /// Unlike GetDeductedInvoiceList, this goes through DocumentItemRepository and
        /// GetEntityList and does not filter out empty MasterGuid values.
        /// </summary>
        public List<Invoice> GetInvoicesWithRelationToAdvanceInvoice(Guid advanceInvoiceItemGuid)
        {
            var documentItemsWithAdvanceInvoiceItemGuid = DocumentItemRepository.GetQuery()
                .Where(x => x.AdvanceInvoiceGuid == advanceInvoiceItemGuid)
                .ToList();
            return GetEntityList(documentItemsWithAdvanceInvoiceItemGuid.Select(x => x.MasterGuid).Distinct());
        }

        /// <summary>
        /// Returns the distinct invoices whose items reference the given received order item.
        /// </summary>
        public List<Invoice> GetInvoicesWithRelationToReceivedOrderItem(Guid receivedOrderItemGuid)
        {
            var documentItemsWithReceivedOrderItemGuid = DocumentItemRepository.GetQuery()
                .Where(x => x.ReceivedOrderItemGuid == receivedOrderItemGuid)
                .ToList();
            return GetEntityList(documentItemsWithReceivedOrderItemGuid.Select(x => x.MasterGuid).Distinct());
        }

        /// <summary>
        /// Same lookup pattern, keyed on the issue slip item Guid.
        /// </summary>
        public List<Invoice> GetInvoicesWithRelationToIssueSlipItem(Guid issueSlipItemGuid) {
            var documentItemsWithIssueSlipItemGuid = DocumentItemRepository.GetQuery()
                .Where(x => x.IssueSlipItemGuid == issueSlipItemGuid)
                .ToList();
            return GetEntityList(documentItemsWithIssueSlipItemGuid.Select(x => x.MasterGuid).Distinct());
        }

        #endregion
    }
}
