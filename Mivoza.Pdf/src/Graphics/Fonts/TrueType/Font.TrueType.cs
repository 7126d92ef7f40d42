/*
 * Declares plain data holders for TrueType font tables: the offset table, table directory entries,
 * and the head, maxp, glyf, post, OS/2, cmap, hhea and hmtx tables. The types carry no parsing
 * logic and only hold values as public fields, and the attribute hides them from editor
 * completion. Beyond field storage, DirectoryEntry converts its numeric tag into text for display.
 */
namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OffsetTable
    {
        public double SfntVersion;
        public ushort NumTables;
        /// <summary>
        /// SearchRange, EntryRange and RangeShift are the binary-search helper fields of the sfnt
        /// offset table header.
        /// </summary>
        public ushort SearchRange;
        public ushort EntryRange;
        public ushort RangeShift;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DirectoryEntry
    {
        public uint Tag;         // 4-byte identifier
        public uint CheckSum;   // CheckSum for this table
        public uint Offset;     // Offset from beginning of file
        public uint Length;     // length of this table in byte (actual length not padded length)
        public byte[] TableData;

        /// <summary>
        /// Reads the tag as four big-endian bytes, highest byte first, and casts each one to a
        /// char; for example 0x68656164 yields 'h','e','a','d', giving "head". Bytes above 0x7F
        /// become chars in the Latin-1 range rather than failing.
        /// </summary>
        public string TagName
        {
            get
            {
                return string.Format("{0}{1}{2}{3}"
                , (char)((Tag >> 24) & 0xFF)
                , (char)((Tag >> 16) & 0xFF)
                , (char)((Tag >> 8) & 0xFF)
                , (char)((Tag) & 0xFF));
            }
        }

        /// <summary>
        /// Uses the invariant culture so the numbers print the same under any locale; Tag appears
        /// both as text and as its raw unsigned value.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}; Tag: {1}; Offset: {2}; Length: {3}", TagName, Tag, Offset, Length);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HeadTable
    {
        public double Version;
        public double FontRevision;
        public ushort Flags;
        public ushort UnitsPerEm;
        public int Created1;
        public int Created2;
        public int Modified1;
        public int Modified2;
        public double[] Bounds;
        public ushort MacStyle;
        public short FontDirection;
        /// <summary>
        /// In the TrueType format, 0 selects short 16-bit loca offsets stored halved and 1 selects
        /// 32-bit offsets.
        /// </summary>
        public int IndexToLocFormat;
        public int GlyphDataFormat;

        public HeadTable()
        {
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MaxpTable
    {
        public double Version;
        /// <summary>
        /// Glyph count of the font; glyph indices run from 0 to NumGlyphs - 1.
        /// </summary>
        public uint NumGlyphs;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeGlyph
    {
        public int Flags;
        public int GlyphIndex;
        //Offsets
        public int Argument1;
        public int Argument2;
        //Scaling
        public double XScale;
        public double YScale;
        public double Scale01;
        public double Scale10;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyfTable
    {
        /// <summary>
        /// In TrueType a negative contour count marks a composite glyph, whose parts belong in
        /// Composites rather than in the point arrays.
        /// </summary>
        public int NumberOfContours;
        public int XMin;
        public int YMin;
        public int XMax;
        public int YMax;
        /// <summary>
        /// In TrueType each entry is the index of the last point of a contour, so contour k spans
        /// the points after entry k-1 through entry k.
        /// </summary>
        public ushort[] EndPtsOfContours;
        public PdfPoint[] Points;
        public byte[] Flags;
        public CompositeGlyph[] Composites;

        public override string ToString()
        {
            // Returns the default object text, which is the type name, without any glyph data.
            return base.ToString();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostTable
    {
        public double Version;
        public double ItalicAngle;
        public int UnderlinePosition;
        public int UnderlineThickness;
        public uint IsFixedPitch;
        public string[] GlyphNames;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OS2Table
    {
        public short AvgCharWidth;
        public int WeightClass;
        public int WidthClass;
        public short Type;
        public short SubscriptXSize;
        public short SubscriptYSize;
        public short SubscriptXOffset;
        public short SubscriptYOffset;
        public short SuperscriptXSize;
        public short SuperscriptYSize;
        public short SuperscriptXOffset;
        public short SuperscriptYOffset;
        public short StrikeoutSize;
        public short StrikeoutPosition;
        public short FamilyClass;
        public byte[] Panose;
        public byte[] VendorID;
        public int Selection;
        public int FirstCharIndex;
        public int LastCharIndex;
        public short TypoAscender;
        public short TypoDescender;
        public short TypoLineGap;
        public short TypoLeading;
        public int WinAscent;
        public int WinDescent;
        public int CodePageRange1;
        public int CodePageRange2;
        public int XHeight;
        public int CapHeight;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EncodingRecord
    {
        public ushort PlatformID; // Plaform ID
        public ushort EncodingID; // Encoding ID
        public int Offset; // Byte offset from beginning of table to the subtable for this encoding
        public ushort Language;
        public ushort Format;
        public Core.Encodings.PdfFontEncoding Encoding;
        /// <summary>
        /// Starts empty, so each new record has a map ready to fill without a null check.
        /// </summary>
        public Dictionary<char, int> EncodingMap = new Dictionary<char, int>();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CmapTable
    {
        public double Version;
        public ushort NumTables;
        public EncodingRecord[] EncodingRecords;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HheaTable
    {
        public uint Version;
        public int Ascender;
        public int Descender;
        public int LineGap;
        public int AdvanceWidthMax;
        public int MinLeftSideBearing;
        public int MinRightSideBearing;
        public int XMaxExtent;
        public int CaretSlopRise;
        public int CaretSlopRun;
        public int CaretOffset;
        public int MetricDataFormat;
        /// <summary>
        /// In TrueType this is the number of full entries in hmtx; glyphs past it reuse the last
        /// advance width.
        /// </summary>
        public int NumberOfHMetrics;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HmtxTable
    {
        public ushort[] Widths;
        public ushort[] AdvanceWidth;
        public short[] LeftSideBearing;
    }
}
