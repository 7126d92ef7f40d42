/*
 * Request DTO for the modified-list sync of item templates' child selling prices; its route is its
 * only addition to the generic base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateChildSellingPrice
{
    [Route("/itemtemplate/childsellingprices")]
    public class GetItemTemplateChildSellingPriceListRequestDto : GetModifiedEntityListRequestDtoBase<DataModels.ItemTemplateToItemTemplateChildSellingPrice>
    {
    }
}
