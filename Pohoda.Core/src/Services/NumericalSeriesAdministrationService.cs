/*
 * Wraps the numerical series transfer API for the current device. It checks this device's series
 * using an identifier built from the session's user and company guids, and lists devices that own
 * series in a stable display order. It also asks the server to move series from a chosen device.
 * Every API call passes default for its last argument.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Transfer;
using Pohoda.Core.Api.NumericalSeries.Transfer.Dto;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class NumericalSeriesAdministrationService
    {
        public async Task<ApiResponse<DeviceNumericalSeriesCheckResponseDto>> CheckDeviceNumericalSeriesForTransfer()
        {
            // The device identifier depends on the session's user and company guids as well as the
            // device, so it changes when either changes.
            var deviceGuid = Mvx.IoCProvider.Resolve<IDeviceIdentificationService>().GetUniqueDeviceId(App.Session.UserGuid, App.Session.CompanyGuid);
            return await Mvx.IoCProvider.Resolve<NumericalSeriesTransferApiClient>().CheckNumericalSeriesForDevice
                (deviceGuid, default);
        }

        public async Task<ApiResponse<GetDeviceNumericalSeriesInfoResponseDto>> GetDeviceNumericalSeriesInfo()
        {
            var response = await Mvx.IoCProvider.Resolve<NumericalSeriesTransferApiClient>().GetDeviceNumericalSeriesInfo(default);
            // A failed response goes back unchanged, so Data is only read when the call succeeded.
            if (!response.IsSuccess)
            {
                return response;
            }

            // Sorts by display name, then by the example series' device order. A device without an
            // example series gets a null key here instead of throwing.
            response.Data.DeviceWithNumericalSeriesList =
                response.Data.DeviceWithNumericalSeriesList.OrderBy(d => d.DisplayName)
                    .ThenBy(d => d.ExampleNumericalSeries?.DeviceOrder)
                    .ToList();
            return response;
        }

        public Task<ApiResponse> TransferNumericalSeriesFromDevice(Guid deviceId)
        {
            var client = Mvx.IoCProvider.Resolve<NumericalSeriesTransferApiClient>();
            // The client's task is returned without being awaited, so any failure surfaces when
            // the caller awaits it.
            return client.TransferNumericalSeriesFromDevice(deviceId, default);
        }
    }
}
