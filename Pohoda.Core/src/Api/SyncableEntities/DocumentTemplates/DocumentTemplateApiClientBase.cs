/*
 * Shared base for clients that sync document templates and also create documents of type TDocument
 * from a template. It supplies the request DTOs for the modified and deleted template lists. Every
 * concrete subclass therefore syncs through the same DocumentTemplate routes. Each subclass must
 * implement the creation call for its own document type.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates;

public abstract class DocumentTemplateApiClientBase<TDocument> : SyncableEntityWithAdditionalInfoListApiClient<DocumentTemplate>, IDocumentTemplateApiClient<TDocument>
    where TDocument : IDocument
{
    #region Interface Members -> Public
    /// <summary>
    /// Abstract because each document type has its own route and request DTO, as in the
    /// issued-invoice and advance-invoice clients.
    /// </summary>
    public abstract Task<ApiResponse<List<TDocument>>> GetDocumentCreatedFromDocumentTemplate(Guid documentTemplateGuid, CancellationToken token = default);
    #endregion

    #region Abstract Methods

    /// <summary>
    /// Returns a new DTO on every call, so values set on one request are never carried into the
    /// next.
    /// </summary>
    protected override GetModifiedEntityListRequestDtoBase<DataModels.DocumentTemplate> CreateGetModifiedEntityListRequestDtoInstance()
    {
        return new GetModifiedDocumentTemplateListRequestDto();
    }

    protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
    {
        return new GetDeletedDocumentTemplateListRequestDto();
    }

    #endregion
}
