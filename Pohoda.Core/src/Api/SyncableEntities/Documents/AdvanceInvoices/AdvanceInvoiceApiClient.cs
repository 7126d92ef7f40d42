/*
 * Sync client for advance invoices. Six overrides give the request DTOs for the inherited get,
 * list-by-guids, modified-list, put, deleted-list and delete operations. One extra method fetches
 * advance invoices that have not yet been applied. It wraps its filters in a GET DTO, sends it
 * authenticated, and returns the server's list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoices.Dto;

namespace Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoices
{
    /// <summary>
    /// Covers the empty "{ }" initializers in the factory methods; the delete factory uses "()"
    /// instead.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantEmptyObjectOrCollectionInitializer")]
    public class AdvanceInvoiceApiClient : SyncableEntityWithAdditionalInfoListApiClient<AdvanceInvoice>
    {
        /// <summary>
        /// businessPartnerGuid may be null and is passed as it is, while currencyGuid is always
        /// required. Both travel as query parameters because the route has no placeholders.
        /// </summary>
        public Task<ApiResponse<List<AdvanceInvoice>>> GetNonAppliedAdvanceInvoiceList(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken token = default)
        {
            var dto = new GetNonAppliedAdvanceInvoiceListRequestDto()
            {
                BusinessPartnerGuid = businessPartnerGuid,
                CurrencyGuid = currencyGuid
            };

            return this.SendAuthenticatedApiRequest(dto, token);
        }

        protected override GetModifiedEntityListRequestDtoBase<AdvanceInvoice> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedAdvanceInvoiceListRequestDto { };
        }

        protected override GetEntityRequestDtoBase<AdvanceInvoice> CreateGetEntityRequestDtoInstance()
        {
            return new GetAdvanceInvoiceRequestDto { };
        }

        protected override PutEntityRequestDtoBase<AdvanceInvoice> CreatePutEntityRequestDtoInstance()
        {
            return new PutAdvanceInvoiceRequestDto { };
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedAdvanceInvoiceListRequestDto { };
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteAdvanceInvoiceRequestDto();
        }

        protected override GetEntityListByGuidsRequestDtoBase<AdvanceInvoice> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetAdvanceInvoiceListByGuidsRequestDto { };
        }
    }
}
