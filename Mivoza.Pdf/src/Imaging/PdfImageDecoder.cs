/*
 * Turns a PDF image stream object into a PdfVisualImage. Decode reads the size, bit depth, image
 * mask flag and color space, and builds Decode and color-key arrays. It then takes one of two
 * routes. The first decodes plain 8-bit DCT RGB or CMYK straight to ARGB when rendering. The
 * second runs the stream's filter chain in DecodeFilters. It then copies raw sample data away from
 * the stored stream, pads and inverts it, and applies the Decode mapping in place. A
 * PdfImageDecoderContext passed in lets repeated calls share one output buffer and choose the
 * rendering route. Masks are decoded by the same method calling itself.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Imaging
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoderContext
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfImageDecoderContext()
        {
            // Starts with an empty buffer, so the first call that sets UseBuffer will always
            // allocate a new array in Decode.
            buffer = new byte[0];
            decodeForRendering = false;
            isNativeJpegSupportAvailable = false;
        }

        /// <summary>
        /// Shared output array that Decode reuses across calls while UseBuffer is set; Decode
        /// replaces it with a larger one when the data does not fit.
        /// </summary>
        byte[] buffer;

        bool useBuffer;

        /// <summary>
        /// When set, Decode may take the ARGB route for images that CanDecodeToArgb accepts.
        /// </summary>
        bool decodeForRendering;

        bool isNativeJpegSupportAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Buffer
        {
            get
            {
                return buffer;
            }
            set
            {
                buffer = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseBuffer
        {
            get
            {
                return useBuffer;
            }
            set
            {
                useBuffer = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DecodeForRendering
        {
            get
            {
                return decodeForRendering;
            }
            set
            {
                decodeForRendering = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsNativeJpegSupportAvailable
        {
            get
            {
                return isNativeJpegSupportAvailable;
            }
            set
            {
                isNativeJpegSupportAvailable = value;
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoder
    {
        /// <summary>
        /// Uses no context and leaves the mask undecoded.
        /// </summary>
        internal static PdfVisualImage Decode(PdfCosStream imageObject, bool forceJpegDecoding)
        {
            return Decode(imageObject, forceJpegDecoding, false, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool forceJpegDecoding, bool decodeMask, PdfImageDecoderContext context)
        {
            int imageWidth = imageObject.GetIntValue(PdfNames.Width, 0);
            int imageHeight = imageObject.GetIntValue(PdfNames.Height, 0);
            // BitsPerComponent defaults to 8 when missing; a missing Width or Height gives 0.
            int bitsPerComponent = imageObject.GetIntValue(PdfNames.BitsPerComponent, 8);
            int colorComponentCount = 1;

            bool imageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
            if (imageMask)
            {
                // Image masks are always treated as 1 bit deep and never read a color space, so
                // they keep one component.
                bitsPerComponent = 1;
            }

            PdfColorSpace colorSpace = null;
            if (imageObject[PdfNames.ColorSpace] != null && !imageMask)
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
                colorComponentCount = colorSpace.ColorComponentCount;
            }

            double[] decode = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
            int[] chromaKeyMask = GetChromaKeyMask(imageObject, colorComponentCount);
            PdfVisualImageFormat imageFormat = PdfVisualImageFormat.Raw;

            PdfBlockStream imageStream = null;
            PdfArgbStream vectorGraphics = null;
            // Without a context, or when DecodeForRendering is off, the filter route is always
            // taken.
            if (context != null && context.DecodeForRendering && CanDecodeToArgb(imageObject))
            {
                vectorGraphics = DecodeToArgb(imageObject, imageWidth, imageHeight);
            }
            else
            {
                // With forceJpegDecoding the object's fully decoded stream is used and imageFormat
                // stays Raw. Otherwise DecodeFilters may stop at DCT or JPX data and mark the
                // format.
                imageStream = forceJpegDecoding ? imageObject.DecodedStream as PdfBlockStream : DecodeFilters(imageObject, ref imageFormat);

                // An empty result counts as no image data, which skips the raw processing below
                // and leaves ImageStream unset.
                if (imageStream != null && imageStream.Length == 0)
                {
                    imageStream = null;
                }

                string rawFilter = imageObject.GetStringValue("/Filter", "");

                // When JPX data has no color space, or an indexed one, the color space is guessed
                // from the decoded length. For example, a 10 by 10 image with 300 bytes becomes
                // RGB, and one with 400 bytes becomes CMYK.
                if (rawFilter.IndexOf("/JPX") != -1)
                {
                    if (imageStream != null && (colorSpace == null || colorSpace.Type == PdfColorSpaceType.Indexed))
                    {
                        if (imageStream.Length == imageWidth * imageHeight * 3)
                        {
                            colorSpace = new PdfRgbColorSpace();
                        }

                        if (imageStream.Length == imageWidth * imageHeight * 4)
                        {
                            colorSpace = new PdfCmykColorSpace();
                        }

                        decode = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
                    }
                }

                if (imageFormat == PdfVisualImageFormat.Raw && imageStream != null)
                {
                    // Expected byte count for the raw samples; GetImageDataLength explains the
                    // rounding.
                    int imageDataLength = GetImageDataLength(imageWidth, imageHeight, colorComponentCount, bitsPerComponent);

                    // When the result still shares its blocks with the object's own stream, the
                    // samples are copied into a new stream. The inversion and decode steps below
                    // then change the copy, not the stored data. Only the expected number of bytes
                    // is copied.
                    if (imageStream.Blocks == (imageObject.InternalStream as PdfBlockStream).Blocks)
                    {
                        PdfBlockStream emulatorFileStream = new PdfBlockStream();

                        byte[] buffer = new byte[imageDataLength];
                        imageStream.Read(buffer, 0, buffer.Length);
                        emulatorFileStream.Write(buffer, 0, buffer.Length);
                        imageStream = emulatorFileStream;
                        imageStream.Position = 0;
                    }

                    // Short data is extended to the expected length so later readers can take a
                    // full image.
                    if (imageStream.Length < imageDataLength)
                    {
                        imageStream.SetLength(imageDataLength);
                    }

                    // Every byte of an image mask is flipped, which swaps the meaning of set and
                    // clear bits for all samples.
                    if (imageMask)
                    {
                        for (int i = 0; i < imageStream.Blocks.Count; i++)
                        {
                            for (int j = 0; j < imageStream.Blocks[i].Length; j++)
                            {
                                imageStream.Blocks[i][j] = (byte)~imageStream.Blocks[i][j];
                            }
                        }

                    }

                    if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        // For indexed images the Decode pair maps palette indices, with the
                        // largest index being 2 to the power of the bit depth, minus 1. For
                        // example, 8 bits gives 255.
                        ApplyIndexedDecode(imageStream, decode, (1 << bitsPerComponent) - 1);
                    }
                    else
                    {
                        ApplyDecode(imageStream, decode, colorComponentCount);
                    }
                }
            }


            PdfVisualImage image = new PdfVisualImage();
            image.CosStream = imageObject;
            image.ImageFormat = imageFormat;
            if (imageStream != null)
            {
                // With UseBuffer the context's array is reused; otherwise the stream's bytes are
                // copied into a new array.
                bool useBuffer = context != null && context.UseBuffer;
                byte[] buffer = useBuffer ? context.Buffer : imageStream.ToArray();
                // The context's buffer is replaced and stored back only when it is too small; this
                // branch does not happen without UseBuffer, because a fresh copy always matches
                // the stream length.
                if (buffer.Length < imageStream.Length)
                {
                    buffer = imageStream.ToArray();
                    context.Buffer = buffer;
                }
                else if (useBuffer)
                {
                    imageStream.SetData(buffer);
                }

                image.ImageStream = new PdfMemoryStream(buffer);
            }



            image.BitsPerComponent = bitsPerComponent;
            image.ColorSpace = colorSpace;
            image.Width = imageWidth;
            image.Height = imageHeight;
            image.IsImageMask = imageMask;
            image.ChromaKeyMask = chromaKeyMask;

            // On the ARGB route the ARGB stream becomes the image data, and the color space is set
            // to RGB whatever the dictionary said.
            if (vectorGraphics != null)
            {
                image.ImageStream = vectorGraphics;
                image.ColorSpace = new PdfRgbColorSpace();
            }

            if (decodeMask)
            {
                // A /Mask stream wins over /SMask. A /Mask array is not a stream, so it falls
                // through to /SMask; that array was already read as the color-key mask.
                PdfCosStream imageMaskStream = imageObject[PdfNames.Mask] as PdfCosStream;
                if (imageMaskStream == null)
                {
                    imageMaskStream = imageObject[PdfNames.SMask] as PdfCosStream;
                }
                if (imageMaskStream != null)
                {
                    // The mask is decoded with forceJpegDecoding set and with no context. Its own
                    // mask is never followed, so this calls itself at most one level deep.
                    image.Mask = Decode(imageMaskStream, true, false, null);
                }
            }
            return image;
        }

        /// <summary>
        /// Runs the image's filter chain through two streams that swap roles. Each filter reads
        /// currentStream and writes otherStream, and that output becomes the next filter's input.
        /// DCT and JPX data is passed through unchanged and marked through imageFormat. Unknown
        /// filters are skipped.
        /// </summary>
        private static PdfBlockStream DecodeFilters(PdfCosStream imageObject, ref PdfVisualImageFormat imageFormat)
        {
            // A single filter name is wrapped in an array so one loop serves both forms; no filter
            // gives an empty array.
            PdfCosArray filters = imageObject[PdfNames.Filter] as PdfCosArray;
            if (filters == null)
            {
                filters = new PdfCosArray();
                PdfCosName name = imageObject[PdfNames.Filter] as PdfCosName;
                if (name != null)
                {
                    filters.Add(name);
                }
            }
            PdfCosArray decodeParams = imageObject[PdfNames.DecodeParms] as PdfCosArray;
            if (decodeParams == null)
            {
                PdfCosDictionary dictionary = imageObject[PdfNames.DecodeParms] as PdfCosDictionary;
                if (dictionary != null)
                {
                    decodeParams = new PdfCosArray();
                    decodeParams.Add(dictionary);
                }
            }

            // Without parameters, one null entry is added per filter so decodeParams[i] can be
            // indexed for every filter.
            if (decodeParams == null)
            {
                decodeParams = new PdfCosArray();
                for (int i = 0; i < filters.Length; i++)
                {
                    decodeParams.Add(PdfCosNull.Instance);
                }
            }

            PdfStream resultStream = imageObject.InternalStream as PdfStream ?? PdfBlockStream.FromStream(imageObject.InternalStream);
            resultStream.Position = 0;

            PdfBlockStream currentStream = resultStream as PdfBlockStream;
            PdfBlockStream otherStream = new PdfBlockStream();
            PdfBlockStream swapStream = null;

            bool decoded = true;

            for (int i = 0; i < filters.Length; i++)
            {
                if (i > 0)
                {
                    // The swap happens only when the previous filter produced output, so after an
                    // unknown filter the next one reads the same input again.
                    if (decoded)
                    {
                        // The original stream is never used as an output buffer: it is replaced by
                        // a new stream before the swap, because the swapped-out stream is emptied
                        // by SetLength.
                        if (currentStream == resultStream)
                        {
                            currentStream = new PdfBlockStream();
                        }

                        swapStream = currentStream;
                        currentStream = otherStream;
                        otherStream = swapStream;
                        otherStream.SetLength(0, false);
                    }
                }

                decoded = true;

                string filter = filters[i].ToString();
                switch (filter)
                {
                    case "/ASCIIHexDecode":
                    case "/AHx":
                        StreamFilters.AsciiHexDecode(currentStream, otherStream);
                        break;
                    case "/ASCII85Decode":
                    case "/A85":
                        StreamFilters.Ascii85Decode(currentStream, otherStream);
                        break;
                    case "/RunLengthDecode":
                    case "/RL":
                        StreamFilters.RunLengthDecode(currentStream, otherStream);
                        break;
                    case "/FlateDecode":
                    case "/Fl":
                        StreamFilters.FlateDecode(currentStream, otherStream);
                        // Flate output is run through the predictor only when a parameter
                        // dictionary is present. A second swap makes the inflated data the
                        // predictor's input.
                        PdfCosDictionary dict = decodeParams[i] as PdfCosDictionary;
                        if (dict == null)
                        {
                            break;
                        }
                        if (currentStream == resultStream)
                        {
                            currentStream = new PdfBlockStream();
                        }
                        swapStream = currentStream;
                        currentStream = otherStream;
                        otherStream = swapStream;
                        otherStream.SetLength(0, false);
                        StreamFilters.ApplyPredictor(currentStream, dict, otherStream);
                        break;
                    case "/CCITTFaxDecode":
                    case "/CCF":
                        CcittFaxDecoder faxDecoder = new CcittFaxDecoder(decodeParams[i] as PdfCosDictionary);
                        faxDecoder.Decode(currentStream, otherStream);
                        break;
                    case "/JBIG2Decode":
                    case "/JBIG2":
                        Jbig2Decoder jbigDecoder = new Jbig2Decoder(decodeParams[i] as PdfCosDictionary);
                        jbigDecoder.Decode(currentStream, otherStream);
                        break;
                    case "/DCTDecode":
                    case "/DCT":
                        // Making output and input the same stream passes the compressed data
                        // through untouched, for a JPEG decoder to handle later.
                        otherStream = currentStream;
                        imageFormat = PdfVisualImageFormat.Jpeg;
                        break;
                    case "/JPXDecode":
                    case "/JPX":
                        otherStream = currentStream;
                        imageFormat = PdfVisualImageFormat.Jpeg2000;
                        break;
                    case "/LZWDecode":
                    case "/LZW":
                        LzwDecoder scanner = new LzwDecoder(decodeParams[i] as PdfCosDictionary);
                        scanner.LoadStartState();
                        scanner.Decode(currentStream, otherStream);
                        break;

                    default:
                        decoded = false;
                        break;
                }
            }



            // Decoded output is returned when a swap moved off the original stream or there was
            // exactly one filter. With no filters, or when nothing was decoded, the original
            // stream itself is returned.
            if (currentStream != resultStream || filters.Length == 1)
            {
                resultStream = otherStream;
            }

            resultStream.Position = 0;

            return resultStream as PdfBlockStream;
        }

        /// <summary>
        /// Each row is rounded up to whole bytes before multiplying by the height. For example, 10
        /// pixels of 3 components at 8 bits gives 30 bytes per row, and 50 rows give 1500. At 1
        /// bit, 10 pixels give 2 bytes per row. Checked arithmetic throws on overflow instead of
        /// wrapping.
        /// </summary>
        private static int GetImageDataLength(int width, int height, int colorComponentCount, int bitsPerComponent)
        {
            if (width < 0 || height < 0 || colorComponentCount < 0 || bitsPerComponent < 0)
            {
                throw new OverflowException("Image dimensions cannot be negative.");
            }

            long scanLine = (checked((long)width * colorComponentCount * bitsPerComponent) + 7) / 8;
            return checked((int)(scanLine * height));
        }

        private static double[] GetDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int colorComponentCount, int bitsPerComponent)
        {
            // Fixed room for 32 components as min and max pairs; unused entries stay 0.
            double[] decode = new double[64];

            PdfCosArray decodeCos = imageObject[PdfNames.Decode] as PdfCosArray;
            if (decodeCos != null)
            {
                double[] src = decodeCos.ToDoubleArray();
                // A short /Decode array leaves the remaining pairs at 0, and a long one is cut to
                // two entries per component.
                int count = Math.Min(colorComponentCount * 2, src.Length);
                for (int i = 0; i < count; i++)
                {
                    decode[i] = src[i];
                }
            }
            else
            {
                // The default is 0 to 1 for each component, or 0 to the largest index for indexed
                // spaces. For example, 8-bit indexed gives 0 and 255.
                double maxValue = colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed ? ((1 << bitsPerComponent) - 1) : 1;
                for (int i = 0; i < colorComponentCount * 2; i++)
                {
                    decode[i] = (i & 1) == 1 ? maxValue : 0;
                }
            }

            return decode;
        }

        /// <summary>
        /// Returns null unless /Mask is an array. Otherwise it returns two ints per component, and
        /// any entries the array lacks are 0.
        /// </summary>
        private static int[] GetChromaKeyMask(PdfCosStream imageObject, int colorComponentCount)
        {
            int[] chromaKeyMask = null;
            PdfCosArray chromaKey = imageObject[PdfNames.Mask] as PdfCosArray;
            if (chromaKey != null)
            {
                int[] src = chromaKey.ToIntArray();
                int count = Math.Min(src.Length, colorComponentCount * 2);
                chromaKeyMask = new int[colorComponentCount * 2];
                for (int i = 0; i < count; i++)
                {
                    chromaKeyMask[i] = src[i];
                }
            }

            return chromaKeyMask;
        }

        private static void ApplyIndexedDecode(PdfBlockStream imageStream, double[] decodeArray, int maxValue)
        {
            int decode = 0;
            int scale = 0;

            // Bounds are scaled by 256 as fixed-point values; with the default pair 0 and
            // maxValue, the check below leaves the data unchanged.
            int min = (int)decodeArray[0] * 256;
            int max = (int)decodeArray[1] * 256;
            decode = min;
            scale = (max - min) / maxValue;

            if (min != 0 || max != maxValue * 256)
            {
                for (int i = 0; i < imageStream.Blocks.Count; i++)
                {
                    for (int j = 0; j < imageStream.Blocks[i].Length; j++)
                    {
                        imageStream.Blocks[i][j] = (byte)(decode + (((imageStream.Blocks[i][j] << 8) * scale) >> 8) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Maps each sample through its component's Decode pair, scaled to 0 to 255, in place. With
        /// the default pair 0 and 1, min is 0 and max is 255, so no pass is made.
        /// </summary>
        private static void ApplyDecode(PdfBlockStream imageStream, double[] decodeArray, int colorComponentCount)
        {
            int[] decodeMin = new int[32];
            int[] decodeDiff = new int[32];
            bool doDecode = false;

            for (int i = 0; i < colorComponentCount; i++)
            {
                int min = (int)(decodeArray[i * 2] * 255);
                int max = (int)(decodeArray[i * 2 + 1] * 255);
                decodeMin[i] = min;
                decodeDiff[i] = max - min;
                doDecode = doDecode || (min != 0 || max != 255);
            }

            if (doDecode)
            {
                int decode = 0;
                long pos = imageStream.Position;

                int streamByte;
                while ((streamByte = imageStream.Peek()) != -1)
                {
                    for (int i = 0; i < colorComponentCount; i++)
                    {
                        decode = imageStream.Peek();
                        // The result is decodeMin plus the sample scaled by the component's range.
                        // Only the top is clamped, at 255, before the byte is written back.
                        decode = decodeMin[i] + InterpolationMath.ScaleSample(decode, decodeDiff[i]);
                        if (decode > 255)
                        {
                            decode = 255;
                        }

                        imageStream.WriteByte((byte)decode);
                    }
                }

                // The stream position is restored so later readers start where they did before
                // decoding.
                imageStream.Position = pos;
            }
        }

        /// <summary>
        /// Allocates one ARGB entry per pixel, using a checked product. The undecoded stored stream
        /// is then fed from its start to DctDecoder.
        /// </summary>
        private static PdfArgbStream DecodeToArgb(PdfCosStream imageObject, int width, int height)
        {
            if (width < 0 || height < 0)
            {
                throw new OverflowException("Image dimensions cannot be negative.");
            }

            PdfArgbStream outStream = new PdfArgbStream(checked(width * height));
            imageObject.InternalStream.Position = 0;
            DctDecoder svgDecoder = new DctDecoder(imageObject);
            svgDecoder.AlternateMode = false;
            svgDecoder.Decode(imageObject.InternalStream, outStream, true);
            return outStream;
        }

        /// <summary>
        /// Accepts only 8-bit DeviceRGB or DeviceCMYK images with exactly one filter, written as
        /// the full name /DCTDecode, and no /Decode array; everything else goes through the filter
        /// route.
        /// </summary>
        private static bool CanDecodeToArgb(PdfCosStream imageObject)
        {
            int bitsPerComponent = imageObject.GetIntValue(PdfNames.BitsPerComponent, 0);
            string colorSpace = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
            PdfCosArray filters = imageObject[PdfNames.Filter] as PdfCosArray;
            PdfCosArray decode = imageObject[PdfNames.Decode] as PdfCosArray;
            bool hasDCT = false;

            if (filters == null)
            {
                PdfCosName name = imageObject[PdfNames.Filter] as PdfCosName;
                if (name != null)
                {
                    filters = new PdfCosArray();
                    filters.Add(name);
                }
            }

            if (filters != null && filters.Length == 1)
            {
                PdfCosName filter = filters[0] as PdfCosName;
                hasDCT = (filter.Value == "/DCTDecode");
            }

            bool avaliableDecode = (decode == null);

            if (bitsPerComponent == 8)
            {
                if (colorSpace == "/DeviceRGB" || colorSpace == "/DeviceCMYK")
                {
                    if (hasDCT)
                    {
                        return avaliableDecode;
                    }
                }
            }

            return false;
        }
    }
}
