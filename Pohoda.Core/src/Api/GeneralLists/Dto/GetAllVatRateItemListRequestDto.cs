using System.Collections.Generic;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;

namespace Pohoda.Core.Api.GeneralLists.Dto
{
    /// <summary>
    /// Dto requestu pro získání všech sazeb DPH.
    /// </summary>
    [Route("/generallist/vatrateitems")]
    public class GetAllVatRateItemListRequestDto :
        IReturn<List<VatRateItem>>, IGet
    {
    }
}
