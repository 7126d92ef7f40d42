/*
 * GET route for the Guids of deleted storages, filtered by ModifiedDate.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.Storages.Dto;

[Route("/storage/deleted")]
public class GetDeletedStorageListRequestDto : GetDeletedEntityListRequestDtoBase
{
}
