/*
 * Request DTO that sends a received-invoice liquidation to the server, on the same path as the two
 * list requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto
{
    [Route("/receivedinvoiceliquidation")]
    public class PutReceivedInvoiceLiquidationRequestDto : PutEntityRequestDtoBase<ReceivedInvoiceLiquidation>
    {
    }
}
