/*
 * Client for the three device-transfer endpoints. Each method builds the matching request DTO and
 * hands it, with the caller's cancellation token, to SendAuthenticatedApiRequest from
 * ApiClientBase.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.NumericalSeries.Transfer.Dto;
using Pohoda.Core.Util;
using Velsara.Common.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;

namespace Pohoda.Core.Api.NumericalSeries.Transfer
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class NumericalSeriesTransferApiClient : ApiClientBase
    {        
        public Task<ApiResponse<DeviceNumericalSeriesCheckResponseDto>> CheckNumericalSeriesForDevice(string uniqueDeviceIdentification, CancellationToken token = default)
        {
            // The method is not async, so this AppException reaches the caller directly instead of
            // being stored in the returned task. It is the only method here that checks
            // connectivity before sending.
            if (!CrossConnectivity.Current.IsConnected)
            {
                throw new AppException("MphNoInternetConnection", string.Empty);
            }

            var request = new DeviceNumericalSeriesCheckRequestDto()
            {
                UniqueDeviceIdentification = uniqueDeviceIdentification
            };

            return SendAuthenticatedApiRequest(request, token);
        }

        /// <summary>
        /// Takes no arguments because its request DTO has no properties.
        /// </summary>
        public Task<ApiResponse<GetDeviceNumericalSeriesInfoResponseDto>> GetDeviceNumericalSeriesInfo(CancellationToken token = default)
        {
            var request = new GetDeviceNumericalSeriesInfoRequestDto();

            return SendAuthenticatedApiRequest(request, token);
        }

        /// <summary>
        /// Returns a plain ApiResponse because the request DTO is marked IReturnVoid.
        /// </summary>
        public Task<ApiResponse> TransferNumericalSeriesFromDevice(Guid sourceDeviceId, CancellationToken token = default)
        {
            var request = new NumericalSeriesTransferRequestDto()
            {
                SourceDeviceId = sourceDeviceId
            };

            return SendAuthenticatedApiRequest(request, token);
        }
    }
}
