using Velsara.eKasa.DataModels.Settings;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Generic ekasa request interface.
    /// </summary>
    public interface IEkasaRequest<TEkasaRequest>
        where TEkasaRequest : IEkasaRequest<TEkasaRequest>
    {
        /// <summary>
        /// Printer settings instance holder.
        /// </summary>
        EkasaPrinterSettings EkasaPrinterSettings { get; set; }

        /// <summary>
        /// Ekasa data settings instance.
        /// </summary>
        EkasaDataSettings EkasaDataSettings { get; set; }

        /// <summary>
        /// Sends request to a server.
        /// </summary>
        Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, TEkasaRequest ekasaRequest);

        /// <summary>
        /// Validates ekasa specific requests.
        /// </summary>
        List<ValidationResult> ValidateInputData(IEkasaRequest<TEkasaRequest> ekasaRequest);
    }
}
