/*
 * Sync client for item templates. It supplies a request DTO for five operations: row-id-paged
 * modified lists, lookup by Guid list, PUT, deleted lists and DELETE. Because it derives from the
 * additional-info client, the template's AdditionalInfoList is cleared before a PUT request is
 * built.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates;

public class ItemTemplateApiClient : SyncableEntityWithAdditionalInfoListApiClient<ItemTemplate>
{
    /// <summary>
    /// Uses row-id paging, unlike the registration number and storage clients, which override the
    /// offset-paged factory.
    /// </summary>
    protected override GetModifiedEntityListWithRowIdPaginationRequestDtoBase<ItemTemplate> CreateGetModifiedEntityListWithRowIdPaginationRequestDtoInstance()
    {
        return new GetModifiedItemTemplateListRequestDto();
    }

    protected override GetEntityListByGuidsRequestDtoBase<ItemTemplate> CreateGetEntityListByGuidsRequestDtoInstance()
    {
        return new GetItemTemplateListByGuidsRequestDto();
    }

    protected override PutEntityRequestDtoBase<ItemTemplate> CreatePutEntityRequestDtoInstance()
    {
        return new PutItemTemplateRequestDto();
    }

    protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
    {
        return new GetDeletedItemTemplateListRequestDto();
    }

    protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
    {
        return new DeleteItemTemplateRequestDto();
    }
}
