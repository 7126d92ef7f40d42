/*
 * Sync client for selling prices that supplies the modified-list and deleted-list requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.SellingPrices.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.SellingPrices;

public class SellingPriceApiClient : SyncableEntityWithAdditionalInfoListApiClient<SellingPrice>
{
    protected override GetModifiedEntityListRequestDtoBase<SellingPrice> CreateGetModifiedEntityListRequestDtoInstance()
    {
        // IncludeSuspended is set to true on every modified-list request, so suspended prices are
        // requested along with the others during sync.
        return new GetModifiedSellingPriceListRequestDto { IncludeSuspended = true };
    }

    protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
    {
        return new GetDeletedSellingPriceListRequestDto();
    }
}
