/*
 * Payment-type client that inherits the full-list download and adds a request for the last-change
 * info of payment types; both requests are sent authenticated.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.DownloadableEntities.PaymentTypes.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.PaymentTypes
{
    public class PaymentTypeApiClient : DownloadableEntityApiClientBase<PaymentType>
    {
        public Task<ApiResponse<PaymentTypeLastChangeInfoDto>> GetLastChangeInfo(CancellationToken token = default)
        {
            // The DTO has no fields, so the request carries only its route and the expected
            // response type.
            IReturn<PaymentTypeLastChangeInfoDto> dto = new GetPaymentTypeLastChangeInfoRequestDto();

            return   SendAuthenticatedApiRequest<PaymentTypeLastChangeInfoDto>(dto, token);
        }

        protected override IReturn<List<PaymentType>> CreateAllEntityListRequestDto()
        {
            return new GetAllPaymentTypeListRequestDto();
        }
    }
}
