/*
 * Request DTO that sends a received invoice to the server's base received-invoice path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto
{
    [Route("/receivedinvoice")]
    public class PutReceivedInvoiceRequestDto : PutEntityRequestDtoBase<DataModels.Documents.ReceivedInvoice>
    {
    }
}
