/*
 * Request DTO that fetches the liquidations of one received invoice; its base class supplies
 * InvoiceGuid, which DocumentLiquidationApiClientBase sets before sending.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto
{
    [Route("/receivedinvoiceliquidation")]
    public class GetReceivedInvoiceLiquidationListByDocumentGuidRequestDto : GetDocumentLiquidationListByDocumentGuidRequestDtoBase<ReceivedInvoiceLiquidation>
    {
    }
}
