/*
 * Reads and deletes the parent-child relations between item templates. Deleting a relation first
 * removes the selling prices linked to it, one at a time through their own service, and then the
 * relation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services
{
    public class ItemTemplateToItemTemplateChildService : EntityServiceBase<ItemTemplateToItemTemplateChild, ItemTemplateToItemTemplateChildRepository>
    {
        public List<ItemTemplateToItemTemplateChild> GetItemTemplateToItemTemplateChildList(Guid itemTemplateGuid)
        {
            // Matches on the parent Guid, so the result is every child relation of that item
            // template.
            return this.Repository.GetQuery()
                .Where(x => x.ItemTemplateParentGuid == itemTemplateGuid)
                .ToList();
        }
        
        /// <summary>
        /// Runs the batch relation lookup that the available-quantity computation consumes, under
        /// the supplied cancellation token.
        /// </summary>
        public Task<IEnumerable<ItemTemplateChildRelationInfo>> GetItemTemplateChildRelationInfoListAsync(IEnumerable<Guid> parentItemTemplateIds, CancellationToken token = default)
        {
            return this.ExecuteAsync(
                () => this.Repository.GetItemTemplateChildRelationInfoList(parentItemTemplateIds),
                token);
        }

        public override DeleteEntityResult DeleteEntity(Guid entityId)
        {
            var itemTemplateToItemTemplateChildService = Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildSellingPriceService>();
            // Dependent selling prices are removed before the relation itself; the base delete
            // runs after them and its result is returned.
            var itemTemplateToItemTemplateChildSellingPrices = itemTemplateToItemTemplateChildService.GetItemTemplateToItemTemplateChildList(entityId);
            foreach (var itemTemplateToItemTemplateChildSellingPrice in itemTemplateToItemTemplateChildSellingPrices)
            {
                itemTemplateToItemTemplateChildService.DeleteEntity(itemTemplateToItemTemplateChildSellingPrice.Guid);
            }
            return base.DeleteEntity(entityId);
        }
    }
}
