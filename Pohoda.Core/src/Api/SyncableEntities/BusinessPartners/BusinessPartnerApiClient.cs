/*
 * Sync client for business partners. It adds no logic of its own and only gives the base class its
 * request DTOs, whose Route attributes decide which endpoints the inherited sync operations call.
 */
using Pohoda.Core.Api.SyncableEntities.BusinessPartners.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.BusinessPartners
{
    public class BusinessPartnerApiClient : SyncableEntityWithAdditionalInfoListApiClient<BusinessPartner>
    {
        /// <summary>
        /// Its route, "/businesspartner", is the same path the put DTO uses.
        /// </summary>
        protected override GetModifiedEntityListRequestDtoBase<BusinessPartner> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedBusinessPartnerListRequestDto();
        }

        protected override PutEntityRequestDtoBase<BusinessPartner> CreatePutEntityRequestDtoInstance()
        {
            return new PutBusinessPartnerRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedBusinessPartnerListRequestDto();
        }

        /// <summary>
        /// A new DTO is created on every call, so no request state is shared between calls.
        /// </summary>
        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteBusinessPartnerRequestDto();
        }
    }
}
