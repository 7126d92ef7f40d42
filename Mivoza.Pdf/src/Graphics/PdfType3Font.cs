/*
 * Builds a Type 3 font whose state lives entirely in its font dictionary: the constructor fills
 * every entry, and each property reads or writes that dictionary directly. Byte codes map through
 * the encoding Differences array to names of two hex digits. The glyph collection uses the same
 * names as CharProcs keys, which ties each glyph's drawing stream to its code. Text is measured
 * from Widths, FirstChar, LastChar and FontMatrix, and written as a parenthesized literal string.
 */
using System;
using System.Text;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Created last in the constructor, because it looks up the CharProcs dictionary that must
        /// already be stored.
        /// </summary>
        private PdfType3GlyphCollection myGlyphsCol;

        public PdfType3Font()
            : this("Unknown")
        {
        }

        public PdfType3Font(string name)
        {
            // A blank or whitespace-only name falls back to "Unknown".
            if (string.IsNullOrEmpty(name.Trim()))
            {
                name = "Unknown";
            }

            this.FontDictionary = new PdfCosDictionaryContainer();
            this.FontDictionary[PdfNames.Name] = new PdfCosName("/" + name);
            this.FontDictionary[PdfNames.Type] = PdfNames.Font;
            this.FontDictionary[PdfNames.Subtype] = PdfNames.Type3;
            // The range covers all 256 byte codes, so the Widths array below holds one zero width
            // per code.
            this.FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
            this.FontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);
            this.FontDictionary[PdfNames.Widths] = new PdfCosArray(new Double[256]);
            // These go through the property setters, which store them as arrays; the identity
            // matrix leaves glyph units equal to text space units.
            this.FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            this.FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);

            this.FontDictionary[PdfNames.Encoding] = CreateEncodingDictionary();
            this.FontDictionary[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            myGlyphsCol = new PdfType3GlyphCollection(this);
        }

        public PdfType3GlyphCollection Glyphs
        {
            get
            {
                return myGlyphsCol;
            }
        }

        public byte FirstChar
        {
            get
            {
                // A missing entry reads as 0; the cast keeps only the low byte, so a stored 300
                // reads as 44.
                return (byte)this.FontDictionary.GetIntValue(PdfNames.FirstChar, 0);
            }
            set
            {
                this.FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }
        public byte LastChar
        {
            get
            {
                return (byte)this.FontDictionary.GetIntValue(PdfNames.LastChar, 255);
            }
            set
            {
                this.FontDictionary[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        public double[] Widths
        {
            get
            {
                // Null when the entry is missing or is not an array.
                double[] result = null;
                PdfCosArray widthCosArray = this.FontDictionary[PdfNames.Widths] as PdfCosArray;
                if (widthCosArray != null)
                {
                    result = widthCosArray.ToDoubleArray();
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Widths");
                }

                this.FontDictionary[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle result = null;
                PdfCosArray fontBBoxArray = this.FontDictionary[PdfNames.FontBBox] as PdfCosArray;
                // Fewer than four numbers gives null rather than a partial rectangle.
                if (fontBBoxArray != null && fontBBoxArray.Length >= 4)
                {
                    result = new PdfStandardRectangle(fontBBoxArray);
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FontBBox");
                }

                this.FontDictionary[PdfNames.FontBBox] = value.Boundary;
            }
        }

        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix result = null;
                PdfCosArray fontMatrixArray = this.FontDictionary[PdfNames.FontMatrix] as PdfCosArray;
                if (fontMatrixArray != null && fontMatrixArray.Length >= 6)
                {
                    result = new PdfMatrix(fontMatrixArray.ToDoubleArray());
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FontMatrix");
                }

                this.FontDictionary[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
        }

        private PdfCosDictionaryContainer CreateEncodingDictionary()
        {
            PdfCosDictionaryContainer result = new PdfCosDictionaryContainer();
            result[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray diferencesCosArray = new PdfCosArray();
            // The leading 0 is the first code the names apply to, so the 256 names that follow
            // cover codes 0 through 255.
            diferencesCosArray.Add(new PdfCosNumber(0));
            for (int i = 0; i < 256; i++)
            {
                // Two lowercase hex digits: code 10 gives /0a and 255 gives /ff, the same names
                // PdfType3GlyphCollection uses as CharProcs keys.
                string nameSuffix = i.ToString("x02");
                diferencesCosArray.Add(new PdfCosName("/" + nameSuffix));
            }

            result[PdfNames.Differences] = diferencesCosArray;

            return result;
        }

        internal override bool CanEncode
        {
            get { return true; }
        }

        internal override double ScaledAscent
        {
            get { return this.Size; }
        }

        internal override double LineHeight
        {
            get { return this.Size; }
        }
        internal override byte[] EncodeText(string text)
        {
            // The parentheses make the escaped text a PDF literal string before it is turned into
            // bytes.
            text = "(" + EscapeText(text) + ")";
            return Pcl.PdfWinAnsiEncoding.Instance.Encode(text);
        }

        internal override double GetCharWidth(char character)
        {
            double result = 0;
            // The cast keeps only the low byte of the char. With FirstChar 32, 'A' (65) gives
            // index 33, and that entry is used only if 65 is not above LastChar and Widths has
            // more than 33 entries; otherwise the width is 0.
            int index = (byte)character - this.FirstChar;
            if (index >= 0 && (byte)character <= this.LastChar)
            {
                double[] widths = this.Widths;
                if (index < widths.Length)
                {
                    result = widths[index];
                }
            }

            // Only the X scale is used: the stored width is multiplied by it and then by 1000.
            PdfPoint glyphMatrixMapping = new PdfPoint(this.FontMatrix.XScale, this.FontMatrix.YScale);

            return (result * glyphMatrixMapping.X * 1000);
        }
    }
}
