/*
 * Talks to a payment terminal over a single TCP connection, using a five-second default for
 * connecting, sending and receiving. ProcessClientJob creates the TcpClient and disposes it once
 * the job ends, so Connect and all I/O must run inside that job. SendRequest and ReceiveResponse
 * also need ProcessNetworkStream around them, because it sets the shared networkStream field they
 * use. Sends are blocking stream writes returned as already-completed tasks. Each receive is a
 * single blocking read whose bytes become one response.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Responses.BProtocol;

namespace Velsara.Terminals.Clients.Network
{
    internal class BProtocolTcpTerminalClient : TcpOrUdpTerminalClientBase<IBProtocolRequest, BProtocolTerminalResponse, BProtocolResponseContainer>
    {
        /// <summary>
        /// Assigned only in ProcessClientJob; it is null before the first job and disposed once a
        /// job finishes.
        /// </summary>
        private TcpClient client;
        private NetworkStream networkStream;
        private const int DefaultConnectTimeout = 5000;
        private const int DefaultSendRequestTimeout = 5000;
        private const int DefaultReceiveResponseTimeout = 5000;

        /// <summary>
        /// Races the connect against a five-second delay. On timeout the pending connect keeps
        /// running, is handed to IgnoreErrorsUntilCompleted, and a TimeoutException is thrown.
        /// </summary>
        public override async Task Connect()
        {
            var connectTask = client.ConnectAsync(IpAddress, Port);
            var timeoutTask = Task.Delay(DefaultConnectTimeout);

            if ((await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false)) == timeoutTask)
            {
                connectTask.IgnoreErrorsUntilCompleted();
                throw new TimeoutException(Resources.Strings.SendRequestFailed);
            }
        }

        public override void CloseConnection()
        {
            client.Close();
        }

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.TcpClient;

        /// <summary>
        /// The client field is replaced on every call, and the using block disposes it when
        /// clientJob completes or throws.
        /// </summary>
        public override async Task ProcessClientJob(Func<Task> clientJob)
        {
            using (client = new TcpClient())
            {
                await clientJob().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// TcpClient.GetStream requires a connected client, so this must run after Connect within
        /// the same client job; the stream is disposed when streamJob ends.
        /// </summary>
        internal async Task ProcessNetworkStream(Func<Task> streamJob)
        {
            using (networkStream = client.GetStream())
            {
                await streamJob().ConfigureAwait(false);
            }
        }

        public override Task<BProtocolResponseContainer> ReceiveResponse()
        {
            return ReceiveResponse(DefaultReceiveResponseTimeout);
        }

        /// <summary>
        /// Makes one blocking read of at most ReceiveBufferSize bytes. Both a read timeout and a
        /// zero-byte read (the peer closed the connection) return the preset container, with
        /// Timeouted true and no response.
        /// </summary>
        public override Task<BProtocolResponseContainer> ReceiveResponse(int timeout)
        {
            var result = new BProtocolResponseContainer
            {
                Response = null,
                Timeouted = true
            };

            var readBuffer = new byte[client.ReceiveBufferSize];

            networkStream.ReadTimeout = timeout;

            int numberOfBytes;
            try
            {
                numberOfBytes = networkStream.Read(readBuffer, 0, readBuffer.Length);
            }
            catch (IOException ex) when ((ex.InnerException as SocketException)?.SocketErrorCode is SocketError.TimedOut or SocketError.WouldBlock)
            {
                // Read timeouts arrive as an IOException wrapping a SocketException. Only TimedOut
                // and WouldBlock are treated as a timeout here; any other IOException propagates
                // to the caller.
                return Task.FromResult(result);
            }

            if (numberOfBytes == 0)
            {
                return Task.FromResult(result);
            }

            // Only the bytes actually read are copied, so 12 bytes read into a larger buffer
            // produce a 12-byte response.
            var response = new BProtocolTerminalResponse(readBuffer.Take(numberOfBytes).ToArray(), PaymentTerminalType);

            LogResponse(response);

            result = new BProtocolResponseContainer
            {
                Response = response,
                Timeouted = false
            };

            return Task.FromResult(result);
        }

        public override Task<bool> SendRequest(IBProtocolRequest request, int timeout)
        {
            LogRequest(request);

            // The write blocks until it finishes or the timeout throws, so the returned task is
            // always already completed with true.
            networkStream.WriteTimeout = timeout;
            networkStream.Write(request.MessageData, 0, request.MessageDataInAscii.Length);

            return Task.FromResult(true);
        }

        public override Task<bool> SendRequest(IBProtocolRequest request)
        {
            return SendRequest(request, DefaultSendRequestTimeout);
        }
    }
}
