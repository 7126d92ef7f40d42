/*
 * Returns all selling prices stored for one item template, or an empty list when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class ItemTemplateSellingPriceRepository : EntityRepositoryBase<ItemTemplateSellingPrice>
    {
        public List<ItemTemplateSellingPrice> GetItemTemplateSellingPricesForItemTemplate(Guid itemTemplateGuid)
        {
            return GetQuery().Where(x => x.ItemTemplateGuid == itemTemplateGuid).ToList();
        }
    }
}
