/*
 * Request DTO that sends a received order to the base received-order path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/ReceivedOrder")]
    public class PutReceivedOrderRequestDto : PutEntityRequestDtoBase<ReceivedOrder>
    {
    }
}
