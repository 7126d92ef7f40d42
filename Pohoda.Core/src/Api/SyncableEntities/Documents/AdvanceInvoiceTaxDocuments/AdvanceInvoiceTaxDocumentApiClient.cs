/*
 * Sync client for advance invoice tax documents. Six overrides give the inherited sync operations
 * their request DTOs, and two custom GET actions sit on top of them. One action asks the server to
 * build a concept document from an advance invoice and returns that single document. The other
 * builds documents from a cash transaction and returns them together with an additional info list.
 * Both actions only wrap a Guid in a DTO and send it authenticated with the caller's token.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments.Dto;

namespace Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments
{
    /// <summary>
    /// Covers the empty "{ }" initializers used in every factory method below.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantEmptyObjectOrCollectionInitializer")]
    public class AdvanceInvoiceTaxDocumentApiClient : SyncableEntityWithAdditionalInfoListApiClient<AdvanceInvoiceTaxDocument>
    {
        /// <summary>
        /// The Guid is that of the source advance invoice. Its DTO's route has no placeholder, so
        /// ServiceStack sends the value as a query string parameter.
        /// </summary>
        public Task<ApiResponse<AdvanceInvoiceTaxDocument>> CreateAdvanceInvoiceTaxDocumentConceptFromAdvanceInvoice(Guid advanceInvoiceGuid, CancellationToken token = default)
        {
            var dto = new CreateAdvanceInvoiceTaxDocumentConceptForAdvanceInvoiceTransferRequestDto
            {
                Guid = advanceInvoiceGuid
            };

            return this.SendAuthenticatedApiRequest(dto, token);
        }

        /// <summary>
        /// The response holds a list of documents plus additional info, not a single document.
        /// </summary>
        public Task<ApiResponse<CreateAdvanceInvoiceTaxDocumentsFromCashTransactionResponseDto>> CreateAdvanceInvoiceTaxDocumentFromCashTransaction(Guid cashTransactionGuid, CancellationToken token = default)
        {
            var dto = new CreateAdvanceInvoiceTaxDocumentFromCashTransactionRequestDto
            {
                Guid = cashTransactionGuid
            };

            return this.SendAuthenticatedApiRequest(dto, token);
        }

        protected override GetModifiedEntityListRequestDtoBase<AdvanceInvoiceTaxDocument> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedAdvanceInvoiceTaxDocumentListRequestDto { };
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedAdvanceInvoiceTaxDocumentListRequestDto { };
        }

        protected override GetEntityRequestDtoBase<AdvanceInvoiceTaxDocument> CreateGetEntityRequestDtoInstance()
        {
            return new GetAdvanceInvoiceTaxDocumentRequestDto { };
        }

        protected override PutEntityRequestDtoBase<AdvanceInvoiceTaxDocument> CreatePutEntityRequestDtoInstance()
        {
            return new PutAdvanceInvoiceTaxDocumentRequestDto { };
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteAdvanceInvoiceTaxDocumentRequestDto { };
        }

        protected override GetEntityListByGuidsRequestDtoBase<AdvanceInvoiceTaxDocument> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetAdvanceInvoiceTaxDocumentListByGuidsRequestDto { };
        }
    }
}
