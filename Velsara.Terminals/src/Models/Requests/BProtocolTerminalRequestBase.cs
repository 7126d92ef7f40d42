/*
 * Builds a framed request: a start byte, then the header, the data part and an end byte.
 */
using System.Collections.Generic;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Models.Requests
{
    abstract class BProtocolTerminalRequestBase : ITerminalRequest
    {
        internal TransactionRequestHeader Header { get; }

        internal RequestData Data { get; set; }

        internal BProtocolTerminalRequestBase(TransactionHeaderSettings transactionHeaderSettings)
        {
            Header = new TransactionRequestHeader(transactionHeaderSettings);
        }

        internal byte[] GetMessage()
        {
            var message = new List<byte>();
            var dataPart = new byte[0];

            // Same value as TerminalConstants.MessageBegin; the 3 added below matches MessageEnd.
            message.Add(2);

            if (Data != null)
            {
                dataPart = Data.ToAsciiBytes();
            }

            // Length and CRC must be set from the data part before the header is serialized,
            // because ToAsciiBytes reads them. With no Data, both reflect an empty data part.
            Header.SetDataPartLength(dataPart.Length);
            Header.SetCrc(dataPart);

            message.AddRange(Header.ToAsciiBytes());
            message.AddRange(dataPart);

            message.Add(3);

            return message.ToArray();
        }
    }
}
