/*
 * Request for issued-invoice liquidations reported as deleted, on the /liquidation/deleted route.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto
{
    [Route("/liquidation/deleted")]
    public class GetDeletedInvoiceLiquidationRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
