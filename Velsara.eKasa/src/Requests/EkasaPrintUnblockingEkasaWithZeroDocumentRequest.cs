/*
 * Routes this request to TcpPrintServiceBase.SendRequestToPrintUnblockingEkasaWithZeroDocument on
 * the given stream, replacing the base default that answers with a not-implemented error. The
 * ekasaRequest argument, not this instance, is what gets forwarded.
 */
using static Velsara.DependencyInjection.StwDi;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Requests
{
    [Transient]
    public class EkasaPrintUnblockingEkasaWithZeroDocumentRequest : EkasaRequestBase<EkasaPrintUnblockingEkasaWithZeroDocumentRequest>
    {
        public override async Task<EkasaResponse> SendRequest(
            TcpPrintServiceBase tcpPrintService,
            NetworkStream networkStream,
            EkasaPrintUnblockingEkasaWithZeroDocumentRequest ekasaRequest)
        {
            return await tcpPrintService.SendRequestToPrintUnblockingEkasaWithZeroDocument(networkStream, ekasaRequest);
        }
    }
}
