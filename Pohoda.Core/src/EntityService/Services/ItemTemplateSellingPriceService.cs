/*
 * Manages the rows that tie an item template to a selling price. It offers queries by item
 * template or by selling price, and an import path for rows downloaded from the API. It can also
 * delete every row of one selling price with a single SQL statement, built from the table name
 * that IDatabaseTableNameProvider supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services.DatabaseServices;

namespace Pohoda.Core.EntityService.Services
{
    public class ItemTemplateSellingPriceService : EntityServiceBase<ItemTemplateSellingPrice, ItemTemplateSellingPriceRepository>,
                                                   IDownloadableEntityServiceBase<ItemTemplateSellingPrice>
    {
        public Task<List<ItemTemplateSellingPrice>> GetItemTemplateSellingPricesAsync(Guid itemTemplateGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetItemTemplateSellingPrices(itemTemplateGuid), token);
        }

        public List<ItemTemplateSellingPrice> GetItemTemplateSellingPrices(Guid itemTemplateGuid)
        {
            // Results come back in the order the repository query returns them, since no ordering
            // is applied.
            return Repository.GetQuery().Where(x => x.ItemTemplateGuid == itemTemplateGuid).ToList();
        }

        public Task<List<ItemTemplateSellingPrice>> GetItemTemplateSellingPricesBySellingPriceGuidAsync(Guid sellingPriceGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetItemTemplateSellingPricesBySellingPriceGuid(sellingPriceGuid), token);
        }

        /// <summary>
        /// Sorted by Name, unlike the lookup by item template.
        /// </summary>
        public List<ItemTemplateSellingPrice> GetItemTemplateSellingPricesBySellingPriceGuid(Guid sellingPriceGuid) =>
            Repository.GetQuery()
                      .Where(x => x.SellingPriceGuid == sellingPriceGuid)
                      .OrderBy(x => x.Name)
                      .ToList();

        /// <summary>
        /// The whole batch runs in one transaction with CancellationToken.None, so it cannot be
        /// cancelled partway through.
        /// </summary>
        public Task InsertOrUpdateEntitiesDownloadedFromApiAsync(IEnumerable<ItemTemplateSellingPrice> entities)
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateEntityDownloadedFromApi(entities), CancellationToken.None);
        }

        private void InsertOrUpdateEntityDownloadedFromApi(IEnumerable<ItemTemplateSellingPrice> itemTemplateSellingPrices)
        {
            foreach (var itemTemplateSellingPrice in itemTemplateSellingPrices)
            {
                // Marks each downloaded row as synchronized before it is stored.
                itemTemplateSellingPrice.SetSyncStatusOk();
                InsertOrUpdateEntity(itemTemplateSellingPrice);
            }
        }

        /// <summary>
        /// Runs the statement directly through Repository.Query, without ExecuteAsync or a
        /// transaction.
        /// </summary>
        public void DeleteEntitiesBySellingPriceGuid(Guid sellingPriceGuid)
        {
            Repository.Query(DeleteEntitiesBySellingPriceGuidQuery(sellingPriceGuid));
        }

        private string DeleteEntitiesBySellingPriceGuidQuery(Guid sellingPriceGuid)
        {
            var dbTableNameProvider = MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            // Produces DELETE FROM <table> WHERE SellingPriceGuid = '<guid>', with the Guid
            // written in its default text form inside quotes.
            return @"DELETE " + $" FROM {dbTableNameProvider.GetTableName<ItemTemplateSellingPrice>()} " +
            string.Format($" WHERE {nameof(ItemTemplateSellingPrice.SellingPriceGuid)} = '{sellingPriceGuid}'");
        }
    }
}
