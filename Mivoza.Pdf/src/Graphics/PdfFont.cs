using System;
using System.Globalization;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies base class for fonts.
	/// </summary>
	public abstract class PdfFont
	{
        /// <summary>
        /// Font label.
        /// </summary>
        protected string label;

		/// <summary>
		/// PDF font encoding.
		/// </summary>
		protected PdfEncoding encoding;

		/// <summary>
		/// Font metrics.
		/// </summary>
		protected PdfFontMetrics fontMetrics;

        /// <summary>
        /// Specifies font rendering mode.
        /// </summary>
        private PdfTextRenderingMode renderingMode = PdfTextRenderingMode.Default;

        /// <summary>
        /// Internal PDF font wrapper.
        /// </summary>
        private PdfCosDictionary wrapper;

        /// <summary>
        /// Font size.
        /// </summary>
        private double size;

        /// <summary>
        /// Specifies font isBold.
        /// </summary>
        private bool isBold;

		/// <summary>
		/// Specifies font isItalic.
		/// </summary>
        private bool isItalic;

		/// <summary>
		/// Specifies font isUnderlined.
		/// </summary>
        private bool isUnderlined;

		/// <summary>
		/// Specifies font isStrikedthrough.
		/// </summary>
        private bool isStrikethrough;

		/// <summary>
		/// Specifies font strikethroughOffset.
		/// </summary>
        private double strikethroughOffset;

        /// <summary>
        /// Initializes a new instance of the PdfFont class.
        /// </summary>
        internal PdfFont()
        {
            // The label is a slash, six random capital letters and a plus sign, such as
            // "/QWERTY+"; the GUID bytes are mixed into the seed so two fonts created within the
            // same tick still get different labels.
            byte[] guidBytes = Guid.NewGuid().ToByteArray();
            int guidSum = 0;
            for (int i = 0; i < guidBytes.Length; i++)
            {
                // Each byte is weighted by a power of two that shrinks per position; from i = 15
                // the shift is zero, and any higher index would give a negative shift count.
                guidSum += guidBytes[i] * (1 << (15 - i));
            }

            Random rnd = new Random(Environment.TickCount + guidSum);

            // Next(26) + 65 yields only codes 65 to 90, the capital letters A to Z.
            uint symbol0Code = (uint)(rnd.Next(26) + 65);
            uint symbol1Code = (uint)(rnd.Next(26) + 65);
            uint symbol2Code = (uint)(rnd.Next(26) + 65);
            uint symbol3Code = (uint)(rnd.Next(26) + 65);
            uint symbol4Code = (uint)(rnd.Next(26) + 65);
            uint symbol5Code = (uint)(rnd.Next(26) + 65);

            // The invariant culture keeps the label independent of the current thread culture.
            this.label = String.Format(CultureInfo.InvariantCulture, "/{0}{1}{2}{3}{4}{5}+", (char)symbol0Code, (char)symbol1Code, (char)symbol2Code, (char)symbol3Code, (char)symbol4Code, (char)symbol5Code);
        }

        #region [Public properties]

        #region Text rendering mode

        /// <summary>
        /// Gets or sets the text rendering mode. Default is TextRenderingMode.Default.
        /// </summary>
        public PdfTextRenderingMode TextRenderingMode
        {
            get { return this.renderingMode; }
            set { this.renderingMode = value; }
        }

        #endregion

        /// <summary>
        /// Gets the Encoding.
        /// </summary>
        /// <value>The Encoding object.</value>
        internal PdfEncoding Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        #region Metrics

        /// <summary>
        /// Gets the metrics of the font is.
        /// </summary>
        /// <value>The metrics.</value>
        public PdfFontMetrics Metrics
        {
            get { return this.fontMetrics; }
        }
        #endregion

        #endregion
        #region [Internal properties]

        /// <summary>
        /// Gets or sets the internal PDF font wrapper.
        /// </summary>
        /// <value>The wrapper.</value>
        internal PdfCosDictionary FontDictionary
        {
            get { return this.wrapper; }
            set { this.wrapper = value; }
        }

        /// <summary>
        /// Gets the BaseFont with label.
        /// </summary>
        /// <value>The label with string font.</value>
        internal string BaseFontName
        {
            get
            {
                // The stored BaseFont may carry a subset tag ending in '+'; everything up to and
                // including the first '+' is dropped and the leading slash is put back, so
                // "/ABCDEF+Name" becomes "/Name".
                string baseFont = this.BaseFont;
                int index = baseFont.IndexOf("+");
                if (index >= 0)
                {
                    baseFont = "/" + baseFont.Substring(index + 1);
                }

                return baseFont;
            }
        }

        /// <summary>
        /// Gets the font name with label.
        /// </summary>
        internal string BaseFont
        {
            // Throws if no wrapper dictionary has been set; a missing /BaseFont entry gives an
            // empty string.
            get { return this.wrapper.GetStringValue("/BaseFont", String.Empty); }
        }

        /// <summary>
        /// Gets width of font file or 0 if cannot be obtained.
        /// </summary>
        /// <value>The width of the font file.</value>
        internal abstract double ScaledAscent
        {
            get;
        }

        /// <summary>
        /// Gets height of font file or 0 if cannot be obtained.
        /// </summary>
        /// <value>The height of the font.</value>
        internal abstract double LineHeight
        {
            get;
        }

        #endregion
        #region [Public methods]

        /// <summary>
        /// Encodes the string to font encoding format.
        /// </summary>
        /// <param name="text">The string to encode.</param>
        /// <returns>Font encoded string.</returns>
        /// <exception cref="System.ArgumentNullException">'text' is a null reference.</exception>
        public virtual byte[] EncodeString(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // The encoded form is assumed to carry one delimiter byte at each end, such as "<" and
            // ">", which are stripped here; a result shorter than two bytes makes the array length
            // negative and throws.
            byte[] encoded = this.EncodeText(text);
            byte[] returnEncoded = new byte[encoded.Length - 2];
            Array.Copy(encoded, 1, returnEncoded, 0, returnEncoded.Length);
            return returnEncoded;
        }
        #endregion
        #region [Internal methods]

        #region Encode

        /// <summary>
        /// Gets a value indicating whether font provides encoding capabilities is.
        /// </summary>
        /// <value>
        /// true if provides encoding capabilities; otherwise, false.
        /// </value>
        internal abstract bool CanEncode
        {
            get;
        }

        /// <summary>
        /// Encodes the text can't encode is.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        internal abstract byte[] EncodeText(string text);

        /// <summary>
        /// Encodes the text using fonts can encode.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        internal virtual byte[] EncodeTextToWidth(string text, double width)
        {
            // Spaces are counted before escaping, which never adds or removes a space character.
            int spaces = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    spaces++;
                }
            }

            // Escaping comes first so that the parentheses inserted below for spacing are not
            // escaped themselves.
            double measuredWidth = GetTextWidth(text);
            text = this.EscapeText(text);

            double calculateWordSpacing = 0;

            if (spaces > 0)
            {
                // Word spacing in thousandths of text space per space: the leftover width is split
                // evenly. With width 100, measured 90, 4 spaces and size 10 the result is 1000 *
                // 10 / 4 / 10 = 250. A size of zero divides by zero.
                calculateWordSpacing = 1000 * (width - measuredWidth) / spaces / this.Size;
                // Each space closes the string, emits a negative adjustment that widens the gap,
                // then reopens the string with the space, as in "a)-250( b".
                text = text.Replace(" ", String.Format(CultureInfo.InvariantCulture, ")-{0:0.######}( ", calculateWordSpacing));
            }

            // The whole text is wrapped as a literal string for the content stream.
            text = "(" + text + ")";
            return Mivoza.Pdf.Pcl.PdfWinAnsiEncoding.Instance.Encode(text);
        }

        internal virtual string EscapeText(string text)
        {
            StringBuilder strValue = new StringBuilder(text);
            // The backslash must be escaped first; otherwise the backslashes added by the later
            // replacements would be doubled.
            strValue.Replace("\\", "\\\\");
            strValue.Replace("\n", "\\n");
            strValue.Replace("\r", "\\r");
            strValue.Replace("\t", "\\t");
            strValue.Replace("\b", "\\b");
            strValue.Replace("\f", "\\f");
            strValue.Replace("(", "\\(");
            strValue.Replace(")", "\\)");

            return strValue.ToString();
        }

        internal virtual void RecordUsedText(string text)
        {
        }

        #endregion

        /// <summary>
        /// Calculate fit text.
        /// </summary>
        /// <param name="text">Text to fit.</param>
        /// <param name="width">Width of bounding box.</param>
        /// <param name="slo">PdfStringLayoutOptions.</param>
        /// <returns>Returns text length to fit.</returns>
        protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int index;
            int fittedTextLength = 0;
            int newLinesLength = 0;
            int trimStartLength = 0;
            double length = 0;

            // Justified text ignores leading spaces when measuring; their count is added back to
            // the result so the caller still consumes them.
            char[] whiteSpaces = { ' ' };
            char[] newLineDelimiter = { ' ', '\r', '\n' };

            bool isNewLine = false;
            bool wasNewLine = true;

            string text1;
            if (slo.HorizontalAlign != PdfStringHorizontalAlign.Justified)
            {
                 text1 = text;
            }
            else
            {
                 text1 = text.TrimStart(whiteSpaces);
                trimStartLength = text.Length - text1.Length;
            }
            
            
            // Each pass takes one token: a word up to the next space or line break, or a single
            // delimiter, with "\r\n" counted as one two-character delimiter.
            do
            {
                index = text1.IndexOfAny(newLineDelimiter);
                string text2;
                if (index >= 0)
                {
                    if (index == 0)
                    {
                        newLinesLength = 1;
                        if (text1[0] == '\r' && text1.Length > 1 && text1[1] == '\n')
                        {
                            newLinesLength = 2;
                        }

                        isNewLine = false;
                    }
                    else
                    {
                        newLinesLength = index;
                        isNewLine = true;

                    }

                    text2 = text1.Substring(0, newLinesLength);
                    text1 = text1.Substring(newLinesLength);
                }
                else
                {
                    text2 = text1;
                    newLinesLength = text2.Length;
                    text1 = "";
                    isNewLine = true;
                }

                double l = GetTextWidth(text2);
                // A word that would overflow ends the line, but only once a word has been placed,
                // so the first word is never rejected by this test.
                if (isNewLine && length + l > width && !wasNewLine)
                {
                    break;
                }
                else
                {
                    length += l;
                    fittedTextLength += newLinesLength;
                    if (isNewLine)
                    {
                        if (wasNewLine)
                        {
                            wasNewLine = false;
                            // The first word alone is wider than the line.
                            if (l > width)
                            {
                                if (slo.ForceLongWordsWrap)
                                {
                                    double wordLength = 0, letterLength = 0;
                                    fittedTextLength = 0;
                                    // With forced wrapping, the result is the number of characters
                                    // of that word that fit, each measured on its own; if even one
                                    // character is too wide the result is 0.
                                    for (fittedTextLength = 0; fittedTextLength < text2.Length; fittedTextLength++)
                                    {
                                        letterLength = this.GetTextWidth(text2.Substring(fittedTextLength, 1));
                                        if (wordLength + letterLength > width)
                                        {
                                            break;
                                        }
                                        wordLength += letterLength;
                                    }
                                    break;
                                }
                                else
                                {
                                    // Without forced wrapping, a negative length tells the caller
                                    // the first word does not fit.
                                    fittedTextLength = -fittedTextLength;
                                    break;
                                }
                            }
                        }
                    }
                }
                // A line-break token always ends the line after it has been counted.
                if (text2 != "" &&  (text2[0] == '\r' || text2[0] == '\n'))
				{
					break;
				}
            }
            while (text1 != "");

            // Delimiter tokens are added without a width check, so trailing spaces may exceed the
            // width.
            return (fittedTextLength + trimStartLength);
        }

        #endregion
        #region IPdfTextStateProvider Members

        /// <summary>
        /// Gets or sets the size of text in default units.
        /// </summary>
        public double Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Gets or sets whether this is a Bold font is.
        /// </summary>
        /// <value>True if text is bold, false otherwise.</value>
        public virtual bool Bold
        {
            get { return this.isBold; }
            set { this.isBold = value; }
        }

        /// <summary>
        /// Gets or sets whether this is an Italic font is.
        /// </summary>
        /// <value>True if text is italic, false otherwise.</value>
        public virtual bool Italic
        {
            get { return this.isItalic; }
            set { this.isItalic = value; }
        }

        /// <summary>
        /// Gets or sets whether this is an Underlined font is.
        /// </summary>
        /// <value>True if text is underlined, false otherwise.</value>
        public bool Underline
        {
            get { return this.isUnderlined; }
            set { this.isUnderlined = value; }
        }

        /// <summary>
        /// Gets or sets whether this is a Strikethrough font is.
        /// </summary>
        /// <value>True if text is striked through, false otherwise.</value>
        public bool Strikethrough
        {
            get { return this.isStrikethrough; }
            set { this.isStrikethrough = value; }
        }

        /// <summary>
        /// Gets or sets the relative position of strikethrough line is.
        /// </summary>
        /// <value>The offset.</value>
        public double StrikethroughOffset
        {
            get { return this.strikethroughOffset; }
            set { this.strikethroughOffset = value; }
        }

        /// <summary>
        /// Gets the width of the provided text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Text width.</returns>
        internal virtual double GetTextWidth(string text)
        {
            double textWidth = 0;

            // A null text measures as zero characters, but the bold-italic correction below still
            // applies.
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    textWidth += this.GetCharWidth(text[i]);
                }
            }

            // Bold italic text gets an extra width of 0.039 times the size; at size 10 that is
            // 0.39.
            double correction = 0;
            if (this.Bold && this.Italic)
            {
                correction = this.Size / 10 * 0.39;
            }

            // Glyph widths are in thousandths of the font size: a width sum of 1500 at size 12
            // gives 18.
            return (textWidth * this.Size / 1000 + correction);
        }
        
        /// <summary>
        /// Gets the width of the specified character.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>Character width.</returns>
        internal abstract double GetCharWidth(char ch);
        #endregion
        #region Static methods

        /// <summary>
        /// Loads the font from PDF dictionary.
        /// </summary>
        /// <param name="fontDictionary">The PDF font dictionary.</param>
        /// <returns>Font object.</returns>
        internal static PdfFont FromDictionary(PdfCosDictionary fontDictionary)
        {
            PdfFont font = null;
            string subtype = fontDictionary.GetStringValue("/Subtype", String.Empty);
            string baseFont = fontDictionary.GetStringValue("/BaseFont", String.Empty);

            switch (subtype)
            {
                case "/Type1":
                    {
                        // A Type1 font without a descriptor is treated as a standard font and gets
                        // WinAnsiEncoding when it has no encoding entry; the dictionary passed in
                        // is changed in place.
                        PdfCosDictionary fd = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (fd == null)
                        {
                            font = new PdfStandardFont(fontDictionary);
                            if (fontDictionary[PdfNames.Encoding] == null)
                            {
                                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                            }
                        }
                        else
                        {
                            // A Type1 font with a descriptor is still taken as standard when its
                            // base name is in the table and it has no widths array.
                            int standardIndex = Array.IndexOf(StandardFontMetrics.BaseFontNames, baseFont);
                            if (standardIndex != -1 && fontDictionary[PdfNames.Widths] == null)
                            {
                                font = new PdfStandardFont(fontDictionary);
                            }
                            else
                            {
                                font = new PdfType1Font(fontDictionary);
                            }
                        }
                    }
                    break;

                case "/TrueType":
                    font = new PdfTrueTypeFont(fontDictionary, false);
                    break;

                case "/Type0":
                    {
                        int index = Array.IndexOf(AsianStandardFontData.BaseFontNames, baseFont);

                        // Index 0 of the table is excluded, so only positive matches create a PCL
                        // font.
                        if (index > 0)
                        {
                            font = new PdfPclFont(fontDictionary);
                        }
                        else
                        {
                            PdfCosArray descendantFonts = fontDictionary.GetKeyValueAsArray("/DescendantFonts", null);
                            if (descendantFonts != null)
                            {
                                // Only the first descendant font is examined; its subtype decides
                                // between the TrueType and the other CID font class.
                                PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                                subtype = descendantFont.GetStringValue("/Subtype", String.Empty);
                                if (subtype == "/CIDFontType2")
                                {
                                    font = new PdfTrueTypeFont(fontDictionary, false);
                                }
                                else
                                {
                                    font = new PdfType0CidFont(fontDictionary);
                                }
                            }
                        }
                    }
                    break;
            }

            // An unknown subtype, or a Type0 font without descendant fonts, gives null.
            return font;
        }
        #endregion
    }
}
