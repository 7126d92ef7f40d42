/*
 * Decodes JPEG data in memory, from a stream it reads in full once, into interleaved 8-bit
 * component samples written to a PdfStream. ReadHeader walks the markers and records the frame
 * size, components, quantization and Huffman tables, the restart interval, the Adobe transform and
 * the EXIF orientation. It stops with the shared position cursor on the start-of-scan marker.
 * Decode then reads the scan header and Huffman-decodes and dequantizes each 8x8 block. It
 * inverse-transforms each block into a per-component sample plane and finally upsamples,
 * colour-converts and writes the image row by row. Only single-scan sequential data is decoded,
 * because progressive frames are rejected.
 */
using System;
using System.IO;

using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// JPEG (DCT) images: ReadHeader reads the header (size, components, Adobe
    /// marker, EXIF orientation); Decode decodes baseline images to component samples.
    /// </summary>
    internal class JpegDecoder
    {
        /// <summary>
        /// Maps each position in JPEG zigzag order to its row-major index in an 8x8 block.
        /// Quantization tables are stored through it in natural order, and decoded AC coefficients
        /// are placed through it, so both use the same index for the same frequency.
        /// </summary>
        private static readonly int[] ZigZag =
        {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63,
        };

        private readonly Stream stream;

        /// <summary>
        /// The whole file as bytes, filled once by Load; both marker parsing and entropy decoding
        /// read from it through position.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Set by SetInvertCmyk; in WriteSamples it has the same effect as Decode's invertAdobeCmyk
        /// argument, and both only act on four-component images that carry an Adobe marker.
        /// </summary>
        private bool invertCmyk;

        /// <summary>
        /// Indexed by table id from the DQT segment; each table holds 64 values in natural
        /// (row-major) order.
        /// </summary>
        private readonly int[][] quantization = new int[4][];

        private readonly Huffman[] dcTables = new Huffman[4];

        private readonly Huffman[] acTables = new Huffman[4];

        /// <summary>
        /// Empty until a frame marker is read, which Decode treats as having no image.
        /// </summary>
        private Component[] components = new Component[0];

        /// <summary>
        /// Number of MCUs between restart markers; zero means the scan has none.
        /// </summary>
        private int restartInterval;

        /// <summary>
        /// Stays -1 when no Adobe marker was seen, so WriteSamples can tell "no marker" apart from
        /// a marker whose transform byte is zero.
        /// </summary>
        private int adobeTransform = -1;

        private bool progressive;

        /// <summary>
        /// Holds the current entropy-coded byte; bitCount says how many of its low bits are still
        /// unread, most significant first.
        /// </summary>
        private int bitBuffer;

        private int bitCount;

        /// <summary>
        /// Shared cursor: ReadHeader leaves it on the SOS marker, Decode moves it to the first
        /// coded byte, and ReadBit and Restart advance it through the scan.
        /// </summary>
        private int position;

        internal JpegDecoder(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True when the file has an Adobe marker (its CMYK samples are stored inverted).
        /// </summary>
        internal bool HasAdobeMarker { get; private set; }

        internal int ComponentCount { get; private set; }

        /// <summary>
        /// EXIF orientation (1 when none is given).
        /// </summary>
        internal int Orientation { get; private set; }

        internal int Width { get; private set; }

        internal int Height { get; private set; }

        /// <summary>
        /// Sets whether the decoded image is CMYK whose samples come inverted.
        /// </summary>
        internal void SetInvertCmyk(bool isCmyk)
        {
            invertCmyk = isCmyk;
        }

        /// <summary>
        /// Reads the markers up to the start of the image data.
        /// </summary>
        internal void ReadHeader()
        {
            // Load does nothing after its first call, so the second ReadHeader that Decode makes
            // reparses the cached bytes instead of the stream.
            Load();
            Orientation = 1;
            // Skips the SOI marker that Load already checked.
            position = 2;
            while (position + 4 <= data.Length)
            {
                if (data[position] != 0xFF)
                {
                    position++;
                    continue;
                }
                int marker = data[position + 1];
                // These markers carry no length field (fill bytes, SOI, RSTn and TEM), so only one
                // byte is skipped and the loop realigns on the next 0xFF.
                if (marker == 0xFF || marker == 0xD8 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0x01)
                {
                    position++;
                    continue;
                }
                // The big-endian segment length counts its own two bytes, hence length - 2 for the
                // table readers and 2 + length when moving past the marker and its segment.
                int length = (data[position + 2] << 8) | data[position + 3];
                int segment = position + 4;
                switch (marker)
                {
                    case 0xC0:
                    case 0xC1:
                    case 0xC2:
                    case 0xC9:
                    case 0xCA:
                        // SOF2 and SOF10 are progressive; the frame is still read so the header
                        // properties are filled, but Decode refuses such images.
                        progressive = marker == 0xC2 || marker == 0xCA;
                        ReadFrame(segment);
                        break;
                    case 0xC4:
                        ReadHuffmanTables(segment, length - 2);
                        break;
                    case 0xDB:
                        ReadQuantizationTables(segment, length - 2);
                        break;
                    case 0xDD:
                        restartInterval = (data[segment] << 8) | data[segment + 1];
                        break;
                    case 0xEE:
                        // The transform byte sits at offset 11 of the APP14 body, which is why at
                        // least 12 bytes are required; WriteSamples treats any positive value as
                        // needing colour conversion.
                        if (length >= 12 && data[segment] == 'A' && data[segment + 1] == 'd' && data[segment + 2] == 'o' && data[segment + 3] == 'b' && data[segment + 4] == 'e')
                        {
                            HasAdobeMarker = true;
                            adobeTransform = data[segment + 11];
                        }
                        break;
                    case 0xE1:
                        ReadExifOrientation(segment, length - 2);
                        break;
                }
                // Returns before the position += 2 + length step, so Decode finds the SOS marker
                // at position and reads its header from there.
                if (marker == 0xDA)
                {
                    return;
                }
                position += 2 + length;
            }
        }

        /// <summary>
        /// Decodes a baseline image into its component samples, interleaved, eight bits each:
        /// YCbCr data gives RGB and YCCK gives CMYK. With invertAdobeCmyk, CMYK samples are inverted back.
        /// </summary>
        internal void Decode(PdfStream output, bool invertAdobeCmyk)
        {
            ReadHeader();
            if (progressive)
            {
                throw new NotSupportedException("Progressive JPEG data cannot be decoded.");
            }
            // Position at or past the end means the loop ran out of data without reaching SOS.
            if (position >= data.Length || components.Length == 0)
            {
                throw new InvalidDataException("No JPEG image data found.");
            }
            int length = (data[position + 2] << 8) | data[position + 3];
            // The scan header holds a component count followed by two bytes per component: its id
            // and a byte with the DC table in the high nibble and the AC table in the low nibble.
            int count = data[position + 4];
            Component[] scan = new Component[count];
            for (int i = 0; i < count; i++)
            {
                int id = data[position + 5 + 2 * i];
                int tables = data[position + 6 + 2 * i];
                scan[i] = Array.Find(components, c => c.Id == id);
                scan[i].DcTable = tables >> 4;
                scan[i].AcTable = tables & 15;
            }
            // Moves past the remaining scan header bytes so that ReadBit starts at the first
            // entropy-coded byte.
            position += 2 + length;
            DecodeScan(scan);
            WriteSamples(output, invertAdobeCmyk);
        }

        private void Load()
        {
            if (data != null)
            {
                return;
            }
            MemoryStream buffer = new MemoryStream();
            // The stream position is restored after copying when the stream can seek, so the
            // caller can read it again.
            long start = stream.CanSeek ? stream.Position : 0;
            stream.CopyTo(buffer);
            if (stream.CanSeek)
            {
                stream.Position = start;
            }
            data = buffer.ToArray();
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                throw new InvalidDataException("The data is not a JPEG image.");
            }
        }

        private void ReadFrame(int segment)
        {
            // The segment's first byte, the sample precision, is not read; height comes before
            // width, both big-endian.
            Height = (data[segment + 1] << 8) | data[segment + 2];
            Width = (data[segment + 3] << 8) | data[segment + 4];
            ComponentCount = data[segment + 5];
            components = new Component[ComponentCount];
            for (int i = 0; i < ComponentCount; i++)
            {
                // Each component takes three bytes: id, sampling factors (horizontal high nibble,
                // vertical low nibble) and quantization table id.
                int offset = segment + 6 + 3 * i;
                components[i] = new Component
                {
                    Id = data[offset],
                    H = data[offset + 1] >> 4,
                    V = data[offset + 1] & 15,
                    Quantization = data[offset + 2],
                };
            }
        }

        private void ReadQuantizationTables(int offset, int length)
        {
            int end = offset + length;
            while (offset < end)
            {
                // A high nibble of 0 means 64 one-byte entries; any other value means 64
                // big-endian two-byte entries, hence the 64 or 128 advance.
                int precision = data[offset] >> 4;
                int id = data[offset] & 3;
                offset++;
                int[] table = new int[64];
                for (int i = 0; i < 64; i++)
                {
                    // Entries arrive in zigzag order and are stored through ZigZag, so DecodeBlock
                    // can multiply each coefficient by table[index] at its natural position.
                    table[ZigZag[i]] = precision == 0 ? data[offset + i] : (data[offset + 2 * i] << 8) | data[offset + 2 * i + 1];
                }
                quantization[id] = table;
                offset += precision == 0 ? 64 : 128;
            }
        }

        private void ReadHuffmanTables(int offset, int length)
        {
            int end = offset + length;
            while (offset < end)
            {
                // Class 0 goes to the DC tables and any other class to the AC tables; 16
                // code-length counts follow the id byte, then the symbols themselves.
                int kind = data[offset] >> 4;
                int id = data[offset] & 3;
                int[] counts = new int[16];
                int total = 0;
                for (int i = 0; i < 16; i++)
                {
                    counts[i] = data[offset + 1 + i];
                    total += counts[i];
                }
                byte[] symbols = new byte[total];
                Buffer.BlockCopy(data, offset + 17, symbols, 0, total);
                Huffman table = new Huffman(counts, symbols);
                if (kind == 0)
                {
                    dcTables[id] = table;
                }
                else
                {
                    acTables[id] = table;
                }
                offset += 17 + total;
            }
        }

        private void ReadExifOrientation(int offset, int length)
        {
            // APP1 bodies must start with "Exif" followed by two padding bytes, after which the
            // TIFF header begins at offset + 6.
            if (length < 14 || data[offset] != 'E' || data[offset + 1] != 'x' || data[offset + 2] != 'i' || data[offset + 3] != 'f')
            {
                return;
            }
            int tiff = offset + 6;
            // "II" marks little-endian TIFF data; anything else is read big-endian.
            bool little = data[tiff] == 'I';
            Func<int, int> read16 = p => little ? data[p] | (data[p + 1] << 8) : (data[p] << 8) | data[p + 1];
            Func<int, int> read32 = p => little ? read16(p) | (read16(p + 2) << 16) : (read16(p) << 16) | read16(p + 2);
            // IFD0's offset at bytes 4 to 7 of the TIFF header is relative to the TIFF header
            // itself.
            int directory = tiff + read32(tiff + 4);
            if (directory + 2 > offset + length)
            {
                return;
            }
            int entries = read16(directory);
            for (int i = 0; i < entries; i++)
            {
                // Each IFD entry is 12 bytes: tag, type, count, then a four-byte value field whose
                // first two bytes hold a SHORT value such as orientation.
                int entry = directory + 2 + 12 * i;
                if (entry + 12 > offset + length)
                {
                    return;
                }
                if (read16(entry) == 0x0112)
                {
                    int value = read16(entry + 8);
                    // Values outside 1 to 8 fall back to 1, the same as having no orientation tag.
                    Orientation = value >= 1 && value <= 8 ? value : 1;
                    return;
                }
            }
        }

        private void DecodeScan(Component[] scan)
        {
            int maxH = 1;
            int maxV = 1;
            foreach (Component c in components)
            {
                maxH = Math.Max(maxH, c.H);
                maxV = Math.Max(maxV, c.V);
            }
            int mcuWidth = 8 * maxH;
            int mcuHeight = 8 * maxV;
            // Example: Width 100 with maxH 2 gives 16-pixel MCUs, so mcusX = 7, covering 112
            // columns; a component with H = 1 then gets a 56-sample-wide plane.
            int mcusX = (Width + mcuWidth - 1) / mcuWidth;
            int mcusY = (Height + mcuHeight - 1) / mcuHeight;
            foreach (Component c in components)
            {
                // Planes are padded to whole MCUs, which is why InverseDct checks bounds and
                // WriteSamples reads only inside the image area.
                c.Width = mcusX * c.H * 8;
                c.Height = mcusY * c.V * 8;
                c.Samples = new byte[c.Width * c.Height];
            }
            bitBuffer = 0;
            bitCount = 0;
            int[] block = new int[64];
            int mcu = 0;
            for (int my = 0; my < mcusY; my++)
            {
                for (int mx = 0; mx < mcusX; mx++)
                {
                    // Restarts happen before every restartInterval-th MCU except the first,
                    // resetting the bit reader and DC predictors.
                    if (restartInterval > 0 && mcu > 0 && mcu % restartInterval == 0)
                    {
                        Restart(scan);
                    }
                    foreach (Component c in scan)
                    {
                        // A scan with one component is non-interleaved, so each MCU there is a
                        // single 8x8 block placed at mx * 8, my * 8.
                        int blocksH = scan.Length == 1 ? 1 : c.H;
                        int blocksV = scan.Length == 1 ? 1 : c.V;
                        for (int by = 0; by < blocksV; by++)
                        {
                            for (int bx = 0; bx < blocksH; bx++)
                            {
                                DecodeBlock(c, block);
                                int x = scan.Length == 1 ? mx * 8 : (mx * c.H + bx) * 8;
                                int y = scan.Length == 1 ? my * 8 : (my * c.V + by) * 8;
                                InverseDct(block, c, x, y);
                            }
                        }
                    }
                    mcu++;
                }
            }
        }

        private void Restart(Component[] scan)
        {
            bitBuffer = 0;
            bitCount = 0;
            // Drops any bits still buffered and scans forward to the next RSTn marker, stepping
            // past its two bytes.
            while (position + 1 < data.Length && !(data[position] == 0xFF && data[position + 1] >= 0xD0 && data[position + 1] <= 0xD7))
            {
                position++;
            }
            position += 2;
            foreach (Component c in scan)
            {
                c.Predictor = 0;
            }
        }

        private void DecodeBlock(Component c, int[] block)
        {
            Array.Clear(block, 0, 64);
            int[] table = quantization[c.Quantization];
            int size = DecodeHuffman(dcTables[c.DcTable]);
            // The DC value is coded as a difference from the component's previous block, so
            // Predictor carries the running total between blocks.
            c.Predictor += size == 0 ? 0 : Extend(ReadBits(size), size);
            block[0] = c.Predictor * table[0];
            for (int k = 1; k < 64;)
            {
                int symbol = DecodeHuffman(acTables[c.AcTable]);
                // The high nibble is the count of zero coefficients to skip and the low nibble the
                // bit size of the next value; 0x00 ends the block and 0xF0 skips 16 zeros.
                int run = symbol >> 4;
                int bits = symbol & 15;
                if (bits == 0)
                {
                    if (run != 15)
                    {
                        break;
                    }
                    k += 16;
                    continue;
                }
                k += run;
                if (k > 63)
                {
                    break;
                }
                int index = ZigZag[k];
                block[index] = Extend(ReadBits(bits), bits) * table[index];
                k++;
            }
        }

        private void InverseDct(int[] block, Component c, int x, int y)
        {
            // A separable 2D inverse DCT: the first pass transforms each row over frequency k, the
            // second each column, and each pass applies 1/2 with C(0) = 1/sqrt(2).
            double[] temp = new double[64];
            for (int v = 0; v < 8; v++)
            {
                for (int u = 0; u < 8; u++)
                {
                    double sum = 0;
                    for (int k = 0; k < 8; k++)
                    {
                        sum += (k == 0 ? 0.70710678 : 1.0) * block[v * 8 + k] * Math.Cos((2 * u + 1) * k * Math.PI / 16);
                    }
                    temp[v * 8 + u] = sum / 2;
                }
            }
            for (int u = 0; u < 8; u++)
            {
                for (int v = 0; v < 8; v++)
                {
                    double sum = 0;
                    for (int k = 0; k < 8; k++)
                    {
                        sum += (k == 0 ? 0.70710678 : 1.0) * temp[k * 8 + u] * Math.Cos((2 * v + 1) * k * Math.PI / 16);
                    }
                    // Adds back the 128 level shift, then clamps to 0 to 255 when storing.
                    int value = (int)Math.Round(sum / 2 + 128);
                    int px = x + u;
                    int py = y + v;
                    if (px < c.Width && py < c.Height)
                    {
                        c.Samples[py * c.Width + px] = (byte)Math.Max(0, Math.Min(255, value));
                    }
                }
            }
        }

        private void WriteSamples(PdfStream output, bool invertAdobeCmyk)
        {
            int maxH = 1;
            int maxV = 1;
            foreach (Component c in components)
            {
                maxH = Math.Max(maxH, c.H);
                maxV = Math.Max(maxV, c.V);
            }
            int count = components.Length;
            // Colour conversion runs when an Adobe marker asks for it, or when there is no Adobe
            // marker and the image has three components.
            bool transform = adobeTransform > 0 || (adobeTransform < 0 && count == 3);
            byte[] row = new byte[Width * count];
            double[] values = new double[count];
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    for (int i = 0; i < count; i++)
                    {
                        Component c = components[i];
                        // Nearest-sample upsampling: with H = 1 and maxH = 2, pixel x = 5 reads
                        // sample 5 * 1 / 2 = 2.
                        int sx = x * c.H / maxH;
                        int sy = y * c.V / maxV;
                        values[i] = c.Samples[sy * c.Width + sx];
                    }
                    if (transform && count >= 3)
                    {
                        double luma = values[0];
                        double cb = values[1] - 128;
                        double cr = values[2] - 128;
                        // The usual YCbCr-to-RGB formulas with chroma centred on 128.
                        values[0] = luma + 1.402 * cr;
                        values[1] = luma - 0.344136 * cb - 0.714136 * cr;
                        values[2] = luma + 1.772 * cb;
                        // For YCCK the converted RGB is turned into CMY by inverting; the fourth
                        // (K) value passes through unchanged.
                        if (count == 4)
                        {
                            values[0] = 255 - values[0];
                            values[1] = 255 - values[1];
                            values[2] = 255 - values[2];
                        }
                    }
                    for (int i = 0; i < count; i++)
                    {
                        double value = Math.Max(0, Math.Min(255, Math.Round(values[i])));
                        if (count == 4 && (invertAdobeCmyk || invertCmyk) && HasAdobeMarker)
                        {
                            value = 255 - value;
                        }
                        row[x * count + i] = (byte)value;
                    }
                }
                output.Write(row, 0, row.Length);
            }
        }

        private int DecodeHuffman(Huffman table)
        {
            // Reads one bit at a time and tries each code length from 1 to 16 until the table
            // recognises the code; if none matches, symbol 0 is returned.
            int code = 0;
            for (int length = 1; length <= 16; length++)
            {
                code = (code << 1) | ReadBit();
                int symbol = table.Lookup(code, length);
                if (symbol >= 0)
                {
                    return symbol;
                }
            }
            return 0;
        }

        private int ReadBits(int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 1) | ReadBit();
            }
            return value;
        }

        private int ReadBit()
        {
            // Loads the next byte when the buffer is empty; past the end of data zero bits are
            // supplied.
            if (bitCount == 0)
            {
                int next = position < data.Length ? data[position++] : 0;
                // An 0xFF in coded data is followed by a stuffed 0x00, which is skipped so only
                // 0xFF is used as data.
                if (next == 0xFF && position < data.Length && data[position] == 0x00)
                {
                    position++;
                }
                bitBuffer = next;
                bitCount = 8;
            }
            bitCount--;
            return (bitBuffer >> bitCount) & 1;
        }

        private static int Extend(int value, int size)
        {
            // Turns a size-bit magnitude into a signed value: with size 3, value 2 is below 4 and
            // becomes 2 - 8 + 1 = -5, while 5 stays 5.
            return value < (1 << (size - 1)) ? value - (1 << size) + 1 : value;
        }

        private class Component
        {
            internal int Id;
            internal int H;
            internal int V;
            internal int Quantization;
            internal int DcTable;
            internal int AcTable;
            /// <summary>
            /// Running DC value for this component, reset to zero by Restart.
            /// </summary>
            internal int Predictor;
            /// <summary>
            /// Width and Height describe the padded sample plane built by DecodeScan, not the image
            /// size.
            /// </summary>
            internal int Width;
            internal int Height;
            internal byte[] Samples;
        }

        private class Huffman
        {
            private readonly int[] maxCode = new int[17];
            private readonly int[] valuePointer = new int[17];
            private readonly int[] minCode = new int[17];
            private readonly byte[] symbols;

            /// <summary>
            /// Builds canonical Huffman codes: codes of each length are consecutive, starting at
            /// twice one past the previous length's last code. Example: counts 0, 2, 1 gives length
            /// 2 codes 0 and 1 (symbols 0 and 1) and length 3 code 4 (symbol 2).
            /// </summary>
            internal Huffman(int[] counts, byte[] symbols)
            {
                this.symbols = symbols;
                int code = 0;
                int index = 0;
                for (int length = 1; length <= 16; length++)
                {
                    valuePointer[length] = index;
                    minCode[length] = code;
                    code += counts[length - 1];
                    index += counts[length - 1];
                    // A length with no codes gets maxCode -1, so Lookup rejects every code of that
                    // length.
                    maxCode[length] = counts[length - 1] > 0 ? code - 1 : -1;
                    code <<= 1;
                }
            }

            internal int Lookup(int code, int length)
            {
                if (maxCode[length] >= 0 && code <= maxCode[length] && code >= minCode[length])
                {
                    // valuePointer is the index of the first symbol of this length, so the code's
                    // offset from minCode selects the symbol.
                    return symbols[valuePointer[length] + code - minCode[length]];
                }
                return -1;
            }
        }
    }
}
