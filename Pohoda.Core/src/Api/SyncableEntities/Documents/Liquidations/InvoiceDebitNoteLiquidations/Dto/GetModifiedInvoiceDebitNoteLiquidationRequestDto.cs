/*
 * Modified-list query for issued-invoice debit-note liquidations, on the same route as the
 * by-document and put requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations.Dto
{
    [Route("/issuedinvoicedebitnoteliquidation")]
    public class GetModifiedInvoiceDebitNoteLiquidationRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
