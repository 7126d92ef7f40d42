using System.Collections.Generic;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;

namespace Pohoda.Core.Api.GeneralLists.Dto
{
    /// <summary>
    /// Dto requestu pro získání všech údajů typu úhrady.
    /// </summary>
    [Route("/generallist/paymenttype")]
    public class GetAllGeneralPaymentTypeListRequestDto : 
        IReturn<List<GeneralPaymentType>>, IGet
    {
    }
}
