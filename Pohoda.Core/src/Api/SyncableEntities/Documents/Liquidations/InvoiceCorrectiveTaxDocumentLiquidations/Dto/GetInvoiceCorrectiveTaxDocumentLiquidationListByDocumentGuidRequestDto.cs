/*
 * By-document GET request for issued-invoice corrective-tax-document liquidations. The base
 * supplies InvoiceGuid and the List return type, and this class adds only the route.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCorrectiveTaxDocumentLiquidations.Dto
{
    [Route("/issuedinvoicecorrectivetaxdocumentliquidation")]
    public class GetInvoiceCorrectiveTaxDocumentLiquidationListByDocumentGuidRequestDto :
        GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
