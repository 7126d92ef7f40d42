/*
 * Request DTO for the modified-list sync of item template selling prices; it is bound to its route
 * and adds no fields.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.ItemTemplateSellingPrice
{
    [Route("/itemtemplate/sellingprices")]
    public class GetItemTemplateSellingPriceListRequestDto : GetModifiedEntityListRequestDtoBase<DataModels.ItemTemplateSellingPrice>
    {
    }
}
