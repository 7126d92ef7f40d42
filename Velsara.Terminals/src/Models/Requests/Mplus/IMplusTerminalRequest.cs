/*
 * Contract for an Mplus request with an operation name, a URI function name and a settable
 * transaction id. GetDataForSend returns the string payload.
 */
using System.Net.Http;
using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Requests.Mplus
{
    /// <summary>
    /// Interface for mplus request
    /// </summary>
    internal interface IMplusTerminalRequest : IRequest, ILoggableRequest
    {
        string OperationName { get; }
        string UriFunctionName { get; }
        string TransactionId { get; set; }
        string GetDataForSend();
    }
}
