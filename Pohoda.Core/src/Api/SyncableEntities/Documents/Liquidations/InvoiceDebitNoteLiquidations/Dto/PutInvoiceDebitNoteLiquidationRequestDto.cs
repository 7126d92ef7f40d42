/*
 * Put request for issued-invoice debit-note liquidations; everything except the route comes from
 * the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations.Dto
{
    [Route("/issuedinvoicedebitnoteliquidation")]
    public class PutInvoiceDebitNoteLiquidationRequestDto : PutEntityRequestDtoBase<IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
