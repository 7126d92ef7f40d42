/*
 * GET route for the Guids of deleted item templates, filtered by ModifiedDate.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;

[Route("/itemtemplate/deleted")]
public class GetDeletedItemTemplateListRequestDto : GetDeletedEntityListRequestDtoBase
{
}
