/*
 * Describes a font for the PCL layer as a PDF Type0 font with a single CIDFontType2 descendant. It
 * either builds that structure from the AsianStandardFontData tables for a PclFontId, or wraps an
 * existing font dictionary. The id, the font dictionary and the metrics depend on each other in
 * that order: the id selects table rows, the dictionary is built from them, and the metrics are
 * read back out of the dictionary. Glyph widths are estimated from the character code alone, and
 * they drive both the line fitting and the word spacing. Text is written as PDF hex strings that
 * use two bytes per character.
 */
using System;
using System.Globalization;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Specifies PCL font implementation.
	/// </summary>
	internal class PdfPclFont : PdfFont
	{
        /// <summary>
        /// Font id.
        /// </summary>
        private PclFontId pclFontId;

        /// <summary>
		/// Initializes a new instance of the PdfPclFont class.
		/// </summary>
		/// <param name="font">The font type.</param>
		/// <param name="size">The size.</param>
        internal PdfPclFont(PdfStandardFontFace font, double size)
        {
            // Face values sit 100 above the matching PCL ids, so a face whose value is 105 selects
            // id 5.
            int fontId = (int)font;
            this.pclFontId = (PclFontId)(fontId - 100);
			this.Size = size;
			// CreateFontDictionary reads pclFontId and InitializeMetrics reads FontDictionary, so
			// the id must be set before the dictionary, and the dictionary before the metrics.
			this.FontDictionary = CreateFontDictionary();
            this.InitializeMetrics();
		}

        /// <summary>
        /// Initializes a new instance of the PdfPclFont class.
        /// </summary>
        /// <param name="font">The font Id.</param>
        /// <param name="size">The size.</param>
        internal PdfPclFont(PclFontId font, double size)
        {
            this.pclFontId = font; 
			this.Size = size;
			this.FontDictionary = CreateFontDictionary();
            this.InitializeMetrics();
		}

        /// <summary>
        /// Initializes a new instance of the PdfPclFont class.
        /// </summary>
        /// <param name="font">The font Cos.</param>
        internal PdfPclFont(PdfCosDictionary font)
        {
			// Here pclFontId keeps its default value and Size stays 0 until a caller sets it, so
			// ScaledAscent reads the table row for that default id rather than anything in this
			// dictionary.
			this.FontDictionary = font;
			this.InitializeMetrics();
		}

        #region [Internal properties]

        /// <summary>
        /// Gets the internal FontId.
        /// </summary>
        internal PclFontId FontId
        {
            get { return this.pclFontId; }
            set
            {
                // The dictionary and the metrics are rebuilt only when the id really changes.
                if (value != this.pclFontId)
                {
                    this.pclFontId = value;
                    this.FontDictionary = CreateFontDictionary();
                    this.InitializeMetrics();
                }
            }
        }
        #endregion
        #region [Internal methods]

        #region IPdfTextStateProvider Members

        /// <summary>
        /// Gets the width of the specified character.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>Character width.</returns>
        internal override double GetCharWidth(char ch)
        {
            // Widths are in thousandths of the font size; the inherited GetTextWidth scales them
            // by Size / 1000.
            return this.EstimateCharWidth(ch);
        }

        #endregion
        #region [Private methods]

        /// <summary>
        /// Gets the character widths.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>Character width.</returns>
        internal double EstimateCharWidth(char ch)
        {
            // Every code below 256 counts as half an em and every other code as a full em, so at
            // size 12 the text "ab" measures 2 * 500 * 12 / 1000 = 12.
            if (ch < 256)
            {
                return 500.0;
            }
            else
            {
                return 1000.0;
            }
        }

        /// <summary>
        /// Creates the font dictionary.
        /// </summary>
        /// <returns>Font internal PDF Type0 wrapper.</returns>
        private PdfCosDictionaryContainer CreateFontDictionary()
        {
			int fontId = (int)this.pclFontId;
			// Four consecutive ids share one row of the per-font tables, so ids 4 to 7 all use row
			// 1.
			int fontIndex = fontId / 4;
            PdfCosDictionary panoseFontDescriptor = new PdfCosDictionary();
            panoseFontDescriptor[PdfNames.Panose] = new PdfCosString(AsianStandardFontData.CidSystemInfo[fontIndex][3]);

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();

			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            // BaseFontNames is indexed by the full id, unlike the other tables, which use the
            // shared row.
            fontDescriptor[PdfNames.FontName] = new PdfCosName(AsianStandardFontData.BaseFontNames[fontId]);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(AsianStandardFontData.Flags[fontIndex]);
            fontDescriptor[PdfNames.FontBBox] = new PdfCosRawText(AsianStandardFontData.FontBBoxes[fontIndex]);
            // The Metrics row is read by position: ItalicAngle, Ascent, Descent, Leading,
            // CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth and MissingWidth at indexes 0
            // to 10.
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][0]);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][1]);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][2]);
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][3]);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][4]);
            fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][5]);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][6]);
            fontDescriptor[PdfNames.StemH] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][7]);
            fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][8]);
            fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][9]);
            fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(AsianStandardFontData.Metrics[fontIndex][10]);
            // The fourth entry of the CidSystemInfo row is used as the Panose value, placed in a
            // nested Style dictionary.
            fontDescriptor[PdfNames.Style] = panoseFontDescriptor;

            PdfCosDictionary cidSystemInfo = new PdfCosDictionary();
            cidSystemInfo[PdfNames.Registry] = new PdfCosString(AsianStandardFontData.CidSystemInfo[fontIndex][0]);
            cidSystemInfo[PdfNames.Ordering] = new PdfCosString(AsianStandardFontData.CidSystemInfo[fontIndex][1]);
            // Supplement is written as raw text, so it appears unquoted in the output, unlike the
            // Registry and Ordering strings.
            cidSystemInfo[PdfNames.Supplement] = new PdfCosRawText(AsianStandardFontData.CidSystemInfo[fontIndex][2]);

            PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
            descendantFont[PdfNames.Type] = PdfNames.Font;
            descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantFont[PdfNames.BaseFont] = new PdfCosName(AsianStandardFontData.BaseFontNames[fontId]);
            descendantFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
            descendantFont[PdfNames.FontDescriptor] = fontDescriptor;
            // The W array is copied verbatim from the table, and DW gives width 1000 to any CID
            // the array does not list.
            descendantFont[PdfNames.W] = new PdfCosRawText(AsianStandardFontData.Widths[fontIndex]);
            descendantFont[PdfNames.DW] = new PdfCosNumber(1000);

            PdfCosDictionaryContainer pfont = new PdfCosDictionaryContainer();
            pfont[PdfNames.Type] = PdfNames.Font;
            pfont[PdfNames.Subtype] = PdfNames.Type0;
            // The Encoding entry names the CMap from the table row rather than holding an encoding
            // dictionary.
            pfont[PdfNames.Encoding] = new PdfCosName(AsianStandardFontData.CMapNames[fontIndex]);
            pfont[PdfNames.BaseFont] = new PdfCosName(AsianStandardFontData.BaseFontNames[fontId]);
            PdfCosArray descendantFonts = new PdfCosArray();
            descendantFonts.Add(descendantFont);
            pfont[PdfNames.DescendantFonts] = descendantFonts;

            return pfont;
        }

        /// <summary>
        /// Initializes the font metrics.
        /// </summary>
        private void InitializeMetrics()
        {
            // Expects DescendantFonts to hold a dictionary whose FontDescriptor is also a
            // dictionary; if any level is missing, the null result of the cast causes a
            // NullReferenceException on the next line.
            PdfCosArray descendantFonts = this.FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
            PdfCosDictionary fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            // The leading slash of the name is dropped; when FontName is absent the default "/"
            // becomes an empty name.
            string fontName = PdfSyntaxHelper.UnescapeName(fontDescriptor.GetStringValue("/FontName", "/").Substring(1));

            PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox == null)
            {
                // This branch covers a box stored as raw text, which is how CreateFontDictionary
                // writes it.
                PdfCosRawText collection = fontDescriptor[PdfNames.FontBBox] as PdfCosRawText;
                if (collection != null)
                {
                    // Splitting on spaces and brackets turns text such as "[-100 -200 1000 900]"
                    // into four numbers; any other count leaves fontBBox null.
                    string[] parts = collection.Value.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 4)
                    {
                        fontBBox = new PdfCosArray();

                        double c;
                        for (int i = 0; i < parts.Length; i++)
                        {                            
                            // A part that fails to parse becomes 0, because TryParse sets its out
                            // value to 0 on failure.
                            Double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c);
                            fontBBox.Add(new PdfCosNumber(c));
                        }
                    }
                }
            }

            if (fontBBox == null)
            {
                // Used when the box is neither an array nor four-part raw text.
                fontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            // Each missing entry reads as 0; MissingWidth is written into the descriptor but is
            // not carried into the metrics.
            double fontAscent = fontDescriptor.GetNumberValue("/Ascent", 0);
            double fontDescent = fontDescriptor.GetNumberValue("/Descent", 0);
            double fontLeading = fontDescriptor.GetNumberValue("/Leading", 0);
            double fontCapHeight = fontDescriptor.GetNumberValue("/CapHeight", 0);
            double fontXHeight = fontDescriptor.GetNumberValue("/XHeight", 0);
            double fontStemV = fontDescriptor.GetNumberValue("/StemV", 0);
            double fontStemH = fontDescriptor.GetNumberValue("/StemH", 0);
            double fontAvgWidth = fontDescriptor.GetNumberValue("/AvgWidth", 0);
            double fontMaxWidth = fontDescriptor.GetNumberValue("/MaxWidth", 0);

            this.fontMetrics = new PdfFontMetrics(fontName,
                                    fontAscent, fontDescent, fontLeading, fontCapHeight, fontXHeight,
                                    fontStemV, fontStemH, fontAvgWidth, fontMaxWidth, fontBBox.ToDoubleArray());
        }

        /// <summary>
        /// Gets width of font file or 0 if cannot be obtained.
        /// </summary>
        /// <value>The width of the font file.</value>
        internal override double ScaledAscent
        {
            get
            {
                int fontId = (int)this.pclFontId;
                int fontIndex = fontId / 4;
                // Column 4 of the Metrics row is CapHeight, scaled to the font size: a value of
                // 700 at size 10 gives 7.
                return this.Size * AsianStandardFontData.Metrics[fontIndex][4] / 1000;
            }
        }

        /// <summary>
        /// Gets height of font file or 0 if cannot be obtained.
        /// </summary>
        /// <value>The height of the font.</value>
        internal override double LineHeight
        {
            get
            {
                // The line height is the font size itself, with no leading added.
                return this.Size;
            }
        }

        /// <summary>
        /// Gets a value indicating whether encoding is supported.
        /// </summary>
        /// <value>
        /// true if the encoding is supported; otherwise, false.
        /// </value>
        internal override bool CanEncode
        {
            // Always false for this font.
            get { return false; }
        }

        /// <summary>
        /// Calculate fit text.
        /// </summary>
        /// <param name="text">Text to fit.</param>
        /// <param name="width">Width of bounding box.</param>
        /// <param name="slo">PdfStringLayoutOptions.</param>
        /// <returns>Returns text length to fit.</returns>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int textLength = text.Length;
            int x = 0;
            int y = 0;
            int z = 0;
            int newLine = -1;
            double lineLen = 0;
            double charLen;
            int fittedTextLength = 0;

            char[] delimiter = { ' ', '\r', '\n' };

            // Walks the text from its start, stopping at the first line break, at the first
            // character that would overflow the width, or at the end of the text; y holds the last
            // index examined and z the last space seen, which stays 0 when there is none.
            while (x < textLength)
            {
                y = x;
                if (text[x] == ' ')
                {
                    z = x;
                }

                // The break is included in the fitted length, but only that one character, so the
                // LF of a CRLF pair is left for the next call.
                if (text[x] == '\r' || text[x] == '\n')
                {
                    newLine = x;
                    break;
                }

                // Each character width is computed as in GetTextWidth but without the bold-italic
                // correction.
                charLen = this.GetCharWidth(text[x]) * this.Size / 1000;
                 if ((lineLen + charLen) > width)
                {
                    break;
                }
                else
                {
                    lineLen += charLen;
                    x++;
                }
            }

            // Example: "ab cd" at size 10 with width 12 gives 5 per character; the space at index
            // 2 would reach 15, so the loop stops with y = z = 2 and the result is 3, which is "ab
            // " with its space.
            if (newLine == x)
            {
                fittedTextLength = newLine + 1;
            }
            else if (x == textLength)
            {
                fittedTextLength = x;
            }
            else if (y == 0)
            {
                // If y is 0, not even the first character fits, and z is still 0 because only
                // index 0 was examined.
                if (z == 0)
                {
                    // The first word is then kept whole with its following delimiter, or the
                    // entire text if it has no delimiter, so a word that is too wide still fills
                    // one line.
                    int k = text.IndexOfAny(delimiter, z);
                    if (k == -1)
                        fittedTextLength = text.Length;
                    else
                        fittedTextLength = k + 1;
                }
                else
                {
                    fittedTextLength = z + 1;
                }
            }
            else
            {
                // Other overflows cut after the last space, or before the overflowing character
                // when no space precedes it.
                fittedTextLength = (z > 0) ? z + 1 : y;
            }

            return fittedTextLength;
        }

        #endregion

        /// <summary>
		/// Encodes the text can't encode is.
		/// </summary>
		/// <param name="text">The text.</param>
        /// <returns>Encoded text.</returns>
        internal override byte[] EncodeText(string text)
        {
            // Each UTF-16 unit becomes four hex digits, high byte first, so "A" becomes <0041>;
            // PdfFont.EncodeString removes the first and last bytes, which are these angle
            // brackets.
            StringBuilder strValue = new StringBuilder("<");
            for (int i = 0; i < text.Length; i++)
            {
                int charValue = text[i];
                strValue.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (charValue >> 8) & 0xFF, charValue & 0xFF);
            }

            strValue.Append(">");

            // The hex string is plain ASCII, so the WinAnsi encoder only turns it into bytes.
            byte[] bytEncapsulated = Mivoza.Pdf.Pcl.PdfWinAnsiEncoding.Instance.Encode(strValue.ToString());

            return bytEncapsulated;
        }

        /// <summary>
		/// Encodes the text using fonts can encode.
		/// </summary>
		/// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <returns>Encoded text.</returns>
        internal override byte[] EncodeTextToWidth(string text, double width)
        {
            byte[] byt = null;
            int spaces = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    spaces++;
                }
            }

            string spaceAdjustment = "";
            if (spaces > 0)
            {
                // Example: "a b" at size 10 with width 20 measures 15, so the single space gets
                // 1000 * (20 - 15) / 1 / 10 = 500.
                double wordSpasing = 1000 * (width - GetTextWidth(text)) / spaces / this.Size;
                // The adjustment closes the hex string, inserts a negative number, and reopens the
                // string, so that text-array form is "<0061>-500<00200062>"; negative values move
                // the next glyph to the right.
                spaceAdjustment = String.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", wordSpasing);
            }

            StringBuilder strValue = new StringBuilder("<");
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    // The adjustment goes before the space glyph itself, which is still encoded;
                    // with no spaces the output matches that of EncodeText.
                    strValue.Append(spaceAdjustment);
                }

                int charValue = text[i];
                strValue.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (charValue >> 8) & 0xFF, charValue & 0xFF);
            }

            strValue.Append(">");

            byt = Mivoza.Pdf.Pcl.PdfWinAnsiEncoding.Instance.Encode(strValue.ToString());

            return byt;
        }
        #endregion
	}
}
