/*
 * Rewrites page content so that colors and images come out in gray. Each operator passed to
 * TransformOperator is appended to the output once, either unchanged or replaced by a gray
 * version. Stacks of stroke and fill color spaces follow q/Q, so that later color operands can be
 * read in the space that a cs/CS selected. Color space names are resolved once for each content
 * stream container and cached. Images are either decoded and rebuilt as 8-bit DeviceGray or, when
 * indexed, keep their data and get a gray palette. Colors are mixed with the weights 0.21, 0.72
 * and 0.07.
 */
namespace Mivoza.Pdf.Transforms
{
    using System.Collections.Generic;
    using System.IO;
    using Mivoza.Pdf.Content;
    using Mivoza.Pdf.Core;
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Graphics;
    using Mivoza.Pdf.Graphics.Operators;
    using Mivoza.Pdf.Imaging;
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// Represents simple functionality to convert colors and images in content stream to gray scale;.
    /// </summary>
    public class PdfConvertToGrayTransform : PdfPageTransform
    {
        /// <summary>
        /// Stack of stroke color spaces with one entry per open q level. It holds the document's
        /// original space, not gray, so that later SC/SCN operands can still be interpreted; only
        /// the emitted operators use DeviceGray.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaces;
        /// <summary>
        /// Fill counterpart of strokeColorSpaces, pushed, popped and replaced at the same points in
        /// TransformOperator.
        /// </summary>
        private List<PdfColorSpace> fillColorSpaces;
        /// <summary>
        /// Scratch buffer that ConvertToBaseColor writes into. Every color operator branch and
        /// every image pixel reuses it, so each result is read right after the call that wrote it.
        /// </summary>
        private double[] convertedColor;
        /// <summary>
        /// Outer key is the content stream container and inner key is the color space name. A
        /// repeated cs/CS with the same name in the same container reuses the resolved object
        /// instead of reading Resources again.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfConvertToGrayTransform"/> class.
        /// </summary>
        public PdfConvertToGrayTransform()
        {
            // Each stack starts with one gray entry, so stroke and fill have a current space
            // before any cs/CS. The restore branch never pops this entry.
            this.strokeColorSpaces = new List<PdfColorSpace>();
            this.strokeColorSpaces.Add(new PdfGrayColorSpace());
            this.fillColorSpaces = new List<PdfColorSpace>();
            this.fillColorSpaces.Add(new PdfGrayColorSpace());
            this.colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            // The array is allocated once here and passed to every ConvertToBaseColor call made by
            // this instance.
            this.convertedColor = new double[8];
        }

