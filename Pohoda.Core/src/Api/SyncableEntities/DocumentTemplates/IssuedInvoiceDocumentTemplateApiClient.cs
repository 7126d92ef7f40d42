/*
 * Asks the server to create issued invoices from a document template and returns them as a list.
 * The override wraps the template Guid in a GET request DTO. It sends that DTO, with the
 * cancellation token, through the inherited authenticated send helper.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates;

public class IssuedInvoiceDocumentTemplateApiClient : DocumentTemplateApiClientBase<IssuedInvoice>
{
    public override Task<ApiResponse<List<IssuedInvoice>>> GetDocumentCreatedFromDocumentTemplate(Guid documentTemplateGuid, CancellationToken token = default)
    {
        var request = CreateGetInvoicesFromDocumentTemplateRequestDto(documentTemplateGuid);
        return SendAuthenticatedApiRequest(request, token);
    }

    /// <summary>
    /// The CreateInvoice route and the List&lt;IssuedInvoice&gt; result type both come from the
    /// DTO's attributes.
    /// </summary>
    private GetInvoicesFromDocumentTemplateRequestDto CreateGetInvoicesFromDocumentTemplateRequestDto(Guid documentTemplateGuid)
    {
        return new GetInvoicesFromDocumentTemplateRequestDto
        {
            Guid = documentTemplateGuid
        };
    }
}
