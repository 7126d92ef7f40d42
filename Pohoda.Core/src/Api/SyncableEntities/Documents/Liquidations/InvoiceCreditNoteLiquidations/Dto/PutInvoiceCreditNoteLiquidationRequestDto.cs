/*
 * Put request for issued-invoice credit-note liquidations; everything except the route comes from
 * the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCreditNoteLiquidations.Dto
{
    [Route("/issuedinvoicecreditnoteliquidation")]
    public class PutInvoiceCreditNoteLiquidationRequestDto : PutEntityRequestDtoBase<IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
