/*
 * Keeps item templates' on-device available quantities in line with the API. A full recompute
 * resets every template to its API value, lets the document services fix up their synchronized
 * items, and then subtracts quantities still held in document items that differ from what the API
 * last saw. Recomputing for one template skips the reset and the fix-ups. Other members answer
 * parent-child (suite/complet) questions with raw SQL on the base connection, and apply downloaded
 * templates with their child links. Deletions cascade to selling prices, child links and the
 * completes that contain a deleted template. Collaborating services and repositories are resolved
 * from the MvvmCross container at each call.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Repository.Repositories.Documents;
using SQLite;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services
{
    public class ItemTemplateService : ItemTemplateServiceBase<ItemTemplateRepository, ItemTemplateAgendaFilterModel>
    {
        /// <summary>
        /// Returns true as soon as one template has a PhSyncDate. Any exception is logged and the
        /// method falls through to false, so a failed query reads the same as having no such
        /// templates.
        /// </summary>
        public bool HasSomeItemTemplateFromPh()
        {
            try
            {
                var query = Repository.GetQuery();
                return query.FirstOrDefault(x => x.PhSyncDate != null) != null;
            }
            catch (Exception ex) { LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.ItemTemplateService.HasSomeItemTemplateFromPh")); }

            return false;
        }

        /// <summary>
        /// The reset, the document fix-ups and the adjustment all run inside one call to
        /// ExecuteAsyncInTransaction. With the default null guid every template is recomputed.
        /// </summary>
        public Task RecomputeItemTemplateAvailableQuantitiesAsync(Guid? itemTemplateGuid = null, CancellationToken token = default)
            => ExecuteAsyncInTransaction(() => RecomputeItemTemplateAvailableQuantities(itemTemplateGuid), token);

        /// <summary>
        /// Without a guid, the reset and the four document fix-ups must finish before the query
        /// below. That query only picks items whose QuantityOnApi differs from Quantity, so it
        /// depends on the fixed-up values. With a guid, the reset can be skipped because the
        /// adjustment for a template always starts from AvailableQuantityOnApi.
        /// </summary>
        private void RecomputeItemTemplateAvailableQuantities(Guid? itemTemplateGuid = null)
        {
            if (!itemTemplateGuid.HasValue)
            {
                FillItemTemplateAvailableQuantityOnDeviceByApiValue();

                Mvx.IoCProvider.Resolve<IssuedInvoiceService>().FixDocumentItemQuantityOnApiForSynchronizedDocuments();
                Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().FixDocumentItemQuantityOnApiForSynchronizedDocuments();
                Mvx.IoCProvider.Resolve<SaleVoucherService>().FixDocumentItemQuantityOnApiForSynchronizedDocuments();
                Mvx.IoCProvider.Resolve<IssueSlipService>().FixDocumentItemQuantityOnApiForSynchronizedDocuments();
            }

            // Only templates that have at least one qualifying document item are touched here. Any
            // other template keeps whatever the reset (or an earlier run) left.
            var quantityInfoGroups = GetQuantitiesOfItemTemplatesInUnsynchronizedDocuments(itemTemplateGuid);
            AdjustItemTemplateAvailableQuantityByQuantityInUnsynchronizedDocuments(quantityInfoGroups);
        }

        /// <summary>
        /// Runs the same filter against the issued invoice, cash transaction, sale voucher and
        /// issue slip item tables. The rows are merged, so one group per template guid holds items
        /// from every document kind.
        /// </summary>
        private List<IGrouping<Guid, QuantityInfo>> GetQuantitiesOfItemTemplatesInUnsynchronizedDocuments(Guid? itemTemplateGuid)
        {
            // The selected column names match the QuantityInfo property names, which lets
            // Query<QuantityInfo> fill the rows by name.
            string selectClause = "SELECT ItemTemplateGuid, Quantity, QuantityOnApi, IsDeleted";

            // Only the invoice item table name comes from the SQLite mapping; the other three are
            // written literally.
            string issuedInvoiceFromClause = $" FROM {GetConnection().GetMapping<IssuedInvoiceItem>().TableName} ";
            string cashTransactionFromClause = $" FROM CashTransactionItem ";
            string saleVoucherFromClause = $" FROM SaleVoucherItem ";
            string issueSlipFromClause = $" FROM IssueSlipItem ";

            // A given guid is embedded as a quoted string; otherwise any non-null guid matches. In
            // SQL, QuantityOnApi != Quantity is not true when QuantityOnApi is NULL, so such rows
            // are left out. Items whose MasterGuid is null or the all-zero guid are skipped too.
            string whereClause = $" WHERE ItemTemplateGuid {(itemTemplateGuid.HasValue ? $"= '{itemTemplateGuid.Value}' " : "IS NOT NULL ")}"
                                    + $" AND Quantity IS NOT NULL  AND QuantityOnApi != Quantity"
                                    + $" AND {nameof(DocumentItem.MasterGuid)} IS NOT NULL AND {nameof(DocumentItem.MasterGuid)} <> '{Guid.Empty:D}'";

            string issuedInvoiceQuery = selectClause + issuedInvoiceFromClause + whereClause;
            string cashTransactionQuery = selectClause + cashTransactionFromClause + whereClause;
            string saleVoucherQuery = selectClause + saleVoucherFromClause + whereClause;
            string issueSlipQuery = selectClause + issueSlipFromClause + whereClause;

            var invoiceQuantityChanges = GetConnection().Query<QuantityInfo>(issuedInvoiceQuery);
            var cashTransactionQuantityChanges = GetConnection().Query<QuantityInfo>(cashTransactionQuery);
            var saleVoucherQuantityChanges = GetConnection().Query<QuantityInfo>(saleVoucherQuery);
            var issueSlipQuantityChanges = GetConnection().Query<QuantityInfo>(issueSlipQuery);

            var quantityInfos = new List<QuantityInfo>();
            quantityInfos.AddRange(invoiceQuantityChanges);
            quantityInfos.AddRange(cashTransactionQuantityChanges);
            quantityInfos.AddRange(saleVoucherQuantityChanges);
            quantityInfos.AddRange(issueSlipQuantityChanges);

            // Example: a template used on one invoice item and one issue slip item yields a single
            // group with two QuantityInfo rows.
            return quantityInfos.GroupBy((QuantityInfo i) => i.ItemTemplateGuid).ToList();
        }

        /// <summary>
        /// The running total starts from AvailableQuantityOnApi, not from the current device value,
        /// so repeated runs give the same result. A deleted item gives back its QuantityOnApi; any
        /// other item takes away the difference between its Quantity and QuantityOnApi. Example:
        /// API 10, an item raised from 1 to 3 gives 10 - 2 = 8; a deleted item with QuantityOnApi 4
        /// then gives 12.
        /// </summary>
        private void AdjustItemTemplateAvailableQuantityByQuantityInUnsynchronizedDocuments(IEnumerable<IGrouping<Guid, QuantityInfo>> quantityInfoGroups)
        {
            foreach (var quantityInfoGroup in quantityInfoGroups)
            {
                var itemTemplateId = quantityInfoGroup.Key;

                var itemTemplate = Repository.GetEntity(itemTemplateId);
                // Templates that no longer exist, or that have no device quantity at all, are left
                // unchanged.
                if (itemTemplate == null || !itemTemplate.AvailableQuantityOnDevice.HasValue)
                {
                    continue;
                }

                // If AvailableQuantityOnApi is null, nullable arithmetic keeps the result null
                // whatever the items contain.
                decimal? availableQuantityOnDevice = itemTemplate.AvailableQuantityOnApi;
                foreach (var quantityInfo in quantityInfoGroup)
                {
                    if (quantityInfo.IsDeleted)
                    {
                        availableQuantityOnDevice += quantityInfo.QuantityOnApi;
                    }
                    else
                    {
                        availableQuantityOnDevice -= (quantityInfo.Quantity - quantityInfo.QuantityOnApi);
                    }
                }

                itemTemplate.AvailableQuantityOnDevice = availableQuantityOnDevice;
                Repository.UpdateEntity(itemTemplate);
            }
        }

        /// <summary>
        /// One UPDATE statement copies the API value into the device value. Under SQL NULL rules,
        /// the &lt;&gt; test does not match rows where either column is NULL, so those rows keep
        /// their device value.
        /// </summary>
        private void FillItemTemplateAvailableQuantityOnDeviceByApiValue()
        {
            string whereClause = $"AvailableQuantityOnDevice <> AvailableQuantityOnApi";
            string query = "UPDATE ItemTemplate SET AvailableQuantityOnDevice = AvailableQuantityOnApi " + $"WHERE {whereClause}";

            GetConnection().Execute(query);
        }

        public Task<bool> IsChildItemOfAnotherItemTemplateAsync(Guid itemTemplateGuid, CancellationToken token = default)
            => ExecuteAsync(() => IsChildItemOfAnotherItemTemplate(itemTemplateGuid), token);

        /// <summary>
        /// Finds any parent template that links to the given template as a child. Parents excluded
        /// by the SyncStatus test below do not count. LIMIT 1 stops at the first match, since only
        /// existence matters.
        /// </summary>
        public bool IsChildItemOfAnotherItemTemplate(Guid itemTemplateGuid)
        {
            string itemTemplateTable = "ItemTemplate";
            string itemTemplateToItemTemplateChildTable = "ItemTemplateToItemTemplateChild";

            string selectClause = $"SELECT {itemTemplateTable}.Guid";
            string itemTemplateFromClause = $" FROM {itemTemplateTable}";
            string itemTemplateToItemTemplateChildJoin = $" INNER JOIN {itemTemplateToItemTemplateChildTable} ON {itemTemplateTable}.Guid={itemTemplateToItemTemplateChildTable}.{nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)}";
            // Parents that are unknown or deleted do not count as containing the child. The flags
            // are written as their integer codes, matching how the status column is stored.
            string whereClause = $" WHERE {itemTemplateTable}.{nameof(ItemTemplate.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {itemTemplateTable}.{nameof(ItemTemplate.SyncStatus)} "
                                 + $"AND {itemTemplateToItemTemplateChildTable}.{nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)}='{itemTemplateGuid}'";
            string limitClause = $" LIMIT 1";

            string query = selectClause + itemTemplateFromClause + itemTemplateToItemTemplateChildJoin + whereClause + limitClause;

            // Each row maps to a GuidHolder; any returned row means the template is someone's
            // child.
            var guidHolders = GetConnection().Query<GuidHolder>(query);
            if (guidHolders != null && guidHolders.Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base check runs first. Then the service of each document type is asked in turn
        /// whether a document refers to this template, and the search stops at the first document
        /// found.
        /// </summary>
        public override bool HasRelationToOtherEntities(ItemTemplate entity)
        {
            if (base.HasRelationToOtherEntities(entity))
            {
                return true;
            }

            var documentTypes = Mvx.IoCProvider.Resolve<EntityTypeProvider>().GetDocumentTypes();
            foreach (var documentType in documentTypes)
            {
                var documentService = Mvx.IoCProvider.Resolve<EntityServiceResolver>().ResolveDocumentService(documentType);
                if (documentService.ExistsDocumentWithRelationToItemTemplate(entity.Guid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the SQL string here and runs it through the ItemTemplateService instance resolved
        /// from the container.
        /// </summary>
        public async Task<List<ItemTemplate>> GetItemTemplateChildrenWithSellingPriceAsync(Guid parentItemTemplateGuid, Guid? sellingPriceGuid)
        {
            var query = GetItemTemplateChildrenWithSellingPriceQuery(parentItemTemplateGuid, sellingPriceGuid);
            return await Mvx.IoCProvider.Resolve<ItemTemplateService>().QueryAsync(query);
        }

        /// <summary>
        /// Starts from the link table for the given parent and joins the child templates. Only
        /// children whose SyncStatus equals ItemSyncStatus.OK are kept. The link's own Quantity is
        /// selected as Quantity, after the child's columns.
        /// </summary>
        private string GetItemTemplateChildrenWithSellingPriceQuery(Guid parentItemTemplateGuid, Guid? sellingPriceGuid)
        {
            string itemTemplateTable = "ItemTemplate";
            string itemTemplateToItemTemplateChildTable = "ItemTemplateToItemTemplateChild";
            string itemTemplateToItemTemplateChildSellingPriceTable = "ItemTemplateToItemTemplateChildSellingPrice";
            string sellingPriceTable = "SellingPrice";

            string selectClause = $"SELECT {itemTemplateTable}.*, {itemTemplateToItemTemplateChildTable}.{nameof(ItemTemplateToItemTemplateChild.Quantity)} as Quantity";
            string itemTemplateToItemTemplateChildFromClause = $" FROM {itemTemplateToItemTemplateChildTable} ";
            string itemTemplateJoin = $"INNER JOIN {itemTemplateTable} ON {itemTemplateTable}.Guid={itemTemplateToItemTemplateChildTable}.{nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)}";
            string whereClause = $" WHERE {itemTemplateToItemTemplateChildTable}.{nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)}='{parentItemTemplateGuid}' "
                + $"AND {itemTemplateTable}.{nameof(ItemTemplate.SyncStatus)}={ItemSyncStatus.OK.GetHashCode()}";

            // For a company that is not a VAT payer, a constant 0 aliased as RateVAT is added
            // after the template's own columns.
            if (App.Session.Company.PayerType ==
                PayerTypeEnum.NotVatPayer)
                selectClause += $", {0} as {nameof(ItemTemplate.RateVAT)}";

            // The child selling price Amount is exposed as UnitPrice and the price list's
            // IsVatIncluded as PayVAT. Because the joins are LEFT joins, the WHERE test keeps
            // children with a price row for the given list or with no price row at all. A child
            // whose price rows all belong to other lists drops out. Without a guid, no price
            // columns or joins are added.
            if (sellingPriceGuid.HasValue)
            {
                selectClause += $", {itemTemplateToItemTemplateChildSellingPriceTable}.{nameof(ItemTemplateToItemTemplateChildSellingPrice.Amount)} as {nameof(ItemTemplate.UnitPrice)}" +
                                $", {sellingPriceTable}.{nameof(SellingPrice.IsVatIncluded)} as {nameof(ItemTemplate.PayVAT)}";
                itemTemplateJoin += $" LEFT JOIN {itemTemplateToItemTemplateChildSellingPriceTable} ON {itemTemplateToItemTemplateChildTable}.Guid={itemTemplateToItemTemplateChildSellingPriceTable}.{nameof(ItemTemplateToItemTemplateChildSellingPrice.ItemTemplateToItemTemplateChildGuid)}"
                                    + $" LEFT JOIN {sellingPriceTable} ON {itemTemplateToItemTemplateChildSellingPriceTable}.{nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid)}={sellingPriceTable}.Guid";
                whereClause += $" AND ({itemTemplateToItemTemplateChildSellingPriceTable}.{nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid)}='{sellingPriceGuid}'"
                                    + $" OR {itemTemplateToItemTemplateChildSellingPriceTable}.{nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid)} IS NULL)";
            }

            return selectClause + itemTemplateToItemTemplateChildFromClause + itemTemplateJoin + whereClause;
        }

        /// <summary>
        /// Each downloaded template gets its device quantity set to the API value and its reserved
        /// quantity reduced by unsynchronized orders. It is then marked synchronized, stored, and
        /// announced through NotifyEntityChanged.
        /// </summary>
        protected override void InsertOrUpdateEntitiesDownloadedFromApi(IEnumerable<ItemTemplate> entities)
        {
            var itemTemplateToItemTemplateChildRepository = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildRepository>();
            var itemTemplateToItemTemplateChildService = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildService>();
            var itemTemplateToItemTemplateChildSellingPriceRepository = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildSellingPriceRepository>();

            // AsList materializes the input once, so the same items are used by the loop and by
            // the final synchronization-info cleanup.
            var entitiesList = entities.AsList();
            foreach (var item in entitiesList)
            {
                item.AvailableQuantityOnDevice = item.AvailableQuantityOnApi;
                UpdateItemTemplateReservedQuantityByUnsynchronizedReservedQuantity(item);
                item.MarkAsSynchronized();

                Repository.InsertOrUpdateEntity(item);
                NotifyEntityChanged(item);

                // Only Suite and Complet templates carry child links to reconcile.
                if (item.Type.NotIn(ItemTemplateTypeEnum.Suite, ItemTemplateTypeEnum.Complet))
                {
                    continue;
                }

                // A null or empty child list leaves the existing local links of that template
                // untouched.
                if (!(item.ItemTemplateToItemTemplateChilds?.Any() ?? false))
                {
                    continue;
                }

                // The list holds the guids of the downloaded link records themselves. Local links
                // of this parent whose guid is not among them are the ones to remove.
                var itemTemplateChildGuidList = item.ItemTemplateToItemTemplateChilds.Select(it => it.Guid).ToList();
                var itemTemplateToItemTemplateChildGuidList = itemTemplateToItemTemplateChildRepository.GetQuery().Where(x => x.ItemTemplateParentGuid == item.Guid && !itemTemplateChildGuidList.Contains(x.Guid)).Select(x => x.Guid).Distinct().ToList();

                itemTemplateToItemTemplateChildRepository.DeleteEntities(itemTemplateToItemTemplateChildGuidList);
                // Selling prices of the removed links are deleted by their link guid. The
                // remaining downloaded links are then inserted or updated one by one.
                itemTemplateToItemTemplateChildSellingPriceRepository.DeleteAllByRelationIds(nameof(ItemTemplateToItemTemplateChildSellingPrice.ItemTemplateToItemTemplateChildGuid), itemTemplateToItemTemplateChildGuidList);

                item.ItemTemplateToItemTemplateChilds.ForEach(itemTemplateToItemTemplateChild =>
                {
                    itemTemplateToItemTemplateChildService.InsertOrUpdateEntity(itemTemplateToItemTemplateChild);
                });
            }

            // Synchronization info is dropped for every downloaded template, including those
            // skipped by the checks above.
            var synchronizationInfoRepository = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>();
            synchronizationInfoRepository.DeleteSynchronizationInfosForEntities(entitiesList);
        }

        public Task<ItemTemplateAvailableQuantityResult> GetAvailableQuantityForCompletOrSuiteAsync(Guid itemTemplateGuid, CancellationToken token = default)
            => ExecuteAsync(() => GetAvailableQuantityForCompletOrSuite(itemTemplateGuid), token);

        /// <summary>
        /// Gathers availability data for this one parent and its child relations, then hands both
        /// lists to ComputeAvailableQuantityForCompleteOrSuite.
        /// </summary>
        private ItemTemplateAvailableQuantityResult GetAvailableQuantityForCompletOrSuite(Guid itemTemplateGuid)
        {
            var parentIds = new List<Guid>() { itemTemplateGuid };
            var itemTemplateAvailableQuantityInfos = Repository.GetItemTemplateAvailableQuantityInfoListByParentIds(parentIds);
            var itemTemplateChildRelationInfos = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildRepository>().GetItemTemplateChildRelationInfoList(parentIds);

            return ComputeAvailableQuantityForCompleteOrSuite(itemTemplateGuid, itemTemplateAvailableQuantityInfos, itemTemplateChildRelationInfos);
        }

        public Task<List<ItemTemplateAvailableQuantityInfo>> GetItemTemplateAvailableQuantityInfoListAsync(IEnumerable<Guid> itemTemplateIds, CancellationToken token = default)
            => ExecuteAsync(() => GetItemTemplateAvailableQuantityInfoList(itemTemplateIds), token);

        public List<ItemTemplateAvailableQuantityInfo> GetItemTemplateAvailableQuantityInfoList(IEnumerable<Guid> itemTemplateIds)
            => Repository.GetItemTemplateAvailableQuantityInfoList(itemTemplateIds);

        /// <summary>
        /// The cascade runs after the base delete, and the base result is returned unchanged. The
        /// same order is used for the two synchronization delete paths below.
        /// </summary>
        public override DeleteEntityResult DeleteEntity(Guid entityId)
        {
            var deleteResult = base.DeleteEntity(entityId);
            DeleteRelatedChildRecords(entityId);
            return deleteResult;
        }

        public override void DeleteEntityAfterSynchronizationToApi(ItemTemplate entity)
        {
            base.DeleteEntityAfterSynchronizationToApi(entity);
            DeleteRelatedChildRecords(entity.Guid);
        }

        public override void DeleteEntityBySynchronizationFromApi(Guid entityId)
        {
            base.DeleteEntityBySynchronizationFromApi(entityId);
            DeleteRelatedChildRecords(entityId);
        }

        /// <summary>
        /// Each selling price and each child link of the template is removed through its own
        /// service's DeleteEntity, one record at a time.
        /// </summary>
        private void DeleteRelatedChildRecords(Guid entityId)
        {
            var itemTemplateSellingPriceService = Mvx.IoCProvider.Resolve<ItemTemplateSellingPriceService>();
            var itemTemplateSellingPrices = itemTemplateSellingPriceService.GetItemTemplateSellingPrices(entityId);
            foreach (var itemTemplateSellingPrice in itemTemplateSellingPrices)
                itemTemplateSellingPriceService.DeleteEntity(itemTemplateSellingPrice.Guid);

            var itemTemplateToItemTemplateChildService = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildService>();
            var itemTemplateToItemTemplateChildList = itemTemplateToItemTemplateChildService.GetItemTemplateToItemTemplateChildList(entityId);
            foreach (var itemTemplateToItemTemplateChild in itemTemplateToItemTemplateChildList)
                itemTemplateToItemTemplateChildService.DeleteEntity(itemTemplateToItemTemplateChild.Guid);
        }

        public Task DeleteItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilledAsync(CancellationToken token = default)
            => ExecuteAsyncInTransaction(DeleteItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilled, token);

        /// <summary>
        /// Removes the templates the repository reports as having a storage path but no warehouse
        /// division, together with the completes that contain them.
        /// </summary>
        public void DeleteItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilled()
        {
            var itemTemplateIds = Repository.GetIdsOfItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilled();
            DeleteItemTemplatesAndCompletesContainingThem(itemTemplateIds);
        }

        /// <summary>
        /// Registration numbers of the inaccessible templates are deleted first. Then the templates
        /// themselves and the completes containing them are deleted.
        /// </summary>
        public override void DeleteAllEntitiesNotAccessibleDueToRights()
        {
            var itemTemplateIds = Repository.GetIdsOfAllEntitiesNotAccessibleDueToRights();
            Mvx.IoCProvider.Resolve<RegistrationNumberRepository>().DeleteAllRegistrationNumbersNotAccessibleDueToRights(itemTemplateIds);

            DeleteItemTemplatesAndCompletesContainingThem(itemTemplateIds);
        }

        /// <summary>
        /// The containing completes are looked up only once, one level up. A complet that contains
        /// one of the completes deleted here is not followed.
        /// </summary>
        private void DeleteItemTemplatesAndCompletesContainingThem(List<Guid> itemTemplateIds)
        {
            DeleteEntities(itemTemplateIds);

            var completeIds = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildRepository>()
                .GetIdsOfCompletesContainingChild(itemTemplateIds);
            DeleteEntities(completeIds);
        }
        /// <summary>
        /// Only the first entry's InvoiceItemQuantity is subtracted from PhReservedQuantity. An
        /// empty result leaves the reserved quantity as downloaded.
        /// </summary>
        private void UpdateItemTemplateReservedQuantityByUnsynchronizedReservedQuantity(ItemTemplate itemTemplate)
        {
            var unsynchronizedReservedQuantityOfItemTemplateInfos = Mvx.IoCProvider.Resolve<ReceivedOrderRepository>()
                .GetUnsynchronizedReservedQuantityOfItemTemplate(itemTemplate.Guid);

            if (!unsynchronizedReservedQuantityOfItemTemplateInfos.Any())
                return;

            var invoiceItemQuantity = unsynchronizedReservedQuantityOfItemTemplateInfos[0].InvoiceItemQuantity;
            itemTemplate.PhReservedQuantity -= invoiceItemQuantity;
        }

        /// <summary>
        /// Row shape for the raw item queries above; only these four selected columns are mapped.
        /// </summary>
        private class QuantityInfo
        {
            public Guid ItemTemplateGuid { get; set; }

            public decimal Quantity { get; set; }

            public decimal QuantityOnApi { get; set; }

            public bool IsDeleted { get; set; }
        }
    }
}
