/*
 * Frames text commands for a FiskalPro device into binary packets, writes them to an open
 * NetworkStream, then reads the reply from the same stream. Before returning the decoded text, it
 * checks the reply and hands it to the command object for parsing. An outgoing packet is two 0x01
 * bytes, a two-byte big-endian length, the command text encoded in code page 1250 when available,
 * and an XOR checksum over the text bytes. A reply is read as a two-byte length, the data and one
 * checksum byte. SendCommand writes and then reads with no request matching, so whatever arrives
 * next on the stream is taken as the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintCommands.FiskalPro;
using Velsara.eKasa.PrintResponses.FiskalPro;

namespace Velsara.eKasa.Services.FiskalPro
{
    internal class FiskalProPacketService : PacketServiceBase
    {
        /// <summary>
        /// Falls back to Encoding.Default when no encoding with code page 1250 is listed. Both
        /// directions use this same encoding.
        /// </summary>
        private Encoding SlovakEncoding { get; set; }

        private readonly int SlovakCodePage = 1250;
        /// <summary>
        /// Commands must encode to fewer bytes than this, so 65531 is the largest length sent.
        /// </summary>
        private readonly int RequestCommandMaxDataLength = 65532;
        /// <summary>
        /// The reply buffer is fixed at this size, and reading stops once it is full.
        /// </summary>
        private readonly int ReadBufferMaxLength = 65536;
        public FiskalProPacketService()
        {
            SlovakEncoding = Encoding.Default;
            var allEncodings = Encoding.GetEncodings();
            var slovakEncodingInfo = allEncodings?.FirstOrDefault(x => x.CodePage == SlovakCodePage);
            if (slovakEncodingInfo != null)
            {
                SlovakEncoding = Encoding.GetEncoding(slovakEncodingInfo.Name);
            }

        }

        /// <summary>
        /// Holds the last command string. It is set only after the reply has been read and parsed,
        /// so a throw during send, read or parse leaves the previous value in place.
        /// </summary>
        public string CommandWithParameters;
        public async Task<FiskalProResponseWithData> SendCommand(NetworkStream networkStream, FiskalProCommandBase fiskalProCommandBase)
        {
            string commandWithParameters = fiskalProCommandBase.GetCommandWithParameters();
            
            await SendPacketData(networkStream, commandWithParameters);
            string responseFromStream = await ReadResponse(networkStream);
            // Parsing and interpretation of the reply text belong to the command object, not to
            // this service.
            FiskalProResponseWithData responseWithData = fiskalProCommandBase.ParseFiscalProResponse(responseFromStream);

            this.CommandWithParameters = commandWithParameters;
            return responseWithData;
        }
        
        private async Task SendPacketData(NetworkStream networkStream, string commandWithParameters)
        {
            byte[] packetData = GetPacketDataFromCommand(commandWithParameters);
            await networkStream.WriteAsync(packetData, 0, packetData.Length);
        }

        private async Task<string> ReadResponse(NetworkStream networkStream)
        {
            byte[] readBuffer = new byte[ReadBufferMaxLength];
            // Reads until the length bytes, the data and the LRC byte have all arrived.
            int numberOfBytesRead = await networkStream.ReadAsync(readBuffer, 0, readBuffer.Length);
            // A zero-byte read means the stream has ended before any reply arrived.
            if (numberOfBytesRead <= 0)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse, $"ReadResponse() - failed to read response from stream. Read buffer is empty.");
            }
            int totalBytesRead = numberOfBytesRead;
            // Keeps reading until the declared length plus three bytes has arrived: two length
            // bytes, the data and the checksum. Example: header 0x00 0x05 needs 8 bytes. A
            // zero-byte read ends the loop early, and the incomplete packet then falls to the
            // checksum check.
            while ((totalBytesRead < 2 || totalBytesRead < readBuffer[0] * 256 + readBuffer[1] + 3) && totalBytesRead < readBuffer.Length)
            {
                int bytesRead = await networkStream.ReadAsync(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead);
                if (bytesRead <= 0)
                {
                    break;
                }
                totalBytesRead += bytesRead;
            }

            // Receives the whole buffer, not just the bytes read, so unread positions hold zeros.
            byte[] packetData = ReadPacketData(readBuffer);

            return SlovakEncoding.GetString(packetData);
        }

        private byte[] GetPacketDataFromCommand(string commandInString)
        {
            byte[] commandInBytes = ConvertCommandToBytes(commandInString);
            byte[] commandLengthInBytes = GetPacketDataLength(commandInBytes);
            byte lrc = GetLRC(commandInBytes);
            return GetPacketData(commandLengthInBytes.ToList(), commandInBytes.ToList(), lrc);
        }

        private byte[] ConvertCommandToBytes(string commandInString)
        {
            return SlovakEncoding.GetBytes(commandInString);
        }

        private byte[] GetPacketDataLength(byte[] commandInBytes)
        {
            if (commandInBytes.Count() >= RequestCommandMaxDataLength)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand, $"{nameof(GetPacketDataLength)}() - input data size exceeded maximum value {RequestCommandMaxDataLength} bytes.");
            }
            int commandLengthInBytes = commandInBytes.Count();
            // Big-endian split. Example: 300 bytes give high byte 1 and low byte 44.
            byte highByte = Convert.ToByte(commandLengthInBytes / 256);
            byte lowByte = Convert.ToByte(commandLengthInBytes % 256);
            return new[] { highByte, lowByte };
        }

        private byte[] GetPacketData(List<byte> length, List<byte> data, byte lrc)
        {
            // These two leading bytes appear only on outgoing packets. Replies are parsed starting
            // directly at the length bytes.
            List<byte> packetData = new List<byte>() { 01, 01 };

            packetData.AddRange(length);
            packetData.AddRange(data);
            packetData.Add(lrc);

            return packetData.ToArray();
        }

        private byte[] ReadPacketData(byte[] readBuffer)
        {
            if (readBuffer.Length <= 4)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorUnknownResponse, $"ReadPacketData() - failed to retrieve full response from stream.");
            }
            // Declared length of the data, taken from the first two reply bytes in big-endian
            // order.
            int dataLength = readBuffer[0] * 256 + readBuffer[1];
            byte[] dataWithResponseCode = GetDataWithResponseCode(readBuffer, dataLength);

            ThrowExceptionIfLrcIsWrong(readBuffer, dataWithResponseCode, dataLength);
            return dataWithResponseCode;
        }

        private byte[] GetDataWithResponseCode(byte[] packetData, int dataLength)
        {
            byte[] dataWithResponseCode = new byte[dataLength];
            // Skips the two length bytes. The checksum covers only these copied bytes, matching
            // how outgoing packets are built.
            Array.Copy(packetData, 2, dataWithResponseCode, 0, dataLength);
            return dataWithResponseCode;
        }

        private void ThrowExceptionIfLrcIsWrong(byte[] readBuffer, byte[] dataWithResponseCode, int dataWithResponseCodeLength)
        {
            byte lrcComputed = GetLRC(dataWithResponseCode);

            // The checksum byte sits right after the data, at index length + 2. A length that puts
            // it outside the buffer is reported as a checksum failure.
            if (dataWithResponseCodeLength + 2 >= readBuffer.Length)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand, "ReadPacketData() - check sum disagrees.")
                {
                    Data = {
                        { "LRCComputed", Convert.ToString(lrcComputed)},
                        { "DataWithResponseCodeLength", Convert.ToString(dataWithResponseCodeLength)},
                        { "ReadBuffer", ConvertByteArrayToStringForLog(readBuffer)},
                        { "DataWithResponseCode", ConvertByteArrayToStringForLog(dataWithResponseCode)}}
                };
            }
            if (lrcComputed != readBuffer[dataWithResponseCodeLength + 2])
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand, "ReadPacketData() - check sum disagrees.")
                {
                    Data = {
                        { "LRCComputed", Convert.ToString(lrcComputed)},
                        { "LRCFromPacket", Convert.ToString(readBuffer[dataWithResponseCodeLength + 2])},
                        { "DataWithResponseCode", ConvertByteArrayToStringForLog(dataWithResponseCode)}
                    }
                };
            }
        }

        private byte GetLRC(byte[] data)
        {
            // XOR of all bytes. Empty input gives 0. Example: 0x41 ^ 0x42 = 0x03.
            byte lrc = 0x0;
            for (int i = 0; i < data.Length; i++)
            {
                lrc = (byte)(lrc ^ data[i]);
            }

            return lrc;
        }

        private string ConvertByteArrayToStringForLog(byte[] data)
        {
            // Joins decimal byte values with no separator, so {1, 23} and {12, 3} both log as
            // "123".
            return string.Concat(data.Select(x => string.Concat(Convert.ToString(x))));
        }
    }
}
