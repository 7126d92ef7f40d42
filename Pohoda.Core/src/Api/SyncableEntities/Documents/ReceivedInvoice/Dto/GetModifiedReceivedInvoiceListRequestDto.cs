/*
 * Request DTO for the list of modified received invoices, sent to the base received-invoice path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto
{
    [Route("/receivedinvoice")]
    public class GetModifiedReceivedInvoiceListRequestDto : GetModifiedEntityListRequestDtoBase<DataModels.Documents.ReceivedInvoice>
    {
    }
}
