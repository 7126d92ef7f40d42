/*
 * Frames a B-protocol request as STX, the header in ASCII, the data part from the subclass, then
 * ETX. The frame is built on the first read of MessageData and cached. Initialize must run before
 * that read, because the build uses the header.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Headers.BProtocol;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Utils;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal abstract class BProtocolRequestBase : IBProtocolRequest
    {
        public TransactionRequestHeaderBProtocol Header { get; private set; }

        private byte[] messageData;
        public byte[] MessageData
        {
            get
            {
                // Built once and cached. Later changes to the header or data never reach the
                // cached bytes.
                return messageData ?? (messageData = GetMessageData());
            }
        }

        internal void Initialize(TransactionHeaderSettings transactionHeaderSettings)
        {
            Header = new TransactionRequestHeaderBProtocol(transactionHeaderSettings);
        }

        private byte[] GetMessageData()
        {

            List<byte> resultBytes = new List<byte> { StandardControlBytes.ControlByteStx };
            var data = GetData();
            // Both header fields depend on the data, so they are set before the header is
            // serialized. The CRC covers only the data part, not the header.
            Header.SetDataPartLength(data.Length);
            Header.SetCrc(data);
            resultBytes.AddRange(Header.ToAsciiBytes());
            resultBytes.AddRange(data);
            resultBytes.Add(StandardControlBytes.ControlByteEtx);
            return resultBytes.ToArray();
        }

        protected abstract byte[] GetData();

        #region ILoggable Methods
        string ILoggableMessage.MessageDataInAscii => MessageData.ToAsciiString();

        CommunicationDirectionEnum ILoggableMessage.CommunicationDirection => CommunicationDirectionEnum.Sent;

        public List<string> LogMessage { get; set; }
        #endregion
    }
}
