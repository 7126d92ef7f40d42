/*
 * Rewrites a page's content so that colors and images are expressed in DeviceRGB. As each operator
 * passes through TransformOperator, the current stroke and fill color spaces are tracked on stacks
 * that follow q and Q. Color space names are resolved against the content's resources and cached
 * per content container. Color space operators are swapped for DeviceRGB, and color operands are
 * replaced by their RGB values scaled to 0–1. Inline images and image XObjects in other spaces go
 * through ConvertImageToRgb and CreateRgbImage, which decode the samples and rebuild an 8-bit RGB
 * image stream. The stacks, cache and pending flag live on the instance, so their state carries
 * from one call to the next.
 */
namespace Mivoza.Pdf.Transforms
{
    using System;
    using System.Collections.Generic;

    using Core;
    using Core.Cos;
    using Content;
    using Graphics;
    using Graphics.Operators;
    using Pcl;

    /// <summary>
    /// Represents transform which converts page content color spaces to RGB
    /// </summary>
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        /// <summary>
        /// Stack of the stroke color space at each graphics state nesting level; the last entry is
        /// the current one. It starts with one gray entry to match the DeviceGray initial color
        /// space, and it never drops below one entry.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaces;
        /// <summary>
        /// The same stack for the fill color space, kept in step with the stroke stack by q and Q.
        /// </summary>
        private List<PdfColorSpace> fillColorSpaces;
        /// <summary>
        /// Resolved color spaces keyed first by content container and then by resource name. The
        /// same name in two containers, whose resources can differ, is therefore resolved
        /// separately.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
        /// <summary>
        /// True until the first operator is processed, when the initial RGB colors are emitted.
        /// </summary>
        private bool initialColorsPending;

        /// <summary>
        /// Creates new instance of the transform.
        /// </summary>
        public PdfConvertToRgbTransform()
        {
            this.strokeColorSpaces = new List<PdfColorSpace>();
            this.strokeColorSpaces.Add(new PdfGrayColorSpace());
            this.fillColorSpaces = new List<PdfColorSpace>();
            this.fillColorSpaces.Add(new PdfGrayColorSpace());
            this.colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            this.initialColorsPending = true;
        }

