/*
 * Supplies the request DTO for the full accounting form-of-payment list; the inherited
 * GetAllEntityList sends it as an authenticated request and returns the result.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.AccountingFormOfPayments.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.AccountingFormOfPayments
{
    public class AccountingFormOfPaymentApiClient : DownloadableEntityApiClientBase<AccountingFormOfPayment>
    {
        protected override IReturn<List<AccountingFormOfPayment>> CreateAllEntityListRequestDto()
        {
            return new GetAllAccountingFormOfPaymentListRequestDto();
        }
    }
}
