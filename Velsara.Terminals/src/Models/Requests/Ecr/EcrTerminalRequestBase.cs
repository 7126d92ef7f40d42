/*
 * Builds an ECR request frame and later checks a response header against it. PrepareRequestMessage
 * fills a header from the subclass's message type and transaction identifier and from the
 * caller-set counter. It then joins the header's ASCII form with the request data's ASCII form and
 * frames the result with STX, sequence number, ETX and a CRC. SequenceNumber,
 * MessageCounterForHeader and RequestData must be set first.
 * IsResponseHeaderValidWithRequestHeader reads RequestHeader, so it needs a prior
 * PrepareRequestMessage call.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Models.Datas.EcrProtocol.Request;
using Velsara.Terminals.Models.Headers.Ecr;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Utils;
using System;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal abstract class EcrTerminalRequestBase<TRequestData> : EcrTerminalMessageBase, IEcrTerminalRequest
        where TRequestData : RequestDataBase
    {
        /// <summary>
        /// Set by PrepareRequestMessage and kept so the response header can be compared with it.
        /// </summary>
        protected EcrRequestMessageHeader RequestHeader { get; private set; }

        public TRequestData RequestData { get; set; }

        /// <summary>
        /// The full frame to send. It stays null until PrepareRequestMessage first succeeds.
        /// </summary>
        public byte[] RequestMessageData { get; private set; }

        //Format of request source device(90 - terminal; 01 - cashier's station).
        private const string RequestSourceDeviceInAscii = "90";

        //Format of request destination device(01 - cashier's station).
        private const string RequestDestinationDeviceInAscii = "01";

        #region RequestLog

        public string MessageDataInAscii => RequestMessageData.ToAsciiString();

        public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Sent;

        #endregion

        /// <summary>
        /// Read only by the response header check, where IngenicoMoneta skips the test of the
        /// response message type.
        /// </summary>
        public PaymentTerminalTypeEnum PaymentTerminalType { get; set; }


        public bool PrepareRequestMessage()
        {
            try
            {
                // Flags are zero and the protocol version is fixed to "1". The response must
                // report the same version to pass the header check.
                RequestHeader = new EcrRequestMessageHeader
                {
                    EcrMessageType = EcrMessageType,
                    MessageFlags = 0,
                    MessageCounter = MessageCounterForHeader,
                    EcrDataHeaderMessageType = EcrDataHeaderMessageTypeEnum.Request,
                    SourceDevice = RequestSourceDeviceInAscii,
                    DestinationDevice = RequestDestinationDeviceInAscii,
                    ProtocolVersion = "1",
                    EcrTransactionIdentifier = EcrTransactionIdentifier,
                };

                var headerMessageInAscii = RequestHeader.GetMessageHeaderInAscii();
                var requestMessageDataInAscii = RequestData.GetRequestDataInAscii();

                RequestMessageData = PrepareRequestMessage(headerMessageInAscii, requestMessageDataInAscii);

                return true;
            }
            catch (Exception e)
            {
                // Any failure, a null RequestData included, is recorded in LogMessage and turned
                // into a false result instead of being thrown.
                LogMessage.Add($"{nameof(PrepareRequestMessage)}. {e.Message}");
            }

            return false;
        }

        public bool IsResponseHeaderValidWithRequestHeader(EcrResponseMessageHeader ecrResponseMessageHeader)
        {
            // Checks run in order and stop at the first mismatch, so only that mismatch is logged.
            // The result is true only if all checks pass.
            bool result = false;

            // The counters must be equal. The devices are compared crosswise below, because the
            // response's destination must be the request's source and the response's source the
            // request's destination.
            if (RequestHeader.MessageCounter != ecrResponseMessageHeader.MessageCounter)
            {
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math -  MessageCounter requestu {RequestHeader.MessageCounter}-{ecrResponseMessageHeader.MessageCounter}. ");

            }
            else if (RequestHeader.EcrTransactionIdentifier != ecrResponseMessageHeader.EcrTransactionIdentifier)
            {
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math -  TID requestu {RequestHeader.EcrTransactionIdentifier}-{ecrResponseMessageHeader.EcrTransactionIdentifier}. ");

            }
            else if (RequestHeader.SourceDevice != ecrResponseMessageHeader.DestinationDevice)
            {
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math -  SourceDevice requestu {RequestHeader.SourceDevice}-{ecrResponseMessageHeader.DestinationDevice}. ");

            }
            else if (RequestHeader.DestinationDevice != ecrResponseMessageHeader.SourceDevice)
            {
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math -  DestinationDevice requestu {RequestHeader.DestinationDevice}-{ecrResponseMessageHeader.SourceDevice}.");
            }
            else if (RequestHeader.ProtocolVersion != ecrResponseMessageHeader.ProtocolVersion)
            {
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math - DestinationDevice requestu {RequestHeader.ProtocolVersion}-{ecrResponseMessageHeader.ProtocolVersion}.");
            }
            else if (
                !PaymentTerminalType.In(PaymentTerminalTypeEnum.IngenicoMoneta) && !ecrResponseMessageHeader.EcrDataHeaderMessageType.In(EcrDataHeaderMessageTypeEnum.Response)
                )
            {
                // Reached only when the terminal type is not IngenicoMoneta and the response
                // message type is not Response. For IngenicoMoneta this check never fails.
                LogMessage.Add($"{nameof(IsResponseHeaderValidWithRequestHeader)} - Does not math - EcrDataHeaderMessageType {ecrResponseMessageHeader.EcrDataHeaderMessageType}.");
            }
            else
            {
                result = true;
            }

            return result;
        }

        private byte[] PrepareRequestMessage(string headerInAscii, string dataInAscii)
        {
            // The frame is STX, the sequence number, the ASCII header and data, ETX, then two CRC
            // bytes, so it is five bytes longer than the ASCII text.
            var asciiBytes = (headerInAscii + dataInAscii).ToAsciiBytes();

            // The CRC input is the sequence number, the ASCII text and ETX, without STX or the CRC
            // itself. For 30 ASCII bytes, the CRC input is 32 bytes and the sent frame 35 bytes.
            var messageAndSnLength = asciiBytes.Length + 2;
            var messageAndSnBytes = new byte[messageAndSnLength];

            var bytesForSend = new byte[asciiBytes.Length + 5];

            asciiBytes.CopyTo(messageAndSnBytes, 1);
            messageAndSnBytes[0] = SequenceNumber;
            messageAndSnBytes[messageAndSnBytes.Length - 1] = StandardControlBytes.ControlByteEtx;

            var (lSideByte, pSideByte) = ComputeCrcValue(messageAndSnBytes);

            // Copying at offset 2 leaves index 0 for STX and index 1 for the sequence number. ETX
            // goes at length minus 3, ahead of the two CRC bytes in the order ComputeCrcValue
            // returns them.
            asciiBytes.CopyTo(bytesForSend, 2);
            bytesForSend[0] = StandardControlBytes.ControlByteStx;
            bytesForSend[1] = SequenceNumber;
            bytesForSend[bytesForSend.Length - 3] = StandardControlBytes.ControlByteEtx;

            bytesForSend[bytesForSend.Length - 2] = lSideByte;
            bytesForSend[bytesForSend.Length - 1] = pSideByte;

            return bytesForSend;
        }

        public List<string> LogMessage { get; set; } = new List<string>();
    }
}
