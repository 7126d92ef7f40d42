/*
 * Empty DTO subclasses that only bind the delivery address put, modified-list, deleted-list and
 * delete requests to their routes. All their fields come from the generic base types.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.BusinessPartners.DeliveryAddresses.Dto
{
    #region Put requests

    [Route("/businesspartner/deliveryaddress")]
    public class PutDeliveryAddressRequestDto : PutEntityRequestDtoBase<DeliveryAddress>
    {

    }

    #endregion

    #region Get requests

    [Route("/businesspartner/alldeliveryaddresses")]
    public class GetModifiedDeliveryAddressListRequestDto : GetModifiedEntityListRequestDtoBase<DeliveryAddress>
    {

    }

    [Route("/businesspartner/alldeleteddeliveryaddresses")]
    public class GetDeletedDeliveryAddressListRequestDto : GetDeletedEntityListRequestDtoBase
    {

    }

    #endregion    

    #region Delete requests

    /// <summary>
    /// ServiceStack fills {guid} from the DTO property of that name, matching without regard to
    /// case.
    /// </summary>
    [Route("/businesspartner/deliveryaddress/{guid}")]
    public class DeleteDeliveryAddressRequestDto : DeleteEntityRequestDtoBase
    {

    }

    #endregion
}
