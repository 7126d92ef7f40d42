/*
 * POST route that fetches item templates for a Guid list sent in the body.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;

[Route("/itemtemplate/list")]
public class GetItemTemplateListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<ItemTemplate>
{
}
