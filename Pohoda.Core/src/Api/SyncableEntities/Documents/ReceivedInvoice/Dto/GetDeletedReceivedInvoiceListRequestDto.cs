/*
 * Request DTO for listing deleted received invoices under the /deleted subpath.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto
{
    [Route("/receivedinvoice/deleted")]
    public class GetDeletedReceivedInvoiceListRequestDto : GetDeletedEntityListRequestDtoBase
    {

    }
}
