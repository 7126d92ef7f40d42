/*
 * Item-template queries: quantity projections for given template Guids, and Guids of templates
 * hidden by the current user's warehouse rights. Queries are hand-built SQL against the mapped
 * table name. Guid lists are split into batches of SqlConstants.QueryParameterMaxCount so each IN
 * list stays bounded, and the results of all batches are concatenated. The rights checks read user
 * info from App.Session, so a session must exist before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories
{
    public class ItemTemplateRepository : ItemTemplateRepositoryBase<Filters.AgendaFilterModels.ItemTemplateAgendaFilterModel>
    {
        public List<ItemTemplateAvailableQuantityInfo> GetItemTemplateAvailableQuantityInfoList(IEnumerable<Guid> itemTemplateIds)
        {
            var tableMapping = GetConnection().GetMapping<ItemTemplate>();
            var items = new List<ItemTemplateAvailableQuantityInfo>();

            // Each batch runs its own query; an empty input runs no query and returns an empty
            // list.
            foreach (var batch in itemTemplateIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                // Each Guid becomes a quoted string literal, the same form used for Guid
                // comparisons elsewhere in these queries.
                var guidStrings = batch.Select(guid => $"'{guid}'");
                var sql = $"SELECT {nameof(ItemTemplate.Guid)}, {nameof(ItemTemplate.Type)}, {nameof(ItemTemplate.AvailableQuantityOnDevice)}, {nameof(ItemTemplate.PhReservedQuantity)}, {nameof(ItemTemplate.ComplaintQuantity)} " +
                          $",{nameof(ItemTemplate.RootWarehouseDivisionGuid)} " +
                          $"FROM {tableMapping.TableName} WHERE {nameof(ItemTemplate.Guid)} IN ({guidStrings.JoinStringsWith(",")})";

                items.AddRange(
                    GetConnection()
                        .Query<ItemTemplateAvailableQuantityInfo>(sql));
            }

            return items;
        }

        public override List<Guid> GetIdsOfAllEntitiesNotAccessibleDueToRights()
        {
            // Warehouse Guids the user holds rights to, with duplicates removed before they are
            // put into the NOT IN list.
            var warehouseGuidsAccessibleByUser = App.Session.UserInfo.UserCompanyRights.WarehouseRights.Select(r => r.WarehouseDivisionGuid).Distinct().ToList();
            var tableMapping = GetConnection().GetMapping<ItemTemplate>();
            // With at least one right, templates rooted in those warehouses are left out. With no
            // rights, the clause is empty and every template with a root warehouse counts as
            // inaccessible.
            var rootWarehouseFilterCaseNot = warehouseGuidsAccessibleByUser.Any() ? $"AND {nameof(ItemTemplate.RootWarehouseDivisionGuid)} NOT IN ({GetCommaSeparatedQuotedGuidListQueryString(warehouseGuidsAccessibleByUser)})" : string.Empty;

            // Templates whose root warehouse is NULL or the empty Guid are never returned here.
            var sql = $"SELECT Guid FROM " + tableMapping.TableName +
                      $" WHERE {nameof(ItemTemplate.RootWarehouseDivisionGuid)} IS NOT NULL AND {nameof(ItemTemplate.RootWarehouseDivisionGuid)} <> '{Guid.Empty}' " +
                      $"{rootWarehouseFilterCaseNot}";

            return GetConnection().Query<GuidHolder>(sql).Select(g => g.Guid).ToList();
        }

        public List<Guid> GetIdsOfItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilled()
        {
            // Administrators get an empty list, so no template is reported for them.
            if (App.Session.UserInfo.UserCompanyRights.IsAdmin)
            {
                return new List<Guid>();
            }

            var tableMapping = GetConnection().GetMapping<ItemTemplate>();

            // Matches templates with a non-empty storage path whose root warehouse is NULL or the
            // empty Guid.
            var sql = $"SELECT Guid FROM " +
                tableMapping.TableName +
                $" WHERE {nameof(ItemTemplate.StoragePath)} IS NOT NULL AND {nameof(ItemTemplate.StoragePath)} <> ''" +
                $" AND ({nameof(ItemTemplate.RootWarehouseDivisionGuid)} IS NULL OR {nameof(ItemTemplate.RootWarehouseDivisionGuid)} = '{Guid.Empty}')";

            return GetConnection().Query<GuidHolder>(sql).Select(g => g.Guid).ToList();
        }
    }
}
