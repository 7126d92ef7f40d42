/*
 * Request DTO for one received invoice, fetched through the {Guid} segment of its path.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto
{
    [Route("/receivedInvoice/{Guid}")]
    public class GetReceivedInvoiceRequestDto : GetEntityRequestDtoBase<DataModels.Documents.ReceivedInvoice>
    {
    }
}
