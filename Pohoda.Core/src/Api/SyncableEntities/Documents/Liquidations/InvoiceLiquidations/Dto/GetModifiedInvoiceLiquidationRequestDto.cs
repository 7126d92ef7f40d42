/*
 * Modified-list query for issued-invoice liquidations, sharing /liquidation with the by-document
 * and put requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto
{
    [Route("/liquidation")]
    public class GetModifiedInvoiceLiquidationRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceLiquidation>
    {
    }
}
