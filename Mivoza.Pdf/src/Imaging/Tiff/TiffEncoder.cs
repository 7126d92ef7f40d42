/*
 * Writes a single-strip TIFF image: optional file header, one image file directory (IFD), the two
 * resolution rationals, an optional 16-bit color map, then the already-prepared pixel data copied
 * unchanged from the input stream. Encode writes a complete single-image file, while EncodeFrame
 * can be called repeatedly on one stream to build a multi-page file. Offsets stored in the IFD are
 * taken from outputStream.Position, so they are correct only when the stream starts at the file's
 * first byte.
 */
using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Imaging.Tiff
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TiffEncoder : ImageEncoder
    {
        /// <summary>
        /// Bit flags for EncodeFrame's frameType; they combine with OR, so 3 means a whole
        /// one-frame file.
        /// </summary>
        private const int LastFrameFlag = 1;
        private const int FileHeaderFlag = 2;

        private int dpiX;
        private int dpiY;
        private byte[] palette;
        private bool includeAlphaChannel;
        private short photometricInterpretation;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            // Defaults to 96 dpi and PhotometricInterpretation 0 (WhiteIsZero).
            dpiX = 96;
            dpiY = 96;
            photometricInterpretation = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiX
        {
            get
            {
                return dpiX;
            }
            set
            {
                dpiX = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiY
        {
            get
            {
                return dpiY;
            }
            set
            {
                dpiY = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Palette
        {
            get
            {
                return palette;
            }
            set
            {
                palette = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IncludeAlphaChannel
        {
            get
            {
                return includeAlphaChannel;
            }
            set
            {
                includeAlphaChannel = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short PhotometricInterpretation
        {
            get
            {
                return photometricInterpretation;
            }
            set
            {
                photometricInterpretation = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        override public void Encode(Stream outputStream)
        {
            // Writes the header and ends the IFD chain in the same frame.
            EncodeFrame(outputStream, FileHeaderFlag | LastFrameFlag);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EncodeFrame(Stream outputStream, int frameType)
        {
            var bw = new BinaryWriter(outputStream);

            // The header is 8 bytes and points at offset 8, so the first IFD must follow it
            // directly.
            if ((frameType & FileHeaderFlag) == FileHeaderFlag)
            {
                bw.Write((short)0x4949); // II BOM: little endian (Intel)
                bw.Write((short)0x2A);   // TIFF version identifier
                bw.Write(0x08);          // offset to the first image file directory
            }
            long position = outputStream.Position;
            // Must match the number of WriteEntry calls below: 15 fixed tags, plus ColorMap and
            // ExtraSamples when those are present.
            short entries = 15;
            if (palette != null)
                entries = 16;
            if (includeAlphaChannel)
                entries++;
            bw.Write(entries);

            WriteEntry(bw, 0x0100, 4, width); // ImageWidth
            WriteEntry(bw, 0x0101, 4, height); // ImageLength
            WriteEntry(bw, 0x0102, 3, bitsPerComponent); // BitsPerSample
            // Only 1-bit grayscale is marked as CCITT T.6. The bytes are copied from input as they
            // are, so input must already hold data in the declared form.
            if (photometricInterpretation == 0 || photometricInterpretation == 1) ////WhiteIsZero or BlackIsZero
            {
                if (bitsPerComponent == 1)
                    WriteEntry(bw, 0x0103, 3, 4); // Compression type (4 = CCITT T.6)
                else
                    WriteEntry(bw, 0x0103, 3, 1); // Compression type (1 = no compression)
            }
            else
            {
                WriteEntry(bw, 0x0103, 3, 1); // Compression type (1 = no compression)
            }
            WriteEntry(bw, 0x0106, 3, photometricInterpretation); // PhotometricInterpretation
            WriteEntry(bw, 0x010A, 3, 1); // FillOrder
            int palSize = palette != null ? palette.Length * 2 : 0;
            // Layout after the IFD start: 2-byte count, 12 bytes per entry, 4-byte next-IFD
            // offset, two 8-byte rationals, then the palette. For example, with the header
            // (position 8), 15 entries and no palette: 8+2+180+4+16 = 210.
            long dataOffset = position + 2 + 12 * entries + 4 + 8 + 8 + palSize;
            WriteEntry(bw, 0x0111, 4, (int)dataOffset); // StripOffsets (Offset to the image data)
            int componentCount = 1;
            // Photometric values not listed here keep one sample per pixel.
            if (photometricInterpretation == 0 || photometricInterpretation == 1 || photometricInterpretation == 3) ////WhiteIsZero or BlackIsZero or IndexedColor
            {
                componentCount = 1;
            }
            else if (photometricInterpretation == 2) ////RGB
            {
                componentCount = 3;
                if (includeAlphaChannel)
                    componentCount++;
            }
            else if (photometricInterpretation == 5) //// CMYK
            {
                componentCount = 4;
            }
            WriteEntry(bw, 0x0115, 3, componentCount); // SamplesPerPixel
            WriteEntry(bw, 0x0116, 4, height); // RowsPerStrip (Single strip with height rows)
            // A single strip holds the whole input, so its length is the byte count.
            WriteEntry(bw, 0x0117, 4, (int)(input.Length)); // StripByteCounts (Single strip with length of image data)
            // The rationals sit just before the palette. In the example they land at 194 and 202,
            // right after the next-IFD offset.
            WriteEntry(bw, 0x011A, 5, (int)(dataOffset - palSize - 16)); // XResolution (offset to the rational value)
            WriteEntry(bw, 0x011B, 5, (int)(dataOffset - palSize - 8));  // YResolution (offset to the rational value)
            WriteEntry(bw, 0x0124, 4, 0); // T4Options
            WriteEntry(bw, 0x0125, 4, 0); // T6Options
            WriteEntry(bw, 0x0128, 3, 2); // ResolutionUnit (2 = inch)
            // The count is palette.Length, which is three 16-bit values per color.
            if (palette != null)
                WriteEntry(bw, 0x0140, 3, (int)dataOffset - palSize, palette.Length); // ColorMap
            if (includeAlphaChannel)
                WriteEntry(bw, 0x0152, 3, 1); // ExtraSamples (components count includes 1 alpha channel)
            // For a frame that is not the last, the next IFD is expected right after this frame's
            // image data. The next EncodeFrame call on the same stream must therefore follow with
            // no flag for the header.
            if ((frameType & LastFrameFlag) == LastFrameFlag)
                bw.Write(0); // No next IFD
            else
                bw.Write((int)dataOffset + (int)input.Length); // Offset to the next IFD

            // XResolution value
            bw.Write(DpiX);
            // Denominator 1, so the resolution is DpiX/1 pixels per inch.
            bw.Write(1);

            // YResolution value
            bw.Write(DpiY);
            bw.Write(1);

            if (palette != null)
            {
                // Takes RGB byte triplets and regroups them as all reds, then all greens, then all
                // blues.
                var pal = new byte[palSize];

                // write R values, then G values, then B values as 16-bit entries into pal buffer
                for (int i = palette.Length / 3, j = 0; j < i; j++)
                {
                    // Each byte goes into both halves of a 16-bit value, so 0xAB becomes 0xABAB
                    // and 255 maps to 65535.
                    pal[2 * j] = palette[3 * j];
                    pal[2 * j + 1] = palette[3 * j];

                    pal[2 * (j + i)] = palette[3 * j + 1];
                    pal[2 * (j + i) + 1] = palette[3 * j + 1];

                    pal[2 * (j + 2 * i)] = palette[3 * j + 2];
                    pal[2 * (j + 2 * i) + 1] = palette[3 * j + 2];
                }

                outputStream.Write(pal, 0, palSize);
            }
            // The writer is not disposed, so the stream stays open for further frames.
            input.WriteTo(outputStream);
        }
        private void WriteEntry(BinaryWriter writer, short tag, short type, int value)
        {
            WriteEntry(writer, tag, type, value, 1);
        }
        /// <summary>
        /// Writes one 12-byte entry: tag, field type, count, then a 4-byte value or offset. In
        /// little endian, a SHORT value sits in the field's first two bytes as TIFF expects.
        /// </summary>
        private void WriteEntry(BinaryWriter writer, short tag, short type, int value, int count)
        {
            writer.Write(tag);
            writer.Write(type);
            writer.Write(count);
            writer.Write(value);
        }
    }
}
