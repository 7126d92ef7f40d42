/*
 * Request DTO for deleting one received invoice, addressed by the {Guid} path segment.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto
{
    [Route("/receivedinvoice/{Guid}")]
    public class DeleteReceivedInvoiceRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
