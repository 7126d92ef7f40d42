/*
 * By-document GET request for issued-invoice debit-note liquidations; InvoiceGuid and the List
 * return type come from the shared base.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations.Dto
{
    [Route("/issuedinvoicedebitnoteliquidation")]
    public class GetInvoiceDebitNoteLiquidationListByDocumentGuidRequestDto :
        GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
