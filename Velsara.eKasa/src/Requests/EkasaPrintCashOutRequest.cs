/*
 * Transient request that prints a cash-out document. It passes the given request and the open
 * network stream to the print service's cash-out method, and the document to print comes from the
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
    /// Request for print cash out
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintCashOutRequest : EkasaPrintCashInCashOutRequestBase<EkasaPrintCashOutRequest>
    {
        /// <inheritdoc />
        public override async Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintCashOutRequest ekasaRequest)
        {
            // Each request subtype overrides this to choose its own service method; the awaited
            // response is returned as is.
            return await tcpPrintService.SendRequestToPrintCashOut(networkStream, ekasaRequest);
        }
    }
}
