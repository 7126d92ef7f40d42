/*
 * Rewrites a page's content stream operators so that the colors it sets are given in DeviceCMYK,
 * and converts the images it draws to CMYK samples. TransformOperator receives one operator at a
 * time and appends one replacement to the output list. It keeps parallel stroke and fill color
 * space stacks that follow q and Q, so a later color operator is converted through the space most
 * recently selected at the current nesting level. Named color spaces are resolved once per content
 * stream container and cached by name. Inline images are rewritten and stored back unfiltered;
 * image XObjects in the resources are replaced by Flate-compressed CMYK streams, and indexed
 * images get a new palette instead.
 */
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
    /// One instance carries its state across calls: the CMYK defaults are emitted only before the
    /// first operator it ever transforms, and the cache keeps entries for each container it has
    /// seen.
    /// </summary>
    public class PdfConvertToCmykTransform : PdfPageTransform
    {
        #region Constructors

        /// <summary>
        /// Both stacks start with one DeviceGray entry, the PDF initial color space, so the base
        /// level has an entry to read and overwrite from the first operator on.
        /// </summary>
        public PdfConvertToCmykTransform()
        {
            strokeColorSpaces = new List<PdfColorSpace>();
            strokeColorSpaces.Add(new PdfGrayColorSpace());
            fillColorSpaces = new List<PdfColorSpace>();
            fillColorSpaces.Add(new PdfGrayColorSpace());
            colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            // Scratch output for ConvertToBaseColor, shared by every conversion path; each
            // conversion overwrites it, so its values are read right after the call and only the
            // first three or four entries are used.
            colorBuffer = new double[8];
            isFirstOperator = true;
        }

        #endregion Constructors

        #region Overriden Methods

        /// <summary>
        /// Dispatches on the operator type: q and Q move the color space stacks, set-space
        /// operators update the stack top, color operators are converted through the top space, and
        /// image operators convert their image data; anything else passes through unchanged.
        /// </summary>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Установка значения по умолчанию для всех цветовых компонентов
            if (isFirstOperator == true)
            {
                // The prefix sets CMYK black for stroke and fill, the CMYK form of the default
                // gray black (gray 0 gives K = 1), so content that paints before choosing a color
                // still draws black in the new space.
                PdfSetStrokeColorSpaceOperator strokeSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
                output.Add(strokeSpaceOperator);
                PdfSetStrokeColorOperator strokeOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
                output.Add(strokeOperator);
                PdfSetFillColorSpaceOperator fillSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
                output.Add(fillSpaceOperator);
                PdfSetFillColorOperator fillOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
                output.Add(fillOperator);
                // The flag is never set back to true, so later streams handled by this instance
                // get no prefix.
                isFirstOperator = false;
            }
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy of the current top, so a color space chosen inside the block is
                // undone by the matching Q.
                strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
                fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q at the base level is ignored, so the base entry stays for the
                // next color operator.
                if (strokeColorSpaces.Count > 1)
                    strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
                if (fillColorSpaces.Count > 1)
                    fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // The space is resolved in order: the per-container cache, the three device names,
                // Pattern, then the container's ColorSpace resources.
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceName = null;
                PdfSetStrokeColorSpaceOperator strokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
                if (strokeColorSpaceOperator != null)
                {
                    colorSpaceName = strokeColorSpaceOperator.ColorSpaceID;
                }
                else
                {
                    PdfSetFillColorSpaceOperator fillColorSpaceOperator = input as PdfSetFillColorSpaceOperator;
                    colorSpaceName = fillColorSpaceOperator.ColorSpaceID;
                }

                // The cache is split per container because the same resource name can mean
                // different spaces in different resource dictionaries.
                if (!colorSpaceCache.ContainsKey(Context))
                {
                    colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> name = colorSpaceCache[Context];
                if (name.ContainsKey(colorSpaceName))
                {
                    colorSpace = name[colorSpaceName];
                }
                else if (colorSpaceName.Value == "/DeviceRGB" || colorSpaceName.Value == "/DeviceCMYK" || colorSpaceName.Value == "/DeviceGray")
                {
                    // Device names are built directly without consulting resources; the Value
                    // comparisons include the leading slash.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceName);
                }
                else if (colorSpaceName.Value == "/Pattern")
                {
                    // A bare Pattern name gets a pattern space with no base; its set-space
                    // operator is kept below, and SCN or scn under it pass through unchanged.
                    colorSpace = new PdfPatternColorSpace(null);
                }
                else
                {
                    // If the resources, the ColorSpace dictionary or the entry is absent,
                    // colorSpace stays null: the operator passes through unchanged, the stack top
                    // keeps its old space and nothing is cached, so the lookup repeats next time.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorSpaces != null)
                        {
                            PdfCosObject colorSpaceObject = colorSpaces[colorSpaceName];
                            if (colorSpaceObject != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
                            }
                        }
                    }
                }

                if (colorSpace != null)
                {
                    // Indexed spaces are initialized once here, before color operators or images
                    // convert through them.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                        colorSpace.Init();

                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        // The stack top records the source space, so later color values are
                        // converted from it, while the emitted operator selects DeviceCMYK; a
                        // pattern space keeps its original operator because pattern colors are not
                        // rewritten.
                        strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
                        }
                    }
                    else
                    {
                        fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
                        }
                    }

                    // Stored under the requested name, so device and Pattern names are cached as
                    // well as resource names.
                    name[colorSpaceName] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // Components are mapped to the base space first, then to CMYK by that base's kind:
                // RGB goes through ConvertRgbToCmyk, CMYK is copied, and gray gives K = 1 - gray
                // with C, M and Y left at zero from the fresh array, e.g. gray 0.25 becomes 0, 0,
                // 0, 0.75. A base of any other kind yields 0, 0, 0, 0.
                double[] cmyk = new double[4];
                PdfSetStrokeColorOperator strokeColorOperator = input as PdfSetStrokeColorOperator;
                strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToBaseColor(strokeColorOperator.ColorComponents, 0, colorBuffer, 0);
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                }
                else if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    for (int i = 0; i < cmyk.Length; i++)
                    {
                        cmyk[i] = colorBuffer[i];
                    }
                }
                else if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Gray)
                {
                    cmyk[3] = 1 - colorBuffer[0];
                }

                input = new PdfSetStrokeColorOperator(cmyk);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                // Same conversion as the stroke branch, reading the fill stack top and emitting a
                // fill color operator.
                double[] cmyk = new double[4];
                PdfSetFillColorOperator fillColorOperator = input as PdfSetFillColorOperator;
                fillColorSpaces[fillColorSpaces.Count - 1].ConvertToBaseColor(fillColorOperator.ColorComponents, 0, colorBuffer, 0);
                if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                }
                else if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    for (int i = 0; i < cmyk.Length; i++)
                    {
                        cmyk[i] = colorBuffer[i];
                    }
                }
                else if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Gray)
                {
                    cmyk[3] = 1 - colorBuffer[0];
                }

                input = new PdfSetFillColorOperator(cmyk);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                double[] cmyk = new double[4];
                PdfSetStrokeColorNOperator strokeColorNOperator = input as PdfSetStrokeColorNOperator;
                // When a pattern space is current, SCN names a pattern, so the operator passes
                // unchanged; otherwise it is rewritten as a plain SC with four values, matching
                // the DeviceCMYK space emitted when the space was set.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToBaseColor(strokeColorNOperator.ColorComponents, 0, colorBuffer, 0);
                    if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                    }
                    else if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        for (int i = 0; i < cmyk.Length; i++)
                        {
                            cmyk[i] = colorBuffer[i];
                        }
                    }
                    else if (strokeColorSpaces[strokeColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        cmyk[3] = 1 - colorBuffer[0];
                    }

                    input = new PdfSetStrokeColorOperator(cmyk);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                double[] cmyk = new double[4];
                PdfSetFillColorNOperator fillColorNOperator = input as PdfSetFillColorNOperator;
                // Same as the stroke SCN branch, using the fill stack and emitting sc.
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    fillColorSpaces[fillColorSpaces.Count - 1].ConvertToBaseColor(fillColorNOperator.ColorComponents, 0, colorBuffer, 0);
                    if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                    }
                    else if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        for (int i = 0; i < cmyk.Length; i++)
                        {
                            cmyk[i] = colorBuffer[i];
                        }
                    }
                    else if (fillColorSpaces[fillColorSpaces.Count - 1].SplitColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        cmyk[3] = 1 - colorBuffer[0];
                    }

                    input = new PdfSetFillColorOperator(cmyk);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                PdfSetGrayStrokeOperator graystrokeOperator = input as PdfSetGrayStrokeOperator;
                // Gray g becomes K = 1 - g with no C, M or Y: g = 1 (white) gives 0, 0, 0, 0, and
                // g = 0 gives full K.
                input = new PdfSetCmykStrokeOperator(0, 0, 0, 1 - graystrokeOperator.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator grayfillOperator = input as PdfSetGrayFillOperator;
                input = new PdfSetCmykFillOperator(0, 0, 0, 1 - grayfillOperator.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                PdfSetRgbStrokeOperator rgbstrokeOperator = input as PdfSetRgbStrokeOperator;
                double[] rgb = { rgbstrokeOperator.R, rgbstrokeOperator.G, rgbstrokeOperator.B };
                double[] cmyk = new double[4];
                // RG values are converted directly, with no stack lookup, and emitted as a K
                // operator, which sets the CMYK space by itself.
                PdfColorUtility.ConvertRgbToCmyk(rgb[0], rgb[1], rgb[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                input = new PdfSetCmykStrokeOperator(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                PdfSetRgbFillOperator rgbFillOperator = input as PdfSetRgbFillOperator;
                double[] rgb = { rgbFillOperator.R, rgbFillOperator.G, rgbFillOperator.B };
                double[] cmyk = new double[4];
                // Same as the stroke RGB branch, emitting k.
                PdfColorUtility.ConvertRgbToCmyk(rgb[0], rgb[1], rgb[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                input = new PdfSetCmykFillOperator(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                PdfBeginImageDataOperator beginImageData = input as PdfBeginImageDataOperator;
                // Only gray inline images are skipped here; unlike the XObject branch, CMYK inline
                // images are not excluded and also pass through the conversion.
                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageData.ImageDictionary[PdfNames.ColorSpace]);
                if (imageColorSpace != null && imageColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (beginImageData.ImageData != null)
                    {
                        // The raw inline bytes are wrapped in a stream built on the image's own
                        // dictionary entries, so the decoder sees the same filter and size keys as
                        // the inline image.
                        PdfCosStream inlineImage = new PdfCosStream(beginImageData.ImageDictionary.EntryDictionary);
                        inlineImage.InternalStream = new PdfBlockStream();
                        inlineImage.InternalStream.Write(beginImageData.ImageData, 0, beginImageData.ImageData.Length);
                        PdfCosStream convertedImage = ConvertImageToCmyk(inlineImage, imageColorSpace, false);
                        // With compress false the new stream holds the samples unfiltered, and its
                        // decoded bytes replace the inline data.
                        beginImageData.ImageData = (convertedImage.DecodedStream as PdfBlockStream).ToArray();
                        // The dictionary takes the converted stream's color space, DeviceCMYK
                        // after a full conversion.
                        beginImageData.ImageDictionary[PdfNames.ColorSpace] = convertedImage[PdfNames.ColorSpace];
                        // The bytes are decoded, so no filter applies, and the depth follows the
                        // rewritten data.
                        beginImageData.ImageDictionary[PdfNames.Filter] = null;
                        beginImageData.ImageDictionary[PdfNames.DecodeParms] = null;
                        beginImageData.ImageDictionary[PdfNames.BitsPerComponent] = convertedImage[PdfNames.BitsPerComponent];
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // The cast yields null for XObjects that are not image display operators, which
                // then pass through unchanged.
                PdfDisplayImageXObjectOperator imageXObjectOp = input as PdfDisplayImageXObjectOperator;
                if (imageXObjectOp != null)
                {
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary objects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (objects != null)
                        {
                            // The image is found by the operator's name in the container's XObject
                            // resources; a missing entry or a non-stream value leaves everything
                            // as is.
                            PdfCosStream convertedImg = objects[imageXObjectOp.ImageID] as PdfCosStream;
                            if (convertedImg != null)
                            {
                                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(convertedImg[PdfNames.ColorSpace]);
                                // Gray and CMYK images are kept; any other image is replaced under
                                // the same name, so the unchanged operator draws the converted
                                // image.
                                if (imageColorSpace != null && imageColorSpace.Type != PdfColorSpaceType.Gray && imageColorSpace.Type != PdfColorSpaceType.Cmyk)
                                {
                                    PdfCosStream image = ConvertImageToCmyk(convertedImg, imageColorSpace, true);
                                    objects[imageXObjectOp.ImageID] = image;
                                }
                            }
                        }
                    }
                }
            }

            // Every branch reaches this line, so each input yields exactly one output operator,
            // itself or its replacement, after the four-operator prefix on the first call.
            output.Add(input);
        }

        protected override void CleanUp()
        {
            PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        #endregion Overriden Methods

        #region Private Methods

        /// <summary>
        /// Converts by one of two routes. An indexed image with a base other than gray or CMYK
        /// keeps its samples and gets a CMYK palette written into the color space object, and the
        /// same stream is returned; an indexed image with a gray or CMYK base is left alone. Any
        /// other image is decoded and rebuilt as a new 8-bit CMYK stream. The soft mask's Matte
        /// color is then converted in both cases.
        /// </summary>
        private PdfCosStream ConvertImageToCmyk(PdfCosStream imageStream, PdfColorSpace colorSpace, bool compress)
        {
            // The soft mask is read before the stream may be replaced, so it can be attached to
            // the new one.
            PdfCosDictionary softMask = imageStream[PdfNames.SMask] as PdfCosDictionary;
            if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
                if (indexedColorSpace.BaseColorSpace.SplitColorSpaceType != PdfColorSpaceType.Gray && indexedColorSpace.BaseColorSpace.SplitColorSpaceType != PdfColorSpaceType.Cmyk)
                {
                    indexedColorSpace.Init();
                    double[] palette = indexedColorSpace.BaseColorTable;
                    // The palette holds three doubles per entry, since gray and CMYK bases are
                    // excluded above; e.g. 6 values give 2 entries and an 8-byte CMYK table.
                    int colorCount = palette.Length / 3;
                    double[] cmyk = new double[4];
                    byte[] colorTable = new byte[colorCount * 4];
                    for (int i = 0; i < colorCount; i++)
                    {
                        PdfColorUtility.ConvertRgbToCmyk(palette[3 * i], palette[3 * i + 1], palette[3 * i + 2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                        // Adding 0.5 before the byte cast rounds to the nearest level: 0.2 gives
                        // 51.5, stored as 51, and 0.5 gives 128.
                        colorTable[4 * i] = (byte)(cmyk[0] * 255 + 0.5);
                        colorTable[4 * i + 1] = (byte)(cmyk[1] * 255 + 0.5);
                        colorTable[4 * i + 2] = (byte)(cmyk[2] * 255 + 0.5);
                        colorTable[4 * i + 3] = (byte)(cmyk[3] * 255 + 0.5);
                    }
                    indexedColorSpace.BaseColorSpace = new PdfCmykColorSpace();
                    indexedColorSpace.ColorTable = colorTable;
                }
            }
            else
            {
                // The decoded image supplies width, height, depth, color space and a stream of
                // samples for CreateCmykImageStream to read.
                PdfVisualImage visualImage = PdfImageDecoder.Decode(imageStream, true);
                // Only 8-bit samples are converted; an image of another depth is kept as it is.
                if (visualImage.BitsPerComponent != 8)
                {
                    return imageStream;
                }
                imageStream = CreateCmykImageStream(visualImage, compress);
                // The new stream has no soft mask of its own, so the saved one is attached here.
                imageStream[PdfNames.SMask] = softMask;
            }
            if (softMask != null)
            {
                // A Matte color is given in the parent image's color space, so it must follow the
                // image into CMYK.
                PdfCosArray matte = softMask[PdfNames.Matte] as PdfCosArray;
                if (matte != null)
                {
                    softMask[PdfNames.Matte] = ConvertMatteToCmyk(matte, colorSpace);
                }
            }

            return imageStream;
        }

        /// <summary>
        /// Reads the decoded samples one pixel at a time, normalizes them, converts each to CMYK
        /// and writes four bytes per pixel into a new image XObject stream with the same width and
        /// height.
        /// </summary>
        private PdfCosStream CreateCmykImageStream(PdfVisualImage image, bool compress)
        {
            // pixel and workBuffer are the same array: each pixel read into it is overwritten in
            // place by its four CMYK bytes before being written out.
            byte[] pixel = workBuffer;
            PdfBlockStream cmykData = new PdfBlockStream();
            int componentCount = image.ColorSpace.ColorComponentCount;
            // Only 8-bit samples reach this point; ConvertImageToCmyk keeps images of other
            // depths as they are.
            if (image.BitsPerComponent == 8)
            {
                double[] components = new double[componentCount];
                double[] cmyk = new double[4];
                // The loop stops at the first short read, so a trailing partial pixel is dropped.
                while (image.ImageStream.Read(workBuffer, 0, componentCount) == componentCount)
                {
                    for (int j = 0; j < componentCount; j++)
                    {
                        // Samples scale from 0..255 to 0..1, e.g. 255 becomes 1.0 and 51 becomes
                        // 0.2.
                        components[j] = (double)(pixel[j]) / 255;
                    }

                    image.ColorSpace.ConvertToBaseColor(components, 0, colorBuffer, 0);
                    if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
                    }
                    else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        for (int k = 0; k < cmyk.Length; k++)
                        {
                            cmyk[k] = colorBuffer[k];
                        }
                    }
                    else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        // Unlike the operator branches, C, M and Y are cleared explicitly because
                        // the cmyk array is reused for every pixel and still holds the previous
                        // pixel's values.
                        cmyk[0] = cmyk[1] = cmyk[2] = 0;
                        cmyk[3] = 1 - colorBuffer[0];
                    }

                    pixel[0] = (byte)(cmyk[0] * 255 + 0.5);
                    pixel[1] = (byte)(cmyk[1] * 255 + 0.5);
                    pixel[2] = (byte)(cmyk[2] * 255 + 0.5);
                    pixel[3] = (byte)(cmyk[3] * 255 + 0.5);
                    cmykData.Write(pixel, 0, 4);
                }
            }

            // Rewound so the encoder or a later reader starts at the first byte.
            cmykData.Position = 0;
            // Only these keys are written; the caller attaches the soft mask.
            PdfCosStream cmykImage = new PdfCosStream();
            cmykImage[PdfNames.Type] = PdfNames.XObject;
            cmykImage[PdfNames.Subtype] = PdfNames.Image;
            cmykImage[PdfNames.Width] = new PdfCosNumber(image.Width);
            cmykImage[PdfNames.Height] = new PdfCosNumber(image.Height);
            cmykImage[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
            cmykImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // XObjects are stored Flate-compressed, while inline images ask for raw bytes because
            // their dictionary has its filter removed.
            if (compress)
            {
                cmykImage[PdfNames.Filter] = PdfNames.FlateDecode;
                cmykImage.InternalStream = StreamFilters.FlateEncode(cmykData);
            }
            else
            {
                cmykImage.InternalStream = cmykData;
            }

            return cmykImage;
        }

        /// <summary>
        /// Treats the Matte numbers as components of the image's color space, maps them to the base
        /// space and then to CMYK, and returns them as a four-number array.
        /// </summary>
        private PdfCosArray ConvertMatteToCmyk(PdfCosArray matte, PdfColorSpace colorSpace)
        {
            double[] cmyk = new double[4];
            double[] color = matte.ToDoubleArray();
            colorSpace.ConvertToBaseColor(color, 0, colorBuffer, 0);
            if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
            {
                PdfColorUtility.ConvertRgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
            }
            else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
            {
                for (int i = 0; i < cmyk.Length; i++)
                {
                    cmyk[i] = colorBuffer[i];
                }
            }
            else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
            {
                // C, M and Y are cleared explicitly for gray, as in the image loop; other base
                // kinds leave the fresh array at zero.
                cmyk[0] = cmyk[1] = cmyk[2] = 0;
                cmyk[3] = 1 - colorBuffer[0];
            }

            return new PdfCosArray(cmyk);
        }

        #endregion Private Methods

        #region Fields

        /// <summary>
        /// Stroke and fill color space stacks, one entry per graphics-state level; the last entry
        /// is the space that color operators convert from.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaces;
        private List<PdfColorSpace> fillColorSpaces;
        private double[] colorBuffer;

        /// <summary>
        /// Resolved color spaces keyed first by container and then by name, filled by the set-space
        /// branch.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
        /// <summary>
        /// True until the first operator is handled, when the CMYK defaults are emitted.
        /// </summary>
        private bool isFirstOperator;

        #endregion Fields
    }
}
