/*
 * Put request for issued-invoice liquidations on /liquidation, built entirely from the generic put
 * base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto
{
    [Route("/liquidation")]
    public class PutInvoiceLiquidationRequestDto : PutEntityRequestDtoBase<IssuedInvoiceLiquidation>
    {
    }
}
