using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.PaymentTypes.Dto
{
    /// <summary>
    /// Dto requestu pro získání informací o poslední změně.
    /// </summary>
    [Route("/Company/PaymentType/LastChanges")]
    public class GetPaymentTypeLastChangeInfoRequestDto : IReturn<PaymentTypeLastChangeInfoDto>, IGet
    {
    }
}
