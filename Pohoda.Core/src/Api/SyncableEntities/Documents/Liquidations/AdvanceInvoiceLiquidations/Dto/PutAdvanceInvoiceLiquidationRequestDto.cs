/*
 * Put request for advance-invoice liquidations; apart from the route, all of its members come from
 * the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations.Dto
{
    [Route("/advanceinvoiceliquidation")]
    public class PutAdvanceInvoiceLiquidationRequestDto : PutEntityRequestDtoBase<AdvanceInvoiceLiquidation>
    {
    }
}
