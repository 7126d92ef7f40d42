/*
 * Returns all selling prices stored for one parent-child item-template link, or an empty list when
 * that link has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
	public class ItemTemplateToItemTemplateChildSellingPriceRepository : EntityRepositoryBase<ItemTemplateToItemTemplateChildSellingPrice>
	{
		public List<ItemTemplateToItemTemplateChildSellingPrice> GetItemTemplateToItemTemplateChildSellingPrices(Guid itemTemplateToItemTemplateChildGuid)
		{
			return GetQuery().Where(x => x.ItemTemplateToItemTemplateChildGuid == itemTemplateToItemTemplateChildGuid).ToList();
		}
	}
}
