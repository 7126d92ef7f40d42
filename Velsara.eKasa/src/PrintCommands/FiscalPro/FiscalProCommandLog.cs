/*
 * Holds one exchange with the printer as text and as raw bytes; the …AsText properties write each
 * byte as a decimal number followed by a comma, so {2, 70} becomes 2,70,.
 */
using System.Linq;

namespace Velsara.eKasa.PrintCommands.FiscalPro
{
    internal class FiscalProCommandLog
    {
        public string RequestText { get; set; }

        public byte[] RequestBytes { get; set; }

        public string RequestBytesAsText => GetBytesAsText(RequestBytes);

        public string ResponseText { get; set; }

        public byte[] ResponseBytes { get; set; }

        public string ResponseBytesAsText => GetBytesAsText(ResponseBytes);

        private string GetBytesAsText(byte[] bytes)
        {
            return bytes.Aggregate(string.Empty, (current, dataByte) => current + $"{dataByte},");
        }
    }
}
