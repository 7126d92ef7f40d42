/*
 * Builds and parses the fixed-width ASCII header of the B protocol. A request starts from defaults
 * taken from TransactionHeaderSettings; callers then set the data length and the CRC from the data
 * part, and ToString or ToAsciiBytes joins the fields. SetCrc must run before ToString, because
 * the CRC text is padded there. A response cuts the same fields out of a received byte array at
 * fixed offsets. The transaction subclass adds the message number, which the base request leaves
 * unset.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;
using System;
using System.Globalization;

namespace Velsara.Terminals.Models.Headers.BProtocol
{
    internal abstract class MessageHeaderBProtocolBase
    {
        protected const string TransactionTimeFormat = "yyMMddHHmmss";
        protected const char DataPartLengthLeftPadChar = '0';

        internal char ProtocolId { get; set; }
        internal char MessageNumber { get; set; }
        internal string ProtocolType => new string(new[] { ProtocolId, MessageNumber });
        internal string ProtocolVersion { get; set; }
        internal string TerminalId { get; set; }
        internal DateTime TransactionTime { get; set; }
        internal string Flag { get; set; }
        internal int DataPartLength { get; set; }
        /// <summary>
        /// Uppercase hex with no padding, e.g. 179 gives B3; ToString pads it.
        /// </summary>
        internal string DataPartLengthStr => DataPartLength.ToString("X");
        internal string Crc { get; set; }

        /// <returns>Sestavena hlavicka jako string ze vsech jeji casti</returns>
        public override string ToString()
        {
            // The field order is fixed: two protocol characters, version, terminal id, the
            // 12-digit yyMMddHHmmss time and the flag, then the length and the CRC, each
            // left-padded with 0 to four characters. PadLeft never truncates, so a length above
            // FFFF would widen the header.
            string messageHeader = ProtocolType +
                                   ProtocolVersion +
                                   TerminalId +
                                   TransactionTime.ToString(TransactionTimeFormat) +
                                   Flag +
                                   DataPartLengthStr.PadLeft(4, DataPartLengthLeftPadChar) +  //4 je fixne dat, jinde se s tim nepracuje - v editboxu bude 00b3 a nikoliv jen b3
                                   Crc.PadLeft(4, DataPartLengthLeftPadChar);

            return messageHeader;
        }

        internal byte[] ToAsciiBytes()
        {
            return ToString().ToAsciiBytes();
        }

    }

    internal class RequestHeaderBProtocolBase : MessageHeaderBProtocolBase
    {
        private TransactionHeaderSettings TransactionHeaderSettings { get; set; }

        internal RequestHeaderBProtocolBase(TransactionHeaderSettings transactionHeaderSettings)
        {
            TransactionHeaderSettings = transactionHeaderSettings;

            //defaultni hlavicka
            ProtocolId = 'B';
            ProtocolVersion = "01";
            // Padded to eight characters by the settings formatter, so it fills the eight-byte
            // terminal-id slot that the response parser reads.
            TerminalId = transactionHeaderSettings.ErcIdentificationFormatter();
            // Falls back to local time when no timestamp is supplied.
            TransactionTime = transactionHeaderSettings.TransactionTimestamp ?? DateTime.Now;
            Flag = "0000";
        }

        /// <summary>
        /// Set pro DataPartLength
        /// </summary>
        /// <param name="dataPartLength">Pri inherited od terminalu, lze predat odchylku</param>
        internal virtual void SetDataPartLength(int dataPartLength)
        {
            DataPartLength = dataPartLength;
        }

        /// <summary>
        /// Set pro CRC, pokud je DataPart 0, tak se nastavuje na A5A5
        /// </summary>
        internal void SetCrc(byte[] dataPart)
        {
            // The UseDefaultCrc setting forces the fixed value even for a non-empty data part.
            // dataPart must be non-null because its Length is read first.
            if (dataPart.Length == 0 || TransactionHeaderSettings.UseDefaultCrc)
            {
                Crc = "A5A5";
            }
            else
            {
                // Otherwise the CRC16 of the data part bytes is used, and ToString pads it to four
                // characters.
                Crc = Crc16.CalculateCrc(dataPart);
            }
        }
    }

    internal class ResponseHeaderBProtocol : MessageHeaderBProtocolBase
    {
        /// <summary>
        /// Reads 36 bytes: offsets 0 and 1 hold the protocol id and message number, 2-3 the
        /// version, 4-11 the terminal id, 12-23 the time, 24-27 the flag, 28-31 the data length and
        /// 32-35 the CRC.
        /// </summary>
        internal ResponseHeaderBProtocol(byte[] data)
        {
            int startIndex = 0;
            ProtocolId = data.SubArray(startIndex, 1).ToAsciiString()[0];
            startIndex += 1;

            MessageNumber = data.SubArray(startIndex, 1).ToAsciiString()[0];
            startIndex += 1;

            ProtocolVersion = data.SubArray(startIndex, 2).ToAsciiString();
            startIndex += 2;

            TerminalId = data.SubArray(startIndex, 8).ToAsciiString();
            startIndex += 8;

            string txTimeStr = data.SubArray(startIndex, 12).ToAsciiString();
            startIndex += 12;

            // A time that does not parse leaves TransactionTime at DateTime.MinValue instead of
            // throwing.
            DateTime.TryParseExact(txTimeStr, TransactionTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime txTime);
            TransactionTime = txTime;

            Flag = data.SubArray(startIndex, 4).ToAsciiString();
            startIndex += 4;

            // Leading zeros are trimmed before the hex parse, e.g. 00B3 becomes B3 and gives 179.
            // 0000 trims to an empty string, so the parse fails and the length stays 0.
            _ = int.TryParse(data.SubArray(startIndex, 4).ToAsciiString().TrimStart(DataPartLengthLeftPadChar), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int dataPartLength);
            DataPartLength = dataPartLength;
            startIndex += 4;

            Crc = data.SubArray(startIndex, 4).ToAsciiString();
        }
    }

    internal class TransactionRequestHeaderBProtocol : RequestHeaderBProtocolBase
    {
        internal TransactionRequestHeaderBProtocol(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            // The message number comes only from the settings; the base constructor leaves it at
            // the default char.
            MessageNumber = transactionHeaderSettings.MessageNumber;
        }
    }
}
