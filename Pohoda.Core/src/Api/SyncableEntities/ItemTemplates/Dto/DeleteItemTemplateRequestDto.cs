/*
 * DELETE route for one item template; the {guid} segment is filled from the inherited Guid.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;

[Route("/itemtemplate/{guid}")]
public class DeleteItemTemplateRequestDto : DeleteEntityRequestDtoBase
{
}
