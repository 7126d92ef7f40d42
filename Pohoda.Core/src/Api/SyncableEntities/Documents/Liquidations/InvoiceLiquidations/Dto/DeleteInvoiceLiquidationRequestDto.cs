/*
 * Delete request for one issued-invoice liquidation, addressed by /liquidation/{guid}.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto
{
    [Route("/liquidation/{guid}")]
    public class DeleteInvoiceLiquidationRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
