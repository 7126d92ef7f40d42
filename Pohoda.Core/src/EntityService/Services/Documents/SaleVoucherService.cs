/*
 * Extends the accountable-document service for sale vouchers with their Ekasa fiscal records and
 * payment rows. Reading loads these children onto each voucher; grid lists get their Ekasa records
 * in one batched lookup. Saving a voucher diffs its payments against the stored rows and writes
 * the Ekasa record after the base item processing. Downloads from the API skip overwriting
 * vouchers whose stored Ekasa state must be kept. Repositories and the payment service are
 * resolved from the MvvmCross IoC container on first use and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
	public class SaleVoucherService : AccountableDocumentServiceBase<SaleVoucher, SaleVoucherItem, SaleVoucherRepository, SaleVoucherAgendaFilterModel>
	{
		/// <summary>
		/// Each backing field stays null until its property is first read; the property then
		/// resolves the instance from the IoC container and reuses it afterwards.
		/// </summary>
		private SaleVoucherItemRepository saleVoucherItemRepository;

		private SaleVoucherItemRepository SaleVoucherItemRepository =>
			saleVoucherItemRepository ?? (saleVoucherItemRepository = Mvx.IoCProvider.Resolve<SaleVoucherItemRepository>());

		private SaleVoucherPaymentRepository saleVoucherPaymentRepository;

		public SaleVoucherPaymentRepository SaleVoucherPaymentRepository =>
			saleVoucherPaymentRepository ?? (saleVoucherPaymentRepository = Mvx.IoCProvider.Resolve<SaleVoucherPaymentRepository>());

		private SaleVoucherPaymentService saleVoucherPaymentService;

		protected SaleVoucherPaymentService SaleVoucherPaymentService =>
			saleVoucherPaymentService ?? (saleVoucherPaymentService = Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>());

		private SaleVoucherEkasaRepository saleVoucherEkasaRepository;

		protected SaleVoucherEkasaRepository SaleVoucherEkasaRepository => saleVoucherEkasaRepository ?? (saleVoucherEkasaRepository = Mvx.IoCProvider.Resolve<SaleVoucherEkasaRepository>());

		/// <summary>
		/// Provides additional data such as Ekasa
		/// </summary>
		protected override List<SaleVoucher> LoadGridData(SaleVoucherAgendaFilterModel saleVoucherAgendaFilterModel)
		{
			var result = base.LoadGridData(saleVoucherAgendaFilterModel);
			// Marks, through the received-order transfer service, which source documents of the
			// loaded vouchers can be displayed.
			UpdateInfoIfRelatedDocumentCanBeDisplayed(result);

			// Collecting the distinct non-null Ekasa guids lets one repository call fetch the
			// records for the whole grid instead of one query per voucher.
			var saleVoucherEkasaGuids = result.Select(y => y.EkasaGuid).WhereNotNull().Distinct();
			var saleVoucherEkasaList = SaleVoucherEkasaRepository.GetEntityList(saleVoucherEkasaGuids).ToDictionary(x => x.Guid);

			// With no Ekasa records found, the vouchers are left untouched and the per-voucher
			// loop is skipped.
			if (saleVoucherEkasaList.Count > 0)
			{
				result.ForEach(voucher =>
				{
					if (!voucher.EkasaGuid.HasValue)
					{
						return;
					}

					// A voucher whose Ekasa guid has no stored record keeps its current Ekasa
					// value.
					if (saleVoucherEkasaList.TryGetValue(voucher.EkasaGuid.Value, out var ekasa))
					{
						voucher.Ekasa = ekasa;
					}
				});
			}

			return result;
		}

		protected override void LoadChildEntities(SaleVoucher saleVoucher)
		{
			base.LoadChildEntities(saleVoucher);

			// The Ekasa record and the payments are loaded after the base children; payment names
			// are then filled from the cached payment types.
			saleVoucher.Ekasa = SaleVoucherEkasaRepository.GetSaleVoucherEkasaByEkasaGuid(saleVoucher.EkasaGuid);
			saleVoucher.SaleVoucherPayments = SaleVoucherPaymentRepository.GetSaleVoucherPaymentsBySaleVoucherGuid(saleVoucher.Guid);
			SaleVoucherPaymentService.FillSaleVoucherPaymentNames(saleVoucher.SaleVoucherPayments);
		}

		protected override Velsara.Common.Util.EnumerableChanges<SaleVoucherItem> ProcessChildItemsWhenSavingDocumentWithItems(SaleVoucher document, SaleVoucher originalDocument)
		{
			var enumChgSaleVoucherItems = base.ProcessChildItemsWhenSavingDocumentWithItems(document, originalDocument);
			// Payments are written after the base has processed the items, then the Ekasa record;
			// only the item changes are returned to the caller.
			ProcessSaleVoucherPaymentsWhenSavingDocumentWithItems(document, originalDocument);
			InsertOrUpdateEkasaIfNotNull(document);
			return enumChgSaleVoucherItems;
		}

		private void InsertOrUpdateEkasaIfNotNull(SaleVoucher document)
		{
			if (document.Ekasa != null)
			{
				SaleVoucherEkasaRepository.InsertOrUpdateEntity(document.Ekasa);
			}
		}

		private void ProcessSaleVoucherPaymentsWhenSavingDocumentWithItems(SaleVoucher document, SaleVoucher originalDocument)
		{
			// Parent guid and order are set before the diff, so new and updated payments are
			// stored with the current values.
			FillSaleVoucherPaymentPropertiesByParentDocument(document);
			// With no original document the voucher is new, so every payment counts as new and
			// nothing is removed or updated.
			var saleVoucherPaymentChanges = originalDocument == null ?
				new Velsara.Common.Util.EnumerableChanges<SaleVoucherPayment>()
				{
					NewItems = document.SaleVoucherPayments,
					RemovedItems = new List<SaleVoucherPayment>(),
					UpdatedItems = new List<Velsara.Common.Util.UpdatedEnumerableItem<SaleVoucherPayment, SaleVoucherPayment>>()
				} :
				GetSaleVoucherPaymentChanges(document);

			SaleVoucherPaymentRepository.EnsureEntitiesNotExist(saleVoucherPaymentChanges.NewItems);
			SaleVoucherPaymentRepository.InsertEntities(saleVoucherPaymentChanges.NewItems);
			SaleVoucherPaymentRepository.UpdateEntities(saleVoucherPaymentChanges.UpdatedItems.Select(t => t.Current));
			// Removed payments are passed to UpdateEntities, so their rows are updated here rather
			// than deleted.
			SaleVoucherPaymentRepository.UpdateEntities(saleVoucherPaymentChanges.RemovedItems);
		}

		protected override void ProcessChildItemsWhenInsertingDocumentListWithItemsDownloadedFromApi(List<SaleVoucher> documentList)
		{
			base.ProcessChildItemsWhenInsertingDocumentListWithItemsDownloadedFromApi(documentList);
			// Downloaded vouchers write any Ekasa record they carry, then all their payments are
			// saved in one call.
			documentList.ForEach(InsertOrUpdateEkasaIfNotNull);
			FillSaleVoucherPaymentPropertiesByParentDocument(documentList);
			var itemsToProcess = documentList.SelectMany(e => e.SaleVoucherPayments).ToList();
			SaveEntityChangesToDb(SaleVoucherPaymentRepository, itemsToProcess, null);
		}

		protected override void ProcessChildItemsWhenUpdatingDocumentListWithItemsDownloadedFromApi(List<SaleVoucher> documentList)
		{
			base.ProcessChildItemsWhenUpdatingDocumentListWithItemsDownloadedFromApi(documentList);

			// For each downloaded voucher with an Ekasa guid, the incoming record is written only
			// when none is stored or the stored one is neither Printed nor Error, so those stored
			// states are kept.
			foreach (var voucher in documentList.Where(x => x.EkasaGuid.HasValue))
			{
				var ekasa = SaleVoucherEkasaRepository.GetEntity(voucher.EkasaGuid.Value);
				if (ekasa == null || !ekasa.Status.In(EkasaStatusEnum.Printed, EkasaStatusEnum.Error))
				{
					InsertOrUpdateEkasaIfNotNull(voucher);
				}
			}

			FillSaleVoucherPaymentPropertiesByParentDocument(documentList);
			var itemsToProcess = documentList.SelectMany(d => d.SaleVoucherPayments).ToList();
			// The ids of payments already stored for these vouchers are passed with the incoming
			// payments when saving the changes.
			var validItemGuids = SaleVoucherPaymentRepository.GetPaymentIds(documentList.Select(e => e.Guid)).ToList();
			SaveEntityChangesToDb(SaleVoucherPaymentRepository, itemsToProcess, validItemGuids);
		}

		private void FillSaleVoucherPaymentPropertiesByParentDocument(IEnumerable<SaleVoucher> documents)
		{
			foreach (var saleVoucher in documents)
			{
				FillSaleVoucherPaymentPropertiesByParentDocument(saleVoucher);
			}
		}

		public void FillSaleVoucherPaymentPropertiesByParentDocument(SaleVoucher document)
		{
			// Order follows list position starting at 1; for example, three payments get Order 1,
			// 2 and 3.
			var counter = 1;
			document.SaleVoucherPayments.ForEach(payment =>
			{
				payment.SaleVoucherGuid = document.Guid;
				payment.Order = counter++;
			});
		}

		private Velsara.Common.Util.EnumerableChanges<SaleVoucherPayment> GetSaleVoucherPaymentChanges(
			SaleVoucher document)
		{
			// Stored payments are given names too, so both sides of the diff carry the same
			// computed Name.
			var storedPayments = SaleVoucherPaymentRepository.GetSaleVoucherPaymentsBySaleVoucherGuid(document.Guid);
			SaleVoucherPaymentService.FillSaleVoucherPaymentNames(storedPayments);

			// A voucher that is not marked as deleted is diffed by payment Guid into new, updated
			// and removed payments.
			if (!document.SyncStatus.In(ItemSyncStatus.DELETED_TO_SEND, ItemSyncStatus.NEW_AND_DELETED))
			{
				return document.SaleVoucherPayments.DetermineChangesFrom(storedPayments, i => i.Guid);
			}

			// For a deleted voucher, all of its current payments are reported as removed.
			return new Velsara.Common.Util.EnumerableChanges<SaleVoucherPayment>
			{
				RemovedItems = document.SaleVoucherPayments
			};
		}

		/// <summary>
		/// Sale vouchers do not take a delivery address, so this override does nothing.
		/// </summary>
		public override void SetDeliveryAddress(SaleVoucher document, DeliveryAddress deliveryAddress) { }

		public override void DeleteEntities(IEnumerable<Guid> documentIds)
		{
			var documentIdsNotAccessibleDueToRights = Repository.GetIdsOfAllEntitiesNotAccessibleDueToRights();
			DeleteRelatedSaleVoucherPayments(documentIdsNotAccessibleDueToRights);
			base.DeleteEntities(documentIds);
		}

		public override Pohoda.Core.DataTypes.DeleteEntityResult DeleteEntity(Guid saleVoucherId)
		{
			// The voucher's payments are deleted before the voucher itself.
			DeleteRelatedSaleVoucherPayments(new[] { saleVoucherId });
			return base.DeleteEntity(saleVoucherId);
		}

		protected override void ResolveIgnoredPropertiesWhenSavingAfterSentToApi(
			SaleVoucher originalDocument,
			SaleVoucher documentFromApi)
		{
			base.ResolveIgnoredPropertiesWhenSavingAfterSentToApi(originalDocument, documentFromApi);

			// The card payment result comes from the Ekasa record saved on the device and replaces
			// the value in the API response.
			if (originalDocument?.Ekasa != null)
			{
				if (documentFromApi?.Ekasa != null)
				{
					documentFromApi.Ekasa.IsCardPaymentSuccessful = originalDocument.Ekasa.IsCardPaymentSuccessful;
				}
			}
		}

		protected override void InsertOrUpdateEntitiesDownloadedFromApi(System.Collections.Generic.IEnumerable<SaleVoucher> documents)
		{
			// Without the fiscal module, Ekasa state is not checked and the base stores every
			// downloaded voucher.
			if (!AppFeatureDetection.IsFiscalModuleSupported)
			{
				base.InsertOrUpdateEntitiesDownloadedFromApi(documents);
				return;
			}

			var documentList = documents.ToList();
			// Loads the stored Ekasa guid and status of each downloaded voucher in one query.
			var saleVoucherEkasaGuidsInDb = Repository.GetSaleVoucherEkasaStatus(documentList.Select(n => n.Guid)).ToList();

			var parentVouchersToUpdate = new List<SaleVoucher>();
			var parentVouchersToInsertOrUpdate = new List<SaleVoucher>();

			foreach (var saleVoucher in documentList)
			{
				var ekasaStatusHolder = saleVoucherEkasaGuidsInDb.FirstOrDefault(x => x.Guid == saleVoucher.Guid);
				// The incoming voucher has no Ekasa, but the stored one does; only its modified
				// date is updated, so the stored link is kept.
				if (saleVoucher.EkasaGuid == null && !(ekasaStatusHolder?.EkasaGuid).IsNullOrEmpty())
				{
					parentVouchersToUpdate.Add(saleVoucher);
				}
				else if (saleVoucher.EkasaGuid != null && saleVoucher.Ekasa?.Status.NotIn(EkasaStatusEnum.Printed) == true && ekasaStatusHolder != null && ekasaStatusHolder.EkasaStatus.In(EkasaStatusEnum.Printed))
				{
					parentVouchersToUpdate.Add(saleVoucher);
				}
				else
				{
					parentVouchersToInsertOrUpdate.Add(saleVoucher);
				}
			}

			// Every other voucher, including one with no stored row, goes through the normal base
			// insert or update.
			base.InsertOrUpdateEntitiesDownloadedFromApi(parentVouchersToInsertOrUpdate);
			Repository.UpdateModifiedDate(parentVouchersToUpdate);
		}

		public void SetModifiedDateAndSyncStatus(SaleVoucher saleVoucher)
		{
			Repository.SetModifiedDateAndSyncStatus(saleVoucher);
		}

		private void DeleteRelatedSaleVoucherPayments(IEnumerable<Guid> saleVoucherIds)
		{
			// Deletes every payment row whose voucher id is in the given list.
			var saleVoucherPaymentRelatedIds = SaleVoucherPaymentRepository.GetPaymentIds(saleVoucherIds);
			SaleVoucherPaymentRepository.DeleteEntities(saleVoucherPaymentRelatedIds);
		}

		protected override void ComputeAdditionalDataAfterLoading(SaleVoucher saleVoucher)
		{
			base.ComputeAdditionalDataAfterLoading(saleVoucher);
			// The single voucher is wrapped in a list so it shares the grid's update of
			// related-document info.
			UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<SaleVoucher> { saleVoucher });
		}

		private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<SaleVoucher> saleVouchers)
		{
			// The transfer service is resolved from the container on each call instead of being
			// cached like the repositories.
			Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<ReceivedOrder, ReceivedOrderItem, SaleVoucher, SaleVoucherItem>>().UpdateInfoOfSourceDocuments(saleVouchers);
		}

		public System.Threading.Tasks.Task<List<SaleVoucher>> GetSaleVouchersWithRelationToReceivedOrderItemAsync(
			Guid receivedOrderItemGuid,
			System.Threading.CancellationToken token = default)
		{
			// Runs the lookup through ExecuteAsyncInTransaction.
			return ExecuteAsyncInTransaction(() => GetSaleVouchersWithRelationToReceivedOrderItem(receivedOrderItemGuid),
				token);
		}

		public List<SaleVoucher> GetSaleVouchersWithRelationToReceivedOrderItem(Guid receivedOrderItemGuid)
		{
			// Finds the voucher items linked to the received-order item, then loads their parent
			// vouchers by distinct MasterGuid, so a voucher with several linked items is returned
			// once.
			var itemsWithRelation = DocumentItemRepository
				.GetQuery()
				.Where(x => x.ReceivedOrderItemGuid == receivedOrderItemGuid)
				.ToList();

			return GetEntityList(itemsWithRelation
				.Select(x => x.MasterGuid)
				.Distinct());
		}

		public System.Threading.Tasks.Task<List<Guid>> GetRefundingSaleVoucherItemIds(List<Guid> refundedSaleVoucherItemsGuid, System.Threading.CancellationToken token = default)
		{
			// Delegates to the item repository, for the given refunded item guids.
			return ExecuteAsync(() => SaleVoucherItemRepository.GetRefundingSaleVoucherItemIds(refundedSaleVoucherItemsGuid), token);
		}

		public System.Threading.Tasks.Task<RefundDocumentTypeEnum> GetRefundedSaleVoucherRefundType(Guid refundedSaleVoucherItemId, System.Threading.CancellationToken token = default)
		{
			// Delegates to the item repository, for one refunded item guid.
			return ExecuteAsync(() => SaleVoucherItemRepository.GetRefundedSaleVoucherRefundType(refundedSaleVoucherItemId), token);
		}
	}
}
