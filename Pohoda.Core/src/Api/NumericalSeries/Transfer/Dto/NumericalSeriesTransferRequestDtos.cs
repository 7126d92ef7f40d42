/*
 * Request and response DTOs for moving numerical series between devices. One GET checks whether a
 * device's series can be transferred, another GET lists the devices that hold series, and a POST
 * with no response body performs the transfer from a source device. ServiceStack fills route
 * placeholders such as {sourceDeviceId} from the property of the same name, matching without
 * regard to case.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels.NumericalSeries.DeviceTransfer;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.NumericalSeries.Transfer.Dto
{
    [Route("NumericalSerie/CheckNumericalSeriesForDevice/{uniqueDeviceIdentification}")]
    public class DeviceNumericalSeriesCheckRequestDto: IReturn<DeviceNumericalSeriesCheckResponseDto>, IGet
    {
        public string UniqueDeviceIdentification { get; set; }
    }

    public class DeviceNumericalSeriesCheckResponseDto
    {       
        public bool IsNumericalSeriesTransferPossible { get; set; }
    }

    [Route("/NumericalSerie/DevicesWithNumericalSeries")]
    public class GetDeviceNumericalSeriesInfoRequestDto: IReturn<GetDeviceNumericalSeriesInfoResponseDto>, IGet
    {
    }

    public class GetDeviceNumericalSeriesInfoResponseDto
    {
        public List<DeviceWithNumericalSeriesDto> DeviceWithNumericalSeriesList { get; set; }

        public GetDeviceNumericalSeriesInfoResponseDto()
        {
            // A freshly built response holds an empty list rather than null.
            DeviceWithNumericalSeriesList = new List<DeviceWithNumericalSeriesDto>();
        }
    }

    [Route("/NumericalSerie/TransferFromDevice/{sourceDeviceId}")]
    public class NumericalSeriesTransferRequestDto : IReturnVoid, IPost
    {
        public Guid SourceDeviceId { get; set; }
    }
}
