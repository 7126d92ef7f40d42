/*
 * Sync client for item-template child selling prices. It overrides only the factory for the
 * row-id-paged modified-since request and keeps every other member of SyncableEntityApiClientBase
 * as inherited.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateChildSellingPrice;

public class ItemTemplateChildSellingPriceApiClient : SyncableEntityApiClientBase<DataModels.ItemTemplateToItemTemplateChildSellingPrice>
{
    protected override GetModifiedEntityListWithRowIdPaginationRequestDtoBase<ItemTemplateToItemTemplateChildSellingPrice> CreateGetModifiedEntityListWithRowIdPaginationRequestDtoInstance()
    {
        return new GetModifiedItemTemplateChildSellingPriceListRequestDto();
    }
}
