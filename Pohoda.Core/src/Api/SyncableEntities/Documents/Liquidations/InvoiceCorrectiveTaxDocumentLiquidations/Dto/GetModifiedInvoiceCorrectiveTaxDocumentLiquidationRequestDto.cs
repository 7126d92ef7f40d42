/*
 * Modified-list query for issued-invoice corrective-tax-document liquidations, sharing its route
 * with the by-document and put requests for that type.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCorrectiveTaxDocumentLiquidations.Dto
{
    [Route("/issuedinvoicecorrectivetaxdocumentliquidation")]
    public class GetModifiedInvoiceCorrectiveTaxDocumentLiquidationRequestDto :
        GetModifiedEntityListRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
