/*
 * Supplies the general-list payment-type request DTO; the inherited GetAllEntityList sends it
 * authenticated and returns the list of GeneralPaymentType items.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.GeneralLists.Dto;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;

namespace Pohoda.Core.Api.GeneralLists.Clients
{
    public class GeneralPaymentTypeApiClient : GeneralListApiClientBase<GeneralPaymentType>
    {
        protected override IReturn<List<GeneralPaymentType>> CreateAllEntityListRequestDto()
        {
            return new GetAllGeneralPaymentTypeListRequestDto();
        }
    }
}
