/*
 * Holds one image taken from a PDF content stream: its pixel data, size, placement, resolution,
 * colour space and masks, together with the COS stream it came from. Internal setters fill it, and
 * the ImageCorners setter also derives DisplayWidth and DisplayHeight from the corner points. Save
 * exports the pixel data as native bytes, raw samples, TIFF or PNG, decoding JPEG data again from
 * the COS stream first, and rewinds the image stream afterwards so a later Save starts at byte
 * zero. The redaction methods zero pixel ranges directly in the PdfMemoryStream buffer, choosing a
 * routine from the bits per pixel.
 */
namespace Mivoza.Pdf.Content {
    using System;
    using System.ComponentModel;
    using System.IO;

    using Core;
    using Core.Cos;
    using Core.Exceptions;
    using Core.Filters;
    using Graphics;

    using Imaging;
    using Imaging.Png;
    using Imaging.Tiff;

    /// <summary>
    /// Represents visual image within the PDF document.
    /// </summary>
    public class PdfVisualImage
    {
        /// <summary>
        /// Source image dictionary and stream; Interpolate, SaveAsTiff and the JPEG branch of Save
        /// read entries or data from it, so those need it set.
        /// </summary>
        private PdfCosStream cosStream;
        private bool isImageMask;
        private PdfVisualImageFormat imageFormat;
        private int width;
        private int height;
        private double displayWidth;
        private double displayHeight;
        private double dpiX;
        private double dpiY;
        private string imageId;
        /// <summary>
        /// Display corners in page space; the ImageCorners setter measures one side from element 0
        /// to element 1 and the other from element 0 to element 3.
        /// </summary>
        private PdfPoint[] imageCorners;
        /// <summary>
        /// Extracted sample data. Save needs it set, and ClearImageData and the redaction routines
        /// also need it to be a PdfMemoryStream because they write into its Buffer array.
        /// </summary>
        private PdfStream imageStream;
        /// <summary>
        /// Soft mask image; SaveAsPng uses its bytes as alpha only when it matches this image's
        /// width and height and has 8 bits per component.
        /// </summary>
        private PdfVisualImage mask;
        /// <summary>
        /// Inclusive min/max pairs, one pair per colour component; SaveAsPng applies it only to RGB
        /// or CalRGB images and only when it has at least six entries.
        /// </summary>
        private int[] chromaKeyMask;
        private int bitsPerComponent;
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Leaves every field at its default; the object is then filled through the internal
        /// setters.
        /// </summary>
        internal PdfVisualImage()
        {
        }

        /// <summary>
        /// Generate instance of Visual Image.
        /// </summary>
        /// <param name="source">Visual Image source.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfVisualImage(PdfVisualImage source)
        {
            // Copies the fields one by one: the image stream gets its own Clone() and the mask is
            // copied through this same constructor recursively, while the COS stream, the corner
            // array, the chroma key array and the colour space are the same instances as in the
            // source.
            this.cosStream = source.cosStream;
            this.isImageMask = source.isImageMask;
            this.imageFormat = source.imageFormat;
            this.width = source.width;
            this.height = source.height;
            this.displayWidth = source.displayWidth;
            this.displayHeight = source.displayHeight;
            this.dpiX = source.dpiX;
            this.dpiY = source.dpiY;
            this.imageId = source.imageId;
            this.imageCorners = source.imageCorners;
            this.imageStream = source.imageStream != null ? source.imageStream.Clone() : null;
            this.bitsPerComponent = source.bitsPerComponent;
            this.colorSpace = source.colorSpace;
            this.chromaKeyMask = source.chromaKeyMask;
            if (source.mask != null)
            {
                this.mask = new PdfVisualImage(source.mask);
            }
        }

        internal PdfCosStream CosStream
        {
            get { return this.cosStream; }
            set { this.cosStream = value; }
        }

