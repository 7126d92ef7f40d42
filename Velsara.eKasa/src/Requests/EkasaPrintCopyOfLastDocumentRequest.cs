/*
 * Transient request with no data of its own that asks the print service to reprint the last
 * document. It passes the given request and the open network stream to the matching service
 * method.
 */
using System.Net.Sockets;
using Velsara.DependencyInjection;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Request for print copy of last document
    /// </summary>
    [StwDi.Transient]
    public class EkasaPrintCopyOfLastDocumentRequest : EkasaRequestBase<EkasaPrintCopyOfLastDocumentRequest>
    {
        /// <inheritdoc />
        public override async System.Threading.Tasks.Task<EkasaResponse> SendRequest(TcpPrintServiceBase tcpPrintService, NetworkStream networkStream, EkasaPrintCopyOfLastDocumentRequest ekasaRequest)
        {
            // Only the request type selects the service method here; the awaited response is
            // returned as is.
            return await tcpPrintService.SendRequestToPrintCopyOfLastDocument(networkStream, ekasaRequest);
        }
    }
}
