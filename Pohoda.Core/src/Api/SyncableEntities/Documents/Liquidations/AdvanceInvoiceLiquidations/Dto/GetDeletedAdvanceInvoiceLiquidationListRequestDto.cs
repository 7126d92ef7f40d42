/*
 * Request for advance-invoice liquidations reported as deleted, served from the /deleted
 * sub-route.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations.Dto
{
    [Route("/advanceinvoiceliquidation/deleted")]
    public class GetDeletedAdvanceInvoiceLiquidationListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
