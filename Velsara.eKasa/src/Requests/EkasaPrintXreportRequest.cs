/*
 * Replaces the base not-implemented answer: it forwards the stream and the ekasaRequest argument
 * to SendRequestToPrintXreport and returns whatever response that service method produces.
 */
using static Velsara.DependencyInjection.StwDi;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Requests
{
    [Transient]
    public class EkasaPrintXreportRequest : EkasaRequestBase<EkasaPrintXreportRequest>
    {
        public override async Task<EkasaResponse> SendRequest(
            TcpPrintServiceBase tcpPrintService,
            NetworkStream networkStream,
            EkasaPrintXreportRequest ekasaRequest)
        {
            return await tcpPrintService.SendRequestToPrintXreport(networkStream, ekasaRequest);
        }
    }
}
