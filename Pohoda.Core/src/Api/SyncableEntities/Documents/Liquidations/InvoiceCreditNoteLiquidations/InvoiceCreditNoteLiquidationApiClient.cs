/*
 * Liquidation client for issued-invoice credit notes. It supplies DocumentLiquidationApiClientBase
 * with the credit-note DTOs for its inherited operations. Its four overrides cover the modified
 * list, put, delete and the by-document list. Each returns a new instance on every call, so no
 * request object is shared between operations.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCreditNoteLiquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceCreditNoteLiquidations
{
    public class InvoiceCreditNoteLiquidationApiClient : DocumentLiquidationApiClientBase<IssuedInvoiceCreditNoteLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceCreditNoteLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedInvoiceCreditNoteLiquidationRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceCreditNoteLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutInvoiceCreditNoteLiquidationRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteInvoiceCreditNoteLiquidationRequestDto();
        }

        /// <summary>
        /// The base DTO type is qualified because Liquidations.Dto is not imported in this file.
        /// </summary>
        protected override Documents.Liquidations.Dto.GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceCreditNoteLiquidation>
            CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetInvoiceCreditNoteLiquidationListByDocumentGuidRequestDto();
        }
    }
}
