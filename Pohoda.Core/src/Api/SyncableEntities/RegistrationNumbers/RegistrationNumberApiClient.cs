/*
 * Sync client for registration numbers. It provides request DTOs for offset-paged modified lists,
 * lookups by Guid list and deleted lists. It supplies no PUT or DELETE request DTO of its own.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.RegistrationNumbers.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.RegistrationNumbers;

public class RegistrationNumberApiClient : SyncableEntityWithAdditionalInfoListApiClient<RegistrationNumber>
{
    protected override GetModifiedEntityListRequestDtoBase<RegistrationNumber> CreateGetModifiedEntityListRequestDtoInstance()
    {
        return new GetModifiedRegistrationNumberListRequestDto();
    }

    protected override GetEntityListByGuidsRequestDtoBase<RegistrationNumber> CreateGetEntityListByGuidsRequestDtoInstance()
    {
        return new GetRegistrationNumberListByGuidsRequestDto();
    }

    protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
    {
        return new GetDeletedRegistrationNumberListRequestDto();
    }
}
