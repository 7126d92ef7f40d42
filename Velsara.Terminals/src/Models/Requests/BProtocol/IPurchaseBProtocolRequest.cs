/*
 * Contract for a B protocol purchase request. Initialize sets it up from header settings and
 * purchase terminal data, and the request can also be matched against a terminal response.
 */
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Datas.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal interface IPurchaseBProtocolRequest : IBProtocolRequest, IRequestComparableWithResponse
    {
        void Initialize(TransactionHeaderSettings transactionHeaderSettings, IPurchaseTerminalData purchaseTerminalData);
        RequestData RequestData { get; }
    }
}
