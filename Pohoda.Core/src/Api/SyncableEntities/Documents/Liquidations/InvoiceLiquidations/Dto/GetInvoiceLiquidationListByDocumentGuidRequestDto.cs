/*
 * By-document GET request for issued-invoice liquidations on /liquidation, selected by the
 * InvoiceGuid inherited from the shared base.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto
{
    [Route("/liquidation")]
    public class GetInvoiceLiquidationListByDocumentGuidRequestDto :
        GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceLiquidation>
    {
    }
}
