/*
 * Exposes one asynchronous query that returns the business-partner records linked to a document
 * template. It looks them up by the template's Guid through the repository, inside the base
 * class's ExecuteAsync wrapper, which also receives the cancellation token.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories.DocumentTemplates;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.DocumentTemplates
{
    public class DocumentTemplateBusinessPartnerService : EntityServiceBase<DocumentTemplateBusinessPartner, DocumentTemplateBusinessPartnerRepository>
    {
        public Task<List<DocumentTemplateBusinessPartner>> GetDocumentTemplateBusinessPartnersByDocumentTemplateGuidAsync(Guid documentTemplateGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetDocumentTemplateBusinessPartnersByDocumentTemplateGuid(documentTemplateGuid);
            }, token);
        }
    }
}
