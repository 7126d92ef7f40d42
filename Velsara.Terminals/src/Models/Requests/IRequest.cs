/*
 * Base contract giving every request a settable list of log messages. A separate contract covers
 * requests that can match a B protocol response for a transaction type.
 */
using System.Collections.Generic;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Responses.BProtocol;

namespace Velsara.Terminals.Models.Requests
{
    internal interface IRequest
    {
        List<string> LogMessage { get; set; }
    }

    internal interface IRequestComparableWithResponse
    {
        bool MatchWithResponse(BProtocolTerminalResponse response, TransactionTypeEnum transactionType);
    }
}
