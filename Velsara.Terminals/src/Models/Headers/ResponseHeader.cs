/*
 * Reads a response header from fixed offsets: one byte each for protocol id and message number,
 * then 2, 8, 12, 4, 4 and 4 bytes, 36 in total.
 */
using System;
using System.Globalization;
using Velsara.Common.Extensions;
using Velsara.Terminals.Extensions;

namespace Velsara.Terminals.Models.Headers
{
    class ResponseHeader : MessageHeaderBase
    {
        internal ResponseHeader(byte[] data)
        {
            var offset = 0;
            ProtocolId = data.SubArray(offset, 1).ToAsciiString()[0];
            offset += 1;
            MessageNumber = data.SubArray(offset, 1).ToAsciiString()[0];
            offset += 1;
            ProtocolVersion = data.SubArray(offset, 2).ToAsciiString();
            offset += 2;
            TerminalId = data.SubArray(offset, 8).ToAsciiString();
            offset += 8;
            var datetimeString = data.SubArray(offset, 12).ToAsciiString();
            offset += 12;
            // A time that does not match the format leaves TransactionTime at DateTime's default
            // value instead of throwing.
            var ok = DateTime.TryParseExact(datetimeString, TransactionTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var datetime);
            TransactionTime = datetime;
            Flag = data.SubArray(offset, 4).ToAsciiString();
            offset += 4;
            // "0014" trims to "14" and gives 14. "0000" trims to an empty string, fails to parse
            // and yields 0, which is the same result.
            int.TryParse(data.SubArray(offset, 4).ToAsciiString().TrimStart(DataPartLengthLeftPadChar), out var dataPartLength);
            DataPartLength = dataPartLength;
            offset += 4;
            Crc = data.SubArray(offset, 4).ToAsciiString();
        }

        /// <summary>
        /// Left unpadded here, because ToString adds the zero padding.
        /// </summary>
        internal override string DataPartLengthStr => DataPartLength.ToString();
    }
}
