/*
 * Binds the generic liquidation client to received invoices by supplying one DTO factory per
 * operation: modified list, put, deleted list, delete and list by document. Each factory returns a
 * fresh DTO whose route attribute points the shared sending code at the received-invoice
 * liquidation paths. There is no single-entity get request, so liquidations are reached only
 * through the list requests and put.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.ReceivedInvoiceLiquidations
{
    public class ReceivedInvoiceLiquidationApiClient : DocumentLiquidationApiClientBase<ReceivedInvoiceLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<ReceivedInvoiceLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedReceivedInvoiceLiquidationListRequestDto();
        }

        protected override GetEntityRequestDtoBase<ReceivedInvoiceLiquidation> CreateGetEntityRequestDtoInstance()
        {
            // Asking this client for a single-entity get request fails with NotSupportedException
            // instead of returning a DTO.
            throw new NotSupportedException();
        }

        protected override PutEntityRequestDtoBase<ReceivedInvoiceLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutReceivedInvoiceLiquidationRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedReceivedInvoiceLiquidationListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteReceivedInvoiceLiquidationRequestDto();
        }

        protected override GetDocumentLiquidationListByDocumentGuidRequestDtoBase<ReceivedInvoiceLiquidation> CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetReceivedInvoiceLiquidationListByDocumentGuidRequestDto();
        }
    }
}
