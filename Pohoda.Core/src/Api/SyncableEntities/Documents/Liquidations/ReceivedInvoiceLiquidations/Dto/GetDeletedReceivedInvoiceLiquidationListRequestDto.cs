/*
 * Request DTO for listing deleted received-invoice liquidations, sent to the /deleted subpath of
 * the liquidation route.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto
{
    [Route("/receivedinvoiceliquidation/deleted")]
    public class GetDeletedReceivedInvoiceLiquidationListRequestDto : GetDeletedEntityListRequestDtoBase { }
}
