/*
 * Reads Type 1 font files. PfbReader removes the segment headers from a three-segment PFB stream,
 * joins the segment bodies into one block stream and reports each declared segment length.
 * PfmReader turns a PFM metrics stream into Type1FontMetrics. It first reads the fixed header from
 * the stream's current position, then seeks to the offsets that header holds for the extended
 * metrics, the face name and the width table. PfmHeader and PfmExtendedMetrics only hold those
 * fields in file order. The PFM reads are little-endian and need a seekable stream.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System;

namespace Mivoza.Pdf.Pcl
{
    internal class PfbReader
    {
        #region Public Methods

        /// <summary>
        /// Each of the three segments must start with a 0x80 marker, carry the types 1, 2 and 1 in
        /// that order, and then give a four-byte length. A wrong marker or type, or a length that
        /// overruns the stream, throws. The result holds only the segment bodies. sectionLengths
        /// keeps the declared lengths, including the third one, which is stored but not used for
        /// reading.
        /// </summary>
        internal static PdfBlockStream Read(System.IO.Stream pfbStream, out Int32[] sectionLengths)
        {

            // The total length sizes the last segment and bounds every segment, so the stream must
            // support Length.
            var length = (int)pfbStream.Length;

            // 3 sections/segments
            Int32 sectionLength = 0;

            PdfBlockStream result = new PdfBlockStream();

            sectionLengths = new Int32[3];

            // expected section types
            Byte[] sctsn = new Byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                // check segment/section marker
                if (pfbStream.ReadByte() != 0x80)
                {
                    throw new Exception("Section " + i + " identifier is invalid in PDF stream");
                }

                // check segment/section type
                if (pfbStream.ReadByte() != sctsn[i])
                {
                    throw new Exception("Section " + i + " type is invalid in PFB stream");
                }

                // read length of segment/section
                sectionLength = pfbStream.ReadByte();
                // The length bytes are assembled low byte first, so the bytes 00 10 00 00 give
                // 4096.
                sectionLength += (pfbStream.ReadByte() << 8);
                sectionLength += (pfbStream.ReadByte() << 16);
                sectionLength += (pfbStream.ReadByte() << 24);

                sectionLengths[i] = sectionLength;

                int len = sectionLength;
                if (i == 2)
                {
                    // The third segment takes whatever follows the first two bodies and the three
                    // six-byte headers, each with 2 marker/type bytes and 4 length bytes, 18 in
                    // all. For a 10000-byte file with bodies of 2000 and 7000 bytes, the third
                    // segment is 10000 - 18 - 2000 - 7000 = 982 bytes, whatever its own header
                    // declares.
                    len = (int)length - 18 - sectionLengths[0] - sectionLengths[1];
                }

                // section data must fit in the remaining bytes of the stream
                if (len < 0 || len > length - pfbStream.Position)
                {
                    throw new Exception("Section " + i + " length is invalid in PFB stream");
                }

                byte[] data = new byte[len];

                pfbStream.Read(data, 0, data.Length);

                result.Write(data, 0, len);
            }

            return result;
        }

        #endregion
    }
    /// <summary>
    /// Holds the PFM header fields in the order ReadHeader reads them, with 32-bit values kept in
    /// ulong and 16-bit values in ushort. ReadMetrics uses only ascent, pitchAndFamily, avgWidth,
    /// maxWidth, firstChar, lastChar and the three offsets.
    /// </summary>
    internal class PfmHeader
    {
        internal ushort version;

        internal ulong size;

        /// <summary>
        /// A fixed 60-byte block kept as raw bytes.
        /// </summary>
        internal byte[] copyright;

        internal ushort type;

        internal ushort points;

        internal ushort verticalResolution;

        internal ushort horizontalResolution;

        internal ushort ascent;

        internal ushort internalLeading;

        internal ushort externalLeading;

        internal byte italic;

        internal byte underline;

        internal byte strikeOut;

        internal ushort weight;

        internal byte charSet;

        internal ushort pixelWidth;

        internal ushort pixelHeight;

        internal byte pitchAndFamily;

        internal ushort avgWidth;

        internal ushort maxWidth;

        internal byte firstChar;

        internal byte lastChar;

        internal byte defaultChar;

        internal byte breakChar;

        internal ushort widthBytes;

        internal ulong device;

        internal ulong face;

        internal ulong bitsPointer;

        internal ulong bitsOffset;

        internal ushort sizeFields;

        /// <summary>
        /// Absolute offset of the block read into PfmExtendedMetrics.
        /// </summary>
        internal ulong extMetricsOffset;

        /// <summary>
        /// Absolute offset of the width table, which has one 16-bit width for each code from
        /// firstChar to lastChar.
        /// </summary>
        internal ulong extentTable;

        internal ulong originTable;

        internal ulong pairKernTable;

        internal ulong trackKernTable;

        /// <summary>
        /// Absolute offset of the zero-terminated face name read by ReadFontName.
        /// </summary>
        internal ulong driverInfo;
    }
    /// <summary>
    /// Holds the extended metrics block. ReadMetrics divides slant by 10 to get the italic angle,
    /// so a slant of -120 becomes -12.
    /// </summary>
    internal class PfmExtendedMetrics
    {
        internal ushort size;

        /// <summary>
        /// Twelve bytes read as one block and kept raw.
        /// </summary>
        internal byte[] pointSizeData;

        internal ushort capHeight;

        internal ushort xHeight;

        internal ushort lowerCaseAscent;

        internal ushort lowerCaseDescent;

        internal short slant;

        internal short superScript;

        internal short subScript;

        internal short superScriptSize;

        internal short subScriptSize;

        internal short underlineOffset;

        internal short underlineWidth;
    }
    internal class PfmReader
    {
        /// <summary>
        /// Used only to derive a family name when the PFM face name is empty.
        /// </summary>
        protected string fileName;

        internal PfmReader(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The header is read from the stream's current position, so the stream must be at the
        /// start of the PFM data; only the later reads seek.
        /// </summary>
        internal Type1FontMetrics ReadMetrics(System.IO.Stream pfmStream)
        {
            LittleEndianReader stream = new LittleEndianReader(pfmStream);

            PfmHeader memLayout = ReadHeader(stream);

            PfmExtendedMetrics fontHeader = ReadExtendedMetrics(stream, (long)memLayout.extMetricsOffset);

            string familyName = ReadFontName(stream, (long)memLayout.driverInfo);

            // The fallback name is the part of fileName after the last backslash and before the
            // last dot, so fonts\Sample.pfm gives Sample, and a name with neither is used whole.
            if (familyName == "")
            {
                int nameStart = this.fileName.LastIndexOf("\\");
                nameStart = nameStart == -1 ? 0 : nameStart + 1;
                int nameEnd = this.fileName.LastIndexOf(".");
                nameEnd = nameEnd == -1 ? this.fileName.Length : nameEnd;
                familyName = this.fileName.Substring(nameStart, nameEnd - nameStart);
            }

            int[] glyphWidths = ReadWidths(stream, (long)memLayout.extentTable, memLayout.firstChar, memLayout.lastChar);

            Type1FontMetrics result = new Type1FontMetrics();
            result.FontName = familyName;
            // Fixed pitch comes from the low bit of pitchAndFamily, or from equal average and
            // maximum widths such as 600 and 600.
            result.IsFixedPitch = (memLayout.pitchAndFamily & 1) == 1 || memLayout.avgWidth == memLayout.maxWidth;
            result.Ascender = memLayout.ascent;
            result.CapHeight = fontHeader.capHeight;
            result.Descender = fontHeader.lowerCaseDescent;
            // The bounding box is estimated, not read from the file. For a proportional font with
            // lowerCaseDescent 200, maxWidth 1000 and ascent 800 it is [-100, -205, 1010, 805]; a
            // fixed-pitch font gets -20 on the left instead.
            result.FontBBox = new double[] { result.IsFixedPitch ? -20 : -100, -(fontHeader.lowerCaseDescent + 5), memLayout.maxWidth + 10, memLayout.ascent + 5 };
            result.ItalicAngle = fontHeader.slant / (float)10;
            // StdVW is the constant 80 for every font.
            result.StdVW = 80;
            result.XHeight = fontHeader.xHeight;
            result.FirstChar = memLayout.firstChar;
            result.LastChar = memLayout.lastChar;

            double spaceWidth = 0;
            // Widths are indexed from firstChar, so CharWidths must hold index lastChar.
            // MissingWidth is the width of code 32, or 0 when 32 lies outside firstChar..lastChar.
            for (int i = memLayout.firstChar; i <= memLayout.lastChar; i++)
            {
                result.CharWidths[i] = glyphWidths[i - memLayout.firstChar];
                if (i == 32)
                {
                    spaceWidth = glyphWidths[i - memLayout.firstChar];
                }
            }

            result.MissingWidth = spaceWidth;

            return result;
        }

        /// <summary>
        /// Reads every field in sequence without seeking, so the order and sizes must match the
        /// file layout exactly; one byte too many or too few shifts every later field, including
        /// the offsets.
        /// </summary>
        private PfmHeader ReadHeader(ByteStreamReader stream)
        {
            PfmHeader result = new PfmHeader();

            // read font info
            result.version = stream.ReadUInt16();
            result.size = stream.ReadUInt32();
            result.copyright = stream.ReadBytes(60);
            result.type = stream.ReadUInt16();
            result.points = stream.ReadUInt16();
            result.verticalResolution = stream.ReadUInt16();
            result.horizontalResolution = stream.ReadUInt16();
            result.ascent = stream.ReadUInt16();
            result.internalLeading = stream.ReadUInt16();
            result.externalLeading = stream.ReadUInt16();
            result.italic = (byte)stream.ReadByte();
            result.underline = (byte)stream.ReadByte();
            result.strikeOut = (byte)stream.ReadByte();
            result.weight = stream.ReadUInt16();
            result.charSet = (byte)stream.ReadByte();
            result.pixelWidth = stream.ReadUInt16();
            result.pixelHeight = stream.ReadUInt16();
            result.pitchAndFamily = (byte)stream.ReadByte();
            result.avgWidth = stream.ReadUInt16();
            result.maxWidth = stream.ReadUInt16();
            result.firstChar = (byte)stream.ReadByte();
            result.lastChar = (byte)stream.ReadByte();
            result.defaultChar = (byte)stream.ReadByte();
            result.breakChar = (byte)stream.ReadByte();
            result.widthBytes = stream.ReadUInt16();
            result.device = stream.ReadUInt32();
            result.face = stream.ReadUInt32();
            result.bitsPointer = stream.ReadUInt32();
            result.bitsOffset = stream.ReadUInt32();
            result.sizeFields = stream.ReadUInt16();
            result.extMetricsOffset = stream.ReadUInt32();
            result.extentTable = stream.ReadUInt32();
            result.originTable = stream.ReadUInt32();
            result.pairKernTable = stream.ReadUInt32();
            result.trackKernTable = stream.ReadUInt32();
            result.driverInfo = stream.ReadUInt32();

            return result;
        }

        /// <summary>
        /// Seeks to the absolute offset taken from the header, then reads the metrics fields in
        /// order.
        /// </summary>
        private PfmExtendedMetrics ReadExtendedMetrics(ByteStreamReader stream, long offset)
        {

            stream.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            PfmExtendedMetrics result = new PfmExtendedMetrics();

            result.size = stream.ReadUInt16();
            result.pointSizeData = stream.ReadBytes(12);
            result.capHeight = stream.ReadUInt16();
            result.xHeight = stream.ReadUInt16();
            result.lowerCaseAscent = stream.ReadUInt16();
            result.lowerCaseDescent = stream.ReadUInt16();
            result.slant = stream.ReadInt16();
            result.superScript = stream.ReadInt16();
            result.subScript = stream.ReadInt16();
            result.superScriptSize = stream.ReadInt16();
            result.subScriptSize = stream.ReadInt16();
            result.underlineOffset = stream.ReadInt16();
            result.underlineWidth = stream.ReadInt16();

            return result;
        }

        /// <summary>
        /// Reads a fixed 256-byte window and decodes it with WinAnsi up to the first zero byte.
        /// With no zero byte, all 256 bytes are used. A zero first byte gives the empty string that
        /// triggers the file-name fallback.
        /// </summary>
        private string ReadFontName(ByteStreamReader stream, long offset)
        {
            stream.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            byte[] buffer = stream.ReadBytes(256);

            int i = 0;
            for (; i < 256; i++)
            {
                if (buffer[i] == 0x00) break;

            }

            string result = PdfWinAnsiEncoding.Instance.Decode(buffer, 0, i);

            return result;
        }

        /// <summary>
        /// Returns one width for each code in firstChar..lastChar; for 32..126 that is 95 16-bit
        /// values read from the offset.
        /// </summary>
        private int[] ReadWidths(ByteStreamReader stream, long offset, byte firstChar, byte lastChar)
        {
            int[] result = new int[lastChar - firstChar + 1];

            stream.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = stream.ReadUInt16();
            }

            return result;
        }
    }
}
