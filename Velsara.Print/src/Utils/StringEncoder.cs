using System.Text;
using Velsara.Common.Interfaces;
using Velsara.DependencyInjection;

namespace Velsara.Print.Utils
{
    /// <summary>
    /// Encodes text into the named .NET encoding; the printers' code pages (e.g. "ibm852") come from
    /// the code pages provider.
    /// </summary>
    [StwDi.Singleton]
    public class StringEncoder : IStringEncoder
    {
        static StringEncoder()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public byte[] EncodeString(string inputString, string encodingName)
        {
            return Encoding.GetEncoding(encodingName).GetBytes(inputString ?? string.Empty);
        }
    }
}
