/*
 * Sync client for storages. It supplies only the offset-paged modified-list request and the
 * deleted-list request.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Storages.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.Storages;

public class StorageApiClient : SyncableEntityWithAdditionalInfoListApiClient<Storage>
{
    protected override GetModifiedEntityListRequestDtoBase<Storage> CreateGetModifiedEntityListRequestDtoInstance()
    {
        return new GetModifiedStorageListRequestDto();
    }

    protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
    {
        return new GetDeletedStorageListRequestDto();
    }
}
