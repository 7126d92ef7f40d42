/*
 * Exchanges payment-terminal messages over UDP by wrapping the Begin/End socket calls in tasks.
 * Each send or receive creates a state object whose TaskCompletionSource is completed by the
 * matching callback, and the caller races that task against a delay. ProcessClientJob owns the
 * UdpClient, which is bound to a local port equal to the terminal Port, so Connect and all I/O
 * must run inside that job. When a receive times out, its state is flagged so that a late datagram
 * is neither turned into a response nor logged.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Utils;
using ResponseStateContainer = Velsara.Terminals.Models.Responses.ResponseStateContainer;

namespace Velsara.Terminals.Clients.Network
{
    internal class BProtocolUdpTerminalClient : TcpOrUdpTerminalClientBase<IBProtocolRequest, BProtocolTerminalResponse, BProtocolResponseContainer>
    {
        private UdpClient client;
        private const int DefaultSendRequestTimeout = 5000;
        private const int DefaultReceiveResponseTimeout = 5000;

        public override Task Connect()
        {
            // UdpClient.Connect only fixes the default remote endpoint and exchanges no packets,
            // so this returns at once.
            client.Connect(IpEndPoint);

            return Task.CompletedTask;
        }

        public override void CloseConnection()
        {
            client.Close();
        }

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.UdpClient;

        public override async Task ProcessClientJob(Func<Task> clientJob)
        {
            // The socket binds locally to the same number as the remote Port and is disposed when
            // the job ends.
            using (client = new UdpClient(Port))
            {
                await clientJob().ConfigureAwait(false);
            }
        }

        public override Task<bool> SendRequest(IBProtocolRequest request)
        {
            return SendRequest(request, DefaultSendRequestTimeout);
        }

        /// <summary>
        /// Returns true when the send task finishes before the delay and false otherwise. A
        /// timed-out send is not cancelled; only its later errors are observed.
        /// </summary>
        public override async Task<bool> SendRequest(IBProtocolRequest request, int timeout)
        {
            LogRequest(request);

            // The state object carries the client into RequestCallback and exposes the task that
            // the callback completes.
            var stateObject = new RequestStateContainer(client);

            client.BeginSend(request.MessageData, request.MessageDataInAscii.Length, RequestCallback, stateObject);

            var timeoutTask = Task.Delay(timeout);
            var sendTask = stateObject.TaskCompletionSource.Task;

            var taskResult = await Task.WhenAny(sendTask, timeoutTask).ConfigureAwait(false);

            if (taskResult == timeoutTask)
            {
                sendTask.IgnoreErrorsUntilCompleted();
            }

            return taskResult == sendTask;
        }

        public override Task<BProtocolResponseContainer> ReceiveResponse()
        {
            return ReceiveResponse(DefaultReceiveResponseTimeout);
        }

        /// <summary>
        /// If the receive task finishes first and is faulted, its AggregateException is rethrown.
        /// If it succeeds, the response built by ResponseCallback is returned. On timeout the
        /// preset container comes back with Timeouted true.
        /// </summary>
        public override async Task<BProtocolResponseContainer> ReceiveResponse(int timeout)
        {
            var responseContainer = new BProtocolResponseContainer
            {
                Response = null,
                Timeouted = true
            };

            var stateObject = new ResponseStateContainer(client);

            client.BeginReceive(ResponseCallback, stateObject);

            var timeoutTask = Task.Delay(timeout);
            var sendTask = stateObject.TaskCompletionSource.Task;

            var taskResult = await Task.WhenAny(sendTask, timeoutTask).ConfigureAwait(false);

            if (taskResult == sendTask)
            {
                if (taskResult.IsFaulted)
                {
                    if (taskResult.Exception != null)
                    {
                        // Throws the wrapping AggregateException itself, so callers see the socket
                        // error as its inner exception.
                        throw taskResult.Exception;
                    }
                }

                responseContainer = new BProtocolResponseContainer
                {
                    Response = stateObject.Response,
                    Timeouted = false
                };
            }
            else
            {
                // Setting this before returning makes a datagram that still arrives later skip
                // response creation and logging in ResponseCallback.
                stateObject.Timeouted = true;
                sendTask.IgnoreErrorsUntilCompleted();
            }

            return responseContainer;
        }

        private void RequestCallback(IAsyncResult ar)
        {
            var state = (RequestStateContainer)ar.AsyncState;

            try
            {
                // EndSend returns the number of bytes sent, which is stored on the state; socket
                // errors thrown here fault the task instead of escaping the callback.
                state.BytesSent = state.Client.EndSend(ar);

                // signal that the send is complete
                state.TaskCompletionSource.TrySetResult(null);
            }
            catch (Exception e)
            {
                state.TaskCompletionSource.TrySetException(e);
            }
        }

        private void ResponseCallback(IAsyncResult ar)
        {
            var state = (ResponseStateContainer)ar.AsyncState;

            try
            {
                // process the read of all available data from the socket into memory buffer
                var readBuffer = state.Client.EndReceive(ar, ref IpEndPoint);

                // EndReceive has just overwritten IpEndPoint with the sender's endpoint. Datagrams
                // that arrive after ReceiveResponse has given up are dropped here.
                if (!state.Timeouted)
                {
                    state.Response = new BProtocolTerminalResponse(readBuffer, PaymentTerminalType);
                    LogResponse(state.Response);
                }

                // signal that the read is complete
                state.TaskCompletionSource.TrySetResult(null);
            }
            catch (Exception e)
            {
                // TrySetException does not throw if the task is already completed. A waiting
                // ReceiveResponse sees the fault and rethrows it.
                state.TaskCompletionSource.TrySetException(e);
            }
        }
    }
}
