/*
 * Declares two client contracts. The first is common to every terminal client and covers setup,
 * terminal type and the logger. The second is for clients that connect, send, receive and close.
 * The request type parameter is contravariant, so a client for a broader request type can stand
 * where a narrower one is expected.
 */
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Clients.Network
{
    internal interface ITerminalClient<in TTerminalRequest, TTerminalResponse, TResponseContainer>
                where TTerminalRequest : IRequest
                where TTerminalResponse : ITerminalResponse
                where TResponseContainer : IResponseContainer<TTerminalResponse>
    {
        PaymentTerminalTypeEnum PaymentTerminalType { set; get; }

        void InitializeClient(ITerminalSettings terminalSettings);

        Action<IPaymentTerminalLogData> NetworkClientLogger { get; set; }
    }

    internal interface ITcpOrUdpTerminalClient<in TTerminalRequest, TTerminalResponse, TResponseContainer> where
                TTerminalRequest : IRequest
                where TTerminalResponse : ITerminalResponse
                where TResponseContainer : IResponseContainer<TTerminalResponse>
    {
        /// <summary>
        /// The work arrives as a delegate returning a Task, so the implementation decides how and
        /// when it runs.
        /// </summary>
        Task ProcessClientJob(Func<Task> clientJob);

        /// <summary>
        /// Each send and receive has one overload with a timeout and one without; this contract
        /// does not fix the timeout's unit.
        /// </summary>
        Task<bool> SendRequest(TTerminalRequest request, int timeout);

        Task<bool> SendRequest(TTerminalRequest request);

        Task<TResponseContainer> ReceiveResponse(int timeout);

        Task<TResponseContainer> ReceiveResponse();

        Task Connect();

        void CloseConnection();
    }
}
