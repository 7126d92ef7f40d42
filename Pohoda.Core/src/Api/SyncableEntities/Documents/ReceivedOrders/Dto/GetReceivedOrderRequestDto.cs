/*
 * Request DTO for one received order, addressed by the {Guid} segment, which it shares with the
 * delete request.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/ReceivedOrder/{Guid}")]
    public class GetReceivedOrderRequestDto : GetEntityRequestDtoBase<ReceivedOrder>
    {
    }
}
