using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.BankAccounts.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam bankovních účtů.
    /// </summary>
    [Route("/company/bankaccount")]
    public class GetAllBankAccountListRequestDto :
        GetAllEntityListRequestDtoBase<BankAccount>
    {
    }
}
