using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.CashRegisters.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam pokladen.
    /// </summary>
    [Route("/company/cashregister")]
    public class GetAllCashRegisterListRequestDto :
        GetAllEntityListRequestDtoBase<CashRegister>
    {
    }
}
