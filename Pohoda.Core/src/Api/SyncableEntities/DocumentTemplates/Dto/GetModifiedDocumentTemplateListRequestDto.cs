/*
 * GET route for document templates modified since a date, paged by the inherited Take and Skip.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;

[Route("DocumentTemplate")]
public class GetModifiedDocumentTemplateListRequestDto : GetModifiedEntityListRequestDtoBase<DocumentTemplate>
{
}
