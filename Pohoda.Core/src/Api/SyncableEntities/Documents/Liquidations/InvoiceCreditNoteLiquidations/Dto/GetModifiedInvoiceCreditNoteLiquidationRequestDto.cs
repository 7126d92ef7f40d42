/*
 * Modified-list query for issued-invoice credit-note liquidations, on the same route as the
 * by-document and put requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCreditNoteLiquidations.Dto
{
    [Route("/issuedinvoicecreditnoteliquidation")]
    public class GetModifiedInvoiceCreditNoteLiquidationRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
