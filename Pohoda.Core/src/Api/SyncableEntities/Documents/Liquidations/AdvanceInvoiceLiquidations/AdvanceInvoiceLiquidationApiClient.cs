/*
 * Liquidation client for advance invoices. It plugs the advance-invoice DTOs into
 * DocumentLiquidationApiClientBase, and that base class's inherited operations send them. Every
 * override creates a new instance on each call, so no request object is reused between calls. The
 * DTOs in this folder route under /advanceinvoiceliquidation, with deleted listing under /deleted
 * and deletion under /{guid}.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.AdvanceInvoiceLiquidations
{
    public class AdvanceInvoiceLiquidationApiClient : DocumentLiquidationApiClientBase<AdvanceInvoiceLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<AdvanceInvoiceLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedAdvanceInvoiceLiquidationListRequestDto();
        }

        /// <summary>
        /// The type is qualified relative to the enclosing namespace because the shared
        /// Liquidations.Dto namespace is not imported here.
        /// </summary>
        protected override Documents.Liquidations.Dto.GetDocumentLiquidationListByDocumentGuidRequestDtoBase<AdvanceInvoiceLiquidation>
            CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetAdvanceInvoiceLiquidationListByDocumentGuidRequestDto();
        }

        protected override PutEntityRequestDtoBase<AdvanceInvoiceLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutAdvanceInvoiceLiquidationRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedAdvanceInvoiceLiquidationListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteAdvanceInvoiceLiquidationRequestDto();
        }
    }
}
