/*
 * Request whose data part holds only the passivate type code; the header comes from the given
 * settings.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Requests
{
    class PassivateRequest : BProtocolTerminalRequestBase
    {
        internal PassivateRequest(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            Data = new PassivateData();
        }
    }
}
