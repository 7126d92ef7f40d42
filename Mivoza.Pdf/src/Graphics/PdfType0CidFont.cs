/*
 * Wraps a composite font read from a document. Its metrics come from the first descendant's
 * descriptor, and its widths from that descendant's /W and /DW. Text is written as a hex string of
 * four-digit UTF-16 code units under an identity encoding. Widths are found by scanning /W on
 * every call rather than from a cached table.
 */
using System.Globalization;
using System.Text;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Composite (Type0) font whose descendant is a CIDFontType0 font, read from a document: two-byte
    /// codes, widths from the descendant's /W and /DW.
    /// </summary>
    internal class PdfType0CidFont : PdfFont
    {
        /// <summary>
        /// The first descendant font, or an empty dictionary when there is none, so later lookups
        /// fall back to their defaults.
        /// </summary>
        private readonly PdfCosDictionary descendant;

        internal PdfType0CidFont(PdfCosDictionary fontDictionary)
        {
            FontDictionary = fontDictionary;
            PdfCosArray descendants = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            descendant = descendants != null && descendants.Length > 0 ? descendants[0] as PdfCosDictionary : new PdfCosDictionary();
            encoding = new PdfIdentityEncoding();
            // A missing descriptor becomes an empty one, so every metric below takes its default
            // of 0.
            PdfCosDictionary descriptor = descendant[PdfNames.FontDescriptor] as PdfCosDictionary ?? new PdfCosDictionary();
            PdfCosArray box = descriptor[PdfNames.FontBBox] as PdfCosArray ?? new PdfCosArray(0, 0, 1000, 1000);
            // Unlike PdfFontMetrics.FromFontDictionary, this undoes escape sequences in the name
            // after dropping the slash.
            fontMetrics = new PdfFontMetrics(PdfSyntaxHelper.UnescapeName(descriptor.GetStringValue("/FontName", "/").Substring(1)),
                descriptor.GetNumberValue("/Ascent", 0), descriptor.GetNumberValue("/Descent", 0), descriptor.GetNumberValue("/Leading", 0),
                descriptor.GetNumberValue("/CapHeight", 0), descriptor.GetNumberValue("/XHeight", 0), descriptor.GetNumberValue("/StemV", 0),
                descriptor.GetNumberValue("/StemH", 0), descriptor.GetNumberValue("/AvgWidth", 0), descriptor.GetNumberValue("/MaxWidth", 0),
                box.ToDoubleArray());
        }

        /// <summary>
        /// Cap height (or ascent, or 750) scaled to the font size.
        /// </summary>
        internal override double ScaledAscent
        {
            get
            {
                // With CapHeight 0, Ascent 800 and Size 12, the result is 12 * 800 / 1000 = 9.6.
                double height = fontMetrics.CapHeight > 0 ? fontMetrics.CapHeight : fontMetrics.Ascent > 0 ? fontMetrics.Ascent : 750;
                return Size * height / 1000;
            }
        }

        internal override double LineHeight
        {
            // Line height equals the font size, with no extra leading.
            get { return Size; }
        }

        internal override bool CanEncode
        {
            get { return false; }
        }

        /// <summary>
        /// The text as a hex string of two-byte codes.
        /// </summary>
        internal override byte[] EncodeText(string text)
        {
            StringBuilder hex = new StringBuilder("<");
            foreach (char c in text)
            {
                // Each UTF-16 unit becomes four hex digits: "AB" gives <00410042>, and a character
                // outside the BMP gives two surrogate codes.
                hex.Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
            }
            hex.Append('>');
            // Only ASCII hex digits and the angle brackets reach the encoder.
            return PdfWinAnsiEncoding.Instance.Encode(hex.ToString());
        }

        /// <summary>
        /// The width of a code from /W, else /DW, else 1000.
        /// </summary>
        internal override double GetCharWidth(char character)
        {
            PdfCosArray w = descendant[PdfNames.W] as PdfCosArray;
            int code = character;
            if (w != null)
            {
                // Uses the same two /W forms as PdfFontMetrics; the first entry that covers the
                // code wins.
                for (int i = 0; i + 1 < w.Length;)
                {
                    int first = (int)w.GetElementAsNumber(i);
                    PdfCosArray list = w[i + 1] as PdfCosArray;
                    if (list != null)
                    {
                        // With first 10 and a three-element list, codes 10 to 12 match, and code
                        // 11 reads index 1.
                        if (code >= first && code < first + list.Length)
                        {
                            return list.GetElementAsNumber(code - first);
                        }
                        i += 2;
                    }
                    else if (i + 2 < w.Length)
                    {
                        if (code >= first && code <= (int)w.GetElementAsNumber(i + 1))
                        {
                            return w.GetElementAsNumber(i + 2);
                        }
                        i += 3;
                    }
                    else
                    {
                        // A lone trailing number ends the scan.
                        break;
                    }
                }
            }
            return descendant.GetNumberValue("/DW", 1000);
        }
    }
}
