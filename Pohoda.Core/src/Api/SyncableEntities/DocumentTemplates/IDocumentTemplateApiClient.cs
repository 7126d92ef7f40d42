/*
 * Retrieves the documents the server reports as created from one document template, identified by
 * its Guid; TDocument is any IDocument type.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates
{
    public interface IDocumentTemplateApiClient<TDocument>
        where TDocument : IDocument
    {
        Task<ApiResponse<List<TDocument>>> GetDocumentCreatedFromDocumentTemplate(Guid documentTemplateGuid, CancellationToken token = default);
    }
}
