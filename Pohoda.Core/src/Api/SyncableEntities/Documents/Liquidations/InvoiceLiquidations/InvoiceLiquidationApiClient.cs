/*
 * Liquidation client for issued invoices. It gives DocumentLiquidationApiClientBase the
 * /liquidation DTOs for its inherited operations. Five overrides cover the modified list, the
 * by-document list, put, deleted listing and delete. Each returns a new instance on every call, so
 * no request object is reused.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceLiquidations
{
    public class InvoiceLiquidationApiClient : DocumentLiquidationApiClientBase<IssuedInvoiceLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedInvoiceLiquidationRequestDto();
        }

        /// <summary>
        /// The type is qualified relative to the enclosing namespace because the shared
        /// Liquidations.Dto namespace is not imported here.
        /// </summary>
        protected override Documents.Liquidations.Dto.GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceLiquidation>
            CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetInvoiceLiquidationListByDocumentGuidRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutInvoiceLiquidationRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedInvoiceLiquidationRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteInvoiceLiquidationRequestDto();
        }
    }
}
