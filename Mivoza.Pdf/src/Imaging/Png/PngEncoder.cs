/*
 * Writes an image as a PNG file. Encode writes the signature and then asks CreateHeader for the
 * header, which also yields the number of components per pixel. It then writes the header chunk,
 * an optional palette chunk, the compressed pixel data and an empty closing chunk. Every chunk is
 * a big-endian length, a four-byte type, the data and a CRC over type and data. WriteImageData
 * reads raw rows from the input stream starting at its current position.
 */
using static Mivoza.Pdf.Pcl.PdfWinAnsiEncoding;
using System.IO;
using sysdiag = System.Diagnostics;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Imaging.Png
{
    /// <summary>
    /// Provides PNG image encoding functionality.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Fixed eight-byte signature that the PNG format requires at the very start of the file,
        /// before any chunk.
        /// </summary>
        private static byte[] pngSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Raw palette bytes; when set, CreateHeader picks color type 3 and Encode writes these
        /// bytes unchanged as the palette chunk.
        /// </summary>
        private byte[] palette;
        private PdfColorSpaceType colorSpaceType;

        /// <summary>
        /// Initializes a new instance of the PngEncoder class.
        /// </summary>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <param name="input">Input image data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            // Every sample is written as 8 bits; CreateHeader copies this into the header and
            // WriteImageData uses it to size each row.
            this.bitsPerComponent = 8;
        }

        internal byte[] Palette
        {
            get
            {
                return this.palette;
            }
            set
            {
                this.palette = value;
            }
        }

        /// <summary>
        /// Gets or sets color space type of input image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get
            {
                return this.colorSpaceType;
            }
            set
            {
                this.colorSpaceType = value;
            }
        }

        /// <summary>
        /// Encodes image into stream.
        /// </summary>
        /// <param name="outputStream">Output stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(pngSignature, 0, pngSignature.Length);

            int bpp;

            // CreateHeader must run before WriteImageData because it returns, through bpp, the
            // components per pixel that set the row width.
            byte[] chunkHeader = this.CreateHeader(out bpp);
            
            this.WriteChunk(outputStream, "IHDR", chunkHeader);
            
            // The palette chunk has to sit between the header and the image data, so this order of
            // writes matters.
            if (this.palette != null)
            {
                this.WriteChunk(outputStream, "PLTE", this.palette);
            }
        
            this.WriteImageData(outputStream, bpp);
            
            // The closing chunk carries no data, so its length field is zero and its CRC covers
            // the type bytes alone.
            this.WriteChunk(outputStream, "IEND", null);  
      
        }

        private void WriteChunk(Stream output, string chunkName, byte[] chunkData)
        {
            int length = 0;

            if (chunkData != null)
            {
                length = chunkData.Length;
            }

            // Length is written big-endian: 300 (0x12C) becomes the bytes 0, 0, 1, 44.
            output.WriteByte((byte)((length >> 24) & 0xff));
            output.WriteByte((byte)((length >> 16) & 0xff));
            output.WriteByte((byte)((length >> 8) & 0xff));
            output.WriteByte((byte)((length) & 0xff));

            // The chunk name is turned into bytes through the statically imported encoding
            // instance.
            byte[] chunkType = Instance.Encode(chunkName);
            output.Write(chunkType, 0, chunkType.Length);

            if (chunkData != null)
            {
                output.Write(chunkData, 0, chunkData.Length);
            }

            // The CRC covers the type and the data, but not the length field.
            Crc32Checksum crc = new Crc32Checksum();
            crc.Update(chunkType, 0, chunkType.Length);

            if (chunkData != null)
            {
                crc.Update(chunkData, 0, chunkData.Length);
            }

            int crcValue = crc.Value;
            output.WriteByte((byte)((crcValue >> 24) & 0xff));
            output.WriteByte((byte)((crcValue >> 16) & 0xff));
            output.WriteByte((byte)((crcValue >> 8) & 0xff));
            output.WriteByte((byte)((crcValue) & 0xff));
        }

        private void WriteImageData(Stream output, int componentCount)
        {
            byte[] buffer = new byte[65536];

            PdfBlockStream compressedData = new PdfBlockStream();

            // Bytes per row, rounded up to whole bytes: width 10 with 3 components at 8 bits gives
            // (240 + 7) / 8 = 30; at 1 bit with 1 component it would give (10 + 7) / 8 = 2.
            int stride = (this.width * componentCount * this.bitsPerComponent + 7) / 8;
            byte[] row = new byte[stride]; 
            for (int i = 0; i < this.height; i++)
            {
                // Each row starts with filter type 0, so the row bytes that follow are stored
                // unfiltered.
                compressedData.WriteByte((byte)0); // filter type
                this.input.Read(row, 0, row.Length);
                compressedData.Write(row, 0, row.Length);
            }

            // All rows are collected first and compressed as one stream, since the image data
            // chunk holds the compressed result as a single block.
            compressedData = StreamFilters.FlateEncode(compressedData);

            // This chunk is written inline instead of through WriteChunk. The compressed stream is
            // copied straight to the output, and its CRC is computed afterwards by rereading it.
            long dataLength = compressedData.Length;
            output.WriteByte((byte)((dataLength >> 24) & 0xff));
            output.WriteByte((byte)((dataLength >> 16) & 0xff));
            output.WriteByte((byte)((dataLength >> 8) & 0xff));
            output.WriteByte((byte)((dataLength) & 0xff));

            byte[] chunkType = new byte[] { 0x49, 0x44, 0x41, 0x54 };
            output.Write(chunkType, 0, chunkType.Length);
            compressedData.WriteTo(output);

            Crc32Checksum crc = new Crc32Checksum();
            crc.Update(chunkType, 0, chunkType.Length);
            // Rewound to the start so the loop rereads every compressed byte, in 64 KB blocks, for
            // the CRC.
            compressedData.Position = 0;
            int read = compressedData.Read(buffer, 0, buffer.Length);
            while (read > 0)
            {
                crc.Update(buffer, 0, read);
                read = compressedData.Read(buffer, 0, buffer.Length);
            }
            int crcValue = crc.Value;
            output.WriteByte((byte)((crcValue >> 24) & 0xff));
            output.WriteByte((byte)((crcValue >> 16) & 0xff));
            output.WriteByte((byte)((crcValue >> 8) & 0xff));
            output.WriteByte((byte)((crcValue) & 0xff));
        }

        private byte[] CreateHeader(out int componentCount)
        {
            componentCount = 1;
            byte colorType = (byte)0;

            // Checks run in order: a palette wins, then gray. For width 4 and height 2, an input
            // length of 32 (4 × 2 × 4) gives color type 6 with 4 components, while 24 falls
            // through to color type 2 with 3 components.
            if (this.palette != null)
            {
                colorType = 3;
                componentCount = 1;
            } 
            else if (this.colorSpaceType == PdfColorSpaceType.Gray || this.input.Length == this.width * this.height || this.bitsPerComponent == 1)
            {
                colorType = 0;
                componentCount = 1;
            }
            else if (this.input.Length == this.width * this.height * 4)
            {
                colorType = 6;
                componentCount = 4;
            }
            else
            {
                colorType = 2;
                componentCount = 3;
            }

            // The 13-byte header holds width and height as big-endian 32-bit values. These are
            // followed by the bit depth, the color type, and zero for the compression, filter and
            // interlace methods.
            byte[] chunkHeader = new byte[13];
            chunkHeader[0] = (byte)((this.width >> 24) & 0xff);
            chunkHeader[1] = (byte)((this.width >> 16) & 0xff);
            chunkHeader[2] = (byte)((this.width >> 8) & 0xff);
            chunkHeader[3] = (byte)(this.width & 0xff);

            chunkHeader[4] = (byte)((this.height >> 24) & 0xff);
            chunkHeader[5] = (byte)((this.height >> 16) & 0xff);
            chunkHeader[6] = (byte)((this.height >> 8) & 0xff);
            chunkHeader[7] = (byte)(this.height & 0xff);

            chunkHeader[8] = (byte)this.bitsPerComponent;
            chunkHeader[9] = colorType; // png color type
            chunkHeader[10] = 0; // compression
            chunkHeader[11] = 0; // filter
            chunkHeader[12] = 0; // interlace

            return chunkHeader;
        }
    }
}
