/*
 * Runs a byte-framed ECR exchange with a payment terminal over TCP. IsConnectConfirmed waits for
 * an ENQ byte. A request counts as delivered only when the terminal answers ACK followed by the
 * request's sequence number. A reply frame is read byte by byte up to its ETX trailer and then
 * answered with ACK plus its number, or with NAK if parsing fails. ProcessClientJob owns the
 * TcpClient and ProcessNetworkStream owns the shared stream, so these calls run inside both, after
 * Connect. A terminal NAK on send, or a failed parse on receive, leads to at most two repeats,
 * while the generic send and receive overloads throw NotSupportedException.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Ecr;
using Velsara.Terminals.Models.Requests.Ecr.RequestResults;
using Velsara.Terminals.Models.Responses.Ecr;
using Velsara.Terminals.Resources;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.Network
{
    internal class EcrTcpTerminalClient : TcpOrUdpTerminalClientBase<IEcrTerminalRequest, EcrTerminalResponseBase, EcrResponseContainer>
    {
        private TcpClient client;
        private NetworkStream networkStream;

        private const int DefaultConnectTimeout = 5000;
        /// <summary>
        /// ReadTimeout applies to each read call, so during the byte-by-byte reply loop every
        /// single byte may take up to 60 s.
        /// </summary>
        private const int TimeoutReceiveResponse = 60 * 1000;
        private const int TimeoutSendRequest = 2 * 1000;
        /// <summary>
        /// 1.5 s wait for the ENQ byte in IsConnectConfirmed. The 500 ms below applies to each of
        /// the two bytes ACK and NUM after a send.
        /// </summary>
        private const int TimeoutEnq = (int)(1.5 * 1000);
        private const int TimeoutAck = 500;

        /// <summary>
        /// Fixed-size staging buffer for one reply frame; the bytes are later copied into an array
        /// of the exact received length.
        /// </summary>
        private const int MaxLengthReadBuffer = 65536;

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.TcpClient;

        public override async Task ProcessClientJob(Func<Task> clientJob)
        {
            using (client = new TcpClient())
            {
                await clientJob().ConfigureAwait(false);
                // Close is reached only if the job completes without throwing; the end of the
                // using block disposes the client in either case.
                client.Close();
            }
        }

        public override async Task Connect()
        {
            var connectTask = client.ConnectAsync(IpAddress, Port);
            var timeoutTask = Task.Delay(DefaultConnectTimeout);

            if ((await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false)) == timeoutTask)
            {
                connectTask.IgnoreErrorsUntilCompleted();
                throw new TimeoutException(Strings.SendRequestFailed);
            }
        }

        public async Task ProcessNetworkStream(Func<Task> streamJob)
        {
            using (networkStream = client.GetStream())
            {
                await streamJob().ConfigureAwait(false);
                networkStream.Close();
            }
        }

        public override void CloseConnection()
        {
            client.Close();
        }

        /// <summary>
        /// This protocol is driven through SendRequest(request) and ReceiveAndVerifyResponse, so
        /// the generic receive and timed-send overloads are rejected.
        /// </summary>
        public override Task<EcrResponseContainer> ReceiveResponse(int timeout)
        {
            throw new NotSupportedException();
        }

        public override Task<EcrResponseContainer> ReceiveResponse()
        {
            throw new NotSupportedException();
        }

        public override Task<bool> SendRequest(IEcrTerminalRequest request, int timeout)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Makes up to three attempts, retrying only when the previous attempt saw NAK. A timeout,
        /// EOT, unexpected byte or mismatched number ends the sequence at once. For example, NAK,
        /// NAK, then ACK+NUM returns true, while three NAKs return false.
        /// </summary>
        public override async Task<bool> SendRequest(IEcrTerminalRequest request)
        {
            var result = await SendRequestInternal(request);

            if (result.ReceivedNak)
            {
                result = await SendRequestInternal(request);
            }

            if (result.ReceivedNak)
            {
                result = await SendRequestInternal(request);
            }

            return result.IsSentSuccessfully;
        }

        /// <summary>
        /// Does not throw. Write failures, read timeouts and unexpected bytes are all added to the
        /// request's log and returned as IsSentSuccessfully false.
        /// </summary>
        private Task<EcrTerminalRequestResult> SendRequestInternal(IEcrTerminalRequest request)
        {
            var result = new EcrTerminalRequestResult
            {
                IsSentSuccessfully = false,
                ReceivedNak = false
            };

            try
            {
                LogRequest(request);

                // Send initialized (request) message data.
                networkStream.WriteTimeout = TimeoutSendRequest;
                networkStream.Write(request.RequestMessageData, 0, request.RequestMessageData.Length);

                // Read the first response data - ACK + NUM or EOT or NAK.
                var responseBufferFirst = new byte[1];
                var responseBufferSecond = new byte[1];

                networkStream.ReadTimeout = TimeoutAck;

                // A read timeout throws here and is caught below as a send failure. The zero-byte
                // branch is reached only when the terminal has closed the connection.
                if (networkStream.Read(responseBufferFirst, 0, 1) == 1)
                {
                    if (responseBufferFirst[0] == StandardControlBytes.ControlByteAck)
                    {
                        if (networkStream.Read(responseBufferSecond, 0, 1) == 1)
                        {
                            // The second byte must equal the request's sequence number; for
                            // example, request NUM 7 needs ACK followed by 0x07.
                            if (request.SequenceNumber == responseBufferSecond[0])
                            {
                                result.IsSentSuccessfully = true;
                                return Task.FromResult(result);
                            }

                            request.LogMessage.Add($"{nameof(SendRequestInternal)}() - Request NUM '{request.SequenceNumber}' does not match  confirmation NUM '{responseBufferSecond[0]}'");
                        }
                        else
                        {
                            request.LogMessage.Add($"{nameof(SendRequestInternal)}() - He did not read the second byte after the ACK.");
                        }
                    }
                    else if (responseBufferFirst[0] == StandardControlBytes.ControlByteEot)
                    {
                        request.LogMessage.Add($"{nameof(SendRequestInternal)}() - the terminal send 0x04 EOT and requested the termination of the connection.");
                    }
                    else if (responseBufferFirst[0] == StandardControlBytes.ControlByteNak)
                    {
                        result.ReceivedNak = true;
                        request.LogMessage.Add($"{nameof(SendRequestInternal)}() - the terminal send 0x15 NAK and requires you to resend the message.");
                    }
                    else
                    {
                        request.LogMessage.Add($"{nameof(SendRequestInternal)}() - the terminal send unexpected byte '{responseBufferFirst[0]}'.");
                    }
                }
                else
                {
                    request.LogMessage.Add($"{nameof(SendRequestInternal)}() - 0 byte read after send request, timeout '{TimeoutAck}'.");
                }
            }
            catch (Exception exception)
            {
                request.LogMessage.Add($"{nameof(SendRequestInternal)}() - Failed to send request. " + exception.Message);
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Reads a reply into the given response. If the previous attempt ended with a NAK because
        /// parsing failed, it reads again, up to two more times.
        /// </summary>
        public EcrResponseContainer ReceiveAndVerifyResponse(EcrTerminalResponseBase response, IEcrTerminalRequest request)
        {
            var result = ReceiveAndVerifyResponseInternal(response, request);

            if (result.IsResponseNeedReadAgain)
            {
                result = ReceiveAndVerifyResponseInternal(response, request);
            }

            if (result.IsResponseNeedReadAgain)
            {
                result = ReceiveAndVerifyResponseInternal(response, request);
            }

            return result;
        }

        /// <summary>
        /// Returns a container holding the supplied response on normal paths. Any exception is
        /// turned into a fresh error container instead of being thrown.
        /// </summary>
        private EcrResponseContainer ReceiveAndVerifyResponseInternal(EcrTerminalResponseBase response, IEcrTerminalRequest request)
        {
            var timeouted = false;

            try
            {
                var result = new EcrResponseContainer
                {
                    Response = response
                };

                var receivedBytes = 0;
                var buffer = new byte[MaxLengthReadBuffer];

                timeouted = true;
                networkStream.ReadTimeout = TimeoutReceiveResponse;

                // Read data from the terminal to memory.
                // If the terminal does not receive ACK, it sends the entire message again.
                // Reads from memory and checks the checksum of the message.
                // If it does not match the calculated one, it sends a NAK and read input data cycle begins from beginning.
                // If controlled ETX == 0x03 that marked as end of message.
                // If the previous byte is DLE == 0x10, then 0x03 is not an ETX, but part of the message (balance note in the bank account number).
                // Incorrect (incomplete or not at all) answer the first time the terminal sends an EOT and closes the connection.

                do
                {
                    // ReadByte returns -1 once the terminal closes the connection, which ends the
                    // frame early with whatever bytes have arrived.
                    var receivedByte = networkStream.ReadByte();

                    if (receivedByte == -1)
                    {
                        break;
                    }

                    // The loop stops only when at least HeaderAndControlBytesLength bytes have
                    // arrived and the third-last byte is an ETX not preceded by DLE, so a frame
                    // ends with ETX plus two more bytes. A tail of 0x10 0x03 x y keeps reading,
                    // while 0x41 0x03 x y stops.
                    buffer[receivedBytes++] = (byte)receivedByte;
                }
                while (receivedBytes < result.Response.HeaderAndControlBytesLength || buffer[receivedBytes - 3] != StandardControlBytes.ControlByteEtx || buffer[receivedBytes - 4] == StandardControlBytes.ControlByteDle);

                timeouted = false;

                // Zero bytes means the stream closed before any data arrived; the supplied
                // response is returned without the retry flag.
                if (receivedBytes == 0)
                {
                    result.Response.LogMessage.Add($"{nameof(ReceiveAndVerifyResponseInternal)}() - 0 byte read from the response, timeout '{TimeoutReceiveResponse}'.");
                }
                else if (receivedBytes == 1 && buffer[0] == StandardControlBytes.ControlByteEot)
                {
                    result.Response.LogMessage.Add($"{nameof(ReceiveAndVerifyResponseInternal)} - the terminal send 0x04 EOT and requested the termination of the connection.");
                }
                else
                {
                    var content = new byte[receivedBytes];
                    // A simple and faster conversion of the array into another. See http://stackoverflow.com/questions/415291/best-way-to-combine-two-or-more-byte-arrays-in-c-sharp
                    Buffer.BlockCopy(buffer, 0, content, 0, content.Length);

                    // ParseResponse fills the supplied response object in place, so later attempts
                    // reuse the same instance.
                    var parseResult = result.Response.ParseResponse(content, request, PaymentTerminalType);

                    // This is copied before the parse outcome is checked, so the reversal flag is
                    // kept for both the ACK and the NAK paths.
                    result.IsNeedReversalTransaction = result.Response.IsNeedReversalTransaction;

                    if (parseResult)
                    {
                        // Send ACK + NUMBER.
                        networkStream.WriteByte(StandardControlBytes.ControlByteAck);
                        // The acknowledgement echoes the sequence number that ParseResponse read
                        // from the reply.
                        networkStream.WriteByte(result.Response.SequenceNumber);

                        LogResponse(result.Response);
                    }
                    else
                    {
                        // Send NAK.
                        networkStream.WriteByte(StandardControlBytes.ControlByteNak);

                        // Signals ReceiveAndVerifyResponse to read again; the next attempt starts
                        // with a fresh, empty buffer.
                        result.IsResponseNeedReadAgain = true;

                        return result;
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                // A read timeout shows as an IOException wrapping SocketException TimedOut (or
                // WouldBlock); it counts as a timeout only if it came from the read loop.
                var readTimeoutExceptionOccurred = exception.InnerException is SocketException socketException && (socketException.SocketErrorCode == SocketError.TimedOut || socketException.SocketErrorCode == SocketError.WouldBlock) && timeouted;
                // Any failure, including parse or ACK/NAK write errors, becomes an error
                // container. The timeout flag chooses the user message.
                return CreateEcrResponseContainerWithError("Failed to process response from terminal: " + exception.Message + exception.StackTrace, readTimeoutExceptionOccurred);
            }
        }

        /// <summary>
        /// Returns false before ProcessClientJob has created a client. TcpClient.Connected reflects
        /// the state as of the last socket operation, not a live probe.
        /// </summary>
        public bool IsTcpClientConnected()
        {
            return client?.Connected ?? false;
        }

        /// <summary>
        /// Waits 1.5 s for one byte. ENQ confirms the connection, while EOT or any other byte
        /// returns an error. A read timeout or closed stream is also returned as an error rather
        /// than thrown.
        /// </summary>
        public CommonOperationResult<bool> IsConnectConfirmed()
        {
            try
            {
                var responseBuffer = new byte[1];

                networkStream.ReadTimeout = TimeoutEnq;

                if (networkStream.Read(responseBuffer, 0, 1) == 1)
                {
                    if (responseBuffer[0] == StandardControlBytes.ControlByteEnq)
                    {
                        return CommonOperationResult.Ok(true);
                    }

                    if (responseBuffer[0] == StandardControlBytes.ControlByteEot)
                    {
                        return CommonOperationResult.Error<bool>($"{nameof(IsConnectConfirmed)} - the terminal send 0x04 EOT and requested the termination of the connection.");
                    }

                    return CommonOperationResult.Error<bool>($"{nameof(IsConnectConfirmed)} - the terminal send unexpected byte '{responseBuffer[0]}'");
                }

                return CommonOperationResult.Error<bool>($"{nameof(IsConnectConfirmed)} - failed to load 0x05 ENQ into timeout '{TimeoutEnq}'.");
            }
            catch (Exception exception)
            {
                return CommonOperationResult.Error<bool>($"{nameof(IsConnectConfirmed)} -  connection test failed: {exception.Message}{exception.StackTrace}");
            }
        }

        /// <summary>
        /// Always produces a failed status response with IsNeedReversalTransaction set. The user
        /// message depends on whether the failure was a read timeout.
        /// </summary>
        private EcrResponseContainer CreateEcrResponseContainerWithError(string logMessage, bool timeouted)
        {
            var result = new EcrResponseContainer();

            result.Response = new EcrStatusInformationTerminalResponse
            {
                Success = false,
                ResponseMessageForUser = timeouted ? Strings.FailedToReadResponseFromTerminalInGivenTimeInterval : Strings.FailedToReadResponseFromTerminal,
            };

            result.Timeouted = timeouted;
            result.IsNeedReversalTransaction = true;
            result.Response.LogMessage.Add($"{nameof(ReceiveAndVerifyResponseInternal)}() - " + logMessage);

            return result;
        }
    }
}
