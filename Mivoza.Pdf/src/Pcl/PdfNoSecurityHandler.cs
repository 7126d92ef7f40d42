using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Security handler of a file that is not encrypted: data passes through unchanged.
    /// </summary>
    internal class PdfNoSecurityHandler : PdfSecurityHandler
    {
        internal override byte[] Encrypt(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        internal override byte[] Decrypt(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            return null;
        }
    }
}