        /// <summary>
        /// Performs color space transformation of the operator.
        /// </summary>
        /// <param name="input"> An input operator.</param>
        /// <param name="output">A list of transformed operators.</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // q copies the top entry, so a cs/CS inside the saved block changes only the new top,
            // and the matching Q brings the earlier space back.
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                this.strokeColorSpaces.Add(this.strokeColorSpaces[this.strokeColorSpaces.Count - 1]);
                this.fillColorSpaces.Add(this.fillColorSpaces[this.fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q leaves the seed entry in place, which keeps Count at 1 or more
                // as every [Count - 1] read requires.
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
                PdfColorSpace toDispose = null;
                PdfCosName pdfCosName = null;

                // The name comes from whichever of the two operator classes the input is; any
                // operator here that is not the stroke one is read as the fill one.
                PdfSetStrokeColorSpaceOperator strokeOperator = input as PdfSetStrokeColorSpaceOperator;
                if (strokeOperator != null)
                {
                    pdfCosName = strokeOperator.ColorSpaceID;
                }
                else
                {
                    PdfSetFillColorSpaceOperator fillOperator = input as PdfSetFillColorSpaceOperator;
                    pdfCosName = fillOperator.ColorSpaceID;
                }

                // A container's inner dictionary is created on its first cs/CS, so names from
                // different containers never share entries.
                if (!this.colorSpaceCache.ContainsKey(this.Context))
                {
                    this.colorSpaceCache[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> colorSpaceList = this.colorSpaceCache[this.Context];
                if (colorSpaceList.ContainsKey(pdfCosName))
                {
                    toDispose = colorSpaceList[pdfCosName];
                }
                else if (pdfCosName.Value == "/DeviceRGB" || pdfCosName.Value == "/DeviceCMYK" || pdfCosName.Value == "/DeviceGray")
                {
                    toDispose = PdfColorSpace.CreateFromCosColorSpace(pdfCosName);
                }
                else if (pdfCosName.Value == "/Pattern")
                {
                    // A bare Pattern space has no underlying space. Its name is kept on the
                    // operator below, so later SCN/scn with pattern operands pass through.
                    toDispose = new PdfPatternColorSpace(null);
                }
                else
                {
                    // Any other name is looked up in the container's Resources/ColorSpace. If a
                    // level is missing, toDispose stays null: the operator passes unchanged and
                    // the stack top keeps its previous space.
                    PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary colorDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorDictionary != null)
                        {
                            PdfCosObject colorObj = colorDictionary[pdfCosName];
                            if (colorObj != null)
                            {
                                toDispose = PdfColorSpace.CreateFromCosColorSpace(colorObj);
                            }
                        }
                    }
                }

                if (toDispose != null)
                {
                    // Indexed spaces are initialised before their tables are used by conversions.
                    // This also happens on a cache hit.
                    if (toDispose.Type == PdfColorSpaceType.Indexed)
                    {
                        toDispose.Init();
                    }

                    // The original space goes on the stack while the emitted operator selects
                    // DeviceGray. Later operands are then converted from the original space and
                    // written as a single gray value.
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        this.strokeColorSpaces[this.strokeColorSpaces.Count - 1] = toDispose;
                        if (toDispose.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }
                    else
                    {
                        this.fillColorSpaces[this.fillColorSpaces.Count - 1] = toDispose;
                        if (toDispose.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }

                    // On a cache hit this stores the same object again; otherwise it records the
                    // newly resolved space for this container.
                    colorSpaceList[pdfCosName] = toDispose;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                PdfSetStrokeColorOperator strokeColorOperator = input as PdfSetStrokeColorOperator;
                PdfColorSpace colorSpace = this.strokeColorSpaces[this.strokeColorSpaces.Count - 1];
                // Operands are converted through the current stroke color space into
                // convertedColor. The later branches then read that result as RGB, CMYK or gray,
                // depending on SplitColorSpaceType.
                colorSpace.ConvertToBaseColor(strokeColorOperator.ColorComponents, 0, this.convertedColor, 0);

                // One operand is used because the rewritten stream selects DeviceGray. If the
                // split type is none of the three handled below, args[0] stays 0.
                double[] args = new double[1];
                if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    // The weights sum to 1, so (1, 1, 1) gives 1. For (0.2, 0.4, 0.6) the result
                    // is 0.042 + 0.288 + 0.042 = 0.372.
                    args[0] = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                }
                else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    double r = 0, g = 0, b = 0;
                    // CMYK is first turned into RGB and then weighted like the RGB case.
                    PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                    args[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                {
                    args[0] = this.convertedColor[0];
                }

                // The SC operator is replaced even when the color space resolved at cs time was
                // left null, because the stack top still holds the prior space.
                input = new PdfSetStrokeColorOperator(args);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                PdfSetFillColorOperator fillColorOperator = input as PdfSetFillColorOperator;
                PdfColorSpace colorSpace = this.fillColorSpaces[this.fillColorSpaces.Count - 1];
                // Same conversion as the SC branch, reading the fill stack instead.
                colorSpace.ConvertToBaseColor(fillColorOperator.ColorComponents, 0, this.convertedColor, 0);

                double[] args = new double[1];
                if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    args[0] = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                }
                else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    double r = 0, g = 0, b = 0;
                    PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                    args[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                {
                    args[0] = this.convertedColor[0];
                }

                // The sc operator is replaced by one carrying the single gray component.
                input = new PdfSetFillColorOperator(args);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                PdfSetStrokeColorNOperator strokeColorOperator = input as PdfSetStrokeColorNOperator;
                PdfColorSpace colorSpace = this.strokeColorSpaces[this.strokeColorSpaces.Count - 1];

                // With a Pattern space on top, SCN is passed on unchanged so its pattern name
                // stays valid. Any other space is converted to gray.
                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.ConvertToBaseColor(strokeColorOperator.ColorComponents, 0, this.convertedColor, 0);

                    double[] args = new double[1];
                    if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        args[0] = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                    }
                    else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0, g = 0, b = 0;
                        PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                        args[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        args[0] = this.convertedColor[0];
                    }

                    // The result is a plain SC operator, since DeviceGray takes only one numeric
                    // component and no name.
                    input = new PdfSetStrokeColorOperator(args);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                PdfSetFillColorNOperator fillColorOperator = input as PdfSetFillColorNOperator;
                PdfColorSpace colorSpace = this.fillColorSpaces[this.fillColorSpaces.Count - 1];

                // Fill counterpart of the SCN branch: scn under a Pattern space is left as it is.
                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.ConvertToBaseColor(fillColorOperator.ColorComponents, 0, this.convertedColor, 0);

                    double[] args = new double[1];
                    if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        args[0] = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                    }
                    else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0, g = 0, b = 0;
                        PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                        args[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        args[0] = this.convertedColor[0];
                    }

                    input = new PdfSetFillColorOperator(args);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                PdfSetCmykStrokeOperator strokeCmykOperator = input as PdfSetCmykStrokeOperator;
                // The K operands are copied into an array for ConvertCmykToRgb, weighted to gray
                // and emitted as G.
                double[] cmyk = new double[4] { strokeCmykOperator.C, strokeCmykOperator.M, strokeCmykOperator.Y, strokeCmykOperator.K };
                double r = 0, g = 0, b = 0;
                PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);
                double gray = (0.21 * r) + (0.72 * g) + (0.07 * b);
                input = new PdfSetGrayStrokeOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                PdfSetCmykFillOperator fillCmykOperator = input as PdfSetCmykFillOperator;
                // The k operator becomes g in the same way.
                double[] cmyk = new double[4] { fillCmykOperator.C, fillCmykOperator.M, fillCmykOperator.Y, fillCmykOperator.K };
                double r = 0, g = 0, b = 0;
                PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);
                double gray = (0.21 * r) + (0.72 * g) + (0.07 * b);
                input = new PdfSetGrayFillOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                PdfSetRgbStrokeOperator strokeRgbOperator = input as PdfSetRgbStrokeOperator;
                // RG is replaced by G. For example, (1, 0, 0) becomes 0.21 and (0, 1, 0) becomes
                // 0.72.
                double gray = (0.21 * strokeRgbOperator.R) + (0.72 * strokeRgbOperator.G) + (0.07 * strokeRgbOperator.B);
                input = new PdfSetGrayStrokeOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                PdfSetRgbFillOperator fillRgbOperator = input as PdfSetRgbFillOperator;
                // The rg operator becomes g using the same weights.
                double gray = (0.21 * fillRgbOperator.R) + (0.72 * fillRgbOperator.G) + (0.07 * fillRgbOperator.B);
                input = new PdfSetGrayFillOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                PdfBeginImageDataOperator beginImageDataOperator = input as PdfBeginImageDataOperator;
                // Inline images whose space cannot be built, images already in a Gray space and
                // images with no data are left as they are.
                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
                if (colorSpace != null)
                {
                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (beginImageDataOperator.ImageData != null)
                        {
                            // A temporary stream carries the inline dictionary entries and the raw
                            // bytes, so the inline image goes through the same decode path as an
                            // XObject.
                            PdfCosStream imageStream = new PdfCosStream(beginImageDataOperator.ImageDictionary.EntryDictionary);
                            imageStream.InternalStream = new PdfBlockStream();
                            imageStream.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);

                            // With compress false the gray bytes stay unencoded, which is why
                            // Filter and DecodeParms are cleared below.
                            PdfCosStream graySTream = this.ConvertImageToGray(imageStream, colorSpace, false);
                            PdfBlockStream block = graySTream.DecodedStream as PdfBlockStream;
                            beginImageDataOperator.ImageData = block.ToArray();
                            beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = graySTream[PdfNames.ColorSpace];
                            // The bytes are decoded, so no filter applies, and the depth follows
                            // the rewritten data.
                            beginImageDataOperator.ImageDictionary[PdfNames.Filter] = null;
                            beginImageDataOperator.ImageDictionary[PdfNames.DecodeParms] = null;
                            beginImageDataOperator.ImageDictionary[PdfNames.BitsPerComponent] = graySTream[PdfNames.BitsPerComponent];
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only image XObject operators succeed in this cast; any other Do passes on
                // unchanged.
                PdfDisplayImageXObjectOperator displayOperator = input as PdfDisplayImageXObjectOperator;
                if (displayOperator != null)
                {
                    PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjects != null)
                        {
                            // The image is found by name in the container's own Resources/XObject.
                            // If a level is missing or the entry is not a stream, the operator is
                            // left as it is.
                            PdfCosStream imageXObjectStream = xObjects[displayOperator.ImageID] as PdfCosStream;
                            if (imageXObjectStream != null)
                            {
                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageXObjectStream[PdfNames.ColorSpace]);

                                if (colorSpace != null)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        PdfCosStream cosStreamGray = this.ConvertImageToGray(imageXObjectStream, colorSpace, true);
                                        // The result is written back under the same name, so the
                                        // Do operator itself is not changed. A later Do of the
                                        // same name in this container finds the DeviceGray entry
                                        // and skips conversion.
                                        xObjects[displayOperator.ImageID] = cosStreamGray;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every branch reaches this line, so each input yields exactly one output operator,
            // possibly a replacement.
            output.Add(input);
        }

        /// <summary>
        /// Performs cleaning-up after transformation is completed.
        /// </summary>
        protected override void CleanUp()
        {
        }

        /// <summary>
        /// Indexed images keep their index data and only the palette in the color space object
        /// changes, so the input stream is returned. Other spaces are decoded and rebuilt as a new
        /// stream.
        /// </summary>
        private PdfCosStream ConvertImageToGray(PdfCosStream stream, PdfColorSpace colorSpace, bool compress)
        {
            if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexed = colorSpace as PdfIndexedColorSpace;
                // If the base space is already gray, the indexed space is left untouched.
                if (indexed.BaseColorSpace.SplitColorSpaceType != PdfColorSpaceType.Gray)
                {
                    indexed.Init();
                    byte[] table = indexed.RgbColorTable;
                    // The table is read as three bytes per entry. Integer division drops any
                    // trailing partial entry.
                    int count = table.Length / 3;
                    byte[] gray = new byte[count];
                    for (int i = 0; i < count; i++)
                    {
                        // An entry of (0, 128, 255) gives 0 + 92.16 + 17.85 = 110.01, plus 0.5 for
                        // rounding, so the gray byte is 110.
                        gray[i] = (byte)((0.21 * table[3 * i]) + (0.72 * table[(3 * i) + 1]) + (0.07 * table[(3 * i) + 2]) + 0.5);
                    }

                    // Swapping the base space and the table means the existing indices now select
                    // gray levels.
                    indexed.BaseColorSpace = new PdfGrayColorSpace();
                    indexed.ColorTable = gray;
                }
            }
            else
            {
                PdfVisualImage buf = PdfImageDecoder.Decode(stream, true);
                // The decoded samples are rewritten as a new DeviceGray stream, which replaces the
                // reference returned to the caller.
                stream = this.ConvertVisualImageToGray(buf, compress);
            }

            return stream;
        }

