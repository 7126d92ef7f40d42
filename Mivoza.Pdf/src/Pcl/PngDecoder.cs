/*
 * Decodes a PNG stream into plain samples and wraps them as a PDF image stream. ReadImage checks
 * the signature and walks the chunks. It joins the compressed image data and keeps the header
 * values, the palette and the transparency table in fields. It then inflates the data and either
 * undoes the per-row filters through the predictor code or de-interlaces it, which leaves plain
 * samples in pixelData. ToPdfImage must run afterwards: it picks the color space from the color
 * type, turns transparency or alpha into an 8-bit soft mask, and Flate-compresses the image and
 * the mask. The input must be seekable.
 */
using System;
using System.Linq;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging.Png;



namespace Mivoza.Pdf.Pcl
{
    internal class PngDecoder
    {
        private int width;
        private int height;
        private int bitsPerComponent; 
        private int colorType; 
        /// <summary>
        /// Raw palette bytes, three per entry, copied unchanged from the palette chunk.
        /// </summary>
        private PdfBlockStream palette;
        /// <summary>
        /// Raw transparency chunk bytes; ToPdfImage uses them as one alpha value per palette index.
        /// </summary>
        private PdfBlockStream transparency;
        /// <summary>
        /// Holds the joined compressed image data while chunks are read, then is emptied and reused
        /// for the decoded samples.
        /// </summary>
        private PdfBlockStream pixelData;

        internal PngDecoder()
        {
            // Created here because every image-data chunk is appended to it.
            this.pixelData = new PdfBlockStream();
        }

        internal void ReadImage(Stream input)
        {
            byte[] chunkHeader = new byte[1024];

            // The same 1024-byte buffer holds the eight signature bytes and later serves as the
            // copy buffer for chunk bodies.
            input.Read(chunkHeader, 0, 8);
            if (chunkHeader[0] != 137 || chunkHeader[1] != 80 || chunkHeader[2] != 78 ||
                chunkHeader[3] != 71 || chunkHeader[4] != 13 || chunkHeader[5] != 10 ||
                chunkHeader[6] != 26 || chunkHeader[7] != 10)
            {
                throw new PngDecodeException("Invalid PNG image, unknown PNG signature.");
            }

            // Decode parameters for the predictor step. Predictor 15 means each row starts with
            // its own PNG filter byte, and Colors, Columns and BitsPerComponent give the row size.
            PdfCosDictionary imageDictionary = new PdfCosDictionary();
            imageDictionary[PdfNames.Predictor] = new PdfCosNumber(15);
            // colorsNumber goes into the dictionary now and is changed in place once the header
            // gives the color type, so the dictionary sees the final value.
            PdfCosNumber colorsNumber = new PdfCosNumber(3);
            imageDictionary[PdfNames.Colors] = colorsNumber;

            BigEndianStreamReader chunkReader = new BigEndianStreamReader(input);

            int read = chunkHeader.Length;
            int readRemaining = 0;
            int interlace = 0;
            bool moreChunks = true;

            while (moreChunks)
            {
                // Each chunk starts with a big-endian length, then a four-byte type read as one
                // integer; its body and a 4-byte CRC follow.
                int chunkLength = chunkReader.ReadInt32();
                int chunkType = chunkReader.ReadInt32();

                if (chunkLength < 0)
                {
                    throw new PngDecodeException("Invalid PNG image, invalid chunk length.");
                }

                if (chunkType == 0)
                {
                    throw new PngDecodeException("Invalid PNG image, missing IEND chunk.");
                }

                // The end chunk stops the loop, and its CRC is not read.
                if (chunkType == 0x49454E44)
                {
                    moreChunks = false;
                    continue;
                }


                switch (chunkType)
                {
                    // In the header chunk, width and height must be positive. The color type sets
                    // the samples per pixel for the predictor: 1 for gray or palette index, 3 for
                    // RGB, 2 for gray plus alpha, 4 for RGBA. Any other value leaves the initial
                    // 3.
                    case 0x49484452:
                        {
                            this.width = chunkReader.ReadInt32();
                            imageDictionary[PdfNames.Columns] = new PdfCosNumber(this.width);
                            this.height = chunkReader.ReadInt32();
                            if (this.width <= 0 || this.height <= 0)
                            {
                                throw new PngDecodeException("Invalid PNG image, invalid image size.");
                            }
                            this.bitsPerComponent = chunkReader.ReadByte();
                            imageDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);

                            this.colorType = chunkReader.ReadByte();
                            switch (this.colorType)
                            {
                                case 0:
                                case 3:
                                    {
                                        colorsNumber.Value = 1;
                                        break;
                                    }
                                case 2:
                                    {
                                        colorsNumber.Value = 3;
                                        break;
                                    }
                                case 4:
                                    {
                                        colorsNumber.Value = 2;
                                        break;
                                    }
                                case 6:
                                    {
                                        colorsNumber.Value = 4;
                                        break;
                                    }
                            }

                            chunkReader.ReadByte(); // compression

                            chunkReader.ReadByte(); // filter

                            // Any nonzero interlace value selects the de-interlacing path after
                            // the loop.
                            interlace = chunkReader.ReadByte(); // interlace

                            break;
                        }
                    // Image palette
                    case 0x504C5445:
                        {
                            this.palette = new PdfBlockStream();
                            CopyChunkData(input, this.palette, chunkHeader, chunkLength);
                            break;
                        }
                    // Image data
                    case 0x49444154:
                        {
                            // Image data may span several chunks. Each body is read in
                            // buffer-sized pieces and must arrive in full or decoding fails. The
                            // body is then appended to pixelData, so all pieces form one
                            // compressed stream.
                            PdfBlockStream imageData = new PdfBlockStream();
                            while (chunkLength > 0)
                            {
                                read = Math.Min(chunkLength, chunkHeader.Length);
                                readRemaining = input.Read(chunkHeader, 0, read);
                                if (readRemaining != read)
                                {
                                    throw new PngDecodeException("Invalid PNG image, missing chunk data.");
                                }
                                imageData.Write(chunkHeader, 0, read);
                                chunkLength -= read;
                            }

                            imageData.WriteTo(this.pixelData);
                            break;
                        }
                    case 0x74524E53:
                        {
                            this.transparency = new PdfBlockStream();
                            CopyChunkData(input, this.transparency, chunkHeader, chunkLength);
                            break;
                        }
                    // Unknown chunk, skip data and CRC
                    default:
                        {
                            // Skips the body and its CRC in one seek; continue then bypasses the
                            // shared CRC seek below, so the CRC is not skipped twice.
                            input.Seek(chunkLength + 4, SeekOrigin.Current);
                            continue;
                        }
                }

                input.Seek(4, SeekOrigin.Current); // CRC
            }

