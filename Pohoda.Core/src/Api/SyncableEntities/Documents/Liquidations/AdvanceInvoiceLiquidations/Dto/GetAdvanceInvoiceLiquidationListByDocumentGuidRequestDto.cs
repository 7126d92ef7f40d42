/*
 * GET request listing the advance-invoice liquidations of one document. The document is selected
 * by the InvoiceGuid inherited from the shared by-document base.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations.Dto
{
    [Route("/advanceinvoiceliquidation")]
    public class GetAdvanceInvoiceLiquidationListByDocumentGuidRequestDto :
        GetDocumentLiquidationListByDocumentGuidRequestDtoBase<AdvanceInvoiceLiquidation>
    {
    }
}
