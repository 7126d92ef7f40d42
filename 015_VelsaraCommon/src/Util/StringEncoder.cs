using System.Text;
using Velsara.Common.Interfaces;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.Util
{
    /// <summary>
    /// Encodes text with the encoding of the given name (e.g. "ibm852" for printers, "utf-8");
    /// the legacy code pages come from the code pages provider.
    /// </summary>
    [Singleton]
    public class StringEncoder : IStringEncoder
    {
        static StringEncoder()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public byte[] EncodeString(string inputString, string encodingName) => Encoding.GetEncoding(encodingName).GetBytes(inputString);
    }
}
