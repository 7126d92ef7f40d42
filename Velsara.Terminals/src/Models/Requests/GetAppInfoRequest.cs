/*
 * Request whose data part holds only the app info transaction type; the header comes from the
 * given settings.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Requests
{
    class GetAppInfoRequest : BProtocolTerminalRequestBase
    {
        internal GetAppInfoRequest(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            Data = new GetAppInfoData();
        }
    }
}
