/*
 * Request DTO for deleting one received-invoice liquidation, addressed by the {guid} path segment.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto
{
    [Route("/receivedinvoiceliquidation/{guid}")]
    public class DeleteReceivedInvoiceLiquidationRequestDto : DeleteEntityRequestDtoBase { }
}
