/*
 * Supplies the request DTO for the full cash register list; the inherited GetAllEntityList sends
 * it as an authenticated request and wraps the returned list.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.CashRegisters.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.CashRegisters
{
    public class CashRegisterApiClient : DownloadableEntityApiClientBase<CashRegister>
    {
        protected override IReturn<List<CashRegister>> CreateAllEntityListRequestDto()
        {
            return new GetAllCashRegisterListRequestDto();
        }
    }
}
