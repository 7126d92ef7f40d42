/*
 * Request DTO for fetching several received orders in one call by their Guids, sent to the /List
 * subpath.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/ReceivedOrder/List")]
    public class GetReceivedOrderListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<ReceivedOrder>
    {

    }
}
