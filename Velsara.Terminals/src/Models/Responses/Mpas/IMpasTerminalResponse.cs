/*
 * Contract for a loggable Mpas response. ProcessesResponse fills it from the raw response text and
 * the operation name, and the response then exposes the user message, log lines and a transaction
 * id.
 */
using System.Collections.Generic;
using Velsara.Common.Interfaces;
using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Interface for mpas response
    /// </summary>
    internal interface IMpasTerminalResponse : ILoggableResponse, ITerminalResponse
    {
        string ResponseMessageForUser { get; set; }
        List<string> LogMessage { get; set; } 
        string TransactionId { get; set; }
        void ProcessesResponse(string responseAsText, string operationName);
    }
}
