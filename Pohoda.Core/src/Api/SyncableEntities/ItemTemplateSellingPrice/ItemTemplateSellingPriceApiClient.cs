/*
 * Sync client for item-template selling prices. Its only override returns the row-id-paged
 * modified-since request; all other members stay as inherited from SyncableEntityApiClientBase.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateSellingPrice;

public class ItemTemplateSellingPriceApiClient : SyncableEntityApiClientBase<DataModels.ItemTemplateSellingPrice>
{
    protected override GetModifiedEntityListWithRowIdPaginationRequestDtoBase<DataModels.ItemTemplateSellingPrice> CreateGetModifiedEntityListWithRowIdPaginationRequestDtoInstance()
    {
        return new GetModifiedItemTemplateSellingPriceListRequestDto();
    }
}
