/*
 * Request with no data part, so GetMessage sends only the framed header with length zero and the
 * default CRC.
 */
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Requests
{
    class ConfirmRequest : BProtocolTerminalRequestBase
    {
        internal ConfirmRequest(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
        }
    }
}
