/*
 * Request header with fixed protocol values, whose data length and CRC are filled in from the data
 * part just before serialization.
 */
using System;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Headers
{
    class RequestHeaderBase : MessageHeaderBase
    {
        private TransactionHeaderSettings TransactionHeaderSettings { get; set; }

        internal RequestHeaderBase(TransactionHeaderSettings transactionHeaderSettings)
        {
            TransactionHeaderSettings = transactionHeaderSettings;
            ProtocolId = 'B';
            ProtocolVersion = "01";
            TerminalId = transactionHeaderSettings.ErcIdentificationFormatter();
            // Captured once at construction, so repeated GetMessage calls reuse the same time.
            TransactionTime = DateTime.Now;
            Flag = "0000";
        }

        /// <summary>
        /// The length format comes from the settings; MessageHeaderBase.ToString then pads the
        /// result to four characters.
        /// </summary>
        internal override string DataPartLengthStr => DataPartLength.ToString(TransactionHeaderSettings.StringFormat);

        internal virtual void SetDataPartLength(int dataPartLength)
        {
            DataPartLength = dataPartLength;
        }

        internal void SetCrc(byte[] dataPart)
        {
            string crc;

            // An empty data part, or the UseDefaultCrc setting, gives the constant "A5A5" instead
            // of a CRC-16 computed over the data bytes.
            if (dataPart.Length != 0 && !TransactionHeaderSettings.UseDefaultCrc)
            {
                crc = Crc16.CalculateCrc(dataPart);
            }
            else
            {
                crc = "A5A5";
            }

            Crc = crc;
        }
    }
}
