/*
 * Fetches company data from the server: settings, last-change timestamps for company and
 * general-list records, logo, stamp, per-agenda record counts and licence info. Every method
 * builds an empty request DTO whose route and return type come from its attributes and IReturn
 * interface. It hands that DTO to the inherited SendAuthenticatedApiRequest, which retries once
 * after reauthentication and turns any failure into an error ApiResponse instead of throwing. Most
 * methods return that response unchanged. The logo and stamp calls receive Base64 text instead,
 * copy the response into a byte-array response and decode the text into it, so callers get raw
 * image bytes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.DataModels;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;

namespace Pohoda.Core.Api.CompanyInfo
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class CompanyInfoApiClient : ApiClientBase
    {
        public Task<ApiResponse<Company>> GetCompanySettings(CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new GetCompanySettingsRequestDto(), token);
        }

        public Task<ApiResponse<CompanyLastChangeDatesDto>> GetCompanyLastChangeDates(CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new GetCompanyLastChangeDatesRequestDto(), token);
        }

        public Task<ApiResponse<GeneralListLastChangeDatesDto>> GetGeneralListLastChangeDates(CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new GetGeneralListLastChangeDatesRequestDto(), token);
        }

        public async Task<ApiResponse<byte[]>> GetCompanyLogo(CancellationToken token = default)
        {
            var getCompanyLogoResponse = await SendAuthenticatedApiRequest(new GetCompanyLogoRequestDto(), token);
            // CreateCopy gives a byte[]-typed response built from the DTO response, and its
            // IsSuccess decides the early return below.
            var resultApiResponse = getCompanyLogoResponse.CreateCopy<byte[]>();

            if(!resultApiResponse.IsSuccess)
            {
                return resultApiResponse;
            }

            // When the logo is null, the copy is returned as a success and no decoding is
            // attempted.
            if(getCompanyLogoResponse.Data?.Logo != null)
            {
                try
                {
                    resultApiResponse.Data = Convert.FromBase64String(getCompanyLogoResponse.Data.Logo);
                }
                catch(Exception ex)
                {
                    // Invalid Base64 is only logged, so the caller still sees a successful
                    // response without the decoded bytes.
                    LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.GetCompanyLogo"));
                }
            }

            return resultApiResponse;
        }

        public async Task<ApiResponse<byte[]>> GetCompanyStamp(CancellationToken token = default)
        {
            var getCompanyStampResponse = await SendAuthenticatedApiRequest(new GetCompanyStampRequestDto(), token);
            var resultApiResponse = getCompanyStampResponse.CreateCopy<byte[]>();

            if(!resultApiResponse.IsSuccess)
            {
                return resultApiResponse;
            }

            // This follows the same flow as the logo: a null stamp skips decoding, and invalid
            // Base64 is logged while the response stays successful.
            if(getCompanyStampResponse.Data?.Stamp != null)
            {
                try
                {
                    resultApiResponse.Data = Convert.FromBase64String(getCompanyStampResponse.Data.Stamp);
                }
                catch(Exception ex)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.GetCompanyStamp"));
                }
            }

            return resultApiResponse;
        }

        public async Task<ApiResponse<RecordCountsByAgendaDto>> GetCompanyRecordCountsByAgendaAsync(CancellationToken token = default)
        {
            var response = await SendAuthenticatedApiRequest(new GetCompanyRecordCountsRequestDto(), token);
            return response;
        }

        public Task<ApiResponse<LicenceInfo>> GetLicenseInfo(CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new LicenceInfoRequestDto(), token);
        }
    }
}
