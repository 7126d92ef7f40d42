/*
 * GET route for item-template child selling prices modified since a date, paged by row id through
 * LastRowId and Size.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateChildSellingPrice;

[Route("/itemtemplate/childsellingprice/modifiedsince")]
public class GetModifiedItemTemplateChildSellingPriceListRequestDto : GetModifiedEntityListWithRowIdPaginationRequestDtoBase<ItemTemplateToItemTemplateChildSellingPrice>
{
}
