/*
 * Sync client for delivery addresses, built the same way as the business partner client. Four
 * overrides give the base class fresh request DTOs, and the routes on those DTOs place every call
 * under "/businesspartner".
 */
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.Api.SyncableEntities.BusinessPartners.DeliveryAddresses.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.BusinessPartners.DeliveryAddresses
{
    public class DeliveryAddressApiClient : SyncableEntityWithAdditionalInfoListApiClient<DeliveryAddress>
    {
        /// <summary>
        /// Routed to "/businesspartner/alldeliveryaddresses" rather than to the single-address path
        /// the put request uses.
        /// </summary>
        protected override GetModifiedEntityListRequestDtoBase<DeliveryAddress> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedDeliveryAddressListRequestDto();
        }

        protected override PutEntityRequestDtoBase<DeliveryAddress> CreatePutEntityRequestDtoInstance()
        {
            return new PutDeliveryAddressRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedDeliveryAddressListRequestDto();
        }

        /// <summary>
        /// This DTO's route holds a {guid} segment, which ServiceStack fills from the request
        /// property of that name.
        /// </summary>
        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteDeliveryAddressRequestDto();
        }
    }
}
