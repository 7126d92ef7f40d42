/*
 * GET route for item templates modified since a date, paged by row id rather than offset.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;

[Route("/itemtemplate/modifiedsince")]
public class GetModifiedItemTemplateListRequestDto : GetModifiedEntityListWithRowIdPaginationRequestDtoBase<ItemTemplate>
{
}
