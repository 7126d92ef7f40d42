/*
 * Transient request with no data of its own that asks the print service to print service
 * information. It passes the given request and the open stream to the matching service method.
 */
using System.Net.Sockets;
using Velsara.DependencyInjection;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Request for print service info
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintServiceInfoRequest : EkasaRequestBase<EkasaPrintServiceInfoRequest>
    {
        /// <inheritdoc />
        public override async System.Threading.Tasks.Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintServiceInfoRequest ekasaRequest)
        {
            // Only the request type selects the service method; the awaited response is returned
            // as is.
            return await tcpPrintService.SendRequestToPrintServiceInfo(networkStream, ekasaRequest);
        }
    }
}
