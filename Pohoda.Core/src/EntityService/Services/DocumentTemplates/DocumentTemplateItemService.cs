/*
 * Provides an async read of one template's items by handing the repository query to the inherited
 * ExecuteAsync wrapper, together with the caller's cancellation token.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories.DocumentTemplates;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.DocumentTemplates
{
    public class DocumentTemplateItemService : SyncableEntityServiceBase<DocumentTemplateItem, DocumentTemplateItemRepository>
    {
        /// <summary>
        /// Returns the items of one document template, looked up by the template's guid.
        /// </summary>
        public Task<List<DocumentTemplateItem>> GetDocumentTemplateItemsAsync(Guid documentTemplateGuid, CancellationToken token = default)
        {
            // The token goes only to ExecuteAsync, because the repository lookup inside the lambda
            // takes just the template guid.
            return ExecuteAsync(() =>
            {
                return Repository.GetDocumentTemplateItems(documentTemplateGuid);
            }, token);
        }
    }
}
