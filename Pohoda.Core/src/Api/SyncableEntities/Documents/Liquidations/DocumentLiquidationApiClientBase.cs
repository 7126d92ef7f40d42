/*
 * Adds to the shared list API client a query that fetches the liquidations tied to one document.
 * GetDocumentLiquidationListByDocumentGuid builds its request through
 * CreateGetDocumentLiquidationListByDocumentGuidRequestDto, which takes a blank DTO from the
 * subclass factory, sets the document Guid on it and hands it back to be sent through the base
 * client's authenticated request path.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using System.Threading;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations
{
    public abstract class DocumentLiquidationApiClientBase<TLiquidation> : SyncableEntityWithAdditionalInfoListApiClient<TLiquidation>, IDocumentLiquidationApiClient<TLiquidation>
        where TLiquidation : DataModels.Liquidation, new()
    {
        /// <summary>
        /// Each subclass returns its own DTO type, and that type's route decides which endpoint is
        /// called.
        /// </summary>
        protected abstract GetDocumentLiquidationListByDocumentGuidRequestDtoBase<TLiquidation> CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance();

        public Task<ApiResponse<List<TLiquidation>>> GetDocumentLiquidationListByDocumentGuid(Guid documentGuid, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(CreateGetDocumentLiquidationListByDocumentGuidRequestDto(documentGuid), token);
        }

        protected GetDocumentLiquidationListByDocumentGuidRequestDtoBase<TLiquidation> CreateGetDocumentLiquidationListByDocumentGuidRequestDto(Guid documentGuid)
        {
            var request = CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance();
            // The factory result is changed in place here, so it needs to be a new instance on
            // every call; a shared one would let concurrent calls overwrite each other's Guid.
            request.InvoiceGuid = documentGuid;

            return request;
        }
    }
}
