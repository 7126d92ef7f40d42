using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.AccountingFormOfPayments.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam dat z účetních forem úhrad.
    /// </summary>
    [Route("/company/accountingFormOfPayments")]
    public class GetAllAccountingFormOfPaymentListRequestDto :
        GetAllEntityListRequestDtoBase<AccountingFormOfPayment>
    {
    }
}
