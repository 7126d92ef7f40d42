/*
 * Contract for an Mpas request with a settable transaction id and an operation name.
 * GetDataForSend returns the string payload.
 */
using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    /// <summary>
    /// Interface for mpas request
    /// </summary>
    internal interface IMpasTerminalRequest : IRequest, ILoggableRequest
    {
        string TransactionId { get; set; }
        string OperationName { get; }
        string GetDataForSend();
    }
}
