/*
 * Request DTO for listing deleted received orders under the /Deleted subpath.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/ReceivedOrder/Deleted")]
    public class GetDeletedReceivedOrderListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
