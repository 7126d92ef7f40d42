/*
 * Contract for a Gsa request sent over HTTP. Each request names its API function and path and
 * supplies its body as StringContent.
 */
using System.Net.Http;
using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    /// <summary>
    /// Interface for all gsa requests
    /// </summary>
    internal interface IGsaTerminalRequest : IRequest, ILoggableRequest
    {
        string ApiFunctionName { get; }
        string ApiPath { get; }
        StringContent GetStringContent();
    }
}