        /// <summary>
        /// Reads the decoded image row by row and writes one gray byte per pixel. The result is
        /// always 8 bits per component, in a new dictionary that holds only the entries set at the
        /// end.
        /// </summary>
        private PdfCosStream ConvertVisualImageToGray(PdfVisualImage image, bool compress)
        {
            PdfBlockStream grayData = new PdfBlockStream();
            int h, w, j;
            int colorComponents = image.ColorSpace.ColorComponentCount;
            int width = image.Width;
            int height = image.Height;
            // RGB images take the weighted sum directly and skip ConvertToBaseColor.
            bool isRgb = image.ColorSpace.Type == PdfColorSpaceType.Rgb;
            // 8-bit samples are read byte by byte. Other depths are unpacked from rows padded to a
            // whole byte and written as 8-bit gray as well.
            if (image.BitsPerComponent == 8)
            {
                double[] cache = new double[colorComponents];
                double r = 0, g = 0, b = 0, grayLevel = 0;
                // An 8-bit row holds width times the component count bytes, with no padding.
                byte[] buf = new byte[image.Width * colorComponents];

                for (h = 0; h < height; h++)
                {
                    // Each row is read whole into buf before its pixels are processed.
                    image.ImageStream.Read(buf, 0, buf.Length);
                    for (w = 0; w < width; w++)
                    {
                        if (isRgb)
                        {
                            // The RGB path works on 0–255 values directly. For example, (255, 0,
                            // 0) gives 53.55, plus 0.5, so the byte is 54.
                            grayLevel = 0.21 * buf[w * 3] + 0.72 * buf[(w * 3) + 1] + 0.07 * buf[(w * 3) + 2];
                            grayData.WriteByte((byte)(grayLevel + 0.5));
                        }
                        else
                        {
                            for (j = 0; j < colorComponents; j++)
                            {
                                // Other spaces are scaled to 0–1, the range the color operator
                                // branches pass to ConvertToBaseColor.
                                cache[j] = (double)buf[(w * colorComponents) + j] / 255;
                            }

                            image.ColorSpace.ConvertToBaseColor(cache, 0, this.convertedColor, 0);

                            if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                            {
                                grayLevel = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                            }
                            else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                            {
                                PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                                grayLevel = 0.21 * r + 0.72 * g + 0.07 * b;
                            }
                            else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                            {
                                grayLevel = this.convertedColor[0];
                            }

                            // The result is scaled back to 0–255 and rounded, so 0.372 becomes
                            // 94.86 + 0.5, giving 95.
                            grayData.WriteByte((byte)((grayLevel * 255) + 0.5));
                        }
                    }
                }
            }
            else
            {
                int bitsPerComponent = image.BitsPerComponent;
                // This is the largest sample value: 15 for 4 bits, so a sample of 12 becomes 0.8.
                // For 16 bits it is 65535.
                double maxValue = (1 << bitsPerComponent) - 1;
                double[] cache = new double[colorComponents];
                double r = 0, g = 0, b = 0, grayLevel = 0;
                // Rows are padded to a whole byte. For example, 5 pixels with 3 components at 4
                // bits is 60 bits, stored in 8 bytes.
                byte[] buf = new byte[((width * colorComponents * bitsPerComponent) + 7) / 8];

                for (h = 0; h < height; h++)
                {
                    image.ImageStream.Read(buf, 0, buf.Length);
                    for (w = 0; w < width; w++)
                    {
                        for (j = 0; j < colorComponents; j++)
                        {
                            // Samples are counted across the row, with a pixel's components next
                            // to each other.
                            cache[j] = ReadSample(buf, (w * colorComponents) + j, bitsPerComponent) / maxValue;
                        }

                        if (isRgb)
                        {
                            // Unlike the 8-bit path, RGB here weights values that are already
                            // scaled to 0–1.
                            grayLevel = 0.21 * cache[0] + 0.72 * cache[1] + 0.07 * cache[2];
                        }
                        else
                        {
                            image.ColorSpace.ConvertToBaseColor(cache, 0, this.convertedColor, 0);

                            if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Rgb)
                            {
                                grayLevel = 0.21 * this.convertedColor[0] + 0.72 * this.convertedColor[1] + 0.07 * this.convertedColor[2];
                            }
                            else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Cmyk)
                            {
                                PdfColorUtility.ConvertCmykToRgb(this.convertedColor, 0, ref r, ref g, ref b);
                                grayLevel = 0.21 * r + 0.72 * g + 0.07 * b;
                            }
                            else if (image.ColorSpace.SplitColorSpaceType == PdfColorSpaceType.Gray)
                            {
                                grayLevel = this.convertedColor[0];
                            }
                        }

                        // Every input depth is written as one 8-bit gray sample per pixel.
                        grayData.WriteByte((byte)((grayLevel * 255) + 0.5));
                    }
                }
            }

