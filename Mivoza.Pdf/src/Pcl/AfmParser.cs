/*
 * Reads Adobe Font Metrics text into a Type1FontMetrics holder. AfmParser.Parse walks one
 * StreamReader in three loops, each continuing where the last stopped. Header keys fill the
 * holder's properties, and character metric lines fill its CharWidths dictionary and the derived
 * width range. The trailer is then skipped up to EndFontMetrics. Type1FontMetrics starts from
 * fixed defaults so omitted keys still give usable values. Its Flags property turns the parsed
 * name, weight, angle, pitch and encoding scheme into a descriptor flag word.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Holds metrics parsed from an AFM file. The constructor values apply whenever the file omits
    /// a key.
    /// </summary>
    internal class Type1FontMetrics
    {
        private string fontName;
        private string fullName;
        private string familyName;
        private string weight;
        private double italicAngle;
        private bool isFixedPitch;
        private string characterSet;
        private double[] fontBBox;
        private double underlinePosition;
        private double underlineThickness;
        private string encodingScheme = "FontSpecific";
        private double capHeight;
        private double xHeight;
        private double ascender;
        private double descender;
        private double stdHW;
        private double stdVW;
        /// <summary>
        /// Widths keyed by character code; Parse may also store an entry under -1 for unencoded
        /// glyphs.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, double> charWidths;
        /// <summary>
        /// Parse sets this to the width of code 32, or to 0 when the file has no space character.
        /// </summary>
        private double missingWidth;
        /// <summary>
        /// Largest width among encoded codes, counted up from 0.
        /// </summary>
        private double maxWidth;
        private int firstChar;
        private int lastChar;

        /// <summary>
        /// missingWidth, maxWidth, firstChar and lastChar are left at 0 here, and Parse always
        /// assigns them.
        /// </summary>
        internal Type1FontMetrics()
        {
            this.fontName = "";
            this.fullName = "";
            this.familyName = "";
            this.weight = "";
            this.italicAngle = 0.0;
            this.isFixedPitch = false;
            this.characterSet = "";
            // Each instance gets its own default array.
            this.fontBBox = new double[] { -50.0, -200.0, 1000.0, 900.0 };
            this.underlinePosition = -100.0;
            this.underlineThickness = 50.0;
            this.encodingScheme = "FontSpecific";

            this.capHeight = 700;
            this.xHeight = 480;
            this.ascender = 800;
            this.descender = -200;
            this.stdHW = 0;
            this.stdVW = 80;
            this.charWidths = new System.Collections.Generic.Dictionary<int, double>();
        }

        internal string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                this.fontName = value;
            }
        }

        internal string FullName
        {
            get
            {
                return this.fullName;
            }
            set
            {
                this.fullName = value;
            }
        }

        internal string FamilyName
        {
            get
            {
                return this.familyName;
            }
            set
            {
                this.familyName = value;
            }
        }

        internal string Weight
        {
            get
            {
                return this.weight;
            }
            set
            {
                this.weight = value;
            }
        }

        internal double ItalicAngle
        {
            get
            {
                return this.italicAngle;
            }
            set
            {
                this.italicAngle = value;
            }
        }

        internal bool IsFixedPitch
        {
            get
            {
                return this.isFixedPitch;
            }
            set
            {
                this.isFixedPitch = value;
            }
        }

        internal string CharacterSet
        {
            get
            {
                return this.characterSet;
            }
            set
            {
                this.characterSet = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so changing an element changes this object's box.
        /// </summary>
        internal double[] FontBBox
        {
            get
            {
                return this.fontBBox;
            }
            set
            {
                this.fontBBox = value;
            }
        }

        internal double UnderlinePosition
        {
            get
            {
                return this.underlinePosition;
            }
            set
            {
                this.underlinePosition = value;
            }
        }

        internal double UnderlineThickness
        {
            get
            {
                return this.underlineThickness;
            }
            set
            {
                this.underlineThickness = value;
            }
        }

        internal string EncodingScheme
        {
            get
            {
                return this.encodingScheme;
            }
            set
            {
                this.encodingScheme = value;
            }
        }

        internal double CapHeight
        {
            get
            {
                return this.capHeight;
            }
            set
            {
                this.capHeight = value;
            }
        }

        internal double XHeight
        {
            get
            {
                return this.xHeight;
            }
            set
            {
                this.xHeight = value;
            }
        }

        internal double Ascender
        {
            get
            {
                return this.ascender;
            }
            set
            {
                this.ascender = value;
            }
        }

        internal double Descender
        {
            get
            {
                return this.descender;
            }
            set
            {
                this.descender = value;
            }
        }

        internal double StdHW
        {
            get
            {
                return this.stdHW;
            }
            set
            {
                this.stdHW = value;
            }
        }

        internal double StdVW
        {
            get
            {
                return this.stdVW;
            }
            set
            {
                this.stdVW = value;
            }
        }

        /// <summary>
        /// There is no setter; Parse adds widths through the returned dictionary.
        /// </summary>
        internal System.Collections.Generic.Dictionary<int, double> CharWidths
        {
            get
            {
                return this.charWidths;
            }
        }

        /// <summary>
        /// Builds the descriptor Flags value using the PDF bit values: 1 fixed pitch, 4 symbolic,
        /// 32 nonsymbolic, 64 italic, 131072 small cap and 262144 force bold. For example, a
        /// fixed-pitch font with StandardEncoding and ItalicAngle -12 gives 1 + 32 + 64 = 97.
        /// </summary>
        internal int Flags
        {
            get
            {
                // Bits are OR-ed independently, so several can be set together.
                int result = 0;

                if (this.IsFixedPitch)
                {
                    result |= 1;
                }

                // Only these two exact scheme names count as nonsymbolic; any other, including the
                // default FontSpecific, sets the symbolic bit, so exactly one of 4 and 32 is
                // always set.
                if ((this.EncodingScheme == "AdobeStandardEncoding") || (this.EncodingScheme == "StandardEncoding"))
                {
                    result |= 32;
                }
                else
                {
                    result |= 4;
                }

                // Only a negative angle sets the italic bit; a positive one does not.
                if (this.ItalicAngle < 0)
                {
                    result |= 64;
                }

                // Both name checks are case-sensitive.
                if (this.FontName.IndexOf("Caps") >= 0 || this.FontName.EndsWith("SC"))
                {
                    // Example: "Foo-SmallCaps" matches through "Caps", and "FooSC" matches through
                    // the suffix.
                    result |= 131072;
                }

                // Only the exact weight "Bold" sets the force-bold bit.
                if ((this.Weight == "Bold"))
                {
                    // Values such as "bold" or "SemiBold" leave the bit clear.
                    result |= 262144;
                }
                return result;
            }
        }

        internal double MissingWidth
        {
            get
            {
                return this.missingWidth;
            }
            set
            {
                this.missingWidth = value;
            }
        }

        internal double MaxWidth
        {
            get
            {
                return this.maxWidth;
            }
            set
            {
                this.maxWidth = value;
            }
        }

        /// <summary>
        /// When every encoded code is above 999, FirstChar stays 999 after Parse, because the scan
        /// starts from that value.
        /// </summary>
        internal int FirstChar
        {
            get
            {
                return this.firstChar;
            }
            set
            {
                this.firstChar = value;
            }
        }

        /// <summary>
        /// Highest encoded code read by Parse, or 0 when there was none.
        /// </summary>
        internal int LastChar
        {
            get
            {
                return this.lastChar;
            }
            set
            {
                this.lastChar = value;
            }
        }
    }

    /// <summary>
    /// Holds no state; all parsing happens in the static Parse.
    /// </summary>
    internal class AfmParser
    {
        public AfmParser()
        {
        }

        /// <summary>
        /// Parses AFM text in order: the header keys until StartCharMetrics, then widths until
        /// EndCharMetrics, then the remaining lines until EndFontMetrics. Throws on an empty
        /// stream, on a wrong first line, or if any of these sections is missing.
        /// </summary>
        internal static Type1FontMetrics Parse(System.IO.Stream stream)
        {
            // The stream is read as UTF-8 text.
            var sr = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
            string line = sr.ReadLine();

            if (line == null)
            {
                throw new System.Exception("The AFM stream is empty.");
            }

            // Only the start of the line is checked, so a version number after the tag is
            // accepted.
            if (!line.StartsWith("StartFontMetrics"))
            {
                throw new System.Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");
            }

            var xfont = new Type1FontMetrics();
            bool startCharMetricsFound = false;
            string[] arrayLine;

            do
            {
                line = sr.ReadLine();

                // Ending here leaves startCharMetricsFound false, which throws below.
                if (line == null)
                {
                    break;
                }

                // A line holding only a key gives one token and is skipped by the length check
                // below.
                arrayLine = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (arrayLine.Length > 1)
                {
                    // Unknown keys are ignored, and string values keep only their first word:
                    // "FullName Times Roman" stores "Times".
                    switch (arrayLine[0])
                    {
                        case "FontName":
                            // FontName also decides the small-cap bit in Flags.
                            xfont.FontName = arrayLine[1];
                            break;

                        case "FullName":
                            xfont.FullName = arrayLine[1];
                            break;

                        case "FamilyName":
                            xfont.FamilyName = arrayLine[1];
                            break;

                        case "Weight":
                            // The stored weight decides the force-bold bit in Flags.
                            xfont.Weight = arrayLine[1];
                            break;

                        // Fewer than four tokens after the key throw IndexOutOfRangeException, and
                        // a non-numeric token throws FormatException; either one escapes Parse.
                        case "FontBBox":
                            // FontBBox expects four numbers after the key.
                            xfont.FontBBox = new[] { double.Parse(arrayLine[1], CultureInfo.InvariantCulture), double.Parse(arrayLine[2], CultureInfo.InvariantCulture), double.Parse(arrayLine[3], CultureInfo.InvariantCulture), double.Parse(arrayLine[4], CultureInfo.InvariantCulture) };
                            break;

                        case "EncodingScheme":
                            // The stored scheme decides between the symbolic and nonsymbolic bits
                            // in Flags.
                            xfont.EncodingScheme = arrayLine[1];
                            break;

                        case "CharacterSet":
                            xfont.CharacterSet = arrayLine[1];
                            break;

                        case "CapHeight":
                            // Numbers use the invariant culture, so "718" and "-12.5" parse the
                            // same on every machine; a non-numeric value throws FormatException.
                            xfont.CapHeight = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "XHeight":
                            xfont.XHeight = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "Ascender":
                            xfont.Ascender = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "Descender":
                            xfont.Descender = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "StdHW":
                            xfont.StdHW = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "StdVW":
                            xfont.StdVW = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "UnderlinePosition":
                            xfont.UnderlinePosition = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "UnderlineThickness":
                            xfont.UnderlineThickness = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "ItalicAngle":
                            // A negative value, such as -12, later sets the italic bit in Flags.
                            xfont.ItalicAngle = double.Parse(arrayLine[1], CultureInfo.InvariantCulture);
                            break;

                        case "IsFixedPitch":
                            // Only the exact lowercase "true" sets fixed pitch.
                            xfont.IsFixedPitch = (arrayLine[1] == "true");
                            break;

                        // starts char metrics section
                        case "StartCharMetrics":
                            // This case runs only when StartCharMetrics has a value after it,
                            // since one-token lines are skipped; a bare StartCharMetrics line is
                            // ignored, and the stream then runs out.
                            startCharMetricsFound = true;
                            break;
                    }
                }
            }
            while (!startCharMetricsFound);

            // Reached only when the stream ends before StartCharMetrics.
            if (!startCharMetricsFound)
            {
                throw new System.Exception("The StartCharMetrics section is missing in AFM stream.");
            }

            // keep reading widths if character metrics section exists
            bool endCharMetricsFound = false;
            double widthForSpaceCharacter = 0;
            // Starting at 0 means a negative width never becomes the maximum.
            double maxWidth = 0;
            // firstChar starts at 999 so that any real code replaces it. If there are no character
            // lines, the range stays at 999 to 0.
            int firstChar = 999;
            int lastChar = 0;

            while (true)
            {
                // Continues from the line after StartCharMetrics.
                line = sr.ReadLine();

                if (line == null)
                {
                    // Ending here leaves endCharMetricsFound false, which throws below.
                    break;
                }

                // Lines are matched by prefix, so leading whitespace before the keyword prevents a
                // match.
                if (line.StartsWith("EndCharMetrics"))
                {
                    endCharMetricsFound = true;
                    break;
                }

                // Splitting on spaces and semicolons turns "C 32 ; WX 250 ; N space ;" into the
                // tokens C, 32, WX, 250, N, space.
                arrayLine = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                // Reset for each line; a line without a C token keeps -1.
                int currentChar = -1;

                // Scans the tokens left to right; only C and WX are recognized, so fields such as
                // N, B and L are skipped.
                for (int i = 0; i < arrayLine.Length; i++)
                {
                    //Metric name C (charater) WX (dw); name space
                    bool parsingCompleted = false;
                    switch (arrayLine[i])
                    {
                        case "C":
                            // C must be followed by a token, or IndexOutOfRangeException is
                            // thrown; "C -1" yields -1.
                            currentChar = int.Parse(arrayLine[i + 1], CultureInfo.InvariantCulture);
                            break;

                        case "WX":
                            // A WX that comes before C is stored under -1, and the C after it is
                            // never read; a repeated code overwrites its earlier width.
                            xfont.CharWidths[currentChar] = double.Parse(arrayLine[i + 1], CultureInfo.InvariantCulture);
                            parsingCompleted = true;
                            break;
                    }

                    if (parsingCompleted)
                    {
                        // Stops after WX, so fields after the width are not scanned.
                        break;
                    }
                }

                // Code -1 marks an unencoded glyph. Its width is still stored under key -1, but it
                // is left out of the range, the maximum width and the space width.
                if (currentChar != -1)
                {
                    // A line with C but no WX reaches these lookups with no stored width and
                    // throws KeyNotFoundException, unless an earlier line stored that code.
                    if (currentChar == (int)' ')
                    {
                        // Example: "C 32 ; WX 250 ; N space ;" makes MissingWidth 250.
                        widthForSpaceCharacter = xfont.CharWidths[currentChar];
                    }

                    // Codes 32 through 126, for example, give FirstChar 32 and LastChar 126.
                    if (currentChar < firstChar)
                    {
                        firstChar = currentChar;
                    }

                    if (currentChar > lastChar)
                    {
                        lastChar = currentChar;
                    }

                    // With a repeated code, the maximum can still reflect an earlier width that
                    // has since been overwritten.
                    if (xfont.CharWidths[currentChar] > maxWidth)
                    {
                        maxWidth = xfont.CharWidths[currentChar];
                    }
                }

                currentChar = -1;
            }

            // These values are stored before the EndCharMetrics check, but the object is returned
            // only if the whole parse succeeds.
            xfont.MissingWidth = widthForSpaceCharacter;
            xfont.FirstChar = firstChar;
            xfont.LastChar = lastChar;
            xfont.MaxWidth = maxWidth;

            // Reaching here without the flag means the stream ended inside the width section.
            if (!endCharMetricsFound)
            {
                throw new System.Exception("The EndCharMetrics section is missing in AFM stream.");
            }

            bool endFontMetricsFound = false;

            // Any lines between EndCharMetrics and EndFontMetrics are read and ignored.
            while (true)
            {
                line = sr.ReadLine();

                // A null line means the stream ended before EndFontMetrics.
                if (line != null)
                {
                    if (line.StartsWith("EndFontMetrics"))
                    {
                        // Lines after EndFontMetrics are never read.
                        endFontMetricsFound = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            if (!endFontMetricsFound)
            {
                throw new System.Exception("The EndFontMetrics section is missing in AFM stream.");
            }

            // The reader is never disposed, so the caller's stream stays open, and it may already
            // be positioned past EndFontMetrics because the reader buffers ahead.
            return xfont;
        }
    }
}
