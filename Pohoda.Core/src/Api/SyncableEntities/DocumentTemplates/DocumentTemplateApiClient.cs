/*
 * Adapts the generic syncable-entity API client to document templates. Only the modified-list and
 * deleted-list request factories return real DTOs, so syncing can fetch changed and removed
 * templates, while the single-get, put and delete factories throw NotSupportedException. It adds a
 * call that asks the server for the issued invoices created from one template: it builds a request
 * keyed by the template Guid and sends it through the base class's authenticated request path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates
{
    public class DocumentTemplateApiClient : SyncableEntityWithAdditionalInfoListApiClient<DataModels.DocumentTemplate>
    {
        protected override GetModifiedEntityListRequestDtoBase<DataModels.DocumentTemplate> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedDocumentTemplateListRequestDto();
        }

        protected override GetEntityRequestDtoBase<DocumentTemplate> CreateGetEntityRequestDtoInstance()
        {
            // Templates cannot be fetched, saved or deleted one at a time through this client; any
            // base-class path that asks for these request objects fails here at runtime.
            throw new NotSupportedException();
        }

        protected override PutEntityRequestDtoBase<DocumentTemplate> CreatePutEntityRequestDtoInstance()
        {
            throw new NotSupportedException();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedDocumentTemplateListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            throw new NotSupportedException();
        }

        public Task<ApiResponse<List<IssuedInvoice>>> GetInvoicesCreatedFromDocumentTemplate(Guid documentTemplateGuid, CancellationToken token = default)
        {
            var request = CreateGetInvoicesFromDocumentTemplateRequestDto(documentTemplateGuid);

            return SendAuthenticatedApiRequest<List<IssuedInvoice>>(request, token);
        }

        /// <summary>
        /// Wraps the Guid in the request DTO so the route and return type declared on that DTO
        /// drive the call.
        /// </summary>
        GetInvoicesFromDocumentTemplateRequestDto CreateGetInvoicesFromDocumentTemplateRequestDto(Guid documentTemplateGuid)
        {
            return new GetInvoicesFromDocumentTemplateRequestDto()
            {
                Guid = documentTemplateGuid
            };
        }
    }
}
