/*
 * GET route for the Guids of deleted document templates; it adds no fields to the base.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;

[Route("DocumentTemplate/Deleted")]
public class GetDeletedDocumentTemplateListRequestDto : GetDeletedEntityListRequestDtoBase
{
}
