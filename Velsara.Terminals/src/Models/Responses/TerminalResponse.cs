/*
 * Parses one framed response. It checks the frame bytes, splits off the fixed 36-byte header,
 * classifies the response by message number and, when bytes follow the header, parses the data
 * fields. From the data it derives ResponseCode, a Success flag and the server message text.
 * Success stays null when there is no data part or no response code field, so callers must tell
 * null apart from false.
 */
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Models.DataFields;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Responses
{
    class TerminalResponse
    {
        byte[] RawResponse { get; }
        byte[] RawHeader { get; }
        byte[] RawData { get; }

        internal ResponseHeader Header { get; set; }

        internal ResponseData Data { get; private set; }

        internal ResponseTypeEnum Type { get; set; }

        internal bool? Success { get; set; }

        internal string ResponseCode { get; set; }

        internal string ServerResponse { get; set; }

        /// <summary>
        /// Leaves every property unset; only the parsing constructor fills them.
        /// </summary>
        internal TerminalResponse()
        {

        }

        internal TerminalResponse(byte[] responseBuffer)
        {
            // The buffer must start with 2 and end with 3, the values of MessageBegin and
            // MessageEnd. Anything else, including an empty buffer, throws TerminalException.
            if (responseBuffer.Length == 0 || responseBuffer[0] != 2 || responseBuffer.Last() != 3)
            {
                throw new TerminalException("Invalid response content!");
            }
            // Drops the two frame bytes; 36 is the header length. The header is parsed before the
            // type is set because SetResponseType reads it.
            RawResponse = responseBuffer.SubArray(1, responseBuffer.Length - 2);
            RawHeader = RawResponse.SubArray(0, 36);
            ParseHeader(RawHeader);
            SetResponseType(Header);
            // A header-only response leaves Data, ResponseCode and Success unset.
            if (RawResponse.Length > 36)
            {
                RawData = RawResponse.SubArray(36, RawResponse.Length - 36);
                ParseData(RawData);
            }
        }

        private void ParseHeader(byte[] rawHeader)
        {
            Header = new ResponseHeader(rawHeader);
        }

        private void ParseData(byte[] rawData)
        {
            Data = new ResponseData(rawData);

            if (Data.DataFields.FirstOrDefault(i => i is ResponseCodeField) is ResponseCodeField responseCodeField)
            {
                ResponseCode = responseCodeField.ResponseCode;
                // Any code beginning with "00" counts as success, for example "00" or "000"; every
                // other code is a failure.
                if (ResponseCode.StartsWith("00"))
                {
                    Success = true;
                }
                else
                {
                    Success = false;
                }

                if (Data.DataFields.FirstOrDefault(i => i is ServerMessageField) is ServerMessageField serverMessageField)
                {
                    // Codes starting with a minus sign take the Latin-2 decoding of the message,
                    // which is null if that decoding failed. Other codes take the ASCII text.
                    if (ResponseCode.StartsWith("-"))
                    {
                        ServerResponse = serverMessageField.ServerMessageLatin2;
                    }
                    else
                    {
                        ServerResponse = serverMessageField.ServerMessage;
                    }
                }
            }
        }

        private void SetResponseType(ResponseHeader header)
        {
            // Message number '0' is an activity confirmation and '2' a transaction result. Other
            // values throw, so the data part is never parsed for them.
            switch (header.MessageNumber)
            {
                case '0':
                    Type = ResponseTypeEnum.ActivityConfirmation;
                    break;
                case '2':
                    Type = ResponseTypeEnum.TransactionResult;
                    break;
                default:
                    throw new TerminalException("Unknown response type!");
            }
        }
    }
}
