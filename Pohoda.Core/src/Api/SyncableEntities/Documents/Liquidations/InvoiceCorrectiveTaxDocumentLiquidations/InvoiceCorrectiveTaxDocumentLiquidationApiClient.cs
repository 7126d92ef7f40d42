/*
 * Liquidation client for issued-invoice corrective tax documents. It feeds the matching DTOs into
 * DocumentLiquidationApiClientBase so that the inherited operations can send them. Four factory
 * overrides cover the modified list, the by-document list, put and delete. Each override returns a
 * new instance per call, so requests never share state.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCorrectiveTaxDocumentLiquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCorrectiveTaxDocumentLiquidations
{
    public class InvoiceCorrectiveTaxDocumentLiquidationApiClient : DocumentLiquidationApiClientBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedInvoiceCorrectiveTaxDocumentLiquidationRequestDto();
        }

        /// <summary>
        /// The type is qualified relative to the enclosing namespace because Liquidations.Dto is
        /// not among this file's using directives.
        /// </summary>
        protected override Documents.Liquidations.Dto.GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation>
            CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetInvoiceCorrectiveTaxDocumentLiquidationListByDocumentGuidRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocumentLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutInvoiceCorrectiveTaxDocumentLiquidationRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteInvoiceCorrectiveTaxDocumentLiquidationRequestDto();
        }
    }
}
