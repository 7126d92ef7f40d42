/*
 * PUT route that sends one item template in Data and expects it back.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplates.Dto;

[Route("/itemtemplate")]
public class PutItemTemplateRequestDto : PutEntityRequestDtoBase<ItemTemplate>
{
}