            // The stream is rewound so that FlateEncode, or a caller reading the data, starts at
            // the first byte.
            grayData.Position = 0;

            PdfCosStream gray = new PdfCosStream();
            gray[PdfNames.Type] = PdfNames.XObject;
            gray[PdfNames.Subtype] = PdfNames.Image;
            gray[PdfNames.Width] = new PdfCosNumber(image.Width);
            gray[PdfNames.Height] = new PdfCosNumber(image.Height);
            gray[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            gray[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // Only XObject output is Flate-encoded. Inline output stays raw because the inline
            // image branch copies the bytes as they are.
            if (compress)
            {
                gray[PdfNames.Filter] = PdfNames.FlateDecode;
                gray.InternalStream = StreamFilters.FlateEncode((Stream)grayData);
            }
            else
            {
                gray.InternalStream = grayData;
            }

            return gray;
        }

        /// <summary>
        /// Extracts one sample from a packed row. 16-bit samples are two big-endian bytes, so bytes
        /// 0x01 and 0x00 give 256. Other depths are packed from the most significant bit and must
        /// divide 8, so that no sample crosses a byte.
        /// </summary>
        private static int ReadSample(byte[] row, int index, int bitsPerComponent)
        {
            if (bitsPerComponent == 16)
            {
                return (row[index * 2] << 8) | row[(index * 2) + 1];
            }

            int bitOffset = index * bitsPerComponent;
            // At 4 bits, index 1 has offset 4 and shift 0, which gives the low nibble of byte 0.
            // At 1 bit, index 10 is in byte 1 with shift 5.
            int shift = 8 - (bitOffset % 8) - bitsPerComponent;
            return (row[bitOffset / 8] >> shift) & ((1 << bitsPerComponent) - 1);
        }
    }
}