        /// <summary>
        /// Each input yields exactly one output operator, either the original or its replacement;
        /// on the first call it is preceded by four set-up operators.
        /// </summary>
        protected override void TransformOperator(Graphics.Operators.PdfContentStreamOperator input, List<Graphics.Operators.PdfContentStreamOperator> output)
        {
            if (this.initialColorsPending)
            {
                // Before the first content operator, both spaces are set to DeviceRGB with black,
                // because new double[3] holds 0,0,0. The stacks assume the gray default, so this
                // keeps the output's starting colors equal to the default black.
                PdfSetStrokeColorSpaceOperator op = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(op);

                PdfSetStrokeColorOperator op2 = new PdfSetStrokeColorOperator(new double[3]);
                output.Add(op2);

                PdfSetFillColorSpaceOperator op3 = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(op3);

                PdfSetFillColorOperator op4 = new PdfSetFillColorOperator(new double[3]);
                output.Add(op4);

                this.initialColorsPending = false;
            }

            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q duplicates the current entry, so a CS inside the saved state is undone by the
                // matching Q.
                this.strokeColorSpaces.Add(this.strokeColorSpaces[this.strokeColorSpaces.Count - 1]);
                this.fillColorSpaces.Add(this.fillColorSpaces[this.fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q is ignored, so the bottom entry of each stack is never removed.
                if (this.strokeColorSpaces.Count > 1)
                {
                    this.strokeColorSpaces.RemoveAt(this.strokeColorSpaces.Count - 1);
                }

                if (this.fillColorSpaces.Count > 1)
                {
                    this.fillColorSpaces.RemoveAt(this.fillColorSpaces.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // CS and cs resolve the named space and record it as current. Unless it is a
                // Pattern space, the operator is then replaced by one that selects DeviceRGB.
                PdfColorSpace colorSpace = null;
                PdfCosName name = null;

                PdfSetStrokeColorSpaceOperator strOp = input as PdfSetStrokeColorSpaceOperator;
                PdfSetFillColorSpaceOperator fillOp;

                if (strOp != null)
                {
                    name = strOp.ColorSpaceID;
                }
                else
                {
                    fillOp = input as PdfSetFillColorSpaceOperator;
                    name = fillOp.ColorSpaceID;
                }

                // The cache is keyed by this.Context, the container whose content is being
                // transformed.
                if (!this.colorSpaceCache.ContainsKey(this.Context))
                {
                    this.colorSpaceCache[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> innerNameColorSpace = this.colorSpaceCache[this.Context];

                // Resolution order is the cache, then the three device names (Value is compared
                // with its leading slash), then Pattern, then the resource dictionary.
                if (innerNameColorSpace.ContainsKey(name))
                {
                    colorSpace = innerNameColorSpace[name];
                }
                else if (name.Value == "/DeviceRGB" || name.Value == "/DeviceCMYK" || name.Value == "/DeviceGray")
                {
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(name);
                }
                else if (name.Value == "/Pattern")
                {
                    // The Pattern space is built without an underlying space; SCN operands under
                    // it are left as they are further down.
                    colorSpace = new PdfPatternColorSpace(null);
                }
                else
                {
                    // Named spaces come from the ColorSpace subdictionary of the container's
                    // Resources. A missing Resources, subdictionary or entry leaves the name
                    // unresolved.
                    PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources != null)
                    {
                        PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;

                        if (colorSpaces != null)
                        {
                            PdfCosObject colorSpaceObject = colorSpaces[name];

                            if (colorSpaceObject != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
                            }
                        }
                    }
                }

                // If no space was resolved, the operator passes through unchanged and both stacks
                // keep their previous space.
                if (colorSpace != null)
                {
                    // Indexed spaces get Init before they are cached or used to convert colors.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }

                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        // The top entry is replaced rather than pushed, so the space holds until
                        // the enclosing Q.
                        this.strokeColorSpaces[this.strokeColorSpaces.Count - 1] = colorSpace;

                        // A Pattern space keeps its original operator, because SCN operands that
                        // name a pattern are passed through unchanged.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    else
                    {
                        this.fillColorSpaces[this.fillColorSpaces.Count - 1] = colorSpace;

                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }

                    // Only resolved spaces are cached, so an unresolved name is looked up again
                    // each time it appears.
                    innerNameColorSpace[name] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC and sc convert the components with the current space. ConvertToRgb leaves
                // 0–255 values in workBuffer, which are scaled back to 0–1: for example, 255
                // becomes 1.0 and 128 about 0.502. A current RGB space leaves the operator as it
                // is.
                if (this.strokeColorSpaces[this.strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetStrokeColorOperator op = input as PdfSetStrokeColorOperator;

                    this.strokeColorSpaces[this.strokeColorSpaces.Count - 1].ConvertToRgb(op.ColorComponents, 0, this.workBuffer, 0);

                    double[] c = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        c[i] = this.workBuffer[i] / 255.0;
                    }

                    input = new PdfSetStrokeColorOperator(c);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                if (this.fillColorSpaces[this.fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorOperator op = input as PdfSetFillColorOperator;

                    this.fillColorSpaces[this.fillColorSpaces.Count - 1].ConvertToRgb(op.ColorComponents, 0, this.workBuffer, 0);

                    double[] c = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        c[i] = this.workBuffer[i] / 255.0;
                    }

                    input = new PdfSetFillColorOperator(c);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN also skips Pattern spaces, whose operands name a pattern. The result is
                // emitted as plain SC because the space operator was already switched to
                // DeviceRGB.
                if (this.strokeColorSpaces[this.strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb && this.strokeColorSpaces[this.strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    PdfSetStrokeColorNOperator op = input as PdfSetStrokeColorNOperator;

                    this.strokeColorSpaces[this.strokeColorSpaces.Count - 1].ConvertToRgb(op.ColorComponents, 0, this.workBuffer, 0);

                    double[] c = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        c[i] = this.workBuffer[i] / 255.0;
                    }

                    input = new PdfSetStrokeColorOperator(c);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // The fill counterpart of SCN: non-RGB, non-Pattern operands are converted and
                // emitted as sc.
                if (this.fillColorSpaces[this.fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern && this.fillColorSpaces[this.fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorNOperator op = input as PdfSetFillColorNOperator;

                    this.fillColorSpaces[this.fillColorSpaces.Count - 1].ConvertToRgb(op.ColorComponents, 0, this.workBuffer, 0);

                    double[] c = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        c[i] = this.workBuffer[i] / 255.0;
                    }

                    input = new PdfSetFillColorOperator(c);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                // G and g become RG and rg, with the gray level copied to each channel: for
                // example, 0.4 G gives 0.4 0.4 0.4 RG.
                PdfSetGrayStrokeOperator op = input as PdfSetGrayStrokeOperator;
                input = new PdfSetRgbStrokeOperator(op.G, op.G, op.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator op = input as PdfSetGrayFillOperator;
                input = new PdfSetRgbFillOperator(op.G, op.G, op.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                // K and k send their CMYK operands through a fresh PdfCmykColorSpace, and the
                // 0–255 result is scaled to 0–1 for RG or rg.
                PdfSetCmykStrokeOperator cmykStrOperator = input as PdfSetCmykStrokeOperator;
                double[] cmyk = new double[] { cmykStrOperator.C, cmykStrOperator.M, cmykStrOperator.Y, cmykStrOperator.K };
                PdfCmykColorSpace cssCmyk = new PdfCmykColorSpace();
                cssCmyk.ConvertToRgb(cmyk, 0, this.workBuffer, 0);
                double[] c = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    c[i] = this.workBuffer[i] / 255.0;
                }

                input = new PdfSetRgbStrokeOperator(c[0], c[1], c[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                PdfSetCmykFillOperator cmykFillOperator = input as PdfSetCmykFillOperator;
                double[] cmyk = new double[] { cmykFillOperator.C, cmykFillOperator.M, cmykFillOperator.Y, cmykFillOperator.K };
                PdfCmykColorSpace cssCmyk = new PdfCmykColorSpace();
                cssCmyk.ConvertToRgb(cmyk, 0, this.workBuffer, 0);
                double[] c = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    c[i] = this.workBuffer[i] / 255.0;
                }

                input = new PdfSetRgbFillOperator(c[0], c[1], c[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // For an inline image in any resolved space other than Gray, the data is copied
                // into a temporary stream built from the image's dictionary entries and converted.
                // The result and its matching dictionary entries are then written back into the
                // operator.
                PdfBeginImageDataOperator op = input as PdfBeginImageDataOperator;

                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(op.ImageDictionary[PdfNames.ColorSpace]);

                if (imageColorSpace != null)
                {
                    if (imageColorSpace.Type != PdfColorSpaceType.Gray && op.ImageData != null)
                    {
                        PdfCosStream imageStream = new PdfCosStream(op.ImageDictionary.EntryDictionary);
                        imageStream.InternalStream = new PdfBlockStream();
                        imageStream.InternalStream.Write(op.ImageData, 0, op.ImageData.Length);

                        PdfCosStream rgb = this.ConvertImageToRgb(imageStream, imageColorSpace, false);
                        op.ImageData = (rgb.DecodedStream as PdfBlockStream).ToArray();
                        op.ImageDictionary[PdfNames.ColorSpace] = rgb[PdfNames.ColorSpace];
                        // The bytes are decoded, so no filter applies, and the depth follows the
                        // rewritten data.
                        op.ImageDictionary[PdfNames.Filter] = null;
                        op.ImageDictionary[PdfNames.DecodeParms] = null;
                        op.ImageDictionary[PdfNames.BitsPerComponent] = rgb[PdfNames.BitsPerComponent];
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do handles only image XObjects. An image whose space is neither Gray nor RGB is
                // replaced in the XObject resource dictionary under the same name, so later Do
                // operators on that name find the converted stream.
                PdfDisplayImageXObjectOperator op = input as PdfDisplayImageXObjectOperator;

                if (op != null)
                {
                    PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources != null)
                    {
                        PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

                        if (xobjects != null)
                        {
                            PdfCosStream imageStream = xobjects[op.ImageID] as PdfCosStream;

                            if (imageStream != null)
                            {
                                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);

                                if (imageColorSpace != null)
                                {
                                    if (imageColorSpace.Type != PdfColorSpaceType.Gray && imageColorSpace.Type != PdfColorSpaceType.Rgb)
                                    {
                                        PdfCosStream rgb = this.ConvertImageToRgb(imageStream, imageColorSpace, false);
                                        xobjects[op.ImageID] = rgb;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every input leaves exactly one operator here.
            output.Add(input);
        }

        protected override void CleanUp()
        {
            PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// The conversion is done in place where only a label or a lookup table needs to change;
        /// otherwise the image is decoded and rebuilt. The returned stream is either the input
        /// itself or a new one.
        /// </summary>
        private PdfCosStream ConvertImageToRgb(PdfCosStream imageStream, PdfColorSpace colorSpace, bool compress)
        {
            // CalGray and CalRgb images keep their samples; only the ColorSpace entry is rewritten
            // to the matching device space.
            if (colorSpace.Type == PdfColorSpaceType.CalGray)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            }
            else if (colorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            }
            else if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                // Indexed images keep their index samples, and only the palette changes.
                // RgbColorTable is read after Init and RGB becomes the base, so the same indices
                // map to RGB colors. Gray or RGB bases are left untouched.
                PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;

                if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Gray && indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                {
                    indexedColorSpace.Init();

                    byte[] ct = indexedColorSpace.RgbColorTable;

                    indexedColorSpace.BaseColorSpace = new PdfRgbColorSpace();
                    indexedColorSpace.ColorTable = ct;
                }
            }
            else
            {
                // Any other space is decoded and rebuilt as a new 8-bit DeviceRGB stream.
                PdfVisualImage image = Imaging.PdfImageDecoder.Decode(imageStream, true);
                imageStream = this.CreateRgbImage(image, compress);
            }

            return imageStream;
        }

        /// <summary>
        /// Samples of 1, 2, 4, 8 or 16 bits are converted; for any other depth the result has
        /// correct dimensions but empty data.
        /// </summary>
        private PdfCosStream CreateRgbImage(PdfVisualImage image, bool compress)
        {
            PdfBlockStream dataStream = new PdfBlockStream();
            int componentCount = image.ColorSpace.ColorComponentCount;

            // For 8-bit samples, each read of componentCount bytes is one pixel, so a CMYK image
            // takes 4 bytes in and writes 3 out. workBuffer serves as both read buffer and
            // conversion output; this works because the input bytes are copied into c first.
            // Reading stops at the first incomplete pixel.
            if (image.BitsPerComponent == 8)
            {
                double[] c = new double[componentCount];

                while (image.ImageStream.Read(this.workBuffer, 0, componentCount) == componentCount)
                {
                    for (int i = 0; i < componentCount; i++)
                    {
                        c[i] = this.workBuffer[i] / 255.0;
                    }

                    image.ColorSpace.ConvertToRgb(c, 0, this.workBuffer, 0);
                    dataStream.Write(this.workBuffer, 0, 3);
                }
            }
            else if (image.BitsPerComponent == 1 || image.BitsPerComponent == 2 || image.BitsPerComponent == 4 || image.BitsPerComponent == 16)
            {
                // Example row size: width 3, one component and 4 bits give (3*1*4+7)/8 = 2 bytes
                // per row.
                int bits = (int)image.BitsPerComponent;
                int width = (int)image.Width;
                // Rows start on a byte boundary, so samples are unpacked one row at a time.
                byte[] row = new byte[(width * componentCount * bits + 7) / 8];
                double[] c = new double[componentCount];
                double maxValue = (1 << bits) - 1;

                // Reading stops at the first short row, so a trailing partial row is dropped.
                while (image.ImageStream.Read(row, 0, row.Length) == row.Length)
                {
                    for (int x = 0; x < width; x++)
                    {
                        for (int i = 0; i < componentCount; i++)
                        {
                            int sample = x * componentCount + i;
                            // 16-bit samples are big-endian byte pairs, and narrower samples are
                            // packed most significant bit first. For 4 bits, sample 1 sits in byte
                            // (1*4)>>3 = 0 with shift 8-4-4 = 0, giving the low nibble; sample 0
                            // shifts by 4, giving the high nibble. maxValue, 15 for 4 bits and
                            // 65535 for 16, scales each value to 0–1.
                            int value = bits == 16
                                ? (row[2 * sample] << 8) | row[2 * sample + 1]
                                : (row[(sample * bits) >> 3] >> (8 - bits - ((sample * bits) & 7))) & ((1 << bits) - 1);
                            c[i] = value / maxValue;
                        }

                        image.ColorSpace.ConvertToRgb(c, 0, this.workBuffer, 0);
                        dataStream.Write(this.workBuffer, 0, 3);
                    }
                }
            }

            // The stream is rewound so that the compressor, or whoever reads the stored stream,
            // starts at the first byte.
            dataStream.Position = 0;
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(image.Width);
            stream[PdfNames.Height] = new PdfCosNumber(image.Height);
            stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            // The output is 8-bit DeviceRGB whatever the source depth or space.
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // A soft mask or mask image does not depend on the color space, so it carries over; a
            // matte that still has one value per component of the old space is converted like the
            // pixels. A Decode array is already applied to the samples read above, and a color key
            // mask holds values of the old space, so neither is kept.
            PdfCosDictionary softMask = image.CosStream[PdfNames.SMask] as PdfCosDictionary;
            stream[PdfNames.SMask] = softMask;
            stream[PdfNames.Mask] = image.CosStream[PdfNames.Mask] as PdfCosStream;
            PdfCosArray matte = softMask != null ? softMask[PdfNames.Matte] as PdfCosArray : null;

            // Matte is converted only when its length equals the source component count; otherwise
            // it is left as it is.
            if (matte != null && matte.Length == componentCount)
            {
                image.ColorSpace.ConvertToRgb(matte.ToDoubleArray(), 0, this.workBuffer, 0);
                // The new Matte is written into softMask itself, the same object already placed in
                // the new stream.
                softMask[PdfNames.Matte] = new PdfCosArray(this.workBuffer[0] / 255.0, this.workBuffer[1] / 255.0, this.workBuffer[2] / 255.0);
            }

            // Every call in this class passes compress as false, so the data is stored unfiltered.
            if (compress)
            {
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                stream.InternalStream = StreamFilters.FlateEncode(dataStream);
            }
            else
            {
                stream.InternalStream = dataStream;
            }

            return stream;
        }
    }
}
