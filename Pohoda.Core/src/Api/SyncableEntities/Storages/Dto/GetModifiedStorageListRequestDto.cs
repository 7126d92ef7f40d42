/*
 * GET route for storages modified since a date, paged by Take and Skip.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.Storages.Dto;

[Route("/storage")]
public class GetModifiedStorageListRequestDto : GetModifiedEntityListRequestDtoBase<Storage>
{
}
