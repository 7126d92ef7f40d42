/*
 * Builds a Type 1 PDF font in one of two ways. It can start from AFM or PFM metrics, with an
 * optional PFB program to embed, and produce a new font dictionary, or it can use a font
 * dictionary already in a document. Both paths fill a 256-entry width table indexed by encoded
 * byte, set the encoding, and then call LoadFontMetrics to read the FontDescriptor into
 * fontMetrics. Text is emitted as encoded literal strings. Character widths are found by encoding
 * a character and indexing the width table with its first byte.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using System;
using System.IO;

namespace Mivoza.Pdf.Graphics
{
    public class PdfType1Font : PdfFont
    {
        private double[] charWidths;

        internal PdfType1Font(Stream metricsStream, bool isAfmMetrics, Stream fontStream, double size, bool embed)
        {
            Size = size;
            Pcl.Type1FontMetrics xfont;

            if (isAfmMetrics)
            {
                xfont = Pcl.AfmParser.Parse(metricsStream);
            }
            else
            {
                var parser = new Pcl.PfmReader("");
                xfont = parser.ReadMetrics(metricsStream);
            }

            // This must run before LoadFontMetrics, which reads the descriptor back from
            // FontDictionary.
            FontDictionary = CreateFontDictionary(xfont, embed ? fontStream : null);
            // WinAnsi here matches the /Encoding name written into the new dictionary, so widths
            // indexed by WinAnsi codes line up with what readers use.
            encoding = Pcl.PdfWinAnsiEncoding.Instance;
            LoadFontMetrics();
        }

        /// <summary>
        /// Size is not set on this path, and when /Widths is absent charWidths stays null, so
        /// GetCharWidth returns 0 for every character.
        /// </summary>
        internal PdfType1Font(PdfCosDictionary fontDictionary)
        {
            FontDictionary = fontDictionary;
            var widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                var widthValues = widths.ToDoubleArray();
                var firstChar = fontDictionary.GetIntValue("/FirstChar", 0);
                var lastChar = fontDictionary.GetIntValue("/LastChar", 255);

                charWidths = new double[256];
                // Copies widths into their code slots and stops at LastChar, code 255, or the end
                // of the array, whichever comes first; a negative FirstChar starts the loop at 0.
                // For FirstChar 32 and 95 widths, codes 32 to 126 get widthValues[0] to [94] and
                // every other code stays 0.
                for (int i = Math.Max(firstChar, 0); i <= lastChar && i < charWidths.Length && i - firstChar < widthValues.Length; i++)
                {
                    charWidths[i] = widthValues[i - firstChar];
                }
            }

            encoding = PdfEncoding.FromEncodingEntry(fontDictionary[PdfNames.Encoding]);
            LoadFontMetrics();
        }

        public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, true, fontStream, size, embed);
        }

        public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, false, fontStream, size, embed);
        }

        /// <summary>
        /// Always writes 256 widths for codes 0 to 255. Codes with no metrics width get
        /// MissingWidth, which the AFM parser sets to the space width.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary(Pcl.Type1FontMetrics metrics, Stream fontStream)
        {
            // Fills the charWidths field as a side effect; that same array is written as /Widths
            // below and later used by GetCharWidth.
            charWidths = new double[256];
            for (int i = 0; i <= 255; i++)
            {
                if (metrics.CharWidths.ContainsKey(i))
                {
                    charWidths[i] = metrics.CharWidths[i];
                }
                else
                {
                    charWidths[i] = metrics.MissingWidth;
                }
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName("/" + Pcl.PdfSyntaxHelper.EscapeName(metrics.FontName));
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(metrics.CapHeight);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(metrics.Ascender);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(metrics.Descender);
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(metrics.ItalicAngle);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(metrics.StdVW);
            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(metrics.FontBBox);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(metrics.Flags);

            if (fontStream != null)
            {
                int[] metadata = new int[3];
                // The out parameter replaces the preallocated array, and its three values go to
                // Length1, Length2 and Length3 of the embedded program.
                PdfBlockStream sourceStream = Pcl.PfbReader.Read(fontStream, out metadata);

                PdfCosStream fontProgram = new PdfCosStream();
                // The program is stored Flate-compressed, and the uncompressed source is disposed
                // once the compressed copy exists.
                fontProgram.InternalStream = Pcl.StreamFilters.FlateEncode(sourceStream);
                sourceStream.Dispose();
                sourceStream = null;

                fontProgram[PdfNames.Filter] = PdfNames.FlateDecode;
                fontProgram[PdfNames.Length1] = new PdfCosNumber(metadata[0]);
                fontProgram[PdfNames.Length2] = new PdfCosNumber(metadata[1]);
                fontProgram[PdfNames.Length3] = new PdfCosNumber(metadata[2]);
                // /FontFile is the PDF descriptor key for a Type 1 font program; without
                // fontStream no program is embedded and only metrics are written.
                fontDescriptor[PdfNames.FontFile] = fontProgram;
            }

            PdfCosDictionaryContainer fontData = new PdfCosDictionaryContainer();
            fontData[PdfNames.Type] = PdfNames.Font;
            fontData[PdfNames.Subtype] = PdfNames.Type1;
            fontData[PdfNames.BaseFont] = new PdfCosName("/" + Pcl.PdfSyntaxHelper.EscapeName(metrics.FontName));

            fontData[PdfNames.Name] = new PdfCosName("/" + Pcl.PdfSyntaxHelper.EscapeName(metrics.FontName));
            fontData[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;

            // 0 and 255 bound the 256 entries of charWidths, so entry n is the width of code n.
            fontData[PdfNames.FirstChar] = new PdfCosNumber(0);
            fontData[PdfNames.LastChar] = new PdfCosNumber(255);
            PdfCosArray widths = new PdfCosArray(this.charWidths);

            fontData[PdfNames.Widths] = widths;
            fontData[PdfNames.FontDescriptor] = fontDescriptor;

            return fontData;
        }

        private void LoadFontMetrics()
        {
            // Without a FontDescriptor, fontMetrics is left unchanged.
            var fontDescriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                // The default "/" makes Substring(1) yield an empty name when /FontName is missing
                // instead of throwing; otherwise it drops the leading slash before unescaping.
                var fontName = Pcl.PdfSyntaxHelper.UnescapeName(
                    fontDescriptor.GetStringValue("/FontName", "/").Substring(1));
                // A missing or non-array FontBBox becomes four zeros.
                var fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray
                                    ?? new PdfCosArray(new double[4]);

                var ascender =
                    fontDescriptor.GetNumberValue("/Ascent", 0.0);
                var descent =
                    fontDescriptor.GetNumberValue("/Descent", 0.0);
                var leading =
                    fontDescriptor.GetNumberValue("/Leading", 0.0);
                var capHeight =
                    fontDescriptor.GetNumberValue("/CapHeight", 0.0);
                var xHeight =
                    fontDescriptor.GetNumberValue("/XHeight", 0.0);
                var stemV =
                    fontDescriptor.GetNumberValue("/StemV", 0.0);
                var stemH =
                    fontDescriptor.GetNumberValue("/StemH", 0.0);
                var avgWidth =
                    fontDescriptor.GetNumberValue("/AvgWidth", 0.0);
                var maxWidth = fontDescriptor.GetNumberValue("/MaxWidth", 0.0);

                fontMetrics = new PdfFontMetrics(fontName, ascender, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.ToDoubleArray());
            }
        }

        internal override double ScaledAscent
        {
            get
            {
                const double defaultCapSizeInThousands = 750; // A default value of the cap height in Type 1 font program.
                double capheightInThousands = defaultCapSizeInThousands;
                PdfCosDictionary fontDescriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                // Takes CapHeight, then Ascent, then 750, treating a missing descriptor or a
                // negative value as absent at each step. With Size 12 and CapHeight 700 the result
                // is 12 * 700 / 1000 = 8.4; with neither entry it is 12 * 750 / 1000 = 9.
                capheightInThousands = fontDescriptor?.GetNumberValue("/CapHeight", -1) ?? -1;

                if (capheightInThousands < 0)
                {
                    capheightInThousands = fontDescriptor?.GetNumberValue("/Ascent", -1) ?? -1;

                    if (capheightInThousands < 0)
                    {
                        capheightInThousands = defaultCapSizeInThousands;
                    }
                }

                return ((Size * capheightInThousands) / 1000);
            }
        }

        internal override double LineHeight
        {
            get
            {
                // Line height equals the font size and does not consult Ascent, Descent or
                // Leading.
                return Size;
            }
        }

        internal override bool CanEncode
        {
            get
            {
                return true;
            }
        }

        internal override byte[] EncodeText(string text)
        {
            // Escaping runs before the parentheses are added, so the delimiters themselves never
            // pass through EscapeText; the result is the encoded bytes of a PDF literal string.
            text = EscapeText(text);
            text = "(" + text + ")";
            var result = encoding.Encode(text);
            return result;
        }

        internal override double GetCharWidth(char character)
        {
            // Uses only the first encoded byte as the index into charWidths. Under WinAnsi, 'A'
            // encodes to 65 and returns charWidths[65], in the table's units and not scaled by
            // Size; a null table gives 0.
            var result = encoding.Encode(character.ToString());
            double width = 0;
            if (charWidths != null && result[0] < charWidths.Length)
            {
                width = charWidths[result[0]];
            }
            return width;
        }
    }
}
