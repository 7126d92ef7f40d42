/*
 * Put request for issued-invoice corrective-tax-document liquidations; the shape of its body comes
 * entirely from the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCorrectiveTaxDocumentLiquidations.Dto
{
    [Route("/issuedinvoicecorrectivetaxdocumentliquidation")]
    public class PutInvoiceCorrectiveTaxDocumentLiquidationRequestDto : PutEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
