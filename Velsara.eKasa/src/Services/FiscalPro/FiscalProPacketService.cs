/*
 * Frames FiscalPro command strings into binary packets, sends them over a NetworkStream and
 * decodes the replies. A request is two 0x01 bytes, a two-byte big-endian length, the
 * CP1250-encoded text and an XOR checksum of that text. A reply is read as length, data and
 * checksum, with no lead bytes. The reply is reassembled from as many reads as it takes, checked
 * against its checksum, decoded and passed to the command's own parser. Each exchange is appended
 * to CommandList in a finally block, so failed ones are logged too.
 */
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.Extensions;
using Velsara.eKasa.PrintCommands.FiscalPro;
using Velsara.eKasa.PrintResponses.FiscalPro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Velsara.eKasa.Services.FiscalPro
{
    internal class FiscalProPacketService : PacketServiceBase
    {
        /// <summary>
        /// Set only after a reply has parsed without throwing; after a failure it still holds the
        /// previous command.
        /// </summary>
        public string CommandWithParameters;

        private Encoding SlovakEncoding { get; set; } //CP1250
        /// <summary>
        /// If code page 1250 is not among Encoding.GetEncodings(), the constructor keeps
        /// Encoding.Default.
        /// </summary>
        private readonly int SlovakCodePage = 1250;

        /// <summary>
        /// GetPacketDataLength rejects lengths &gt;= this value, so request data can be at most
        /// 65531 bytes.
        /// </summary>
        private readonly int RequestCommandMaxDataLength = 65532;
        /// <summary>
        /// The reassembly loop stops once this buffer is full, even if the announced length is
        /// larger.
        /// </summary>
        private readonly int ReadBufferMaxLength = 65536;

        public FiscalProPacketService()
        {
            SlovakEncoding = Encoding.Default;
            var allEncodings = Encoding.GetEncodings();
            var slovakEncodingInfo = allEncodings?.FirstOrDefault(x => x.CodePage == SlovakCodePage);
            if (slovakEncodingInfo != null)
            {
                SlovakEncoding = Encoding.GetEncoding(slovakEncodingInfo.Name);
            }
        }

        public async Task<FiscalProResponseWithData> SendCommand(NetworkStream networkStream,
            FiscalProCommandBase fiscalProCommandBase)
        {
            // The log is created outside the try so the finally block can record whatever request
            // or response part was reached before an exception.
            var fiscalProCommandLog = new FiscalProCommandLog();
            try
            {
                var commandInString = fiscalProCommandBase.GetCommandWithParameters();
                fiscalProCommandLog.RequestText = commandInString;

                await SendPacketData(networkStream, commandInString, fiscalProCommandLog);
                var responseDataInString = await ReadResponse(networkStream, fiscalProCommandLog);
                var fiscalProResponse = fiscalProCommandBase.ParseFiscalProResponse(responseDataInString);
                CommandWithParameters = commandInString;

                return fiscalProResponse;
            }
            finally
            {
                // Runs on both success and exception, and AddResultToCommandList swallows its own
                // errors, so logging cannot replace the original exception.
                AddResultToCommandList(fiscalProCommandLog);
            }
        }

        private async Task SendPacketData(NetworkStream networkStream, string commandWithParameters,
            FiscalProCommandLog fiscalProCommandLog)
        {
            var writeData = GetPacketDataFromCommand(commandWithParameters);
            fiscalProCommandLog.RequestBytes = writeData;
            // The whole framed packet goes out in one write, and SendCommand then waits on the
            // same stream for the reply.
            await networkStream.WriteAsync(writeData, 0, writeData.Length);
        }

        private async Task<string> ReadResponse(NetworkStream networkStream, FiscalProCommandLog fiscalProCommandLog)
        {
            var readBuffer = new byte[ReadBufferMaxLength];
            // Reads until the two length bytes, the data and the LRC byte have arrived, so a reply
            // split across TCP segments is reassembled here.
            var readTotalBytes = await networkStream.ReadAsync(readBuffer, 0, readBuffer.Length);
            // A first read of zero bytes means no reply at all and is reported as an empty
            // response.
            if (readTotalBytes <= 0)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorEmptyResponse,
                    $"ReadResponse() - failed to read response from stream. Read buffer is empty.");
            }

            // Reads continue until the two length bytes are in and the total reaches length + 3;
            // e.g. length bytes 0x00 0x05 need 8 bytes in all.
            while ((readTotalBytes < 2 || readTotalBytes < readBuffer[0] * 256 + readBuffer[1] + 3)
                   && readTotalBytes < readBuffer.Length)
            {
                var readBytes = await networkStream.ReadAsync(readBuffer, readTotalBytes,
                    readBuffer.Length - readTotalBytes);
                // A zero-byte read ends the loop early, and ReadPacketData then works on whatever
                // has arrived.
                if (readBytes <= 0)
                {
                    break;
                }

                readTotalBytes += readBytes;
            }

            var dataWithoutHeader = ReadPacketData(readBuffer, fiscalProCommandLog);
            // Only the data between the length bytes and the LRC is decoded, with the same code
            // page used for requests.
            fiscalProCommandLog.ResponseText = SlovakEncoding.GetString(dataWithoutHeader);

            return fiscalProCommandLog.ResponseText;
        }

        private byte[] GetPacketDataFromCommand(string commandInString)
        {
            var commandInBytes = ConvertCommandToBytes(commandInString);
            var lengthInByteArray = GetPacketDataLength(commandInBytes);
            // The checksum covers only the encoded command bytes, not the lead bytes or the
            // length.
            var lrc = GetLRC(commandInBytes);
            return GetPacketData(lengthInByteArray.ToList(), commandInBytes.ToList(), lrc);
        }

        private byte[] ConvertCommandToBytes(string commandInString)
        {
            return SlovakEncoding.GetBytes(commandInString);
        }

        /// <summary>
        /// Length is two bytes, the high byte first; e.g. 300 bytes
        /// gives 0x01, 0x2C.
        /// </summary>
        private byte[] GetPacketDataLength(byte[] commandInBytes)
        {
            // Throws before any byte is written, so an oversized command never reaches the stream.
            if (commandInBytes.Count() >= RequestCommandMaxDataLength)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand,
                    $"{nameof(GetPacketDataLength)}() - input data size exceeded maximum value {RequestCommandMaxDataLength} bytes.");
            }

            var commandInBytesLength = commandInBytes.Count();
            // Both parts fit in a byte because the length is below 65532.
            var highByte = Convert.ToByte(commandInBytesLength / 256);
            var lowByte = Convert.ToByte(commandInBytesLength % 256);

            var lengthInByteArray = new[]
            {
                highByte,
                lowByte
            };
            return lengthInByteArray;
        }

        private byte[] GetPacketData(List<byte> length, List<byte> data, byte lrc)
        {
            // The two 0x01 lead bytes are not counted in the length and not covered by the LRC.
            var stx = new List<byte>()
            {
                0x01,
                0x01
            };

            stx.AddRange(length);
            stx.AddRange(data);
            stx.Add(lrc);

            return stx.ToArray();
        }

        private byte[] ReadPacketData(byte[] readBuffer, FiscalProCommandLog fiscalProCommandLog)
        {
            if (readBuffer.Length <= 4)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorUnknownResponse,
                    $"{nameof(ReadPacketData)}() - failed to retrieve full response from stream.");
            }

            // Unlike a request, the reply starts directly with the big-endian length, e.g. 0x01
            // 0x2C means 300 data bytes.
            var dataWithResponseCodeLength = readBuffer[0] * 256 + readBuffer[1];
            var dataWithResponseCode = GetDataWithResponseCode(readBuffer, dataWithResponseCodeLength,
                fiscalProCommandLog);
            ThrowExceptionIfLrcIsWrong(readBuffer, dataWithResponseCode, dataWithResponseCodeLength);

            return dataWithResponseCode;
        }

        private byte[] GetDataWithResponseCode(byte[] packetData, int dataLength,
            FiscalProCommandLog fiscalProCommandLog)
        {
            var dataWithResponseCode = new byte[dataLength];
            // The logged copy holds the length bytes, data and LRC, hence dataLength + 3.
            var fullData = new byte[dataLength + 3];
            // Data starts at offset 2, right after the length bytes.
            Array.Copy(packetData, 2, dataWithResponseCode, 0, dataLength);
            Array.Copy(packetData, 0, fullData, 0, fullData.Length);
            fiscalProCommandLog.ResponseBytes = fullData;

            return dataWithResponseCode;
        }

        private void ThrowExceptionIfLrcIsWrong(byte[] readBuffer, byte[] dataWithResponseCode,
            int dataWithResponseCodeLength)
        {
            var lrc = GetLRC(dataWithResponseCode);

            // Throws when the LRC position (length + 2) is at or past the end of the buffer,
            // logging the whole buffer to show what arrived.
            if (dataWithResponseCodeLength + 2 >= readBuffer.Length)
            {
                var exception = new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand,
                    $"{nameof(ReadPacketData)}() - check sum disagrees.")
                {
                    Data =
                    {
                        {"LRCComputed", Convert.ToString(lrc)},
                        {"DataWithResponseCodeLength", Convert.ToString(dataWithResponseCodeLength)},
                        {"ReadBuffer", ConvertByteArrayToStringForLog(readBuffer)},
                        {"DataWithResponseCode", ConvertByteArrayToStringForLog(dataWithResponseCode)}
                    }
                };
                throw exception;
            }

            // The expected LRC sits right after the data, at offset length + 2.
            if (lrc != readBuffer[dataWithResponseCodeLength + 2])
            {
                var exception = new EkasaException(EkasaPrintErrorTypeEnum.ErrorDuringSendCommand,
                    $"{nameof(ReadPacketData)}() - check sum disagrees.")
                {
                    Data =
                    {
                        {"LRCComputed", Convert.ToString(lrc)},
                        {"LRCFromPacket", Convert.ToString(readBuffer[dataWithResponseCodeLength + 2])},
                        {"DataWithResponseCode", ConvertByteArrayToStringForLog(dataWithResponseCode)}
                    }
                };
                throw exception;
            }
        }

        /// <summary>
        /// Byte values are written as decimal numbers with no separator, e.g. {1, 23} becomes
        /// "123".
        /// </summary>
        private string ConvertByteArrayToStringForLog(byte[] data)
        {
            var stringFromBytes = data.Select(x => Convert.ToString(x));
            return string.Concat(stringFromBytes);
        }

        /// <summary>
        /// Účelom LRC je overiť správnosť prenášaných dát bez ohľadu na špeciálne znaky, ktoré sa používajú v príkaze (napr.00).
        /// LRC je XOR medzi jednotlivými bytami v prenášanom bloku dát od 0 do N, špeciálne znaky nie sú brané do úvahy.
        /// </summary>
        /// <param name="data">Dáta pri ktorých chceme určiť LRC.</param>
        /// <returns>LRC</returns>
        private byte GetLRC(byte[] data)
        {
            byte lrc = 0;
            for (var i = 0; i < data.Length; i++)
            {
                // Example: 0x41 ^ 0x42 gives 0x03; empty data gives 0.
                lrc = (byte) (lrc ^ data[i]);
            }

            return lrc;
        }

        private void AddResultToCommandList(FiscalProCommandLog fiscalProCommandLog)
        {
            try
            {
                var newLine = Environment.NewLine;
                // Each entry holds four lines: request text, request bytes, response bytes and
                // response text, whichever of these were set before the exchange ended.
                var result = $"{fiscalProCommandLog.RequestText}{newLine}" +
                             $"{fiscalProCommandLog.RequestBytesAsText}{newLine}" +
                             $"{fiscalProCommandLog.ResponseBytesAsText}{newLine}" +
                             $"{fiscalProCommandLog.ResponseText}{newLine}";
                CommandList.Add(result);
            }
            catch (Exception)
            {
                //ignore
            }
        }
    }
}
