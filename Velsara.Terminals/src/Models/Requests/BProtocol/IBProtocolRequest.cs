/*
 * Contract for a loggable B protocol request that exposes its encoded message bytes and the
 * transaction header it carries.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Headers.BProtocol;
using Velsara.Terminals.Models.Responses.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal interface IBProtocolRequest: IRequest, ILoggableRequest
    {
        byte[] MessageData { get; }
        TransactionRequestHeaderBProtocol Header { get; }
    }
}
