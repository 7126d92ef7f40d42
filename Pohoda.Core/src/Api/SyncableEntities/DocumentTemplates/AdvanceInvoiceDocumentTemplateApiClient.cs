/*
 * Asks the server to create advance invoices from a stored document template and returns them as a
 * list. The override builds a GET request DTO that carries only the template Guid. It then passes
 * that DTO and the cancellation token to the inherited authenticated send helper, whose result is
 * typed as ApiResponse of List<AdvanceInvoice>.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates;

public class AdvanceInvoiceDocumentTemplateApiClient : DocumentTemplateApiClientBase<AdvanceInvoice>
{
    public override Task<ApiResponse<List<AdvanceInvoice>>> GetDocumentCreatedFromDocumentTemplate(Guid documentTemplateGuid, CancellationToken token = default)
    {
        var request = CreateGetAdvanceInvoicesFromDocumentTemplateRequestDto(documentTemplateGuid);
        return SendAuthenticatedApiRequest(request, token);
    }

    /// <summary>
    /// The route and the List&lt;AdvanceInvoice&gt; result type come from the DTO's Route attribute
    /// and IReturn marker, not from this client.
    /// </summary>
    private GetAdvanceInvoicesFromDocumentTemplateRequestDto CreateGetAdvanceInvoicesFromDocumentTemplateRequestDto(Guid documentTemplateGuid)
    {
        return new GetAdvanceInvoicesFromDocumentTemplateRequestDto
        {
            Guid = documentTemplateGuid
        };
    }
}
