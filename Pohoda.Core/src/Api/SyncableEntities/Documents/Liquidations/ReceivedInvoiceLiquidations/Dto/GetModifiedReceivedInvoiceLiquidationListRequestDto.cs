/*
 * Request DTO for the list of modified received-invoice liquidations; it uses the same path as the
 * by-document and put requests.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto
{
    [Route("/receivedinvoiceliquidation")]
    public class GetModifiedReceivedInvoiceLiquidationListRequestDto : GetModifiedEntityListRequestDtoBase<ReceivedInvoiceLiquidation>
    {
    }
}
