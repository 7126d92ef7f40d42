using System.Collections.Generic;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Encoding read from a font's ToUnicode CMap: each code maps to text, and each code has its
    /// own length in bytes.
    /// </summary>
    internal class ToUnicodeCMapEncoding : PdfEncoding
    {
        private readonly Dictionary<int, string> codeToText = new Dictionary<int, string>();

        private readonly Dictionary<int, int> codeLength = new Dictionary<int, int>();

        internal override void SetCodeText(int code, string text)
        {
            codeToText[code] = text;
        }

        /// <summary>
        /// Records that code is length bytes long.
        /// </summary>
        internal void SetCodeLength(int code, int length)
        {
            codeLength[code] = length;
        }

        /// <summary>
        /// True when the one-byte code is mapped.
        /// </summary>
        internal bool IsOneByteCodeMapped(int code)
        {
            int length;
            return codeToText.ContainsKey(code) && (!codeLength.TryGetValue(code, out length) || length == 1);
        }

        /// <summary>
        /// True when the two-byte code is mapped.
        /// </summary>
        internal bool IsTwoByteCodeMapped(int code)
        {
            int length;
            return codeToText.ContainsKey(code) && (!codeLength.TryGetValue(code, out length) || length == 2);
        }

        internal override char[] GetCodeText(int code)
        {
            string text;
            return codeToText.TryGetValue(code, out text) ? text.ToCharArray() : null;
        }
    }
}
