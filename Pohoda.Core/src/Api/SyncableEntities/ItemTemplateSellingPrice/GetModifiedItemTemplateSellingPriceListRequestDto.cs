/*
 * GET route for item-template selling prices modified since a date, paged by row id through
 * LastRowId and Size.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateSellingPrice;

[Route("/itemtemplate/sellingprice/modifiedsince")]
public class GetModifiedItemTemplateSellingPriceListRequestDto : GetModifiedEntityListWithRowIdPaginationRequestDtoBase<DataModels.ItemTemplateSellingPrice>
{
}
