/*
 * Wraps a TrueType font for PDF output, built either from an existing font dictionary or from a
 * TrueType font program read from a stream. Simple fonts (/Subtype /TrueType, see CanEncode) are
 * written as escaped literal strings, while other fonts are written as hex strings of two-byte
 * glyph ids taken from the font program. Widths come from the font program when one is loaded,
 * otherwise from a triple table built from /Widths, /W or /DW. RecordUsedText and the
 * Update*Subset methods mark glyphs in the shared font program and, for non-simple fonts, add
 * missing entries to the descendant's /W array. PdfAnsiTrueTypeFont adds only constructors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents PDF TrueType font.
    /// </summary>
    public class PdfTrueTypeFont : PdfFont
    {
        /// <summary>
        /// Shared with copies made by the copy constructor and with the font returned by
        /// RebuildFromFontFile, so changes made through one instance are seen by the others.
        /// </summary>
        private FontProgram                      fontFile;
        /// <summary>
        /// Flat list of triples (first code, last code, width), filled by LoadGlyphWidths and
        /// scanned three entries at a time by GetCharWidth.
        /// </summary>
        private ushort[]                            glyphWidths;
        /// <summary>
        /// Set true by the dictionary and stream constructors; the copy constructor leaves it
        /// false, so copies skip fontFile.MarkTextUsed in RecordUsedText.
        /// </summary>
        protected bool                              enableTextCopy;
        /// <summary>
        /// Only InitializeFromFontFile sets it true; writes through the IsSubset setter are ignored
        /// while it is already false.
        /// </summary>
        private bool                                isSubset;
        /// <summary>
        /// PostScript name from the font program, or the /BaseFont name without its leading slash
        /// and subset prefix; stays null when the dictionary has no font descriptor.
        /// </summary>
        private string                              fontName;

        /// <summary>
        /// Builds the font from an existing dictionary. A font program is read only when
        /// loadFontFile is true and the descriptor has a /FontFile2 stream; otherwise fontFile
        /// stays null and widths come from the dictionary.
        /// </summary>
        internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontFile)
        {
            FontDictionary = fontDictionary;

            PdfCosDictionary   descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor != null) 
            {
                PdfCosStream fontFileStream = descriptor[PdfNames.FontFile2] as PdfCosStream;

                if (fontFileStream != null && loadFontFile != false) 
                {
                    fontFile = new TrueTypeFontProgram(fontFileStream.DecodedStream);
                    fontName = fontFile.PostScriptName;
                }
                else 
                {
                    // Example: /BaseFont /ABCDEF+Arial gives "ABCDEF+Arial" after the slash is
                    // dropped, then "Arial" once everything up to the '+' is cut.
                    fontName = fontDictionary.GetStringValue("/BaseFont", "/").Substring(1);
                    int plusIndex = fontName.IndexOf("+");
                    if (plusIndex != -1)
                    {
                        fontName = fontName.Substring(plusIndex + 1);
                    }
                }
            }

            // /Encoding may be a name or a dictionary whose /BaseEncoding names the base; if
            // neither is present an empty name is passed to FromBaseEncodingName.
            PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encodingName == null) 
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null) 
                {
                    encodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                }
            }

            String encodingValue = (encodingName != null) ? encodingName.Value : "";
            encoding = PdfEncoding.FromBaseEncodingName(encodingValue);

            enableTextCopy = true;

            // Runs after encoding is set and reads widths and metrics from this dictionary.
            LoadFontMetrics();
        }

        internal PdfTrueTypeFont(Stream stream, Double size, bool embed) : this(stream, size, embed, false)
        {
        }

        /// <summary>
        /// Reads the font program from stream and builds a new font dictionary from it; embed and
        /// unicode are passed on to CreateFontDictionary.
        /// </summary>
        internal PdfTrueTypeFont(Stream stream, Double size, bool embed, bool unicode)
        {
            Size = size;

            fontFile = new TrueTypeFontProgram(stream);
            InitializeFromFontFile(embed, unicode);
        }

        /// <summary>
        /// Shares fontFile, dictionary, metrics and encoding with the source, so glyph marking
        /// through either affects both. Fields not assigned here keep their defaults: fontName and
        /// glyphWidths are null, isSubset and enableTextCopy false.
        /// </summary>
        internal PdfTrueTypeFont(PdfTrueTypeFont font)
        {
            Size = font.Size;
            fontFile = font.FontFile;
            FontDictionary = font.FontDictionary;
            fontMetrics = font.fontMetrics;
            encoding = font.Encoding;    
        }

        internal PdfTrueTypeFont(Stream stream, int index, Double size, bool embed, bool unicode)
        {
            Size = size;

            // FontIndex is set before InitializeFromFontFile calls Read, so the read sees the
            // chosen index.
            fontFile = new TrueTypeFontProgram(stream);
            (fontFile as TrueTypeFontProgram).FontIndex = index;

            InitializeFromFontFile(embed, unicode);
        }

        internal FontProgram FontFile
        {
            get { return fontFile; }
            set { fontFile = value; }
        }

        internal Boolean IsSubset 
        {
            get { return isSubset; }
            set 
            {
                if (isSubset)
                {
                    isSubset = value;
                    fontFile.IsSubset = isSubset;

                    // Clearing the flag removes the subset tag from /BaseFont and /Name; for
                    // example /ABCDEF+Arial becomes /Arial. A name without '+' is written back
                    // unchanged.
                    if (!isSubset)
                    {
                        String baseFont = FontDictionary.GetStringValue("/BaseFont", "");
                        
                        int plusIndex = baseFont.IndexOf("+");
                        if (plusIndex >= 0) 
                        { 
                            baseFont = "/" + baseFont.Substring(plusIndex + 1); 
                        }

                        FontDictionary[PdfNames.BaseFont] = new PdfCosName(baseFont);
                        FontDictionary[PdfNames.Name] = new PdfCosName(baseFont);
                    }
                }
            }
        }

        /// <summary>
        /// /Ascent from the descriptor, else /CapHeight, else 750, scaled by Size/1000. Example:
        /// Size 12 with /Ascent 900 gives 10.8. A stored 0 is kept, since only negative results
        /// (the -1 default) fall through.
        /// </summary>
        internal override double ScaledAscent 
        {
            get
            {
                Double ascent = 750;

                PdfCosDictionary descriptor = null;

                // Simple fonts carry the descriptor directly; other fonts hold it in the first
                // descendant font.
                if (CanEncode) 
                {
                    descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                }   
                else 
                {
                    PdfCosArray    descendantFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                    PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                    descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }

                ascent = descriptor.GetNumberValue("/Ascent", -1);
                if (ascent < 0) 
                {
                    ascent = descriptor.GetNumberValue("/CapHeight", -1);
                    if (ascent < 0) 
                    {
                        ascent = 750;
                    }
                }

                return Size * ascent / 1000;
            }
        }

        /// <summary>
        /// Returns Size unless ascent plus absolute descent exceeds 1000 units. Example: Ascent 905
        /// and Descent -212 give 1117, so Size 10 yields 11.17.
        /// </summary>
        internal override double LineHeight
        {
            get
            {
                Double height = Size;
                Double fontHeight = fontMetrics.Ascent + Math.Abs(fontMetrics.Descent);
                if (fontHeight > 1000) 
                { 
                    height = fontHeight / 1000 * Size; 
                }
                return height;
            }
        }

        /// <summary>
        /// True only for /Subtype /TrueType; any other subtype takes the glyph-id or hex paths in
        /// the encode methods.
        /// </summary>
        internal override bool CanEncode 
        {
            get { return (FontDictionary.GetStringValue("/Subtype", "") == "/TrueType"); }
        }

        /// <summary>
        /// Get name of the font.
        /// </summary>
        public string Name 
        {
            get { return fontName; }
        }

        private void InitializeFromFontFile(bool embed, bool unicode)
        {
            // Fonts loaded from a file start as a subset. IsSubset can clear this later but
            // never set it again.
            isSubset = true;
            enableTextCopy = true;
            // Fonts built from a stream start with WinAnsi, whatever the dictionary created below
            // contains.
            encoding = PdfWinAnsiEncoding.Instance;
            
            // Called before the name and dictionary are read from the font file, in the same order
            // as in RebuildFromFontFile.
            fontFile.Read();
            fontName = fontFile.PostScriptName;

            FontDictionary = fontFile.CreateFontDictionary(embed, unicode);

            // Metrics are then loaded from the newly created dictionary.
            LoadFontMetrics();
        }

        /// <summary>
        /// Fills glyphWidths, then builds fontMetrics from the font descriptor, looking in the
        /// first descendant font when the top dictionary has none. Missing numeric entries default
        /// to 0 and a missing /FontBBox to four zeros; without any descriptor fontMetrics is left
        /// unchanged.
        /// </summary>
        private void LoadFontMetrics()
        {
            LoadGlyphWidths();

            PdfCosDictionary descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor == null) 
            {
                PdfCosArray descendantFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null) 
                {
                    PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                    if (descendantFont != null) 
                    { 
                        descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (descriptor != null) 
            {
                // The leading "/" of the font name is dropped, and the result is passed through
                // UnescapeName before the metrics are built.
                string metricsFontName = descriptor.GetStringValue("/FontName", "/").Substring(1);
                metricsFontName = PdfSyntaxHelper.UnescapeName(metricsFontName);

                PdfCosArray bbox = descriptor[PdfNames.FontBBox] as PdfCosArray;
                if (bbox == null) 
                {
                    bbox = new PdfCosArray(new Double[] { 0, 0, 0, 0 });
                }

                Double ascent = descriptor.GetNumberValue("/Ascent", 0);
                Double descent = descriptor.GetNumberValue("/Descent", 0);
                Double leading = descriptor.GetNumberValue("/Leading", 0);
                Double capHeight = descriptor.GetNumberValue("/CapHeight", 0);
                Double xHeight = descriptor.GetNumberValue("/XHeight", 0);
                Double stemV = descriptor.GetNumberValue("/StemV", 0);
                Double stemH = descriptor.GetNumberValue("/StemH", 0);
                Double avgWidth = descriptor.GetNumberValue("/AvgWidth", 0);
                Double maxWidth = descriptor.GetNumberValue("/MaxWidth", 0);

                fontMetrics = new PdfFontMetrics(metricsFontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth,
                                                 bbox.ToDoubleArray());
            }
        }

        /// <summary>
        /// /Widths takes precedence; /W and /DW of the first descendant are consulted only when
        /// /Widths is absent, and /DW only when there is no /W. With none of them the table ends up
        /// empty.
        /// </summary>
        private void LoadGlyphWidths()
        {
            List<ushort> widthRanges = new List<ushort>();

            PdfCosArray wArray = null;
            PdfCosNumber defaultWidth = null;

            PdfCosArray widths = FontDictionary[PdfNames.Widths] as PdfCosArray;
            if (widths == null) 
            {
                PdfCosArray descendantFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null) 
                {
                    PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                    if (descendantFont != null) 
                    {
                        wArray = descendantFont[PdfNames.W] as PdfCosArray;
                        defaultWidth = descendantFont[PdfNames.DW] as PdfCosNumber;
                    }
                }
            }

            // Each /Widths entry becomes a one-code range starting at /FirstChar. Example:
            // /FirstChar 32 and /Widths [278 355] give (32,32,278) and (33,33,355). Widths are
            // truncated to ushort.
            if (widths != null) 
            {
                int firstChar = FontDictionary.GetIntValue("/FirstChar", 0);
                for (int i = 0; i < widths.Length; i++) 
                {
                    Double width = widths.GetElementAsNumber(i);
                    widthRanges.Add((ushort)firstChar);
                    widthRanges.Add((ushort)firstChar);
                    widthRanges.Add((ushort)width);

                    firstChar++;
                }
            }
            else if (wArray != null) 
            {
                // /W mixes two forms: "c [w1 w2 ...]" assigns consecutive widths from c, and
                // "cfirst clast w" gives one width to a range. Example: [3 [500 600] 10 20 700]
                // yields (3,3,500), (4,4,600) and (10,20,700).
                int count = wArray.Length;
                for (int index = 0; index < count; ) 
                {
                    ushort first = (ushort)wArray.GetElementAsNumber(index);
                    PdfCosObject entry = wArray[index + 1];

                    PdfCosArray entryWidths = entry as PdfCosArray;
                    if (entryWidths != null) 
                    {
                        int entryCount = entryWidths.Length;
                        for (ushort offset = 0; offset < entryCount; offset++) 
                        {
                            ushort width = (ushort)entryWidths.GetElementAsNumber(offset);
                            widthRanges.Add((ushort)(first + offset));
                            widthRanges.Add((ushort)(first + offset));
                            widthRanges.Add(width);
                        }
                        index += 2;
                    }
                    else 
                    {
                        ushort last = (ushort)wArray.GetElementAsNumber(index + 1);
                        ushort width = (ushort)wArray.GetElementAsNumber(index + 2);

                        widthRanges.Add(first);
                        widthRanges.Add(last);
                        widthRanges.Add(width);
                        index += 3;
                    }
                }
            }
            else if (defaultWidth != null) 
            {
                // A lone /DW becomes one range covering every 16-bit code.
                widthRanges.Add(0);
                widthRanges.Add(65535);
                widthRanges.Add((ushort)defaultWidth.Value);
            }

            glyphWidths = widthRanges.ToArray();
        }

        /// <summary>
        /// Returns a new font whose dictionary is rebuilt from the font file, with both flags true.
        /// It falls back to the embedded FontFile2 stream and then to the stream returned by
        /// FontProgram.FindInstalledFont. If neither gives a font file, this same instance is returned unchanged.
        /// </summary>
        internal PdfTrueTypeFont RebuildFromFontFile()
        {
            PdfTrueTypeFont font = this;
            
            // A font program found here is stored on this instance, so later calls reuse it rather
            // than reading again.
            if (fontFile == null) 
            {
                PdfCosDictionary descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (descriptor != null) 
                {
                    PdfCosStream fontFileStream = descriptor[PdfNames.FontFile2] as PdfCosStream;
                    if (fontFileStream != null)
                    {
                        fontFile = new TrueTypeFontProgram(fontFileStream.DecodedStream);
                        fontFile.Read();
                    }
                    else 
                    {
                        Stream systemFontStream = FontProgram.FindInstalledFont(BaseFontName, 0);
                        if (systemFontStream != null) 
                        {
                            fontFile = new TrueTypeFontProgram(systemFontStream);
                            fontFile.Read();
                        }
                    }
                }
            }

            if (fontFile != null)
            {
                // The constructor runs with loadFontFile false and takes name, encoding and
                // metrics from the old dictionary; the font program and rebuilt dictionary are
                // then attached and LoadFontMetrics runs again so widths and metrics match the new
                // dictionary.
                font = new PdfTrueTypeFont(FontDictionary, false);
                font.FontFile = fontFile;
                font.FontDictionary = fontFile.CreateFontDictionary(true, true);
                font.Size = Size;
                font.LoadFontMetrics();
            }

            return font;
        }

        /// <summary>
        /// A simple TrueType font goes through GeneratePartition and the PdfWinAnsiEncoding.Instance encoding.
        /// With a font file, each char becomes two big-endian glyph bytes. Otherwise the font's own
        /// encoding is used.
        /// </summary>
        public override byte[] EncodeString(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            byte[] data = null;

            if (CanEncode) 
            {
                // Text is passed through EscapeText before WinAnsi encoding; no parentheses are
                // added, unlike EncodeText.
                text = EscapeText(text);
                data = PdfWinAnsiEncoding.Instance.Encode(text);
            }
            else if (fontFile != null)
            {
                // The array starts zeroed, so a char with no glyph leaves two zero bytes and
                // positions stay aligned with the text. Example: glyph 0x0124 is written as 0x01,
                // 0x24.
                data = new byte[text.Length * 2];
                for (int i = 0; i < text.Length; i++) 
                {
                    int glyph = fontFile.GetGlyph(text[i]);
                    if (glyph >= 0) 
                    {
                        data[2 * i] = (byte)((glyph >> 8) & 0xFF);
                        data[2 * i + 1] = (byte)(glyph & 0xFF);
                    }
                }
            }
            else 
            {
                data = encoding.Encode(text);
            }

            return data;
        }

        /// <summary>
        /// Returns a string operand ready to write: a parenthesised literal for simple fonts,
        /// otherwise a hex string in angle brackets.
        /// </summary>
        internal override byte[] EncodeText(string text)
        {
            byte[] data = null;

            if (CanEncode) 
            {
                text = "(" + EscapeText(text) + ")";
                // The parentheses are encoded together with the text using the font's own
                // encoding.
                data = encoding.Encode(text);
            }
            else 
            {
                StringBuilder hex = new StringBuilder("<");
                int i;

                if (fontFile != null)
                {
                    // Chars without a glyph are dropped here, whereas EncodeTextToWidth writes
                    // glyph 0 for them.
                    for (i = 0; i < text.Length; i++) 
                    {
                        int glyph = fontFile.GetGlyph(text[i]);
                        if (glyph >= 0) 
                        {
                            // Example: glyph 300 is written as "012C".
                            hex.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyph >> 8) & 0xFF, glyph & 0xFF);
                        }
                    }
                }
                else 
                {
                    // Without a font program each byte from the font encoding becomes two hex
                    // digits.
                    data = encoding.Encode(text);

                    for (int j = 0; j < data.Length; j++) 
                    {
                        hex.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", data[j]);
                    }
                }

                hex.Append(">");
                // The hex string holds only ASCII characters, so WinAnsi encoding turns it into
                // the output bytes.
                data = PdfWinAnsiEncoding.Instance.Encode(hex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Writes glyph ids directly as a hex string, skipping negative ids. Example: [36, -1, 300]
        /// gives &lt;0024012C&gt;.
        /// </summary>
        internal byte[] EncodeGlyphs(int[] glyphs)
        {
            byte[] data = null;

            StringBuilder hex = new StringBuilder("<");
            for (int i = 0; i < glyphs.Length; i++) 
            {
                int glyph = glyphs[i];
                if (glyph >= 0) 
                {
                    hex.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyph >> 8) & 0xFF, glyph & 0xFF);
                }
            }

            hex.Append(">");
            data = PdfWinAnsiEncoding.Instance.Encode(hex.ToString());

            return data;
        }

        /// <summary>
        /// Simple fonts defer to the base class. Otherwise the gap between width and GetTextWidth
        /// is spread evenly over the spaces by closing the hex string, inserting a negative number
        /// and reopening it before each space, in the style of TJ array elements.
        /// </summary>
        internal override byte[] EncodeTextToWidth(string text, double width)
        {
            byte[] data = null;

            if (CanEncode) 
            {
                data = base.EncodeTextToWidth(text, width);
            }
            else 
            {
                int spaceCount = 0;
                for (int i = 0; i < text.Length; i++) 
                { 
                    if (text[i] == ' ') spaceCount++; 
                }

                String adjustment = "";
                if (spaceCount > 0) 
                {
                    // Spacing is in thousandths of the font size per space. Example: width 100,
                    // text width 80, 4 spaces and Size 10 give 1000*20/4/10 = 500, written as
                    // ">-500<". With no spaces nothing is inserted and no division happens.
                    double spacing = 1000 * (width - GetTextWidth(text)) / spaceCount / Size;
                    // Invariant culture keeps the decimal point a dot; at most six decimals are
                    // written.
                    adjustment = String.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", spacing);
                }

                StringBuilder hex = new StringBuilder("<");

                for (int j = 0; j < text.Length; j++) 
                {
                    if (text[j] == ' ') 
                    {
                        hex.Append(adjustment);
                    }

                    // Without a font program the char goes through the font encoding, one hex pair
                    // per byte, and the glyph lookup below is skipped.
                    if (fontFile == null)
                    {
                        byte[] charData = encoding.Encode(text[j].ToString());
                        for (int k = 0; k < charData.Length; k++)
                        {
                            hex.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", charData[k]);
                        }
                        continue;
                    }

                    int glyph = fontFile.GetGlyph(text[j]);
                    if (glyph == -1) 
                    {
                        glyph = 0;
                    }

                    hex.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyph >> 8) & 0xFF, glyph & 0xFF);
                }

                hex.Append(">");
                data = PdfWinAnsiEncoding.Instance.Encode(hex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Marks glyphs in the font program and, for non-simple fonts, makes sure each has a width
        /// in the first descendant's /W array. fontFile is used without a check, so a font program
        /// must be loaded; non-simple fonts also need DescendantFonts with a /W array.
        /// </summary>
        internal void MarkGlyphsUsed(int[] glyphs)
        {
            fontFile.MarkGlyphsUsed(glyphs);

            if (!CanEncode) 
            {
                PdfCosArray descendantFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                PdfCosArray wArray = descendantFont[PdfNames.W] as PdfCosArray;

                for (int i = 0; i < glyphs.Length; i++) 
                {
                    bool found = false;
                    int glyph = glyphs[i];

                    if (glyph >= 0) 
                    {
                        // Walks /W by entry: the range form "first last width" advances j by three
                        // in total, the array form "first [widths]" by two. Example: with [3 [500
                        // 600]], glyph 4 lies in 3..4 and is found.
                        for (int j = 0; j < wArray.Length; j++) 
                        {
                            double first = wArray.GetElementAsNumber(j);
                            PdfCosNumber lastNumber = wArray.GetElement(j + 1) as PdfCosNumber;
                            if (lastNumber != null) 
                            {
                                double last = lastNumber.Value;
                                if (first <= glyph && glyph <= last) 
                                {
                                    found = true; 
                                    break;
                                }

                                j += 2;
                            }
                            else 
                            {
                                PdfCosArray widthsArray = wArray[j + 1] as PdfCosArray;
                                if (widthsArray != null) 
                                {
                                    if (first <= glyph && glyph < first + widthsArray.Length) 
                                    {
                                        found = true; 
                                        break;
                                    }
                                    j++;
                                }
                            }
                        }

                        // An uncovered glyph is appended as "glyph [width]", so a duplicate later
                        // in the same call finds this new entry and is not added twice.
                        if (!found) 
                        {
                            double glyphWidth = fontFile.GetGlyphWidth(glyph);

                            PdfCosArray newWidths = new PdfCosArray(new double[] { glyphWidth });

                            wArray.Add(new PdfCosNumber(glyph));
                            wArray.Add(newWidths);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each char to a glyph, drops chars without one, and marks the rest. Does nothing
        /// when no font program is loaded.
        /// </summary>
        internal override void RecordUsedText(string text)
        {
            if (fontFile != null) 
            {
                List<int> glyphs = new List<int>();

                for (int i = 0; i < text.Length; i++) 
                {
                    int glyph = fontFile.GetGlyph(text[i]);
                    if (glyph >= 0) 
                    {
                        glyphs.Add(glyph);
                    }
                }

                MarkGlyphsUsed(glyphs.ToArray());
                
                // The text itself is passed on only when enableTextCopy is set.
                if (enableTextCopy) 
                { 
                    fontFile.MarkTextUsed(text); 
                }
            }
        }

        /// <summary>
        /// Advance width from the font program, or 0 without one.
        /// </summary>
        internal ushort GetGlyphWidth(int glyph)
        {
            ushort width = 0;

            if (fontFile != null) 
            {
                width = fontFile.GetAdvanceWidth(glyph);
            }

            return width;
        }

        /// <summary>
        /// Sums GetGlyphWidth over the array; without a font program the total is 0. Example:
        /// widths 500, 600 and 278 give 1378.
        /// </summary>
        internal int GetGlyphsWidth(int[] glyphs)
        {
            int total = 0;

            for (int i = 0; i < glyphs.Length; i++) 
            { 
                total += GetGlyphWidth(glyphs[i]); 
            }

            return total;
        }

        /// <summary>
        /// Get glyph width.
        /// </summary>
        /// <param name="glyph">Glyph.</param>
        /// <returns>Glyph width.</returns>
        public int GetGlyphEmWidth(int glyph) 
        {
            // Same lookup as GetGlyphWidth, returned as int.
            int width = 0;
            if (fontFile != null) 
            {
                width = fontFile.GetAdvanceWidth(glyph);
            }
            return width;
        }

        /// <summary>
        /// Update char subset.
        /// </summary>
        /// <param name="chars">Chars array.</param>
        public void UpdateCharsSubset(char[] chars)
        {
            // Goes through RecordUsedText, so it does nothing without a font program and also
            // records the text when enableTextCopy is set.
            String text = new string(chars);
            RecordUsedText(text);
        }

        /// <summary>
        /// Update glyphs subset.
        /// </summary>
        /// <param name="glyphs">Glyphs array.</param>
        public void UpdateGlyphsSubset(int[] glyphs) 
        {
            // Unlike UpdateCharsSubset, this calls MarkGlyphsUsed directly and needs a loaded font
            // program.
            MarkGlyphsUsed(glyphs);
        }

        /// <summary>
        /// With a font program the width comes from the glyph for c. Otherwise the triple table is
        /// scanned and the first range containing c wins; no match, or a stored width of 0, gives
        /// 1000. Example: with (32,32,278), a space gives 278 and 'A' gives 1000.
        /// </summary>
        internal override double GetCharWidth(char c)
        {
            double width = 0;

            if (fontFile != null) 
            {
                int glyph = fontFile.GetGlyph(c);
                width = fontFile.GetGlyphWidth(glyph);
            }
            else 
            {
                if (glyphWidths != null) 
                {
                    for (int i = 0; i < glyphWidths.Length; i += 3) 
                    {
                        if (c >= glyphWidths[i] && c <= glyphWidths[i + 1]) 
                        {
                            width = glyphWidths[i + 2];
                            break;
                        }
                    }
                }

                if (width == 0) 
                {
                    width = 1000;
                }
            }

            return width;
        }
    }

    /// <summary>
    /// Represents PDF TrueType font with Ansi encoding.
    /// </summary>
    public class PdfAnsiTrueTypeFont : PdfTrueTypeFont
    {
        /// <summary>
        /// Builds from an existing dictionary; the base constructor decides from loadFontFile
        /// whether a font program is read.
        /// </summary>
        internal PdfAnsiTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontFile) : base(fontDictionary, loadFontFile)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfAnsiTrueTypeFont class.
        /// </summary>
        /// <param name="stream">A stream that contains the TrueType font file</param>
        /// <param name="size">Font size, measured in points.</param>
        /// <param name="embed">Specifies whether or not the font should be embedded. Font, which is not embedded, is called standard or base font.</param>
        public PdfAnsiTrueTypeFont(Stream stream, double size, bool embed) : base(stream, size, embed)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfAnsiTrueTypeFont class.
        /// </summary>
        /// <param name="stream">A stream that contains the TrueType font file</param>
        /// <param name="index">Optional index of the font file to use. Must be greater than or equal to zero.</param>
        /// <param name="size">Font size, measured in points.</param>
        /// <param name="embed">Specifies whether or not the font should be embedded. Font, which is not embedded, is called standard or base font.</param>
        public PdfAnsiTrueTypeFont(Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, false)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfAnsiTrueTypeFont class.
        /// </summary>
        /// <param name="font">Font.</param>
        public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font) : base(font)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfAnsiTrueTypeFont class.
        /// </summary>
        /// <param name="font">Font.</param>
        /// <param name="size">Font size, measured in points.</param>
        public PdfAnsiTrueTypeFont(PdfAnsiTrueTypeFont font, Double size) : this(font)
        {
            // The copy shares the source's font program and dictionary; only Size is changed.
            Size = size;
        }
    }
}