            this.pixelData.Position = 0;
            // All image data is inflated in one pass. pixelData is then emptied so the next step
            // can write the final samples into it.
            PdfBlockStream uncompressedImageData = StreamFilters.FlateDecode(this.pixelData);
            this.pixelData.SetLength(0, false);

            // Rows of non-interlaced images are unfiltered using the predictor settings built
            // above.
            if (interlace == 0) // interlace
            {
                // noninterlace

                StreamFilters.ApplyPredictor(uncompressedImageData, imageDictionary, this.pixelData); 
                return;
            }

            // Bytes per pixel, rounded up: 8-bit RGB gives (8*3+7)/8 = 3, and 1-bit gray gives
            // (1+7)/8 = 1.
            int bytesPerRow = ((this.bitsPerComponent * (int)colorsNumber.Value) + 7) / 8; // stride or bytes per line
            StreamFilters.DeinterlaceAdam7(uncompressedImageData, this.width, this.height, bytesPerRow, this.pixelData);

        }

        /// <summary>
        /// Needs a completed ReadImage, because it reads pixelData from the start and relies on the
        /// header fields. For palette and alpha images, pixelData is read through or replaced while
        /// the mask is built.
        /// </summary>
        internal PdfCosStream ToPdfImage()
        {
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(this.width);
            imageStream[PdfNames.Height] = new PdfCosNumber(this.height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);

            this.pixelData.Position = 0;

            PdfBlockStream maskData = null;

            switch (this.colorType)
            {
                case 0:
                    {
                        imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                    }
                case 2:
                    {
                        imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                    }
                case 3:
                    {
                        // The palette becomes the lookup table of an Indexed RGB color space. The
                        // highest index is the entry count minus one, so a 48-byte palette gives
                        // 16 entries and 15.
                        PdfCosStream colorTable = new PdfCosStream();
                        colorTable.InternalStream = StreamFilters.FlateEncode(this.palette);
                        colorTable[PdfNames.Filter] = PdfNames.FlateDecode;

                        PdfCosArray colorSpaceArray = new PdfCosArray();
                        colorSpaceArray.Add(PdfNames.Indexed);
                        colorSpaceArray.Add(PdfNames.DeviceRGB);
                        colorSpaceArray.Add(new PdfCosNumber(this.palette.Length/3 - 1));
                        colorSpaceArray.Add(colorTable);
                        imageStream[PdfNames.ColorSpace] = colorSpaceArray;

                        if (this.transparency != null)
                        {
                            // Reads one byte per pixel as a palette index into the transparency
                            // table. Indices past the table's end, or -1 at the end of data,
                            // produce 255, fully opaque.
                            maskData = new PdfBlockStream();
                            byte[] colorTableIndices = this.transparency.ToArray();
                            for (int i = 0; i < this.width * this.height; i++)
                            {
                                int index = this.pixelData.ReadByte();
                                if ((index >= 0) && (index < colorTableIndices.Length))
                                {
                                    maskData.WriteByte(colorTableIndices[index]);
                                }
                                else
                                {
                                    maskData.WriteByte(255);
                                }
                            }
                            maskData.Position = 0;
                            // Rewound because the mask loop read through the samples that are
                            // compressed below.
                            this.pixelData.Position = 0;
                        }

                        break;
                    }
                case 4:
                    {
                        maskData = new PdfBlockStream();
                        // The alpha samples go to maskData, and pixelData is replaced by the
                        // color-only data.
                        this.pixelData = this.SeparateAlpha(this.pixelData, maskData);
                        imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                    }
                case 6:
                    {
                        maskData = new PdfBlockStream();
                        this.pixelData = this.SeparateAlpha(this.pixelData, maskData);
                        imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                    }
            }

            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream.InternalStream = StreamFilters.FlateEncode(this.pixelData);

            // The mask is an 8-bit gray image of the same size and is attached only when it holds
            // bytes.
            if ((maskData != null) && (maskData.Length > 0))
            {
                PdfCosStream softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(this.width);
                softMask[PdfNames.Height] = new PdfCosNumber(this.height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = StreamFilters.FlateEncode(maskData);
                imageStream[PdfNames.SMask] = softMask;
            }

            return imageStream;
        }

        /// <summary>
        /// Copies up to chunkLength bytes through the shared buffer and stops at end of stream
        /// without an error, so a short palette or transparency chunk yields fewer bytes.
        /// </summary>
        private static void CopyChunkData(Stream input, PdfBlockStream output, byte[] buffer, int chunkLength)
        {
            while (chunkLength > 0)
            {
                int bytesRead = input.Read(buffer, 0, Math.Min(chunkLength, buffer.Length));
                if (bytesRead <= 0)
                {
                    break;
                }
                output.Write(buffer, 0, bytesRead);
                chunkLength -= bytesRead;
            }
        }

        /// <summary>
        /// Splits interleaved color-and-alpha rows into color-only rows plus one 8-bit mask byte
        /// per pixel. rowLength counts the color samples, 1 or 3, and each pixel has one alpha
        /// sample more. For 8-bit RGBA with width 10, stride is (3+1)*10*8/8 = 40 bytes read per
        /// row and dataStride is 30 bytes written.
        /// </summary>
        private PdfBlockStream SeparateAlpha(Stream source, Stream mask)
        {
            PdfBlockStream adjustedImageData = new PdfBlockStream();

            bool hasMask = false;

            int rowLength = this.colorType == 4 ? 1 : 3;

            int stride = (rowLength + 1) * this.width * this.bitsPerComponent / 8;
            int dataStride = rowLength * this.width * this.bitsPerComponent / 8;
            byte[] row = new byte[stride];
            byte[] dataBuffer = new byte[dataStride];

            byte value0, value1;
            byte maskByte = 255;

            // Rows are read whole, and the loop ends when the source yields no more bytes.
            while (source.Read(row, 0, row.Length) > 0)
            {
                for (int i = 0; i < this.width; i++)
                {
                    // Copies each pixel's color bytes and skips its alpha bytes: for 8-bit RGBA,
                    // pixel i starts at byte 4i and its 3 color bytes land at 3i.
                    System.Array.Copy(
                        row, 
                        i * (rowLength + 1) * this.bitsPerComponent / 8,
                        dataBuffer,
                        i * rowLength * this.bitsPerComponent / 8,
                        rowLength * this.bitsPerComponent / 8);
                }

                if (mask != null)
                {
                    for (int i = 0; i < this.width; i++)
                    {
                        if (this.bitsPerComponent == 8)
                        {
                            // With 8-bit samples, the alpha byte follows the pixel's color bytes.
                            maskByte = row[i * (rowLength + 1) + rowLength];
                        }

                        if (this.bitsPerComponent == 16)
                        {
                            // With 16-bit samples, only the high byte of the big-endian alpha
                            // sample goes into the mask, which keeps the mask at 8 bits.
                            value0 = row[i * (rowLength + 1) * 16 / 8 + rowLength * 16 / 8];
                            value1 = row[i * (rowLength + 1) * 16 / 8 + rowLength * 16 / 8 + 1];
                            maskByte = value0;
                        }

                        mask.WriteByte(maskByte);
                        if (maskByte != 255)
                        {
                            hasMask = true;
                        }
                    }
                }

                adjustedImageData.Write(dataBuffer, 0, dataBuffer.Length);
            }

            // When every alpha value was 255, the mask is emptied so that ToPdfImage attaches no
            // soft mask.
            if (!hasMask)
            {
                mask.SetLength(0);
            }

            adjustedImageData.Position = 0;

            return adjustedImageData;
        }
    }
}
