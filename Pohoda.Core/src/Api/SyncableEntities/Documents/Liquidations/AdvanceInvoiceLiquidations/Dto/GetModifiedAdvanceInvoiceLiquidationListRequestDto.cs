/*
 * Modified-list query for advance-invoice liquidations, which shares its route with the
 * by-document list and the put request.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations.Dto
{
    [Route("/advanceinvoiceliquidation")]
    public class GetModifiedAdvanceInvoiceLiquidationListRequestDto :
        GetModifiedEntityListRequestDtoBase<AdvanceInvoiceLiquidation>
    {
    }
}
