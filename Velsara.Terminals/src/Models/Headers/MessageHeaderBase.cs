/*
 * Common header fields and their fixed-order text form, used by both requests and responses.
 * Subclasses decide how the data length is formatted before padding.
 */
using System;
using Velsara.Terminals.Extensions;

namespace Velsara.Terminals.Models.Headers
{
    abstract class MessageHeaderBase
    {
        internal char ProtocolId { get; set; }

        internal char MessageNumber { get; set; }

        /// <summary>
        /// Protocol id followed by message number; for example 'B' and '2' give "B2".
        /// </summary>
        internal string ProtocolType => new string(new[] {ProtocolId, MessageNumber});

        internal string ProtocolVersion { get; set; }

        internal string TerminalId { get; set; }

        internal DateTime TransactionTime { get; set; }

        protected const string TransactionTimeFormat = "yyMMddHHmmss";

        internal string Flag { get; set; }

        internal int DataPartLength { get; set; }

        internal abstract string DataPartLengthStr { get; }

        protected const char DataPartLengthLeftPadChar = '0';

        internal string Crc { get; set; }

        /// <summary>
        /// Order is type, version, terminal id, time as yyMMddHHmmss, flag, length padded to four
        /// characters with '0', then CRC. A length formatted as "14" appears as "0014"; PadLeft
        /// never shortens a longer value.
        /// </summary>
        public override string ToString()
        {
            return ProtocolType + ProtocolVersion + TerminalId + TransactionTime.ToString(TransactionTimeFormat) + Flag + DataPartLengthStr.PadLeft(4, DataPartLengthLeftPadChar) + Crc;
        }

        internal byte[] ToAsciiBytes()
        {
            return TerminalExtensions.ToAsciiBytes(ToString());
        }
    }
}
