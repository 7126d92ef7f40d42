/*
 * Overrides the base not-implemented answer by passing the stream and the ekasaRequest argument to
 * SendRequestToPrintZreport and awaiting its response, which is returned unchanged.
 */
using static Velsara.DependencyInjection.StwDi;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Requests
{
    [Transient]
    public class EkasaPrintZreportRequest : EkasaRequestBase<EkasaPrintZreportRequest>
    {
        public override async Task<EkasaResponse> SendRequest(
            TcpPrintServiceBase tcpPrintService,
            NetworkStream networkStream,
            EkasaPrintZreportRequest ekasaRequest)
        {
            return await tcpPrintService.SendRequestToPrintZreport(networkStream, ekasaRequest);
        }
    }
}
