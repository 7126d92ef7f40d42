/*
 * Shared base for item-template repositories with different filter models. It returns quantity
 * projections for the child templates linked to given parent templates. Parent Guids are processed
 * in batches of SqlConstants.QueryParameterMaxCount, one query per batch, and the results are
 * concatenated. The parents themselves are returned only when they also appear as a child of a
 * listed parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories
{
    public abstract class ItemTemplateRepositoryBase<TItemTemplateAgendaFilterModel> : FilterableEntityRepositoryBase<ItemTemplate, TItemTemplateAgendaFilterModel> where TItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase
    {
        public List<ItemTemplateAvailableQuantityInfo> GetItemTemplateAvailableQuantityInfoListByParentIds(IEnumerable<Guid> parentItemTemplateIds)
        {
            var itemTemplateTableMapping = GetConnection().GetMapping<ItemTemplate>();
            var itemTemplateToItemTemplateChildTableMapping = GetConnection().GetMapping<ItemTemplateToItemTemplateChild>();

            var items = new List<ItemTemplateAvailableQuantityInfo>();

            // Batching keeps each IN list bounded; an empty parent list runs no query and returns
            // an empty list.
            foreach (var batch in parentItemTemplateIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                var guidStrings = batch.Select(guid => $"'{guid}'");
                // The subquery maps parent Guids to child Guids through the link table. A child
                // shared by two parents in the same batch comes back once, but a child shared
                // across two batches comes back once per batch.
                var sql = $"SELECT {nameof(ItemTemplate.Guid)}, {nameof(ItemTemplate.Type)}, {nameof(ItemTemplate.AvailableQuantityOnDevice)} " +
                          $",{nameof(ItemTemplate.PhReservedQuantity)} ,{nameof(ItemTemplate.RootWarehouseDivisionGuid)} " +
                          $",{nameof(ItemTemplate.ComplaintQuantity)} " +
                          $"FROM {itemTemplateTableMapping.TableName} " +
                          $"WHERE {nameof(ItemTemplate.Guid)} IN ( " +
                          $"SELECT DISTINCT {nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)} " +
                          $"FROM {itemTemplateToItemTemplateChildTableMapping.TableName} " +
                          $"WHERE {nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} IN ({guidStrings.JoinStringsWith(",")}))";

                items.AddRange(
                    GetConnection()
                        .Query<ItemTemplateAvailableQuantityInfo>(sql));
            }

            return items;
        }
    }
}
