/*
 * Reads parent-child links between item templates from the link table: every link of one parent,
 * link rows with their quantities for many parents, and the parents that contain any of the given
 * children. The multi-Guid lookups build SQL IN lists of quoted Guids, split the input into
 * batches through Split or GetInBatches, and join the per-batch results into one list.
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
    public class ItemTemplateToItemTemplateChildRepository : EntityRepositoryBase<ItemTemplateToItemTemplateChild>
    {
        /// <summary>
        /// Filters on the parent Guid only, so a Guid that has no links gives an empty list.
        /// </summary>
        public List<ItemTemplateToItemTemplateChild> GetItemTemplateToItemTemplateChildsForItemTemplate(Guid itemTemplateGuid)
        {
            return GetQuery()
                .Where(x => x.ItemTemplateParentGuid == itemTemplateGuid)
                .ToList();
        }

        /// <summary>
        /// Returns one row per parent and child link with its quantity, in batches of 200 parents.
        /// </summary>
        public IEnumerable<ItemTemplateChildRelationInfo> GetItemTemplateChildRelationInfoList(IEnumerable<Guid> parentItemTemplateIds)
        {
            var tableMapping = GetConnection().GetMapping<ItemTemplateToItemTemplateChild>();
            var items = new List<ItemTemplateChildRelationInfo>();

            // Each batch runs its own query and its rows are appended in order, so a parent passed
            // twice in different batches yields its links twice.
            foreach (var batch in parentItemTemplateIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                var guidStrings = batch.Select(guid => $"'{guid}'");
                // The aliases ParentGuid, ChildGuid and Quantity let each row map by name onto
                // ItemTemplateChildRelationInfo.
                var sql = $"SELECT {nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} as ParentGuid, {nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)} as ChildGuid, {nameof(ItemTemplateToItemTemplateChild.Quantity)} as Quantity FROM {tableMapping.TableName} WHERE {nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} IN ({guidStrings.JoinStringsWith(",")})";

                items.AddRange(
                    GetConnection()
                        .Query<ItemTemplateChildRelationInfo>(sql));
            }

            return items;
        }

        /// <summary>
        /// Distinct is applied again because the same parent can be returned by several batches.
        /// </summary>
        public List<Guid> GetIdsOfCompletesContainingChild(IEnumerable<Guid> childGuids)
        {
            return GetInBatches(childGuids, GetIdsOfCompletesContainingChildAllAtOnce)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Runs one query over the whole set it is given; GetIdsOfCompletesContainingChild calls it
        /// once per batch through GetInBatches.
        /// </summary>
        private List<Guid> GetIdsOfCompletesContainingChildAllAtOnce(IEnumerable<Guid> childGuids)
        {
            var tableMapping = GetConnection().GetMapping<ItemTemplateToItemTemplateChild>();
            // The parent Guid is aliased as Guid so it maps onto GuidHolder.
            var sql = $"SELECT DISTINCT {nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} as Guid FROM {tableMapping.TableName} WHERE {nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)} IN ({GetCommaSeparatedQuotedGuidListQueryString(childGuids)})";
            return GetConnection().Query<GuidHolder>(sql).Select(g => g.Guid).ToList();
        }
    }
}
