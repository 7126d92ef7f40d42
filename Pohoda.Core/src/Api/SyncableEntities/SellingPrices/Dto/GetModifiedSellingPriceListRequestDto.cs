/*
 * GET route for selling prices modified since a date, with an extra flag for including suspended
 * prices.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.SellingPrices.Dto;

[Route("/sellingprice")]
public class GetModifiedSellingPriceListRequestDto : GetModifiedEntityListRequestDtoBase<SellingPrice>
{
    public bool IncludeSuspended { get; set; }
}
