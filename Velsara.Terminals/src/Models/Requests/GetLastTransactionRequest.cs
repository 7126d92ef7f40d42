/*
 * Request whose data part holds only the last-transaction type code; the header comes from the
 * given settings.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Requests
{
    class GetLastTransactionRequest : BProtocolTerminalRequestBase
    {
        internal GetLastTransactionRequest(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            Data = new GetLastTransactionData();
        }
    }
}
