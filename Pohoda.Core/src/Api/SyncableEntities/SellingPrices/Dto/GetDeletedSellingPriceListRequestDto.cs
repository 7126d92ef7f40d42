/*
 * GET route for the Guids of deleted selling prices, filtered by ModifiedDate.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.SellingPrices.Dto;

[Route("/sellingprice/deleted")]
public class GetDeletedSellingPriceListRequestDto : GetDeletedEntityListRequestDtoBase
{
}
