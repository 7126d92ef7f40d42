/*
 * Stores the selling prices linked to a parent-child relation of item templates. Rows downloaded
 * from the API are marked as synced and inserted or updated inside one transaction. All rows for a
 * given selling price can be removed with a single SQL DELETE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class ItemTemplateToItemTemplateChildSellingPriceService :
        EntityServiceBase<ItemTemplateToItemTemplateChildSellingPrice, ItemTemplateToItemTemplateChildSellingPriceRepository>,
        IDownloadableEntityServiceBase<ItemTemplateToItemTemplateChildSellingPrice>
    {
        /// <summary>
        /// Despite its name, this returns the selling-price rows of one parent-child relation,
        /// keyed by that relation's Guid.
        /// </summary>
        public List<ItemTemplateToItemTemplateChildSellingPrice> GetItemTemplateToItemTemplateChildList(Guid itemTemplateToItemTemplateChildGuid)
        {
            return this.Repository.GetQuery()
                .Where(x => x.ItemTemplateToItemTemplateChildGuid == itemTemplateToItemTemplateChildGuid)
                .ToList();
        }
        
        public Task InsertOrUpdateEntitiesDownloadedFromApiAsync(IEnumerable<ItemTemplateToItemTemplateChildSellingPrice> entities)
        {
            // The transaction runs with CancellationToken.None, so the caller cannot cancel a
            // batch once it has started.
            return this.ExecuteAsyncInTransaction(() => InsertOrUpdateEntityDownloadedFromApi(entities), CancellationToken.None);
        }

        private void InsertOrUpdateEntityDownloadedFromApi(IEnumerable<ItemTemplateToItemTemplateChildSellingPrice> itemTemplateToItemTemplateChildSellingPriceList)
        {
            foreach (var itemTemplateToItemTemplateChildSellingPrice in itemTemplateToItemTemplateChildSellingPriceList)
            {
                // The sync status is set before each save so that the stored row is already marked
                // as synced.
                itemTemplateToItemTemplateChildSellingPrice.SetSyncStatusOk();
                this.InsertOrUpdateEntity(itemTemplateToItemTemplateChildSellingPrice);
            }
        }

        public void DeleteEntitiesBySellingPriceGuid(Guid sellingPriceGuid)
        {
            // Runs one raw statement and does not go through DeleteEntity for each row; null is
            // passed as the second argument of Query.
            this.Repository.Query(DeleteEntitiesBySellingPriceGuidQuery(sellingPriceGuid), null);
        }

        private string DeleteEntitiesBySellingPriceGuidQuery(Guid sellingPriceGuid)
        {
            var tableNames = MvvmCross.Mvx.IoCProvider.Resolve<Pohoda.Core.Services.DatabaseServices.IDatabaseTableNameProvider>();
            // The table name comes from the name provider and the column name from nameof, so both
            // follow renames; the Guid is written as a quoted literal in its default string form.
            return "DELETE "
                    + " FROM " + tableNames.GetTableName<ItemTemplateToItemTemplateChildSellingPrice>()
                    + " " + string.Format(" WHERE {0} = '{1}'", nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid), sellingPriceGuid);
        }
    }
}
