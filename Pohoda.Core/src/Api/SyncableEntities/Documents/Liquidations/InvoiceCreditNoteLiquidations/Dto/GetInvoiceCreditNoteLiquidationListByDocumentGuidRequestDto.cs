/*
 * By-document GET request for issued-invoice credit-note liquidations; InvoiceGuid and the List
 * return type come from the shared base.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCreditNoteLiquidations.Dto
{
    [Route("/issuedinvoicecreditnoteliquidation")]
    public class GetInvoiceCreditNoteLiquidationListByDocumentGuidRequestDto :
        GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceCreditNoteLiquidation>
    {
    }
}
