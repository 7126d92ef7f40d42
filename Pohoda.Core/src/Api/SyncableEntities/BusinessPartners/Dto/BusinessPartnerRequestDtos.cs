/*
 * Route-binding DTOs for business partners. Each class adds nothing to its shared base except a
 * Route attribute.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.BusinessPartners.Dto
{
    #region Put requests

    /// <summary>
    /// The modified-list request below uses this same path.
    /// </summary>
    [Route("/businesspartner")]
    public class PutBusinessPartnerRequestDto : PutEntityRequestDtoBase<BusinessPartner>
    {

    }

    #endregion

    #region Get requests

    [Route("/businesspartner")]
    public class GetModifiedBusinessPartnerListRequestDto : GetModifiedEntityListRequestDtoBase<BusinessPartner>
    {
        
    }

    [Route("/businesspartner/deleted")]
    public class GetDeletedBusinessPartnerListRequestDto : GetDeletedEntityListRequestDtoBase
    {

    }

    #endregion    

    #region Delete requests

    /// <summary>
    /// {guid} is filled from the property of that name, matched without regard to case.
    /// </summary>
    [Route("/businesspartner/{guid}")]
    public class DeleteBusinessPartnerRequestDto : DeleteEntityRequestDtoBase
    {

    }

    #endregion
}
