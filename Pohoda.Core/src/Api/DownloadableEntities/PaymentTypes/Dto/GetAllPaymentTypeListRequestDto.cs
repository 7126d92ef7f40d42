using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.PaymentTypes.Dto
{
    /// <summary>
    /// Dto requestu pro získání všech údajů o platebním typu.
    /// </summary>
    [Route("/Company/PaymentTypes")]
    public class GetAllPaymentTypeListRequestDto : 
        GetAllEntityListRequestDtoBase<PaymentType>
    {
    }
}
