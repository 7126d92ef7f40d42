/*
 * Request DTO for deleting one received order, addressed by {Guid}.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/ReceivedOrder/{Guid}")]
    public class DeleteReceivedOrderRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
