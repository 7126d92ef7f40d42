/*
 * Parses a TrueType font, or one font picked from a collection, out of an in-memory copy of its
 * bytes, and turns it into PDF font objects and an embeddable font file. Read walks the table
 * directory once and caches metrics, the PostScript name and a character-to-glyph map, and every
 * later method relies on that state. MarkTextUsed, MarkGlyphsUsed and CreateFontDictionary record
 * glyphs in usedGlyphs. CreateToUnicode and GetFontData then read that set, so they should run
 * after all text is marked. GetFontData keeps glyph numbers unchanged and only empties the
 * outlines of glyphs nobody used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Fonts.TrueType;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// TrueType font program (a .ttf file, or one font of a .ttc collection chosen by FontIndex).
    /// </summary>
    internal class TrueTypeFontProgram : FontProgram
    {
        /// <summary>
        /// Only these tables are copied into the embedded file; any other table in the source font
        /// is dropped.
        /// </summary>
        private static readonly string[] KeptTables = { "head", "hhea", "hmtx", "maxp", "loca", "glyf", "cmap", "name", "post", "OS/2", "cvt ", "fpgm", "prep" };

        /// <summary>
        /// The whole source font, which may be a collection; all table offsets index into it.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Maps a table tag to { absolute offset, length } read from the directory of the chosen
        /// font.
        /// </summary>
        private readonly Dictionary<string, int[]> tables = new Dictionary<string, int[]>();

        /// <summary>
        /// Maps a Unicode code point (never above 0xFFFF) to a nonzero glyph; for symbolic fonts
        /// the keys include the 0xF000 range.
        /// </summary>
        private readonly Dictionary<int, int> charToGlyph = new Dictionary<int, int>();

        /// <summary>
        /// Reverse map used to write ToUnicode; it starts from the cmap and is overwritten by the
        /// characters actually shown.
        /// </summary>
        private readonly Dictionary<int, int> glyphToChar = new Dictionary<int, int>();

        /// <summary>
        /// Acts as a sorted set of glyph numbers (the bool is never read), so ToUnicode entries
        /// come out in ascending order.
        /// </summary>
        private readonly SortedDictionary<int, bool> usedGlyphs = new SortedDictionary<int, bool>();

        private string postScriptName = "Font";

        /// <summary>
        /// Defaults to 1000 so the scale 1000 / unitsPerEm is 1 when the font has no head table.
        /// </summary>
        private int unitsPerEm = 1000;

        /// <summary>
        /// xMin, yMin, xMax, yMax in font units, from head.
        /// </summary>
        private short[] bbox = new short[4];

        /// <summary>
        /// 0 means loca holds 16-bit half offsets; any other value means 32-bit offsets.
        /// </summary>
        private int indexToLocFormat;

        /// <summary>
        /// One advance width per glyph in font units, sized by the larger of the maxp glyph count
        /// and the hhea metrics count.
        /// </summary>
        private ushort[] advances = new ushort[0];

        /// <summary>
        /// Glyph count from maxp; AddMapping rejects glyphs at or above it.
        /// </summary>
        private int glyphCount;

        private short ascender;

        private short descender;

        private short lineGap;

        private short capHeight;

        private short xHeight;

        private short averageWidth;

        private int weightClass = 400;

        private double italicAngle;

        private bool fixedPitch;

        /// <summary>
        /// Set only when the chosen cmap subtable is the Windows symbol one (3, 0).
        /// </summary>
        private bool symbolic;

        /// <summary>
        /// Makes Read run at most once; it is set before parsing starts.
        /// </summary>
        private bool parsed;

        /// <summary>
        /// Copies the whole stream into memory. Subsetting is on by default.
        /// </summary>
        internal TrueTypeFontProgram(Stream stream)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            data = buffer.ToArray();
            IsSubset = true;
        }

        /// <summary>
        /// Index of the font inside a collection file.
        /// </summary>
        internal int FontIndex { get; set; }

        internal override string PostScriptName
        {
            get
            {
                return postScriptName;
            }
        }

        /// <summary>
        /// Each step below reads fixed big-endian offsets from the layout defined by the TrueType
        /// standard.
        /// </summary>
        internal override void Read()
        {
            if (parsed)
            {
                return;
            }
            parsed = true;
            int offset = 0;
            // A collection header holds the font count at 8 and the font offsets from 12, so
            // FontIndex is clamped into range; for example FontIndex 5 in a three-font file picks
            // font 2.
            if (ReadUInt32(0) == (uint)PdfTrueTypeTags.Ttcf)
            {
                int count = (int)ReadUInt32(8);
                int index = Math.Max(0, Math.Min(FontIndex, count - 1));
                offset = (int)ReadUInt32(12 + 4 * index);
            }
            // Directory entries are 16 bytes (tag, checksum, offset, length) starting 12 bytes
            // after the font header; only offset and length are kept.
            int numTables = ReadUInt16(offset + 4);
            for (int i = 0; i < numTables; i++)
            {
                int entry = offset + 12 + 16 * i;
                string tag = Encoding.ASCII.GetString(data, entry, 4);
                tables[tag] = new int[] { (int)ReadUInt32(entry + 8), (int)ReadUInt32(entry + 12) };
            }

            // Within head, unitsPerEm is at 18, the bounding box starts at 36 and indexToLocFormat
            // is at 50. The minimum of 16 keeps later divisions by unitsPerEm away from zero.
            int head = TableOffset("head");
            if (head >= 0)
            {
                unitsPerEm = Math.Max(16, (int)ReadUInt16(head + 18));
                for (int i = 0; i < 4; i++)
                {
                    bbox[i] = ReadInt16(head + 36 + 2 * i);
                }
                indexToLocFormat = ReadInt16(head + 50);
            }
            int maxp = TableOffset("maxp");
            if (maxp >= 0)
            {
                // numGlyphs sits at offset 4 of maxp.
                glyphCount = ReadUInt16(maxp + 4);
            }
            int hhea = TableOffset("hhea");
            int metricsCount = 0;
            if (hhea >= 0)
            {
                ascender = ReadInt16(hhea + 4);
                descender = ReadInt16(hhea + 6);
                lineGap = ReadInt16(hhea + 8);
                // numberOfHMetrics at 34 tells how many hmtx records carry their own advance.
                metricsCount = ReadUInt16(hhea + 34);
            }
            int hmtx = TableOffset("hmtx");
            // Glyphs past the last hmtx record reuse its advance through the Math.Min clamp; with
            // 3 metrics and 5 glyphs, glyphs 3 and 4 both read record 2.
            advances = new ushort[Math.Max(glyphCount, metricsCount)];
            if (hmtx >= 0 && metricsCount > 0)
            {
                for (int i = 0; i < advances.Length; i++)
                {
                    advances[i] = ReadUInt16(hmtx + 4 * Math.Min(i, metricsCount - 1));
                }
            }
            int os2 = TableOffset("OS/2");
            if (os2 >= 0)
            {
                int version = ReadUInt16(os2);
                // xAvgCharWidth and usWeightClass come right after the version field.
                averageWidth = ReadInt16(os2 + 2);
                weightClass = ReadUInt16(os2 + 4);
                // The horizontal header's ascender and descender come first; the typographic
                // values of OS/2 stand in when it has none.
                ascender = ascender != 0 ? ascender : ReadInt16(os2 + 68);
                descender = descender != 0 ? descender : ReadInt16(os2 + 70);
                // sxHeight and sCapHeight exist only from version 2 on, and the length check keeps
                // the read at 88 inside the table.
                if (version >= 2 && tables["OS/2"][1] >= 90)
                {
                    xHeight = ReadInt16(os2 + 86);
                    capHeight = ReadInt16(os2 + 88);
                }
            }
            // Fallbacks: cap height takes the ascender, and x-height takes half the cap height; an
            // ascender of 1900 with neither OS/2 value gives 1900 and 950.
            if (capHeight == 0)
            {
                capHeight = ascender;
            }
            if (xHeight == 0)
            {
                xHeight = (short)(capHeight / 2);
            }
            int post = TableOffset("post");
            if (post >= 0)
            {
                // italicAngle is a 16.16 fixed value: the signed integer part plus the fraction
                // over 65536, so -12 with 0x8000 gives -11.5.
                italicAngle = ReadInt16(post + 4) + ReadUInt16(post + 6) / 65536.0;
                // isFixedPitch is the 32-bit field at offset 12 of post.
                fixedPitch = ReadUInt32(post + 12) != 0;
            }
            ReadName();
            ReadCmap();
        }

        /// <summary>
        /// Glyph 0 counts as missing, so -1 means the font has no real glyph for c. Symbolic fonts
        /// also try c + 0xF000, where symbol cmaps usually place their codes, so 'A' (0x41) finds
        /// the entry at 0xF041.
        /// </summary>
        internal override int GetGlyph(char c)
        {
            int glyph;
            if (charToGlyph.TryGetValue(c, out glyph) && glyph > 0)
            {
                return glyph;
            }
            if (symbolic && charToGlyph.TryGetValue(0xF000 + c, out glyph) && glyph > 0)
            {
                return glyph;
            }
            return -1;
        }

        /// <summary>
        /// Glyphs out of range, including -1, fall back to glyph 0's advance; a font with no glyphs
        /// and no metrics yields 0.
        /// </summary>
        internal override ushort GetAdvanceWidth(int glyph)
        {
            if (glyph < 0 || glyph >= advances.Length)
            {
                glyph = 0;
            }
            return advances.Length > 0 ? advances[glyph] : (ushort)0;
        }

        internal override double GetGlyphWidth(int glyph)
        {
            // Converts font units to PDF text space (1000 per em); an advance of 1229 at 2048
            // units per em gives about 600.1.
            return GetAdvanceWidth(glyph) * 1000.0 / unitsPerEm;
        }

        /// <summary>
        /// Negative numbers are ignored. These glyphs get no new character, so they appear in
        /// ToUnicode only if the cmap already mapped them.
        /// </summary>
        internal override void MarkGlyphsUsed(int[] glyphs)
        {
            foreach (int glyph in glyphs)
            {
                if (glyph >= 0)
                {
                    usedGlyphs[glyph] = true;
                }
            }
        }

        /// <summary>
        /// Besides keeping the glyph for subsetting, this records the exact character shown,
        /// replacing the cmap's first guess for that glyph.
        /// </summary>
        internal override void MarkTextUsed(string text)
        {
            foreach (char c in text)
            {
                int glyph = GetGlyph(c);
                if (glyph >= 0)
                {
                    usedGlyphs[glyph] = true;
                    glyphToChar[glyph] = c;
                }
            }
        }

        internal override PdfCosDictionaryContainer CreateFontDictionary(bool embed, bool unicode)
        {
            Read();
            // The six-letter subset prefix is added only when the font is embedded as a subset,
            // giving a name of the form /ABCDEF+Name.
            string baseFont = "/" + (embed && IsSubset ? SubsetTag() + "+" : "") + PdfSyntaxHelper.EscapeName(postScriptName);
            double scale = 1000.0 / unitsPerEm;

            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
            descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            descriptor[PdfNames.FontName] = new PdfCosName(baseFont);
            // PDF descriptor flag bits: 4 symbolic or 32 nonsymbolic, plus 1 for fixed pitch and
            // 64 for italic; a fixed-pitch italic text font gets 97.
            int flags = symbolic ? 4 : 32;
            if (fixedPitch)
            {
                flags |= 1;
            }
            if (italicAngle != 0)
            {
                flags |= 64;
            }
            descriptor[PdfNames.Flags] = new PdfCosNumber(flags);
            // Every metric is scaled from font units to 1000 per em and rounded.
            descriptor[PdfNames.FontBBox] = new PdfCosArray(new double[] { Math.Round(bbox[0] * scale), Math.Round(bbox[1] * scale), Math.Round(bbox[2] * scale), Math.Round(bbox[3] * scale) });
            descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(italicAngle);
            descriptor[PdfNames.Ascent] = new PdfCosNumber(Math.Round(ascender * scale));
            descriptor[PdfNames.Descent] = new PdfCosNumber(Math.Round(descender * scale));
            descriptor[PdfNames.Leading] = new PdfCosNumber(Math.Round(lineGap * scale));
            descriptor[PdfNames.CapHeight] = new PdfCosNumber(Math.Round(capHeight * scale));
            descriptor[PdfNames.XHeight] = new PdfCosNumber(Math.Round(xHeight * scale));
            // The font gives no stem width, so it is estimated from the weight class: 600 or more
            // counts as bold.
            descriptor[PdfNames.StemV] = new PdfCosNumber(weightClass >= 600 ? 120 : 80);
            descriptor[PdfNames.AvgWidth] = new PdfCosNumber(Math.Round(averageWidth * scale));

            PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.BaseFont] = new PdfCosName(baseFont);
            // Unicode output builds a Type0 font with Identity-H over a CIDFontType2 with an
            // Identity CIDToGIDMap, so each two-byte code in the content stream is a glyph number.
            // The W array is empty, so by the PDF rules every glyph takes the DW width, which here
            // is glyph 0's advance.
            if (unicode)
            {
                PdfCosDictionary cidFont = new PdfCosDictionary();
                cidFont[PdfNames.Type] = PdfNames.Font;
                cidFont[PdfNames.Subtype] = PdfNames.GetMatchingName("/CIDFontType2");
                cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
                PdfCosDictionary systemInfo = new PdfCosDictionary();
                systemInfo[PdfNames.Registry] = new PdfCosString("Adobe");
                systemInfo[PdfNames.Ordering] = new PdfCosString("Identity");
                systemInfo[PdfNames.Supplement] = new PdfCosNumber(0);
                cidFont[PdfNames.CIDSystemInfo] = systemInfo;
                cidFont[PdfNames.FontDescriptor] = descriptor;
                cidFont[PdfNames.DW] = new PdfCosNumber(Math.Round(GetGlyphWidth(0)));
                cidFont[PdfNames.W] = new PdfCosArray();
                cidFont[PdfNames.CIDToGIDMap] = PdfNames.Identity;
                PdfCosArray descendants = new PdfCosArray();
                descendants.Add(cidFont);
                font[PdfNames.Subtype] = PdfNames.Type0;
                font[PdfNames.Encoding] = PdfNames.GetMatchingName("/Identity-H");
                font[PdfNames.DescendantFonts] = descendants;
            }
            else
            {
                PdfWinAnsiEncoding encoding = PdfWinAnsiEncoding.Instance;
                // One width per WinAnsi code from 32 to 255 (224 entries). Codes mapping to
                // several characters or to no glyph get glyph 0's width.
                double[] widths = new double[224];
                for (int code = 32; code < 256; code++)
                {
                    char[] chars = encoding.GetCodeText(code);
                    int glyph = chars.Length == 1 ? GetGlyph(chars[0]) : -1;
                    widths[code - 32] = Math.Round(GetGlyphWidth(glyph < 0 ? 0 : glyph));
                    if (glyph >= 0)
                    {
                        // Glyphs reachable through the WinAnsi encoding are marked so subsetting
                        // keeps their outlines.
                        usedGlyphs[glyph] = true;
                    }
                }
                font[PdfNames.Subtype] = PdfNames.TrueType;
                font[PdfNames.FirstChar] = new PdfCosNumber(32);
                font[PdfNames.LastChar] = new PdfCosNumber(255);
                font[PdfNames.Widths] = new PdfCosArray(widths);
                font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                font[PdfNames.FontDescriptor] = descriptor;
            }
            if (embed)
            {
                // When embedding, this program itself is stored in the dictionary under that key
                // as a placeholder object.
                font["/XFPDF:P"] = new PdfCosNullPlaceholder(this);
            }
            return font;
        }

        /// <summary>
        /// Builds a CMap mapping glyph numbers, as four hex digits matching the Identity-H codes,
        /// to their Unicode values. Only used glyphs other than 0 that have a known character are
        /// listed.
        /// </summary>
        internal override PdfCosStream CreateToUnicode()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n");
            sb.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n");
            sb.Append("/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n");
            sb.Append("1 begincodespacerange\n<0000> <FFFF>\nendcodespacerange\n");
            List<KeyValuePair<int, int>> entries = new List<KeyValuePair<int, int>>();
            foreach (int glyph in usedGlyphs.Keys)
            {
                int c;
                if (glyph > 0 && glyphToChar.TryGetValue(glyph, out c))
                {
                    entries.Add(new KeyValuePair<int, int>(glyph, c));
                }
            }
            // Entries are written in beginbfchar blocks of at most 100, the limit the CMap format
            // allows per block; 250 entries give blocks of 100, 100 and 50.
            for (int i = 0; i < entries.Count; i += 100)
            {
                int count = Math.Min(100, entries.Count - i);
                sb.Append(count.ToString(CultureInfo.InvariantCulture)).Append(" beginbfchar\n");
                for (int j = i; j < i + count; j++)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "<{0:X4}> <{1:X4}>\n", entries[j].Key, entries[j].Value);
                }
                sb.Append("endbfchar\n");
            }
            sb.Append("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");
            PdfBlockStream plain = new PdfBlockStream(Encoding.ASCII.GetBytes(sb.ToString()));
            PdfCosStream stream = new PdfCosStream();
            // The CMap text is Flate-compressed, and the Filter entry tells readers how to decode
            // it.
            stream.InternalStream = StreamFilters.FlateEncode(plain);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            return stream;
        }

        internal override PdfBlockStream CidSet
        {
            get
            {
                // No CIDSet stream is supplied for this font type.
                return null;
            }
        }

        /// <summary>
        /// Writes a TrueType file with the tables a PDF reader needs. While IsSubset is
        /// set, the outlines of unused glyphs are left empty; glyph numbers do not change.
        /// </summary>
        internal override PdfBlockStream GetFontData()
        {
            Read();
            Dictionary<string, byte[]> output = new Dictionary<string, byte[]>();
            foreach (string tag in KeptTables)
            {
                int[] table;
                if (tables.TryGetValue(tag, out table))
                {
                    // The copy is clamped to the bytes left in the file, so a table whose recorded
                    // length runs past the end is zero-padded.
                    byte[] bytes = new byte[table[1]];
                    Buffer.BlockCopy(data, table[0], bytes, 0, Math.Min(table[1], data.Length - table[0]));
                    output[tag] = bytes;
                }
            }
            // Subsetting needs both glyf and loca; without them the tables are written unchanged.
            if (IsSubset && output.ContainsKey("glyf") && output.ContainsKey("loca"))
            {
                SubsetGlyphs(output);
            }
            return new PdfBlockStream(WriteFont(output));
        }

        /// <summary>
        /// Collects every glyph to keep, including the components of composite glyphs, then
        /// rebuilds glyf with empty entries for all others and rewrites loca in the long format.
        /// </summary>
        private void SubsetGlyphs(Dictionary<string, byte[]> output)
        {
            int glyf = tables["glyf"][0];
            int[] loca = ReadLoca();
            // Glyph 0 (.notdef) is always kept.
            HashSet<int> keep = new HashSet<int> { 0 };
            Stack<int> pending = new Stack<int>(usedGlyphs.Keys);
            while (pending.Count > 0)
            {
                int glyph = pending.Pop();
                // Skips glyphs outside loca and glyphs already kept. Glyph 0 is seeded into keep
                // yet still processed here, so the components of a composite .notdef are kept too.
                if (glyph < 0 || glyph >= loca.Length - 1 || !keep.Add(glyph) && glyph != 0)
                {
                    continue;
                }
                int start = glyf + loca[glyph];
                // A nonempty glyph with a negative numberOfContours is composite.
                if (loca[glyph + 1] > loca[glyph] && ReadInt16(start) < 0)
                {
                    // Composite glyph: keep its components too.
                    int position = start + 10;
                    // Per the TrueType standard each component record holds flags and a glyph
                    // index, then two arguments (words if bit 1 is set, else bytes), then an
                    // optional transform: one scale (8), separate x and y scales (0x40), or a 2x2
                    // matrix (0x80). Bit 0x20 means another component follows.
                    int flags;
                    do
                    {
                        flags = ReadUInt16(position);
                        int component = ReadUInt16(position + 2);
                        if (!keep.Contains(component))
                        {
                            pending.Push(component);
                        }
                        position += 4 + ((flags & 1) != 0 ? 4 : 2);
                        if ((flags & 8) != 0)
                        {
                            position += 2;
                        }
                        else if ((flags & 0x40) != 0)
                        {
                            position += 4;
                        }
                        else if ((flags & 0x80) != 0)
                        {
                            position += 8;
                        }
                    }
                    while ((flags & 0x20) != 0);
                }
            }

            MemoryStream glyphs = new MemoryStream();
            int[] newLoca = new int[loca.Length];
            // Every glyph gets a loca entry, and unkept glyphs get zero length, so glyph numbers
            // and the hmtx and cmap tables stay valid.
            for (int glyph = 0; glyph < loca.Length - 1; glyph++)
            {
                newLoca[glyph] = (int)glyphs.Length;
                if (keep.Contains(glyph) && loca[glyph + 1] > loca[glyph])
                {
                    glyphs.Write(data, glyf + loca[glyph], loca[glyph + 1] - loca[glyph]);
                    // Each kept outline is padded to a 4-byte boundary; a 37-byte glyph takes 40
                    // bytes and moves the next offset by 40.
                    while (glyphs.Length % 4 != 0)
                    {
                        glyphs.WriteByte(0);
                    }
                }
            }
            // loca has one more entry than there are glyphs; the last one marks the end of glyf.
            newLoca[loca.Length - 1] = (int)glyphs.Length;
            output["glyf"] = glyphs.ToArray();

            // The long loca format is always written; head says so.
            byte[] locaBytes = new byte[newLoca.Length * 4];
            for (int i = 0; i < newLoca.Length; i++)
            {
                WriteUInt32(locaBytes, i * 4, (uint)newLoca[i]);
            }
            output["loca"] = locaBytes;
            byte[] head = output["head"];
            // Sets the big-endian indexToLocFormat in the copied head to 1, matching the long
            // offsets written above.
            head[50] = 0;
            head[51] = 1;
        }

        /// <summary>
        /// Returns byte offsets into glyf, one per glyph plus the end entry. Short format stores
        /// half offsets, so each is doubled: a stored 50 means byte 100.
        /// </summary>
        private int[] ReadLoca()
        {
            int loca = tables["loca"][0];
            int count = indexToLocFormat == 0 ? tables["loca"][1] / 2 : tables["loca"][1] / 4;
            int[] offsets = new int[count];
            for (int i = 0; i < count; i++)
            {
                offsets[i] = indexToLocFormat == 0 ? ReadUInt16(loca + 2 * i) * 2 : (int)ReadUInt32(loca + 4 * i);
            }
            return offsets;
        }

        /// <summary>
        /// Assembles a standalone sfnt file: a 12-byte header, a directory sorted by tag as the
        /// format requires, then each table padded to 4 bytes.
        /// </summary>
        private static byte[] WriteFont(Dictionary<string, byte[]> output)
        {
            List<string> tags = new List<string>(output.Keys);
            tags.Sort(string.CompareOrdinal);
            int count = tags.Count;
            int entrySelector = 0;
            // entrySelector is log2 of the largest power of two not above the table count. For 13
            // tables it is 3, searchRange is 128 and rangeShift is 13 * 16 - 128 = 80.
            while ((1 << (entrySelector + 1)) <= count)
            {
                entrySelector++;
            }
            int searchRange = (1 << entrySelector) * 16;
            MemoryStream file = new MemoryStream();
            byte[] header = new byte[12 + 16 * count];
            WriteUInt32(header, 0, 0x00010000);
            WriteUInt16(header, 4, count);
            WriteUInt16(header, 6, searchRange);
            WriteUInt16(header, 8, entrySelector);
            WriteUInt16(header, 10, count * 16 - searchRange);
            int offset = header.Length;
            for (int i = 0; i < count; i++)
            {
                byte[] table = output[tags[i]];
                int entry = 12 + 16 * i;
                Encoding.ASCII.GetBytes(tags[i], 0, 4, header, entry);
                WriteUInt32(header, entry + 4, CheckSum(table));
                WriteUInt32(header, entry + 8, (uint)offset);
                WriteUInt32(header, entry + 12, (uint)table.Length);
                // Offsets advance by the padded length, matching the zero padding written after
                // each table below.
                offset += (table.Length + 3) & ~3;
            }
            file.Write(header, 0, header.Length);
            foreach (string tag in tags)
            {
                byte[] table = output[tag];
                file.Write(table, 0, table.Length);
                while (file.Length % 4 != 0)
                {
                    file.WriteByte(0);
                }
            }
            return file.ToArray();
        }

        /// <summary>
        /// Sums the table as big-endian 32-bit words, zero-filling the last partial word and
        /// wrapping on overflow. Bytes 01 02 03 04 05 06 give 0x01020304 + 0x05060000 = 0x06080304.
        /// </summary>
        private static uint CheckSum(byte[] table)
        {
            uint sum = 0;
            for (int i = 0; i < table.Length; i += 4)
            {
                uint word = 0;
                for (int j = 0; j < 4; j++)
                {
                    word = (word << 8) | (i + j < table.Length ? table[i + j] : (uint)0);
                }
                sum += word;
            }
            return sum;
        }

        /// <summary>
        /// Looks for name ID 6, the PostScript name. The first Unicode or Windows record wins at
        /// once as UTF-16BE. A Macintosh record is decoded as Latin-1 and used only if no such
        /// record exists; among several Mac records the last one wins.
        /// </summary>
        private void ReadName()
        {
            int name = TableOffset("name");
            if (name < 0)
            {
                return;
            }
            int count = ReadUInt16(name + 2);
            // Record offsets are relative to the string storage area, whose start is given at
            // offset 4.
            int strings = name + ReadUInt16(name + 4);
            string macName = null;
            for (int i = 0; i < count; i++)
            {
                int record = name + 6 + 12 * i;
                int platform = ReadUInt16(record);
                int nameId = ReadUInt16(record + 6);
                int length = ReadUInt16(record + 8);
                int offset = strings + ReadUInt16(record + 10);
                // Records whose string would run past the end of the file are skipped.
                if (nameId != 6 || offset + length > data.Length)
                {
                    continue;
                }
                if (platform == 3 || platform == 0)
                {
                    postScriptName = Encoding.BigEndianUnicode.GetString(data, offset, length);
                    return;
                }
                if (platform == 1)
                {
                    macName = Encoding.Latin1.GetString(data, offset, length);
                }
            }
            if (macName != null)
            {
                postScriptName = macName;
            }
        }

        /// <summary>
        /// Picks the best Unicode cmap subtable: Windows UCS-4 format 12 ranks 4, Windows BMP or
        /// any Unicode platform in format 4 or 12 ranks 3, and Windows symbol format 4 ranks 2. On
        /// equal rank the first one listed stays.
        /// </summary>
        private void ReadCmap()
        {
            int cmap = TableOffset("cmap");
            if (cmap < 0)
            {
                return;
            }
            int count = ReadUInt16(cmap + 2);
            int best = -1;
            int bestRank = 0;
            for (int i = 0; i < count; i++)
            {
                int record = cmap + 4 + 8 * i;
                int platform = ReadUInt16(record);
                int encoding = ReadUInt16(record + 2);
                int subtable = cmap + (int)ReadUInt32(record + 4);
                int format = ReadUInt16(subtable);
                int rank = 0;
                if (platform == 3 && encoding == 10 && format == 12)
                {
                    rank = 4;
                }
                else if ((platform == 3 && encoding == 1 || platform == 0) && (format == 4 || format == 12))
                {
                    rank = 3;
                }
                else if (platform == 3 && encoding == 0 && format == 4)
                {
                    rank = 2;
                }
                if (rank > bestRank)
                {
                    bestRank = rank;
                    best = subtable;
                }
            }
            if (best < 0)
            {
                return;
            }
            // Only the symbol subtable makes the font symbolic, which turns on the 0xF000 lookups
            // in GetGlyph and AddMapping.
            symbolic = bestRank == 2;
            if (ReadUInt16(best) == 4)
            {
                // Format 4 stores segCountX2 at 6 and endCode from 14. A 2-byte reserved pad
                // follows endCode, hence the extra 2 before startCode.
                int segments = ReadUInt16(best + 6) / 2;
                int ends = best + 14;
                int starts = ends + 2 * segments + 2;
                int deltas = starts + 2 * segments;
                int rangeOffsets = deltas + 2 * segments;
                for (int s = 0; s < segments; s++)
                {
                    int end = ReadUInt16(ends + 2 * s);
                    int start = ReadUInt16(starts + 2 * s);
                    int delta = ReadInt16(deltas + 2 * s);
                    int rangeOffset = ReadUInt16(rangeOffsets + 2 * s);
                    // The 0xFFFF sentinel of the final segment is never mapped.
                    for (int c = start; c <= end && c != 0xFFFF; c++)
                    {
                        int glyph;
                        if (rangeOffset == 0)
                        {
                            // With no range offset the glyph is c + idDelta modulo 65536; c 0x41
                            // with delta -29 gives 36.
                            glyph = (c + delta) & 0xFFFF;
                        }
                        else
                        {
                            // A nonzero idRangeOffset is counted in bytes from its own slot in the
                            // array, which this address reproduces; a read past the end of the
                            // data gives 0.
                            int address = rangeOffsets + 2 * s + rangeOffset + 2 * (c - start);
                            glyph = address + 1 < data.Length ? ReadUInt16(address) : 0;
                            if (glyph != 0)
                            {
                                glyph = (glyph + delta) & 0xFFFF;
                            }
                        }
                        AddMapping(c, glyph);
                    }
                }
            }
            else
            {
                // Format 12 stores nGroups at 12 after format, reserved, length and language. Each
                // 12-byte group maps a run of characters to consecutive glyphs. Only code points
                // up to 0xFFFF are mapped.
                int groups = (int)ReadUInt32(best + 12);
                for (int g = 0; g < groups; g++)
                {
                    int group = best + 16 + 12 * g;
                    int start = (int)ReadUInt32(group);
                    int end = (int)ReadUInt32(group + 4);
                    int glyph = (int)ReadUInt32(group + 8);
                    for (int c = start; c <= end && c <= 0xFFFF; c++)
                    {
                        AddMapping(c, glyph + c - start);
                    }
                }
            }
        }

        /// <summary>
        /// Drops glyph 0 and glyphs beyond the maxp count; with no maxp the limit becomes 1, so
        /// nothing is mapped. The reverse map keeps the first character seen per glyph, shifted out
        /// of the 0xF000 range for symbolic fonts, so 0xF041 is recorded as 0x41.
        /// </summary>
        private void AddMapping(int c, int glyph)
        {
            if (glyph <= 0 || glyph >= Math.Max(glyphCount, 1))
            {
                return;
            }
            charToGlyph[c] = glyph;
            if (!glyphToChar.ContainsKey(glyph))
            {
                glyphToChar[glyph] = symbolic && c >= 0xF000 ? c - 0xF000 : c;
            }
        }

        /// <summary>
        /// Derives six uppercase letters from the name's hash and the data length: each step takes
        /// the remainder mod 26 as a letter, then divides by 26 and adds i * 7919.
        /// </summary>
        private string SubsetTag()
        {
            int hash = postScriptName.GetHashCode() ^ data.Length;
            char[] tag = new char[6];
            for (int i = 0; i < 6; i++)
            {
                tag[i] = (char)('A' + (int)((uint)hash % 26));
                hash = (int)((uint)hash / 26) + i * 7919;
            }
            return new string(tag);
        }

        /// <summary>
        /// Returns -1 when the table is absent or would run past the end of the data; callers treat
        /// negative as missing.
        /// </summary>
        private int TableOffset(string tag)
        {
            int[] table;
            return tables.TryGetValue(tag, out table) && table[0] + table[1] <= data.Length ? table[0] : -1;
        }

        /// <summary>
        /// All font integers are big-endian.
        /// </summary>
        private ushort ReadUInt16(int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        private short ReadInt16(int offset)
        {
            // Reinterprets the same two bytes as signed, so 0xFFE3 becomes -29.
            return (short)ReadUInt16(offset);
        }

        private uint ReadUInt32(int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }

        /// <summary>
        /// Writes the low 16 bits of value, high byte first.
        /// </summary>
        private static void WriteUInt16(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
