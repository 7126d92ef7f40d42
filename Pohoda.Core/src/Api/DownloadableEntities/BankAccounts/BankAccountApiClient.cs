/*
 * Supplies the request DTO for the full bank account list, which the inherited GetAllEntityList
 * sends authenticated and returns as an ApiResponse.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.BankAccounts.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.BankAccounts
{
    public class BankAccountApiClient : DownloadableEntityApiClientBase<BankAccount>
    {
        protected override IReturn<List<BankAccount>> CreateAllEntityListRequestDto()
        {
            return new GetAllBankAccountListRequestDto();
        }
    }
}
