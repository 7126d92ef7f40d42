/*
 * Contract for a terminal transport: work runs through ProcessClientJob, and callers connect, send
 * typed requests and read ResponseContainer replies, with timeout overloads for sending and
 * receiving. The connection details come from InitializeClient.
 */
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.Network
{
    internal interface ITerminalNetworkClient<TTerminalRequest> where TTerminalRequest : ITerminalRequest
    {
        Task ProcessClientJob(Func<Task> clientJob);

        Task<bool> SendRequest(TTerminalRequest request, int timeout);

        Task<bool> SendRequest(TTerminalRequest request);

        Task<ResponseContainer> ReceiveResponse(int timeout);
        
        Task<ResponseContainer> ReceiveResponse();

        void Connect();

        void CloseConnection();

        void InitializeClient(ITerminalSettings terminalSettings);
    }
}
