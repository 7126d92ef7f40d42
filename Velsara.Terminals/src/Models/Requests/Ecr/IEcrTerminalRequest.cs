/*
 * Contract for a loggable Ecr request. It carries encoded message bytes, a settable sequence
 * number and terminal type, and checks a response header against the request.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Headers.Ecr;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal interface IEcrTerminalRequest: IRequest, ILoggableRequest
    {
        byte[] RequestMessageData { get; }
        byte SequenceNumber { get; set; }
        PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        bool IsResponseHeaderValidWithRequestHeader(EcrResponseMessageHeader ecrResponseMessageHeader);
    }
}
