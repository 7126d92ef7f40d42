/*
 * Keeps issued invoices in step with the documents they draw from: received orders, issue slips
 * and advance invoices, linked through guid fields on invoice items. Query methods find invoices
 * by matching those item fields and collapse the items to distinct MasterGuid values. Deletion
 * after API sync runs the base deletion, then rolls back delivered and transferred quantities on
 * the linked orders and slips. It then restores reserved item template quantities and gives back
 * deducted amounts on advance invoices. Services and repositories come from the MvvmCross IoC
 * container. The document total includes the advance deduction amounts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Messenger;
using Pohoda.Core.Repository.Repositories.Documents;
using ServiceStack;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.EntityService.Services.Documents
{
	public class IssuedInvoiceService : IssuedInvoiceServiceBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceRepository, IssuedInvoiceLiquidation, InvoiceLiquidationRepository>
	{
		protected InvoiceLiquidationRepository InvoiceLiquidationRepository { get; set; }

		protected ReceivedOrderRepository ReceivedOrderRepository { get; set; }

		public IssuedInvoiceService()
		{
			// Both repositories are resolved once, when the service is built, so they must already
			// be registered in the container by then.
			InvoiceLiquidationRepository = Mvx.IoCProvider.Resolve<InvoiceLiquidationRepository>();
			ReceivedOrderRepository = Mvx.IoCProvider.Resolve<ReceivedOrderRepository>();
		}

		protected override void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<IssuedInvoice> invoices)
		{
			// Both transfer services get the same list, one treating received orders as the source
			// documents and the other issue slips.
			Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, IssuedInvoice, IssuedInvoiceItem>>().UpdateInfoOfSourceDocuments(invoices);
			Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<IssueSlip, IssueSlipItem, IssuedInvoice, IssuedInvoiceItem>>().UpdateInfoOfSourceDocuments(invoices);
		}
		public Task<List<IssuedInvoice>> GetDeductedInvoiceListAsync(Guid advanceInvoiceGuid, CancellationToken token = default(CancellationToken))
		{
			return ExecuteAsync(() => GetDeductedInvoiceList(advanceInvoiceGuid), token);
		}

		public List<IssuedInvoice> GetDeductedInvoiceList(Guid advanceInvoiceGuid)
		{
			// The filter runs in the query, and the projection runs after ToList. Distinct matters
			// because one invoice can carry several deduction items for the same advance: invoice
			// A with two such items yields A only once.
			var relationMasterGuidList = Mvx.IoCProvider.Resolve<IssuedInvoiceItemRepository>().GetQuery()
				.Where(i => i.AdvanceInvoiceGuid == advanceInvoiceGuid && i.MasterGuid != Guid.Empty).ToList()
				.Select(i => i.MasterGuid).Distinct().ToList();

			// With no matching items, an empty list is returned and the repository is not called.
			if (relationMasterGuidList.Any())
				return Repository.GetEntityList(relationMasterGuidList);

			return new List<IssuedInvoice>();
		}

		public Task<List<Guid>> GetInvoiceGuidListWithRelationToDocumentAsync<TDocument>(IEnumerable<Guid> documentItemGuids, CancellationToken cancellationToken = default(CancellationToken)) where TDocument : class, IDocument, new()
		{
			return ExecuteAsync(() => GetInvoiceGuidListWithRelationToDocument<TDocument>(documentItemGuids), cancellationToken);
		}

		/// <summary>
		/// Resolves the document service of TDocument and asks it, for each item guid in turn,
		/// which issued invoice items relate to that item. The items are reduced to distinct
		/// invoice guids. Empty input gives an empty list.
		/// </summary>
		private List<Guid> GetInvoiceGuidListWithRelationToDocument<TDocument>(IEnumerable<Guid> documentItemIds) where TDocument : class, IDocument, new()
		{
			var invoiceItems = new List<IssuedInvoiceItem>();
			foreach (var documentItemGuid in documentItemIds)
			{
				var invoiceItemsRelatedToDocumentItem = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetIssuedInvoiceItemsRelatedToDocumentItem(documentItemGuid);
				if (invoiceItemsRelatedToDocumentItem.Any())
				{
					invoiceItems.AddRange(invoiceItemsRelatedToDocumentItem);
				}
			}

			return invoiceItems.Select(i => i.MasterGuid).Distinct().ToList();
		}

		public override void DeleteEntityAfterSynchronizationToApi(IssuedInvoice document)
		{
			// Base deletion runs first, and the rollbacks below still read document.Items, so the
			// passed document must have its items loaded.
			base.DeleteEntityAfterSynchronizationToApi(document);

			// The advance guids are collected before the related documents are updated, so the
			// deductions are taken off after the order, slip and reservation rollbacks.
			var deductedAdvanceInvoiceGuidList =
				document.Items.Select(i => i.AdvanceInvoiceGuid)
					.WhereNotNull()
					.Distinct()
					.ToList();

			UpdateReceiveOrderRelation(document);
			UpdateIssueSlipRelation(document);
			UpdateItemTemplateReservedQuantityByRemovedInvoiceItemsWithRelationOnReservedReceivedOrder(document);

			if (!deductedAdvanceInvoiceGuidList.Any())
				return;

			var advanceInvoiceService = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();
			foreach (var deductedAdvanceInvoice in
				advanceInvoiceService.GetDocumentsWithItems(deductedAdvanceInvoiceGuidList))
			{
				// Only this invoice's share is taken off: its deduction items of the advance carry
				// negative prices, so adding their total leaves what other invoices deduct.
				deductedAdvanceInvoice.DeductedAmount += document.Items.Where(i => i.AdvanceInvoiceGuid == deductedAdvanceInvoice.Guid).Sum(i => i.TotalPriceWithVat);
				advanceInvoiceService.UpdateEntity(deductedAdvanceInvoice);

				// The change message for each advance invoice is published only while message
				// raising is enabled on this service.
				if (IsEntityChangedMessageRaisingEnabled)
				{
					var changedMessage =
						new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, deductedAdvanceInvoice);
					Messenger.Publish(changedMessage, false);
				}
				
			}
		}

		/// <summary>
		/// Gathers each related order item that has both a template and a quantity, groups these
		/// entries by template and sums their UnDeliveredQuantity. That sum is taken off the
		/// matching transferred info. Example: entries for template T with undelivered 6 and 0 sum
		/// to 6, so a TransferredQuantity of 20 becomes 14. Templates with no matching info are
		/// ignored.
		/// </summary>
		public void UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(IssuedInvoice issuedInvoice, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
		{
			var receivedOrders = Mvx.IoCProvider
				.Resolve<ReceivedOrderService>()
				.LoadReceivedOrdersWithChildrenByIssuedInvoice(issuedInvoice, true);

			// No related received orders means nothing to adjust.
			if (!receivedOrders.Any())
				return;

			var undeliveredQuantities = new List<ItemTemplateUndeliveredQuantityInfo>();
			foreach (var receivedOrder in receivedOrders)
			{
				var receivedOrderUndeliveredQuantities = receivedOrder.Items
					.Where(o => o.ItemTemplateGuid.HasValue && o.Quantity.HasValue)
					.Select(x => new ItemTemplateUndeliveredQuantityInfo
					{
						ItemTemplateGuid = x.ItemTemplateGuid!.Value,
						TotalQuantity = x.Quantity!.Value,
						DeliveredQuantity = x.Delivered
					});

				undeliveredQuantities.AddRange(receivedOrderUndeliveredQuantities);
			}

			var grouped = undeliveredQuantities.GroupBy(x => x.ItemTemplateGuid);
			foreach (var group in grouped)
			{
				// Groups whose undelivered total is zero leave the transferred quantity untouched.
				var totalUndeliveredQuantity = group.Sum(x => x.UnDeliveredQuantity);
				if (totalUndeliveredQuantity == 0)
					continue;

				var transferredTemplate = transferredItemTemplateInfos.FirstOrDefault(x => x.Id == group.Key);
				if (transferredTemplate != null)
				{
					transferredTemplate.TransferredQuantity -= totalUndeliveredQuantity;
				}
			}

		}

		/// <summary>
		/// Only orders that are PartiallyFinished or Finished are considered. Each linked order
		/// item has the invoice item quantity (null counts as zero) subtracted from Delivered. The
		/// order then becomes Unfinished if every item has Delivered at zero, else
		/// PartiallyFinished. Example: items delivered 3 and 2. Invoice items of 3 and 2 take them
		/// to 0 and 2 (PartiallyFinished), then to 0 and 0 (Unfinished).
		/// </summary>
		private void UpdateReceiveOrderRelation(IssuedInvoice issuedInvoice)
		{
			var issuedInvoiceItemsWithReceivedOrderRelation = issuedInvoice.Items
				.Where(x => !x.ReceivedOrderItemGuid.IsNullOrEmpty())
				.ToList();

			if (!issuedInvoiceItemsWithReceivedOrderRelation.Any())
				return;

			var relatedReceivedOrderItems = issuedInvoiceItemsWithReceivedOrderRelation
				.Select(x => x.ReceivedOrderItemGuid!.Value)
				.Distinct();

			var receivedOrders = Mvx.IoCProvider.Resolve<ReceivedOrderService>()
				.GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(relatedReceivedOrderItems);

			receivedOrders = receivedOrders.Where(x => x.OrderStatus.In(OrderStatusEnum.PartiallyFinished, OrderStatusEnum.Finished)).ToList();

			var updatedReceiveOrders = new List<ReceivedOrder>();
			foreach (var invoiceItem in issuedInvoiceItemsWithReceivedOrderRelation)
			{
				foreach (var receiveOrder in receivedOrders)
				{
					var receiveOrderItem = receiveOrder.Items.FirstOrDefault(x => x.Guid == invoiceItem.ReceivedOrderItemGuid);
					if (receiveOrderItem != null)
					{
						receiveOrderItem.Delivered -= invoiceItem.Quantity ?? System.Decimal.Zero;
						var zeroDeliveredItems = receiveOrder.Items.Where(x => x.Delivered == System.Decimal.Zero);

						// Status is recomputed after every item, so the status saved is the one
						// left after the last invoice item.
						receiveOrder.OrderStatus = zeroDeliveredItems.Count() == receiveOrder.Items.Count
							? OrderStatusEnum.Unfinished
							: OrderStatusEnum.PartiallyFinished;

						// AddIfNotExists makes an order hit by several invoice items be saved
						// once. The break stops the search once the item's order is found.
						updatedReceiveOrders.AddIfNotExists(receiveOrder);
						break;
					}
				}
			}

			var receivedOrderService = Mvx.IoCProvider.Resolve<ReceivedOrderService>();
			foreach (var updatedReceiveOrder in updatedReceiveOrders)
			{
				// Change messages are raised only inside this scope, around each save.
				using (receivedOrderService.DoWithEntityChangedMessageRaisingEnabled())
				{
					receivedOrderService.UpdateDocumentWithItems(updatedReceiveOrder);
				}
			}
		}

		/// <summary>
		/// Same rollback as for received orders, but it reduces TransferredQuantity on issue slip
		/// items and sets IssueSlipStatus from it.
		/// </summary>
		private void UpdateIssueSlipRelation(IssuedInvoice issuedInvoice)
		{
			var issuedInvoiceItemsWithIssueSlipRelation = issuedInvoice.Items
				.Where(x => !x.IssueSlipItemGuid.IsNullOrEmpty())
				.ToList();

			if (!issuedInvoiceItemsWithIssueSlipRelation.Any())
				return;

			var relatedIssueSlipItems = issuedInvoiceItemsWithIssueSlipRelation
				.Select(x => x.IssueSlipItemGuid!.Value)
				.Distinct();

			var issueSlips = Mvx.IoCProvider.Resolve<IssueSlipService>()
				.GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(relatedIssueSlipItems);

			issueSlips = issueSlips.Where(x => x.IssueSlipStatus.In(IssueSlipStatusEnum.PartiallyFinished, IssueSlipStatusEnum.Finished)).ToList();

			var updatedIssueSlips = new List<IssueSlip>();
			foreach (var invoiceItem in issuedInvoiceItemsWithIssueSlipRelation)
			{
				foreach (var issueSlip in issueSlips)
				{
					var issueSlipItem = issueSlip.Items.FirstOrDefault(x => x.Guid == invoiceItem.IssueSlipItemGuid);
					if (issueSlipItem != null)
					{
						issueSlipItem.TransferredQuantity -= invoiceItem.Quantity ?? System.Decimal.Zero;
						var zeroTransferredQuantityItems = issueSlip.Items.Where(x => x.TransferredQuantity == System.Decimal.Zero);

						issueSlip.IssueSlipStatus = zeroTransferredQuantityItems.Count() == issueSlip.Items.Count
							? IssueSlipStatusEnum.Unfinished
							: IssueSlipStatusEnum.PartiallyFinished;

						updatedIssueSlips.AddIfNotExists(issueSlip);
						break;
					}
				}
			}

			var issueSlipService = Mvx.IoCProvider.Resolve<IssueSlipService>();
			foreach (var updatedIssueSlip in updatedIssueSlips)
			{
				using (issueSlipService.DoWithEntityChangedMessageRaisingEnabled())
				{
					issueSlipService.UpdateDocumentWithItems(updatedIssueSlip);
				}
			}
		}

		public System.Threading.Tasks.Task<List<IssuedInvoice>> GetInvoicesWithRelationToReceivedOrderItemAsync(System.Guid receivedOrderItemGuid, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
			// Unlike the other async wrappers, these three run their query through
			// ExecuteAsyncInTransaction.
			return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToReceivedOrderItem(receivedOrderItemGuid), token);
		}

		public System.Threading.Tasks.Task<List<IssuedInvoice>> GetInvoicesWithRelationToAdvanceInvoiceAsync(System.Guid advanceInvoiceGuid, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
			return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToAdvanceInvoice(advanceInvoiceGuid), token);
		}

		public System.Threading.Tasks.Task<List<IssuedInvoice>> GetInvoicesWithRelationToIssueSlipItemAsync(System.Guid issueSlipItemGuid, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
			return ExecuteAsyncInTransaction(() => GetInvoicesWithRelationToIssueSlipItem(issueSlipItemGuid), token);
		}

		/// <summary>
		/// Matches items whose AdvanceInvoiceGuid equals the argument. Unlike
		/// GetDeductedInvoiceList, items with an empty MasterGuid are not filtered out, and
		/// GetEntityList is called even when no guids are found.
		/// </summary>
		public List<IssuedInvoice> GetInvoicesWithRelationToAdvanceInvoice(Guid advanceInvoiceItemGuid)
		{
			var issuedInvoiceItems = DocumentItemRepository.GetQuery().Where(x => x.AdvanceInvoiceGuid == advanceInvoiceItemGuid).ToList();
			var guids = issuedInvoiceItems.Select(x => x.MasterGuid).Distinct();

			return GetEntityList(guids);
		}

		public List<IssuedInvoice> GetInvoicesWithRelationToReceivedOrderItem(System.Guid receivedOrderItemGuid)
		{
			var invoiceItems = DocumentItemRepository.GetQuery().Where(x=>x.ReceivedOrderItemGuid == receivedOrderItemGuid).ToList();
			var guids = invoiceItems.Select(x => x.MasterGuid).Distinct(); 

			return GetEntityList(guids);
		}

		public List<IssuedInvoice> GetInvoicesWithRelationToIssueSlipItem(System.Guid issueSlipItemGuid)
		{
			var invoiceItems = DocumentItemRepository.GetQuery().Where(x => x.IssueSlipItemGuid == issueSlipItemGuid).ToList();
			var guids = invoiceItems.Select(x => x.MasterGuid).Distinct();

			return GetEntityList(guids);
		}

		public Task<bool> HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(Guid invoiceGuid, CancellationToken token = default)
		{
			// The check itself is done by the repository; this only runs it asynchronously.
			return ExecuteAsync(() => Repository.HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(invoiceGuid), token);
		}

		/// <summary>
		/// Works only on items reported as removed by GetDocumentItemChanges that link to both a
		/// received order item and an item template. For orders marked IsReserved, each item gives
		/// back the smaller of its own quantity and the order item quantity. These credits are
		/// summed per template and added to PhReservedQuantity. Example: invoice quantities 7 and 2
		/// against order quantities 5 and 4 for one template give 5 + 2 = 7.
		/// </summary>
		private void UpdateItemTemplateReservedQuantityByRemovedInvoiceItemsWithRelationOnReservedReceivedOrder(IssuedInvoice document)
		{
			var issuedInvoiceItemChanges = GetDocumentItemChanges(document);
			if (!issuedInvoiceItemChanges.RemovedItems.Any())
				return;

			var removedIssuedInvoiceRelatedItems = issuedInvoiceItemChanges.RemovedItems
				.Where(x => !x.ReceivedOrderItemGuid.IsNullOrEmpty() && !x.ItemTemplateGuid.IsNullOrEmpty()).ToList();

			var receivedOrder = Mvx.IoCProvider.Resolve<ReceivedOrderService>()
				.GetDocumentsWithItemsByDocumentItemGuids(removedIssuedInvoiceRelatedItems.Select(n => n.ReceivedOrderItemGuid!.Value)).Where(x => x.IsReserved).ToList();

			var relatedReceivedOrderItems = receivedOrder.SelectMany(x => x.Items).ToList();

			var removedRelatedItemsWithReceivedOrderReservation = new List<IssuedInvoiceItem>();
			var reservedOrderCreditQuantityPairs = new Dictionary<Guid, decimal>();

			foreach (var invoiceItem in removedIssuedInvoiceRelatedItems)
			{
				// Keeps only the removed items whose order item belongs to one of the reserved
				// orders loaded above.
				if (relatedReceivedOrderItems.Count(x => x.Guid == invoiceItem.ReceivedOrderItemGuid!.Value) > 0)
				{
					removedRelatedItemsWithReceivedOrderReservation.Add(invoiceItem);
				}
			}

			foreach (var invoiceItem in removedRelatedItemsWithReceivedOrderReservation)
			{
				// Items without a quantity, or whose order item has none, give no credit.
				if (invoiceItem.Quantity.HasValue)
				{
					var receivedOrderItem = relatedReceivedOrderItems.FirstOrDefault(x => x.Guid == invoiceItem.ReceivedOrderItemGuid!.Value);
					if (receivedOrderItem != null && receivedOrderItem.Quantity.HasValue)
					{
						// The credit is capped at the order item quantity, so a reservation never
						// grows by more than the order reserved.
						var credit =  invoiceItem.Quantity.Value > receivedOrderItem.Quantity.Value
						? receivedOrderItem.Quantity.Value
						: invoiceItem.Quantity.Value;

						if (!reservedOrderCreditQuantityPairs.ContainsKey(invoiceItem.ItemTemplateGuid!.Value))
						{
							reservedOrderCreditQuantityPairs.Add(invoiceItem.ItemTemplateGuid.Value, credit);
						}
						else
						{
							reservedOrderCreditQuantityPairs[invoiceItem.ItemTemplateGuid.Value] += credit;
                        }

					}
				}
			}

			foreach (var pair in reservedOrderCreditQuantityPairs)
			{
				var itemTemplate = ItemTemplateRepository.GetEntity(pair.Key);
				// A template that no longer exists is skipped; the others are saved one by one.
				if (itemTemplate != null)
				{
					itemTemplate.PhReservedQuantity += pair.Value;
					ItemTemplateRepository.UpdateEntity(itemTemplate);
				}
            }
		}

		public override decimal GetDocumentTotalPrice(IssuedInvoice document)
		{
			// The deduction amounts are added to the base total. Example: base 1000 with
			// deductions of 150 and 50 gives 1200.
			return base.GetDocumentTotalPrice(document) + GetAdvanceInvoiceDeductionAmount(document);
		}

		private decimal GetAdvanceInvoiceDeductionAmount(IssuedInvoice document)
		{
			// Domestic invoices use the deduction prices in local currency; foreign currency
			// invoices use the foreign currency fields instead.
			if (!document.IsDocumentInForeignCurrency)
				return document.NonTaxAdvanceInvoiceDeductionPrice + document.TaxAdvanceInvoiceDeductionPrice;

			return document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency + document.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
		}

		public Task<bool> GetHasDeductionAsync(Guid advanceInvoiceGuid, CancellationToken token = default(CancellationToken))
		{
			return ExecuteAsync(() => GetHasDeduction(advanceInvoiceGuid), token);
		}

		private bool GetHasDeduction(Guid advanceInvoiceGuid)
		{
            // Uses the same filter as GetDeductedInvoiceList, but Any answers without loading any
            // items or invoices.
            return Mvx.IoCProvider.Resolve<IssuedInvoiceItemRepository>().GetQuery().Any(i => i.AdvanceInvoiceGuid == advanceInvoiceGuid && i.MasterGuid != Guid.Empty);
        }
	}
}