        /// <summary>
        /// Gets a value indicating whether image is image mask.
        /// </summary>
        public bool IsImageMask
        {
            get
            {
                return this.isImageMask;
            }

            internal set
            {
                this.isImageMask = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether image interpolation is enabled.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get
            {
                bool result = false;
                // Looks up /Interpolate in the image dictionary; a missing entry or one that is
                // not a boolean leaves the result false.
                PdfCosBoolean booleanValue = this.cosStream[PdfNames.Interpolate] as PdfCosBoolean;
                if (booleanValue != null)
                {
                    result = booleanValue.Value;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets format of embedded image.
        /// </summary>
        public PdfVisualImageFormat ImageFormat
        {
            get { return this.imageFormat; }
            internal set { this.imageFormat = value; }
        }

        /// <summary>
        /// Gets the number of image columns.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            internal set { this.width = value; }
        }

        /// <summary>
        /// Gets the number of image rows.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            internal set { this.height = value; }
        }

        /// <summary>
        /// Gets the displayed width of the image.
        /// </summary>
        public double DisplayWidth
        {
            get { return this.displayWidth; }
            internal set { this.displayWidth = value; }
        }

        /// <summary>
        /// Gets the displayed height of the image.
        /// </summary>
        public double DisplayHeight
        {
            get { return this.displayHeight; }
            internal set { this.displayHeight = value; }
        }

        /// <summary>
        /// X-axis resolution in dots per inch.
        /// </summary>
        public double DpiX
        {
            get { return this.dpiX; }
            internal set { this.dpiX = value; }
        }

        /// <summary>
        /// Y-axis resolution in dots per inch.
        /// </summary>
        public double DpiY
        {
            get { return this.dpiY; }
            internal set { this.dpiY = value; }
        }

        /// <summary>
        /// Gets the image ID.
        /// </summary>
        public string ImageID
        {
            get { return this.imageId; }
            internal set { this.imageId = value; }
        }

        /// <summary>
        /// Gets the corners of the displayed image.
        /// </summary>
        public PdfPoint[] ImageCorners
        {
            get { return this.imageCorners; }
            internal set
            {
                this.imageCorners = value;
                // DisplayWidth is the Euclidean distance from corner 0 to corner 1 and
                // DisplayHeight, on the next line, the distance from corner 0 to corner 3; for
                // corners (0,0), (30,40), (30,140), (0,100) this gives 50 and 100. The array must
                // hold at least four points.
                this.displayWidth = Math.Sqrt((this.imageCorners[0].X - this.imageCorners[1].X) * (this.imageCorners[0].X - this.imageCorners[1].X) + (this.imageCorners[0].Y - this.imageCorners[1].Y) * (this.imageCorners[0].Y - this.imageCorners[1].Y));
                this.displayHeight = Math.Sqrt((this.imageCorners[0].X - this.imageCorners[3].X) * (this.imageCorners[0].X - this.imageCorners[3].X) + (this.imageCorners[0].Y - this.imageCorners[3].Y) * (this.imageCorners[0].Y - this.imageCorners[3].Y));
            }
        }

        /// <summary>
        /// Gets the embedded image stream of the visual image.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream ImageStream
        {
            get { return this.imageStream; }
            set { this.imageStream = value; }
        }

        /// <summary>
        /// Gets the associated image mask.
        /// </summary>
        public PdfVisualImage Mask
        {
            get { return this.mask; }
            internal set { this.mask = value; }
        }

        /// <summary>
        /// Specifies color key to mask the image.
        /// Contains an array with an even number of elements that give the
        /// minimum and maximum values to be used in deciding whether to mask
        /// an image, expressed in the components of the image's colour space.
        /// </summary>
        public int[] ChromaKeyMask
        {
            get { return this.chromaKeyMask; }
            internal set { this.chromaKeyMask = value; }
        }

        /// <summary>
        /// Gets the number of bits used to represent each color component.
        /// </summary>
        public int BitsPerComponent
        {
            get { return this.bitsPerComponent; }
            internal set { this.bitsPerComponent = value; }
        }

        /// <summary>
        /// Gets the color space of the visual image if it can be determined
        /// otherwise null.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return this.colorSpace; }
            internal set { this.colorSpace = value; }
        }

        /// <summary>
        /// Save in the specified stream in specified image format.
        /// </summary>
        /// <param name="stream">
        /// The stream to which to write embedded image.
        /// </param>
        /// <param name="imageSaveFormat">
        /// The format in which to save embedded image.
        /// </param>
        public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
        {
            // Nothing can be written until image data has been extracted into the image stream.
            if (this.imageStream == null)
            {
                throw new InvalidOperationException("Image data has not been extracted for this image.");
            }

            // JPEG 2000 data can only be passed through unchanged; every other target format for
            // it is rejected.
            if (this.imageFormat == PdfVisualImageFormat.Jpeg2000 && imageSaveFormat != PdfVisualImageSaveFormat.Native)
            {
                throw new InvalidOperationException("JPEG2000 images can be saved only in JPEG2000 format (PdfEmbeddedImageSaveFormat.Native).");
            }
            else if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
            {
                // Native writes the stored image stream unchanged, with no decoding or
                // re-encoding.
                this.imageStream.WriteTo(stream);
            }
            else
            {
                PdfStream imageData = this.imageStream;
                // For JPEG images the COS stream is decoded again and the resulting image stream,
                // not the stored one, supplies the pixels for Raw, TIFF and PNG.
                if (this.imageFormat == PdfVisualImageFormat.Jpeg)
                {
                    var visualImage = PdfImageDecoder.Decode(this.cosStream, true);
                    imageData = visualImage.ImageStream;
                }

                switch (imageSaveFormat)
                {
                    case PdfVisualImageSaveFormat.Raw:
                        imageData.WriteTo(stream);
                        break;
                    case PdfVisualImageSaveFormat.Tiff:
                        this.SaveAsTiff(imageData, stream);
                        break;
                    case PdfVisualImageSaveFormat.Png:
                        this.SaveAsPng(imageData, stream);
                        break;
                }
            }

            // Rewinds the stored stream so a later Save reads it from the first byte; a stream
            // decoded for JPEG above is not kept.
            this.imageStream.Position = 0;
        }

        /// <summary>
        /// Writes a TIFF from the sample stream: 1-bit images with no colour space or a Gray one
        /// are CCITT-compressed first, Gray, CalGray, RGB, CalRGB, CMYK and Indexed samples are
        /// passed straight through, and any other colour space is converted to 8-bit RGB pixel by
        /// pixel.
        /// </summary>
        private void SaveAsTiff(PdfStream imageData, Stream output)
        {
            if (this.bitsPerComponent == 1 && (this.colorSpace == null || (this.colorSpace != null && this.colorSpace.Type == PdfColorSpaceType.Gray)))
            {
                // If one bit per component then first encode to save memory
                CcittEncoder ccittEncoder = new CcittEncoder(this.width, this.height, imageData);
                PdfStream ccittStream = ccittEncoder.Encode();
                ccittEncoder = null;

                // should save inversed image
                short photometricInterpretation = 1;

                // check if image is mask (1bit per pixel image)
                if (this.cosStream[PdfNames.ImageMask] != null)
                {
                    // An explicit /ImageMask true gives photometric value 0 and false gives 1;
                    // without that key, /BlackIs1 in /DecodeParms decides the same way, and when
                    // neither is present the value stays 1.
                    var imageMask = this.cosStream.GetBoolValue("/ImageMask", false);
                    photometricInterpretation = (short)(imageMask ? 0 : 1);
                }
                else
                {
                    var decodeParms = this.cosStream[PdfNames.DecodeParms] as PdfCosDictionary;
                    if (decodeParms != null)
                    {
                        var blackIs1 = decodeParms.GetBoolValue("/BlackIs1", false);
                        photometricInterpretation = (short)(blackIs1 ? 0 : 1);
                    }
                }

                // The TIFF receives the CCITT stream rather than the raw samples, tagged with the
                // photometric value chosen above.
                TiffEncoder tiffEncoder = new TiffEncoder(this.width, this.height, ccittStream)
                {
                    BitsPerComponent = this.bitsPerComponent,
                    PhotometricInterpretation = photometricInterpretation
                };

                tiffEncoder.Encode(output);
            }
            else
            {
                TiffEncoder tiffEncoder = new TiffEncoder(this.width, this.height, imageData)
                {
                    BitsPerComponent = this.bitsPerComponent
                };

                // Chooses the TIFF photometric value from the colour space: 2 is RGB, 5 separated
                // (CMYK) and 3 palette; for palette images the indexed colour space is initialised
                // with Init() so its RGB table can be handed over as the TIFF palette.
                switch (this.colorSpace.Type)
                {
                    case PdfColorSpaceType.CalGray:
                    case PdfColorSpaceType.Gray:
                        tiffEncoder.PhotometricInterpretation = 0;
                        break;

                    case PdfColorSpaceType.CalRgb:
                    case PdfColorSpaceType.Rgb:
                        tiffEncoder.PhotometricInterpretation = 2;
                        break;

                    case PdfColorSpaceType.Cmyk:
                        tiffEncoder.PhotometricInterpretation = 5;
                        break;

                    case PdfColorSpaceType.Indexed:
                        tiffEncoder.PhotometricInterpretation = 3;
                        var indexedColorSpace = this.colorSpace as PdfIndexedColorSpace;
                        indexedColorSpace.Init();
                        tiffEncoder.Palette = indexedColorSpace.RgbColorTable;
                        break;

                    default:
                        // Other colour spaces are converted to 8-bit RGB into a new block stream,
                        // which then replaces the encoder input and is tagged as RGB.
                        PdfBlockStream tiffRgbStream = new PdfBlockStream();

                        byte[] componentRgb = new byte[3];
                        // One byte is read per component per pixel, so this conversion assumes 8
                        // bits per component; each byte is scaled to 0..1, for example 128 becomes
                        // about 0.502, before ConvertToRgb writes three bytes.
                        byte[] componentBytes = new byte[this.colorSpace.ColorComponentCount];
                        double[] componentDouble = new double[this.colorSpace.ColorComponentCount];
                        for (int row = 0; row < this.height; ++row)
                        {
                            for (int col = 0; col < this.width; ++col)
                            {
                                // Read one pixel for components into sourceBuffer
                                imageData.Read(componentBytes, 0, componentBytes.Length);

                                // Convert byte component value
                                // to double in range 0 to 1
                                for (int i = 0; i < componentDouble.Length; ++i)
                                {
                                    componentDouble[i] = componentBytes[i] / 255.0;
                                }

                                // convert component to RGB components
                                this.colorSpace.ConvertToRgb(
                                    componentDouble,
                                    0,
                                    componentRgb,
                                    0);

                                tiffRgbStream.Write(componentRgb, 0, 3);
                            }
                        }

                        // Rewound so the encoder reads the converted pixels from the start.
                        tiffRgbStream.Position = 0;

                        tiffEncoder.Input = tiffRgbStream;
                        tiffEncoder.PhotometricInterpretation = 2;
                        break;
                }

                tiffEncoder.Encode(output);
            }
        }

        /// <summary>
        /// Writes a PNG, adding an alpha channel to RGB images when a usable soft mask or chroma
        /// key exists, and converting colour spaces other than none, RGB, CalRGB, Gray, CalGray and
        /// Indexed to RGB first.
        /// </summary>
        private void SaveAsPng(PdfStream imageData, Stream output)
        {
            bool hasMask = false;
            PdfStream maskStream = null;
            // The soft mask supplies alpha only with the same width and height and 8 bits per
            // component, so its stream holds one byte per pixel in the same order as the image; it
            // is rewound so reading starts at its first pixel.
            if (this.mask != null && this.mask.Width == this.Width && this.mask.Height == this.Height && this.mask.BitsPerComponent == 8)
            {
                // has alpha channel, encode as rgb with alpha channel
                maskStream = this.mask.imageStream;
                maskStream.Position = 0;
                hasMask = true;
            }

            // Six entries cover the three RGB min/max pairs tested below; shorter arrays are
            // ignored.
            if (this.chromaKeyMask != null && this.chromaKeyMask.Length >= 6)
            {
                // check chroma mask
                hasMask = true;
            }

            if (this.colorSpace == null || this.colorSpace.Type == PdfColorSpaceType.Rgb || this.colorSpace.Type == PdfColorSpaceType.CalRgb || this.colorSpace.Type == PdfColorSpaceType.Gray || this.colorSpace.Type == PdfColorSpaceType.CalGray || this.colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                // Gray, CalGray and Indexed images keep their samples as they are even when a mask
                // was found; only RGB and CalRGB get an alpha byte.
                if (this.colorSpace != null)
                {
                    if (hasMask)
                    {
                        if (this.colorSpace.Type == PdfColorSpaceType.Rgb || this.colorSpace.Type == PdfColorSpaceType.CalRgb)
                        {
                            byte[] rgba = new byte[4];
                            imageData.Position = 0;
                            PdfBlockStream stream = new PdfBlockStream();
                            // Builds RGBA pixels: alpha comes from the soft mask when there is
                            // one, otherwise from the chroma key. Reading three bytes per pixel
                            // assumes 8 bits per component.
                            for (int i = 0; i < this.width * this.height; ++i)
                            {
                                imageData.Read(rgba, 0, 3);
                                if (maskStream != null)
                                {
                                    rgba[3] = (byte)maskStream.ReadByte();
                                }
                                else
                                {
                                    byte maskValue = (byte)255;
                                    // A pixel becomes transparent only if each channel lies inside
                                    // its inclusive pair; with key {250,255,250,255,250,255},
                                    // pixel (252,253,255) gets alpha 0 while (200,253,255) keeps
                                    // 255.
                                    if (rgba[0] >= this.chromaKeyMask[0] && rgba[0] <= this.chromaKeyMask[1] && rgba[1] >= this.chromaKeyMask[2] && rgba[1] <= this.chromaKeyMask[3] && rgba[2] >= this.chromaKeyMask[4] && rgba[2] <= this.chromaKeyMask[5])
                                    {
                                        maskValue = (byte)0;
                                    }

                                    rgba[3] = maskValue;
                                }

                                stream.Write(rgba, 0, rgba.Length);
                            }

                            stream.Position = 0;
                            // The RGBA stream replaces the samples handed to the encoder.
                            imageData = stream;
                        }
                    }
                }

                PngEncoder pngEncoder = new PngEncoder(this.width, this.height, imageData)
                {
                    BitsPerComponent = this.bitsPerComponent
                };
                // A missing colour space is written as gray; Indexed images pass their RGB table
                // to the encoder as the palette.
                if (this.colorSpace == null)
                {
                    pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
                }
                else
                {
                    pngEncoder.ColorSpaceType = this.colorSpace.Type;
                    if (this.colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        var indexedColorSpace = this.colorSpace as PdfIndexedColorSpace;
                        indexedColorSpace.Init();
                        pngEncoder.Palette = indexedColorSpace.RgbColorTable;
                    }
                }

                pngEncoder.Encode(output);
            }
            else
            {
                // Other colour spaces are converted to 8-bit RGB, with a fourth alpha byte per
                // pixel read from the soft mask when one is in use; a chroma key has no effect in
                // this path.
                PdfBlockStream possibleCompressStream = new PdfBlockStream();

                int pixelComponentCount = 3 + (maskStream != null ? 1 : 0);
                byte[] pixel = new byte[pixelComponentCount];

                byte[] components = new byte[this.colorSpace.ColorComponentCount];
                double[] componentDouble = new double[this.colorSpace.ColorComponentCount];
                for (int row = 0; row < this.height; ++row)
                {
                    for (int col = 0; col < this.width; ++col)
                    {
                        // Read one pixel for components into sourceBuffer
                        imageData.Read(components, 0, components.Length);

                        // Convert byte component value
                        // to double in range 0 to 1
                        for (int i = 0; i < componentDouble.Length; ++i)
                        {
                            // Same 0..1 scaling as the TIFF path, one byte per component.
                            componentDouble[i] = components[i] / 255.0;
                        }

                        // convert component to RGB components
                        this.colorSpace.ConvertToRgb(componentDouble, 0, pixel, 0);

                        if (maskStream != null)
                        {
                            pixel[3] = (byte)maskStream.ReadByte();
                        }

                        possibleCompressStream.Write(pixel, 0, pixel.Length);
                    }
                }

                possibleCompressStream.Position = 0;

                PngEncoder pngEncoder = new PngEncoder(this.width, this.height, possibleCompressStream)
                {
                    BitsPerComponent = this.bitsPerComponent
                };

                pngEncoder.Encode(output);
            }

            // Rewinds the mask's stream so a later save reads its alpha from the first pixel
            // again.
            if (maskStream != null)
            {
                maskStream.Position = 0;
            }
        }

        /// <summary>
        /// Zeroes the full length of the image stream's buffer array; the stream must be a
        /// PdfMemoryStream.
        /// </summary>
        internal void ClearImageData()
        {
            PdfMemoryStream stream = this.imageStream as PdfMemoryStream;
            Array.Clear(stream.Buffer, 0, stream.Buffer.Length);
        }

        /// <summary>
        /// Redacts the rectangle row by row; startY and endY are both included, so rows 3 to 5
        /// clear three rows.
        /// </summary>
        internal void RedactArea(int startX, int startY, int endX, int endY)
        {
            for (int i = startY; i <= endY; ++i)
            {
                this.RedactRow(startX, endX, i);
            }
        }

        internal void RedactRow(int startX, int endX, int row)
        {
            // An endX of -1 means the row has nothing to clear, so it returns at once.
            if (endX == -1)
            {
                return;
            }

            int tempIndex;
            // Swaps reversed bounds so the row routines always walk from left to right.
            if (endX < startX)
            {
                tempIndex = endX;
                endX = startX;
                startX = tempIndex;
            }

            // Bits per pixel is bits per component times the component count, counting one
            // component when there is no colour space: 8-bit RGB gives 24, 8-bit CMYK 32, 8-bit
            // gray 8, 1-bit with no colour space 1. Any other total throws.
            int numOfBits = this.bitsPerComponent * (this.colorSpace != null ? this.colorSpace.ColorComponentCount : 1);
            switch (numOfBits)
            {
                case 1:
                    this.Redact1BitRow(startX, endX, row);
                    break;

                case 8:
                    this.Redact8BitRow(startX, endX, row);
                    break;

                case 24:
                    this.Redact24BitRow(startX, endX, row);
                    break;

                case 32:
                    this.Redact32BitRow(startX, endX, row);
                    break;

                default:
                    throw new PdfUnsupportedDataException("Image format not supported for redaction.");
            }
        }

        /// <summary>
        /// Clears pixels startX..endX of a 1-bit row, where each row is padded to whole bytes and
        /// the leftmost pixel is the highest bit: first the partial leading byte, then whole bytes,
        /// then the leading bits of the last byte. With width 20 (3 bytes per row), row 2, startX
        /// 5, endX 17: 13 pixels, byte 6 loses its low three bits, byte 7 is zeroed and ~(255
        /// &lt;&lt; 6) clears the top two bits of byte 8.
        /// </summary>
        private void Redact1BitRow(int startX, int endX, int row)
        {
            // 1 bit per pixel
            PdfMemoryStream stream = this.imageStream as PdfMemoryStream;

            int operateLen = endX - startX + 1;
            int bytesPerRow = (this.width + 7) / 8;
            int bytePos = bytesPerRow * row + (startX / 8);
            int localStart = startX % 8;

            byte b = stream.Buffer[bytePos];
            int localLength = Math.Min(operateLen, 8 - localStart);
            // Mask of localLength ones placed after localStart leading bits, then inverted so the
            // AND clears only those bits; when the whole range fits in this byte, operateLen drops
            // to zero and the later steps do nothing.
            int tempBitMask = (1 << localLength) - 1;
            tempBitMask <<= 8 - (localStart + localLength);
            tempBitMask = ~tempBitMask;
            stream.Buffer[bytePos] = (byte)(b & tempBitMask);
            ++bytePos;
            operateLen -= localLength;
            for (; operateLen >= 8; operateLen -= 8)
            {
                stream.Buffer[bytePos] = 0;
                ++bytePos;
            }

            if (operateLen > 0)
            {
                b = stream.Buffer[bytePos];
                tempBitMask = ~(255 << (8 - operateLen));
                b = (byte)(b & tempBitMask);
                stream.Buffer[bytePos] = b;
            }
        }

        /// <summary>
        /// Clears one byte per pixel, with each row taken as exactly width bytes, so row 2, startX
        /// 10 of a 100-wide image starts at byte 210.
        /// </summary>
        private void Redact8BitRow(int startX, int endX, int row)
        {
            PdfMemoryStream stream = this.imageStream as PdfMemoryStream;

            int rowOffset = this.width * row + startX;
            for (int j = startX; j <= endX; j++)
            {
                stream.Buffer[rowOffset++] = 0;
            }
        }

        /// <summary>
        /// Clears three bytes per pixel; width * 3 is the byte length of one row, so width 100, row
        /// 2, startX 10 starts at byte 630.
        /// </summary>
        private void Redact24BitRow(int startX, int endX, int row)
        {
            PdfMemoryStream stream = this.imageStream as PdfMemoryStream;

            // rgb
            int bytesPerPixel = this.width * 3;
            int offset = bytesPerPixel * row + (startX * 3);
            for (int j = startX; j <= endX; ++j)
            {
                stream.Buffer[offset++] = 0;
                stream.Buffer[offset++] = 0;
                stream.Buffer[offset++] = 0;
            }
        }

        /// <summary>
        /// Same as the 24-bit case with four bytes per pixel: width 100, row 2, startX 10 starts at
        /// byte 840.
        /// </summary>
        private void Redact32BitRow(int startX, int endX, int row)
        {
            PdfMemoryStream stream = this.imageStream as PdfMemoryStream;

            // cmyk
            int byterPerPixel = this.width * 4;
            int offset = byterPerPixel * row + (startX * 4);
            for (int j = startX; j <= endX; ++j)
            {
                stream.Buffer[offset++] = 0;
                stream.Buffer[offset++] = 0;
                stream.Buffer[offset++] = 0;
                stream.Buffer[offset++] = 0;
            }
        }
    }
}
