/*
 * Builds the PDFDocEncoding table on top of the Latin1 mapping by overriding codes from 0x80
 * upward with the characters of High.
 */
using System.Text;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// PDFDocEncoding (/PdfDocEncoding): ISO 8859-1 with its own characters at 0x80-0xA0.
    /// Instance is a shared instance.
    /// </summary>
    internal class PdfDocEncoding : PdfEncoding
    {
        private const string High = "\u2022\u2020\u2021\u2026\u2014\u2013\u0192\u2044\u2039\u203A\u2212\u2030\u201E\u201C\u201D\u2018\u2019\u201A\u2122\uFB01\uFB02\u0141\u0152\u0160\u0178\u017D\u0131\u0142\u0153\u0161\u017E\u0000\u20AC";

        /// <summary>
        /// Created once when the type initializes and shared through Instance.
        /// </summary>
        private static readonly PdfDocEncoding shared = new PdfDocEncoding();

        internal PdfDocEncoding()
            : base("/PdfDocEncoding", Encoding.Latin1)
        {
            // Character i sets code 0x80 + i, so the 33 characters cover 0x80 to 0xA0; a zero
            // character is skipped and that code keeps its Latin1 text.
            for (int i = 0; i < High.Length; i++)
            {
                if (High[i] != '\u0000')
                {
                    SetCodeText(0x80 + i, High[i].ToString());
                }
            }
        }

        internal static PdfDocEncoding Instance
        {
            get
            {
                return shared;
            }
        }
    }
}
