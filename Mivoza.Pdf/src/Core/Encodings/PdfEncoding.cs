using System.Collections.Generic;
using System.Text;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Encodings
{
    /// <summary>
    /// Maps character codes of a font to Unicode text and back. This base class is a single-byte
    /// table; subclasses fill it or use their own code lengths.
    /// </summary>
    public class PdfEncoding
    {
        private readonly string[] codeToText = new string[256];

        private readonly Dictionary<char, int> charToCode = new Dictionary<char, int>();

        private string name;

        public PdfEncoding()
        {
        }

        internal PdfEncoding(string name, Encoding table)
        {
            this.name = name;
            byte[] code = new byte[1];
            for (int i = 0; i < 256; i++)
            {
                code[0] = (byte)i;
                string text = table.GetString(code);
                if (text.Length == 1 && (text[0] != '?' || i == '?') && text[0] != '\uFFFD')
                {
                    SetCodeText(i, text);
                }
            }
        }

        /// <summary>
        /// The encoding name as written in a file ("/WinAnsiEncoding").
        /// </summary>
        internal virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Sets the text of a character code (a /Differences entry or a ToUnicode mapping).
        /// </summary>
        internal virtual void SetCodeText(int code, string text)
        {
            if (code < 0 || code > 255 || string.IsNullOrEmpty(text))
            {
                return;
            }
            codeToText[code] = text;
            if (text.Length == 1 && !charToCode.ContainsKey(text[0]))
            {
                charToCode[text[0]] = code;
            }
        }

        /// <summary>
        /// The text of a character code; an unmapped code gives the code itself as a char.
        /// </summary>
        internal virtual char[] GetCodeText(int code)
        {
            if (code >= 0 && code < 256 && codeToText[code] != null)
            {
                return codeToText[code].ToCharArray();
            }
            return new char[] { (char)code };
        }

        /// <summary>
        /// Encodes text; a char the encoding lacks is written as '?'.
        /// </summary>
        internal virtual byte[] Encode(string text)
        {
            byte[] result = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                int code;
                result[i] = charToCode.TryGetValue(text[i], out code) ? (byte)code : (byte)'?';
            }
            return result;
        }

        /// <summary>
        /// Decodes count bytes from offset.
        /// </summary>
        internal virtual string Decode(byte[] data, int offset, int count)
        {
            StringBuilder sb = new StringBuilder(count);
            for (int i = offset; i < offset + count; i++)
            {
                sb.Append(GetCodeText(data[i]));
            }
            return sb.ToString();
        }

        internal string Decode(byte[] data)
        {
            return Decode(data, 0, data.Length);
        }

        /// <summary>
        /// True when every char of the text has a code in this encoding.
        /// </summary>
        internal virtual bool CanEncode(string text)
        {
            foreach (char c in text)
            {
                if (!charToCode.ContainsKey(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The encoding of a base encoding name; an unknown or empty name gives WinAnsi.
        /// </summary>
        internal static PdfEncoding FromBaseEncodingName(string encodingName)
        {
            switch (encodingName)
            {
                case "/MacRomanEncoding":
                    return new Mivoza.Pdf.Pcl.MacRomanEncoding();
                case "/PdfDocEncoding":
                    return new Mivoza.Pdf.Pcl.PdfDocEncoding();
                default:
                    return new Mivoza.Pdf.Pcl.PdfWinAnsiEncoding();
            }
        }

        /// <summary>
        /// The encoding of a font's /Encoding entry: a name, or a dictionary with /BaseEncoding
        /// and /Differences.
        /// </summary>
        internal static PdfEncoding FromEncodingEntry(PdfCosObject encodingEntry)
        {
            PdfCosName encodingName = encodingEntry as PdfCosName;
            if (encodingName != null)
            {
                return FromBaseEncodingName(encodingName.Value);
            }
            PdfCosDictionary dictionary = encodingEntry as PdfCosDictionary;
            if (dictionary == null)
            {
                return FromBaseEncodingName("");
            }
            PdfEncoding encoding = FromBaseEncodingName(dictionary.GetKeyValueAsString(PdfNames.BaseEncoding, ""));
            PdfCosArray differences = dictionary[PdfNames.Differences] as PdfCosArray;
            if (differences != null)
            {
                int code = 0;
                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosNumber number = differences[i] as PdfCosNumber;
                    if (number != null)
                    {
                        code = (int)number.Value;
                        continue;
                    }
                    PdfCosName glyph = differences[i] as PdfCosName;
                    if (glyph != null)
                    {
                        char unicode;
                        if (PdfAdobeGlyphList.GlyphMap.TryGetValue(glyph.Value.Substring(1), out unicode))
                        {
                            encoding.SetCodeText(code, unicode.ToString());
                        }
                        code++;
                    }
                }
            }
            return encoding;
        }
    }
}
