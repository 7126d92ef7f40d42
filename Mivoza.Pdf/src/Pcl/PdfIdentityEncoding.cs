/*
 * Maps text to and from two-byte big-endian UTF-16 codes, uses one shared instance, and reports
 * every string as encodable.
 */
using System.Text;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Two-byte identity encoding (Identity-H and the Unicode CMaps): each code is a UTF-16 unit.
    /// Instance is a shared instance.
    /// </summary>
    internal class PdfIdentityEncoding : PdfEncoding
    {
        private static readonly PdfIdentityEncoding shared = new PdfIdentityEncoding();

        internal PdfIdentityEncoding()
        {
            Name = "/Identity-H";
        }

        internal static PdfIdentityEncoding Instance
        {
            get
            {
                return shared;
            }
        }

        /// <summary>
        /// Each code is taken as one UTF-16 unit, so code 0x0041 yields a one-char array holding
        /// 'A'.
        /// </summary>
        internal override char[] GetCodeText(int code)
        {
            return new char[] { (char)code };
        }

        internal override byte[] Encode(string text)
        {
            return Encoding.BigEndianUnicode.GetBytes(text);
        }

        internal override string Decode(byte[] data, int offset, int count)
        {
            // An odd trailing byte is dropped before decoding, so a count of 5 decodes only the
            // first 4 bytes as two chars.
            return Encoding.BigEndianUnicode.GetString(data, offset, count - (count % 2));
        }

        internal override bool CanEncode(string text)
        {
            return true;
        }
    }
}
