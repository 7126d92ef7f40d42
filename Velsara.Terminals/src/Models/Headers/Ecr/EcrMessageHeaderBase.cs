/*
 * Models the ECR message header in both directions. A request header is filled in through its
 * properties and turned into one ASCII string, and a response header is read back from raw bytes
 * at fixed positions. The text puts the message format part (type, flags, counter) before the data
 * header part (data message type, source, destination, version, transaction identifier). Parse
 * failures are recorded in LogMessage instead of being thrown.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Headers.Ecr
{
    internal abstract class EcrMessageHeaderBase : MessageBase
    {
        public const string DefaultProtocolVersion = "1";
        public const int DefaultMessageFlag = 0;
        public EcrMessageTypeEnum EcrMessageType { get; set; }
        public int MessageFlags { get; set; }
        public int MessageCounter { get; set; }
        public EcrDataHeaderMessageTypeEnum EcrDataHeaderMessageType { get; set; }
        public string SourceDevice { get; set; }
        public string DestinationDevice { get; set; }
        public string ProtocolVersion { get; set; }
        public EcrTransactionIdentifierEnum EcrTransactionIdentifier { get; set; }


        //Logging part
        public List<string> LogMessage { get; set; } = new List<string>();



        public string GetMessageHeaderInAscii()
        {
            // Flags and counter are each formatted to width 4 by the MessageBase helper, which
            // lines them up with the four-byte slots the parser reads.
            string messageFormatInAscii = EcrMessageType.GetDescription() +
                                          CompleteNumberWithZeroFromLeft(MessageFlags, 4) +
                                          CompleteNumberWithZeroFromLeft(MessageCounter, 4);

            string dataHeaderFormatInAscii = EcrDataHeaderMessageType.GetDescription() +
                                             SourceDevice +
                                             DestinationDevice +
                                             ProtocolVersion +
                                             EcrTransactionIdentifier.GetDescription();

            return messageFormatInAscii + dataHeaderFormatInAscii;
        }
    }

    internal class EcrRequestMessageHeader : EcrMessageHeaderBase
    {
    }

    internal class EcrResponseMessageHeader : EcrMessageHeaderBase
    {
        /// <summary>
        /// Reads 18 bytes: type at 0-1, flags at 2-5, counter at 6-9, data message type at 10,
        /// source at 11-12, destination at 13-14, version at 15 and transaction identifier at
        /// 16-17.
        /// </summary>
        public bool ParseResponseMessageHeader(byte[] header)
        {
            try
            {
                EcrMessageType = this.ConvertToEnum<EcrMessageTypeEnum>(ConvertBytesToString(header, 0, 2));
                MessageFlags = ConvertBytesToInt(header, 2, 4);
                MessageCounter = ConvertBytesToInt(header, 6, 4);

                EcrDataHeaderMessageType = this.ConvertToEnum<EcrDataHeaderMessageTypeEnum>(ConvertBytesToString(header, 10, 1));
                SourceDevice = ConvertBytesToString(header, 11, 2);
                DestinationDevice = ConvertBytesToString(header, 13, 2);
                ProtocolVersion = ConvertBytesToString(header, 15, 1);
                EcrTransactionIdentifier = this.ConvertToEnum<EcrTransactionIdentifierEnum>(ConvertBytesToString(header, 16, 2));
                return true;
            }
            catch (System.Exception e)
            {
                // Fields assigned before the failing step keep their new values, so a false result
                // can leave the header partly filled.
                LogMessage.Add(e.Message);
            }

            return false;
        }
    }
}
