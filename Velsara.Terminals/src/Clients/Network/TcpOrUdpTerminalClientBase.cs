/*
 * Joins the shared terminal-client base with the connection contract and declares every member of
 * that contract abstract, so each subclass must supply the whole transport.
 */
using System.Threading.Tasks;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Clients.Network
{
    /// <summary>
    /// Base for clients with an explicit connect, send, receive and close cycle; each subclass
    /// supplies the transport.
    /// </summary>
    internal abstract class TcpOrUdpTerminalClientBase<TTerminalRequest, TTerminalResponse, TResponseContainer> : TerminalClientBase<TTerminalRequest, TTerminalResponse, TResponseContainer>, ITcpOrUdpTerminalClient<TTerminalRequest, TTerminalResponse, TResponseContainer>
                where TTerminalRequest : IRequest
                where TTerminalResponse : ITerminalResponse
                where TResponseContainer : IResponseContainer<TTerminalResponse>
    {
        /// <summary>
        /// The job arrives as a delegate, so the implementation decides when it runs and is
        /// awaited.
        /// </summary>
        public abstract Task ProcessClientJob(System.Func<Task> clientJob);

        /// <summary>
        /// The bool result reports whether sending succeeded, and the implementation sets the
        /// timeout's unit.
        /// </summary>
        public abstract Task<bool> SendRequest(TTerminalRequest request, int timeout);
        public abstract Task<bool> SendRequest(TTerminalRequest request);

        /// <summary>
        /// Returns the reply inside the container type rather than as a bare response.
        /// </summary>
        public abstract Task<TResponseContainer> ReceiveResponse(int timeout);
        public abstract Task<TResponseContainer> ReceiveResponse();

        public abstract Task Connect();
        /// <summary>
        /// Synchronous, unlike Connect, so callers close without awaiting.
        /// </summary>
        public abstract void CloseConnection();
    }
}
