/*
 * Delete request for one issued-invoice debit-note liquidation, addressed by the route's {guid}
 * segment.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations.Dto
{
    [Route("/issuedinvoicedebitnoteliquidation/{guid}")]
    public class DeleteInvoiceDebitNoteLiquidationRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
