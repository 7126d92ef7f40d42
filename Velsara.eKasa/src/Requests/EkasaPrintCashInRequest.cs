/*
 * Transient request that prints a cash-in document. It passes the given request and the open
 * network stream to the print service's cash-in method, and the document to print comes from the
 * shared cash-in/cash-out base.
 */
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.DependencyInjection;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Request for print cash in
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintCashInRequest : EkasaPrintCashInCashOutRequestBase<EkasaPrintCashInRequest>
    { 
        /// <inheritdoc />
        public override async Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintCashInRequest ekasaRequest)
        {
            // Each request subtype overrides this to choose its own service method; the awaited
            // response is returned as is.
            return await tcpPrintService.SendRequestToPrintCashIn(networkStream, ekasaRequest);
        }
    }
}
