/*
 * Contract for a loggable Gsa response. ProcessesResponse fills it from the HTTP status code, the
 * response text and the request's API function name, and the response then exposes a user message
 * and log lines.
 */
using System.Collections.Generic;
using System.Net;
using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Responses.Gsa
{
    /// <summary>
    /// Interface for gsa response
    /// </summary>
    internal interface IGsaTerminalResponse : ILoggableResponse, ITerminalResponse
    {
        string ResponseMessageForUser { get; set; }
        List<string> LogMessage { get; set; }
        void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName);
    }
}
