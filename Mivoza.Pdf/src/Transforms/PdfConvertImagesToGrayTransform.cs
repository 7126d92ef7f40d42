using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Transforms
{
    /// <summary>
    /// Page transform that converts images to gray scale.
    /// </summary>
    public class PdfConvertImagesToGrayTransform : PdfPageTransform
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public PdfConvertImagesToGrayTransform()
        {
        }

        #endregion

        #region Protected virtual methods

        /// <summary>
        /// Transforms content stream operator.
        /// </summary>
        /// <param name="input">Input operator.</param>
        /// <param name="output">List of output operators. Transformation can substitute input operator to several output operators.</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Whatever happens below, the operator itself is always passed through unchanged; only
            // the image resource it names may be swapped. A Do that names no image stream, or one
            // whose conversion returns null, leaves the page as it was.
            PdfDisplayImageXObjectOperator displayImageOperator = input as PdfDisplayImageXObjectOperator;
            if (displayImageOperator != null)
            {
                // Only the resources of the current content stream container are searched. If
                // there is no Resources or XObject dictionary, nothing changes.
                PdfCosDictionary resourcesDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    PdfCosDictionary xObjectDictionary = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;
                    if (xObjectDictionary != null)
                    {
                        PdfCosStream imageStream = xObjectDictionary[displayImageOperator.ImageID] as PdfCosStream;
                        if (imageStream != null)
                        {
                            // An image with no /ColorSpace entry yields the empty default and is
                            // skipped, as are images that are already /DeviceGray.
                            string colorSpace = imageStream.GetStringValue("/ColorSpace", "");
                            if (colorSpace != "" && colorSpace != "/DeviceGray")
                            {
                                PdfVisualImage image = PdfImageDecoder.Decode(imageStream, true);
                                PdfCosStream grayImageStream = ConvertImageToGray(image);
                                if (grayImageStream != null)
                                {
                                    // The entry is replaced in the resources dictionary itself, so
                                    // every later Do naming the same ID draws the gray stream. A
                                    // null result, meaning an unsupported bit depth, keeps the
                                    // original image.
                                    xObjectDictionary[displayImageOperator.ImageID] = grayImageStream;
                                }
                            }
                        }
                    }
                }
            }

            output.Add(input);
        }

        /// <summary>
        /// Dispatches on the decoded colour space type. Each branch builds a new stream that starts
        /// from the original entry dictionary, so Width, Height and other keys carry over, and
        /// re-encodes the samples with Flate.
        /// </summary>
        private PdfCosStream ConvertImageToGray(PdfVisualImage image)
        {
            PdfCosStream resultImage = null;

            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                resultImage = ConvertRgbImageToGray(image);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // CalGray samples already hold one gray component per pixel. They are re-encoded
                // as they are, only the colour space name changes to DeviceGray, and
                // BitsPerComponent keeps its original value.
                resultImage = new PdfCosStream(image.CosStream.EntryDictionary);
                resultImage[PdfNames.Filter] = PdfNames.FlateDecode;
                resultImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                resultImage.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                resultImage = ConvertIndexedImageToGray(image);
            }
            else
            {
                resultImage = ConvertOtherImageToGray(image);
            }

            return resultImage;
        }

        /// <summary>
        /// Each pixel becomes 0.21 R + 0.72 G + 0.07 B, and the added 0.5 makes the truncating byte
        /// cast round to nearest. For example, (255,0,0) gives 54.05 + 0.5, which becomes 54. White
        /// gives 255.5, which stays 255 because the weights sum to 1.
        /// </summary>
        private PdfCosStream ConvertRgbImageToGray(PdfVisualImage image)
        {
            PdfBlockStream imageStream = new PdfBlockStream();

            if (image.BitsPerComponent == 8)
            {
                byte[] pixel = new byte[3];
                // Three bytes are read per pixel until a read returns fewer. Any trailing partial
                // pixel is dropped.
                while (image.ImageStream.Read(pixel, 0, 3) == 3)
                {
                    byte gray = (byte)(0.21 * pixel[0] + 0.72 * pixel[1] + 0.07 * pixel[2] + 0.5);
                    imageStream.WriteByte(gray);
                }
            }
            else if (image.BitsPerComponent == 4)
            {
                // At 4 bits, two RGB pixels span three bytes. An even pixel reads two bytes and an
                // odd pixel reads one, reusing the carried-over second byte. For example, a row of
                // width 3 consumes 2 + 1 + 2 = 5 bytes.
                bool evenPixel = true;
                byte first = 0;
                byte second = 0;
                byte first1 = 0;
                byte second1 = 0;
                byte third1 = 0;

                for (int row = 0; row < image.Height; row++)
                {
                    // Parity is reset for every row because each row starts on a byte boundary.
                    evenPixel = true;

                    for (int col = 0; col < image.Width; col++)
                    {
                        if (evenPixel)
                        {
                            first = (byte)image.ImageStream.ReadByte();
                            second = (byte)image.ImageStream.ReadByte();
                            first1 = (byte)(first | 0x0F);
                            second1 = (byte)((first << 4) | 0x0F);
                            third1 = (byte)(second | 0x0F);
                        }
                        else
                        {
                            first = (byte)image.ImageStream.ReadByte();
                            first1 = (byte)((second << 4) | 0x0F);
                            second1 = (byte)(first | 0x0F);
                            third1 = (byte)((first << 4) | 0x0F);
                        }

                        byte gray = (byte)(0.21 * first1 + 0.72 * second1 + 0.07 * third1 + 0.5);
                        imageStream.WriteByte(gray);
                        evenPixel = !evenPixel;
                    }
                }
            }
            else
            {
                return null;
            }

            // Rewinds the stream so FlateEncode reads the gray samples from the start rather than
            // from the end just written.
            imageStream.Position = 0;

            PdfCosStream resultImage = new PdfCosStream(image.CosStream.EntryDictionary);
            resultImage[PdfNames.Filter] = PdfNames.FlateDecode;
            resultImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            // The output always has one 8-bit sample per pixel, whatever the input depth, so
            // BitsPerComponent must be overwritten in the copied dictionary.
            resultImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            resultImage.InternalStream = StreamFilters.FlateEncode(imageStream);

            return resultImage;
        }

        /// <summary>
        /// Indexed images keep their index samples untouched; only the palette is converted. Each
        /// RGB triplet of the table becomes one gray byte using the same weights as the RGB path.
        /// </summary>
        private PdfCosStream ConvertIndexedImageToGray(PdfVisualImage image)
        {
            (image.ColorSpace as PdfIndexedColorSpace).Init();
            byte[] rgbTable = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;
            // One gray entry is made per RGB triplet, so a 6-byte table gives 2 entries. If the
            // length is not a multiple of 3, the leftover bytes are ignored.
            byte[] grayTable = new byte[rgbTable.Length / 3];

            for (int i = 0; i < grayTable.Length; i++)
            {
                grayTable[i] = (byte)(0.21 * rgbTable[3 * i] + 0.72 * rgbTable[3 * i + 1] + 0.07 * rgbTable[3 * i + 2] + 0.5);
            }

            PdfIndexedColorSpace indexed = new PdfIndexedColorSpace();
            indexed.BaseColorSpace = new PdfGrayColorSpace();
            indexed.ColorCount = grayTable.Length;
            indexed.ColorTable = grayTable;

            PdfCosStream resultImage = new PdfCosStream(image.CosStream.EntryDictionary);
            resultImage[PdfNames.Filter] = PdfNames.FlateDecode;
            // The new Indexed colour space has a gray base, so the unchanged indices now look up
            // gray values.
            resultImage[PdfNames.ColorSpace] = indexed.FileObject;
            // The indices are re-encoded unchanged, so the original BitsPerComponent still
            // describes them.
            resultImage.InternalStream = StreamFilters.FlateEncode(image.ImageStream);

            return resultImage;
        }

        /// <summary>
        /// Handles any other colour space by converting each pixel through that space's own RGB
        /// conversion and then applying the gray weights. Only 8-bit samples are supported; any
        /// other depth returns null and the original image is kept.
        /// </summary>
        private PdfCosStream ConvertOtherImageToGray(PdfVisualImage image)
        {
            PdfBlockStream imageStream = new PdfBlockStream();
            int colorComponentCount = image.ColorSpace.ColorComponentCount;
            if (image.BitsPerComponent == 8)
            {
                double[] colorSpace = new double[colorComponentCount];
                // One byte is read per component for each pixel, and the loop stops at the first
                // short read.
                while (image.ImageStream.Read(workBuffer, 0, colorComponentCount) == colorComponentCount)
                {
                    for (int i = 0; i < colorComponentCount; i++)
                    {
                        // Components are scaled to 0..1 before conversion; for example, 128
                        // becomes about 0.502.
                        colorSpace[i] = workBuffer[i] / 255.0;
                    }

                    // The RGB result is written back into the start of the same buffer, which is
                    // then read as the three weighted components.
                    image.ColorSpace.ConvertToRgb(colorSpace, 0, workBuffer, 0);
                    byte gray = (byte)(0.21 * workBuffer[0] + 0.72 * workBuffer[1] + 0.07 * workBuffer[2] + 0.5);
                    imageStream.WriteByte(gray);
                }
            }
            else
            {
                return null;
            }

            imageStream.Position = 0;

            PdfCosStream resultImage = new PdfCosStream(image.CosStream.EntryDictionary);
            resultImage[PdfNames.Filter] = PdfNames.FlateDecode;
            resultImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            resultImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            resultImage.InternalStream = StreamFilters.FlateEncode(imageStream);

            return resultImage;
        }
        #endregion
    }
}
