/*
 * Maintains a PDF free text annotation. Its text, font, colors and border width are kept in the
 * annotation dictionary (/Contents, /DA, /DR, /C, /BS), and the normal appearance stream is
 * regenerated whenever one of them changes. Each setter writes its entry and then calls
 * BuildNormalAppearance, which does nothing while the rectangle is empty. Otherwise it strokes the
 * border, clips to the inside of it, fills the interior and lays the contents out line by line in
 * the current font. The /DA string is the shared store for font and text color:
 * BuildDefaultAppearance writes it, TextColor parses the color back out, and LoadNormalAppearance
 * parses the font name and size when an existing dictionary is loaded. BorderColor has no storage
 * of its own and goes through TextColor.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the free text annotation.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Backing field for Font. It is set by the Font setter or, for loaded annotations, by
        /// LoadNormalAppearance from the /DR resources. While it is null, BuildNormalAppearance
        /// draws no text.
        /// </summary>
        private PdfFont font;

        /// <summary>
        /// Initializes a new instance of the PdfFreeTextAnnotation class.
        /// </summary>
        public PdfFreeTextAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.FreeText;
            AnnotationDictionary[PdfNames.DA] = new PdfCosString("/Courier 12 Tf 0 0 0 rg");
            // BorderColor is assigned while font is still null, so this /DA write holds only a
            // color. BorderWidth 1 equals the getter's default and writes nothing, so no /BS is
            // added. The Font setter then rewrites /DA with both font and the current color, and
            // adds the font to /DR.
            BorderColor = new PdfRgbColor(0x00, 0x00, 0x00);
            BorderWidth = 1.0d;
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12.0d);
            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// For annotations read from an existing dictionary. Unlike the public constructor it
        /// writes no entries; it recovers Font from /DA and /DR through LoadNormalAppearance and
        /// does not rebuild the appearance.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.FreeText;
            LoadNormalAppearance();
        }

        /// <summary>
        /// Gets or sets the text for the annotation.
        /// </summary>
        public override string Contents
        {
            get
            {
                return base.Contents;
            }
            set
            {
                // An unchanged value skips both the dictionary write and the appearance rebuild.
                // Null clears the /Contents entry.
                if (value != Contents)
                {
                    if (value != null)
                    {
                        AnnotationDictionary[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        AnnotationDictionary[PdfNames.Contents] = null;
                    }

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the interior color for the free text annotation.
        /// </summary>
        /// <remarks>Supported color spaces are Gray, RGB, CMYK.</remarks>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;

                PdfCosArray colorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;

                if (colorArray != null)
                {
                    double[] colorValues = colorArray.ToDoubleArray();

                    // The array length picks the color space: 1 gives gray, 3 RGB and 4 CMYK; any
                    // other length returns null.
                    switch (colorValues.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(colorValues[0]);
                            break;
                        case 3:
                            // RGB components in the range 0 to 1 are scaled to bytes with
                            // rounding, so 0.5 becomes 127.5 + 0.5 = 128.
                            result = new PdfRgbColor((byte)((255.0 * colorValues[0]) + 0.5), (byte)((255.0 * colorValues[1]) + 0.5), (byte)((255.0 * colorValues[2]) + 0.5));
                            break;
                        case 4:
                            result = new PdfCmykColor(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }

                    // The stored array length is what the getter later uses to choose the color
                    // space again.
                    double[] colors = value.ComponentValues;

                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colors);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }

                // Rebuilds on every assignment, even when the value is null or unchanged.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the border color for the free text annotation.
        /// </summary>
        /// <remarks>Supported color spaces are Gray, RGB, CMYK.</remarks>
        public PdfColor BorderColor
        {
            get
            {
                // The border has no color entry of its own; it shares the /DA color with the text,
                // so setting BorderColor also changes TextColor, and the reverse.
                return TextColor;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                }

                TextColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the border width for the free text annotation.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // With no /BS dictionary, or no /W entry in it, the width reads as 1.
                double result = 1.0d;

                PdfCosDictionary borderStyleDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

                if (borderStyleDictionary != null)
                {
                    result = borderStyleDictionary.GetNumberValue("/W", 1.0d);
                }

                return result;
            }
            set
            {
                // Zero is allowed; a zero width draws no border and adds no inset in
                // DrawBorder.
                if (value < 0.0d)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }

                // Because the getter defaults to 1, setting 1 on an annotation without /BS writes
                // nothing and does not rebuild.
                if (value != BorderWidth)
                {
                    PdfCosDictionary borderStyleDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

                    // /BS is created only on the first width that differs from the current one.
                    if (borderStyleDictionary == null)
                    {
                        borderStyleDictionary = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = borderStyleDictionary;

                        borderStyleDictionary[PdfNames.S] = PdfNames.S;
                    }

                    borderStyleDictionary[PdfNames.W] = new PdfCosNumber(value);

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font for the free text annotation.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                // The field is assigned first so that SetDefaultAppearance writes the new font.
                // TextColor is still read from the old /DA, so the color carries over.
                font = value;
                SetDefaultAppearance(font, TextColor);

                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the text color for free text annotation.
        /// </summary>
        /// <remarks>Supported color spaces are Gray, RGB, CMYK.</remarks>
        public PdfColor TextColor
        {
            get
            {
                PdfColor result = null;

                string da = FormFieldLoader.FindDefaultAppearance(AnnotationDictionary);

                if (da != "")
                {
                    // Tokens are split on whitespace only, so the font name keeps its leading
                    // slash and cannot be mistaken for a number.
                    string[] parts = da.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    // Scanning runs from the end, so the last color operator in /DA wins. For
                    // "/Courier 12 Tf 0 0 0 rg", "rg" sits at index 6 and its operands are
                    // parts[3] to parts[5].
                    for (int index = parts.Length - 1; index >= 0; index--)
                    {
                        switch (parts[index])
                        {
                            case "g":
                                double grayChannel = double.Parse(parts[index - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                result = new PdfGrayColor(grayChannel);
                                break;

                            case "rg":
                                double blueChannel = double.Parse(parts[index - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                double greenChannel = double.Parse(parts[index - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                double redChannel = double.Parse(parts[index - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                                result = new PdfRgbColor((byte)((redChannel * 255) + 0.5), (byte)((greenChannel * 255) + 0.5), (byte)((blueChannel * 255) + 0.5));
                                break;

                            case "k":
                                double kChannel = double.Parse(parts[index - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                double yellowChannel = double.Parse(parts[index - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                double magentaChannel = double.Parse(parts[index - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                double cyanChannel = double.Parse(parts[index - 4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                                result = new PdfCmykColor(cyanChannel, magentaChannel, yellowChannel, kChannel);
                                break;

                            // sc carries no color space, so the space is inferred from the number
                            // of numeric tokens just before it, stopping at the first non-number.
                            // "/F1 10 Tf 0.2 0.4 0.6 sc" stops at Tf and yields three values,
                            // which gives RGB.
                            case "sc":

                                // In PDF, there is no specific operator indicating which color space is selected.
                                // So we need to properly detect default colorspace(Gray, RGB, CMYK).
                                List<double> colorValues = new List<double>();

                                int colorIndex = index - 1;

                                while (colorIndex >= 0)
                                {
                                    double tmp = 0;

                                    if (!double.TryParse(parts[colorIndex], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tmp))
                                    {
                                        break;
                                    }

                                    colorValues.Insert(0, tmp);
                                    colorIndex--;
                                }

                                // A count other than 1, 3 or 4 leaves result null, and scanning
                                // then continues to earlier tokens.
                                switch (colorValues.Count)
                                {
                                    case 1:
                                        result = new PdfGrayColor(colorValues[0]);
                                        break;

                                    case 3:
                                        result = new PdfRgbColor((byte)((colorValues[0] * 255) + 0.5), (byte)((colorValues[1] * 255) + 0.5), (byte)((colorValues[2] * 255) + 0.5));
                                        break;

                                    case 4:
                                        result = new PdfCmykColor(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                                        break;
                                }

                                break;
                        }

                        // Stops at the first recognised color operator, counting back from the
                        // end.
                        if (result != null)
                        {
                            break;
                        }
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
                    }
                }

                // With a null value the new /DA holds only the font part. TextColor then reads
                // null, and so does BorderColor, so DrawBorder draws no border.
                SetDefaultAppearance(font, value);
                BuildNormalAppearance();
            }
        }

        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }
            set
            {
                // The appearance size and matrix depend on the rectangle, so every change rebuilds
                // it.
                base.StandardRectangle = value;
                BuildNormalAppearance();
            }
        }

        internal override void LoadNormalAppearance()
        {
            // The base loading runs first; the font is then recovered here because it is not kept
            // anywhere else.
            base.LoadNormalAppearance();

            string fontName = "";
            double fontSize = 0.0d;

            string da = FormFieldLoader.FindDefaultAppearance(AnnotationDictionary);

            if (da != "")
            {
                // '/' is also a separator, so "/Helv 12 Tf" yields "Helv", "12", "Tf", and the
                // slash is put back below.
                string[] parts = da.Split(new char[] { ' ', '/', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                // The loop has no break. When /DA holds several Tf operators, the values from the
                // first one in the string are kept, because that one is visited last.
                for (int index = parts.Length - 1; index >= 0; index--)
                {
                    if (parts[index] == "Tf")
                    {
                        if (index - 2 >= 0)
                        {
                            fontName = "/" + parts[index - 2];
                        }

                        // If the size token does not parse, TryParse sets fontSize to 0.
                        double.TryParse(parts[index - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            if (fontName != "")
            {
                PdfCosDictionary fontDictionaryContainer = FormFieldLoader.FindFontResource(AnnotationDictionary, fontName);

                if (fontDictionaryContainer != null)
                {
                    // The font is rebuilt only when DR holds an entry for that name. Otherwise
                    // Font stays null, and BuildNormalAppearance then draws only the border and fill.
                    font = PdfFont.FromDictionary(fontDictionaryContainer);

                    if (font != null)
                    {
                        // The size is kept only in /DA, not in the font dictionary, so it is
                        // applied to the rebuilt font here.
                        font.Size = fontSize;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites /DA from the given font and color. When a font is given, it also makes sure /DR
        /// names that font, so a reader can resolve the Tf operand.
        /// </summary>
        private void SetDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            string da = BuildDefaultAppearance(font, textColor);

            AnnotationDictionary[PdfNames.DA] = new PdfCosString(da);

            if (font != null)
            {
                PdfCosDictionary resourcesDictionary = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;

                if (resourcesDictionary == null)
                {
                    resourcesDictionary = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.DR] = resourcesDictionary;
                }

                // This replaces the whole /DR font dictionary with a new one that holds only this
                // font, so any other font entries are dropped.
                PdfCosDictionary fontDictionaryContainer = new PdfCosDictionary();
                fontDictionaryContainer[font.BaseFontName] = font.FontDictionary;
                resourcesDictionary[PdfNames.Font] = fontDictionaryContainer;
            }
        }

        /// <summary>
        /// Returns the font operator followed by the color operator, each with a trailing space.
        /// Numbers have up to six decimals in invariant culture; for example, size 12 and RGB
        /// components 0, 0.5 and 1 end in "12 Tf 0 0.5 1 rg ". If both arguments are null the
        /// result is an empty string; a component count other than 1, 3 or 4 adds no color.
        /// </summary>
        private string BuildDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            string fontPart = "";

            if (font != null)
            {
                fontPart = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", font.BaseFontName, font.Size);
            }

            string colorPart = "";

            if (textColor != null)
            {
                double[] colorComponents = textColor.ComponentValues;

                switch (colorComponents.Length)
                {
                    case 1:
                        colorPart = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} g ", colorComponents[0]);
                        break;

                    case 3:
                        colorPart = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", colorComponents[0], colorComponents[1], colorComponents[2]);
                        break;

                    case 4:
                        colorPart = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                        break;
                }
            }

            return fontPart + colorPart;
        }

        internal override void BuildNormalAppearance()
        {
            // An empty rectangle has nothing to draw, so the existing appearance is left as it is.
            if (StandardRectangle.IsEmpty)
            {
                return;
            }

            PdfStandardRectangle rect = StandardRectangle;
            int rotation = Rotation;

            double width = rect.Width;
            double height = rect.Height;

            // For quarter-turn rotations the box is drawn with width and height swapped. The
            // matrix from BuildFitMatrix then turns it back onto the page.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:

                    double tmp = width;
                    width = height;
                    height = tmp;
                    break;
            }

            // A fresh appearance is created on every build, so no earlier content or state is
            // carried over.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.ClearContent();

            // BuildFitMatrix maps the unrotated box onto the annotation rectangle.
            PdfCosArray matrix = BuildFitMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            PdfCosDictionary resourcesDictionary = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourcesDictionary == null)
            {
                resourcesDictionary = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
            }

            // The procedure set array is rebuilt on every call and replaces any earlier one.
            PdfCosArray procedureSetArray = new PdfCosArray();
            procedureSetArray.Add(PdfNames.PDF);
            procedureSetArray.Add(PdfNames.Text);
            procedureSetArray.Add(PdfNames.ImageC);
            procedureSetArray.Add(PdfNames.ImageB);
            procedureSetArray.Add(PdfNames.ImageI);
            resourcesDictionary[PdfNames.ProcSet] = procedureSetArray;

            // Only opacities in the range 0 up to, but not including, 1 add a graphics state. Its
            // operator is written before everything else, so it applies to the border, the fill
            // and the text.
            if (this.Opacity < 1.0 && this.Opacity >= 0.0)
            {
                PdfCosDictionaryContainer opacityDictionary = new PdfCosDictionaryContainer();
                opacityDictionary[PdfNames.Type] = PdfNames.ExtGState;
                opacityDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                opacityDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary opacityContainer = new PdfCosDictionary();
                opacityContainer["/Opacity"] = opacityDictionary;

                resourcesDictionary[PdfNames.ExtGState] = opacityContainer;

                PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Opacity gs\r\n");
            }

            // The border is stroked before the clip is set, so the clip does not cut it. The
            // returned insets are in the order left, top, right, bottom.
            var borders = DrawBorder(appearance);

            // Clips to the inside of the border. For a 200 by 100 box with width 1 the clip is (1,
            // 1, 198, 98), so the later fill and text stay inside the stroke.
            ContentOperatorWriter.DrawRotatedRectangle(appearance.Graphics.ContentStream.InternalStream, borders[0], borders[1], width - borders[0] - borders[2], height - borders[1] - borders[3], 0);
            ContentOperatorWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

            PdfColor interiorColor = this.InteriorColor;

            if (interiorColor != null)
            {
                FillBackground(appearance, interiorColor);
            }

            // Without a font only the border and fill are written, and the stream is closed.
            if (Font == null)
            {
                appearance.Graphics.CompressAndClose();
                return;
            }

            // /DR and /DA are rewritten on every build to match Font. TextColor is read before /DA
            // is replaced, so the color carries over.
            PdfCosDictionary defaultResourceDictionary = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;

            if (defaultResourceDictionary == null)
            {
                defaultResourceDictionary = new PdfCosDictionary();
                AnnotationDictionary[PdfNames.DR] = defaultResourceDictionary;
            }

            PdfCosDictionary fontContainer = new PdfCosDictionary();
            defaultResourceDictionary[PdfNames.Font] = fontContainer;
            fontContainer[Font.BaseFontName] = Font.FontDictionary;

            string da = BuildDefaultAppearance(Font, TextColor);
            AnnotationDictionary[PdfNames.DA] = new PdfCosString(da);

            string contents = Contents;

            // SelectFontForText may return a different font instance for these contents.
            // RecordUsedText is called only on such a substitute.
            PdfFont normalizedTextFontInstance = FormFieldLoader.SelectFontForText(Font, contents, null);

            if (normalizedTextFontInstance != Font)
            {
                normalizedTextFontInstance.RecordUsedText(contents);
            }

            PdfCosDictionary appearanceFontContainer = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;

            if (appearanceFontContainer == null)
            {
                appearanceFontContainer = new PdfCosDictionary();
                resourcesDictionary[PdfNames.Font] = appearanceFontContainer;
            }

            // The selected font is registered in the appearance stream's own resources under its
            // BaseFontName, the same name the Tf operator written below uses.
            appearanceFontContainer[normalizedTextFontInstance.BaseFontName] = normalizedTextFontInstance.FontDictionary;

            // The text object is wrapped in /Tx marked content.
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

            string fontPart = BuildDefaultAppearance(normalizedTextFontInstance, TextColor);

            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, fontPart);
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");

            List<string> lines = null;
            double topStart = 0.0d;

            // The float literal widens to about 1.2000000477 as a double, which in practice is 1.2
            // times the font size per line.
            double lineSpacing = 1.2f;

            PdfStringLayoutOptions stringOptions = new PdfStringLayoutOptions();
            // The wrap width leaves the left text offset and the right border: a 200 wide box with
            // border 1 gives 200 − 2 − 1 = 197.
            stringOptions.Width = width - Math.Max(borders[0] * 2.0, 2.0) - borders[2];

            lines = TextLayoutHelper.BreakLines(contents, normalizedTextFontInstance, stringOptions);
            // The first baseline sits 2 units plus one line height below the top: height 100 and
            // size 12 give 100 − 2 − 14.4 = 83.6. If that is negative, 1 is used instead.
            topStart = height - 2 - (normalizedTextFontInstance.Size * lineSpacing);

            if (topStart < 0)
            {
                topStart = 1.0d;
            }

            double offsetTop = topStart;
            double offsetLeft = borders[0] * 2.0;

            double maxY = 0.0;

            // Td moves relative to the start of the previous line, so each step carries only the
            // change from that line.
            for (int index = 0; index < lines.Count; index++)
            {
                offsetLeft = Math.Max(borders[0] * 2.0, 2.0);

                // maxY holds the previous line's x, so only the first line moves right. With
                // border 1 and size 12 the operands are "2 83.6", then "0 -14.4" for each
                // following line.
                PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, offsetLeft - maxY, offsetTop);
                PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");

                // Line breaks left at the end of a line by BreakLines are trimmed, so they are not
                // encoded as glyphs.
                byte[] lineBuffer = normalizedTextFontInstance.EncodeText(lines[index].TrimEnd(new char[] { '\r', '\n' }));
                // The encoded bytes are written raw, directly before Tj, so EncodeText's output
                // serves as the complete string operand.
                appearance.Graphics.ContentStream.InternalStream.Write(lineBuffer, 0, lineBuffer.Length);

                PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

                maxY = offsetLeft;
                offsetTop = -normalizedTextFontInstance.Size * lineSpacing;
            }

            // Closes the text object and the marked content opened above, before the stream is
            // compressed.
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");

            appearance.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Returns the insets as left, top, right and bottom. All four equal borderWidth when a
        /// stroke is drawn; without a color or with a width of zero they are all 0.
        /// </summary>
        private double[] DrawBorder(PdfAnnotationAppearance appearance, bool isDown = false)
        {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;

            double leftBorder = 0.0d;
            double bottomBorder = 0.0d;
            double rightBorder = 0.0d;
            double topBorder = 0.0d;

            if (borderColor != null && borderWidth > 0.0d)
            {
                double width = appearance.Width;
                double height = appearance.Height;

                // The path is inset by half the line width so the stroke lies inside the box.
                // Width 2 puts the corners at (1, 1) and (w − 1, h − 1), and the ink covers 0 to 2
                // on each side.
                ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, borderWidth / 2, borderWidth / 2);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - (borderWidth / 2), borderWidth / 2);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - (borderWidth / 2), height - (borderWidth / 2));
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, borderWidth / 2, height - (borderWidth / 2));
                ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

                ContentOperatorWriter.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace.FamilyName);

                // GetComponents fills the shared doubleBuffer and returns how many of its entries
                // are used.
                int colorComponentsLength = borderColor.GetComponents(doubleBuffer);

                ContentOperatorWriter.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, colorComponentsLength);

                ContentOperatorWriter.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, borderWidth);
                ContentOperatorWriter.StrokePath(appearance.Graphics.ContentStream.InternalStream);

                topBorder = rightBorder = bottomBorder = leftBorder = borderWidth;
            }

            return new double[] { leftBorder, topBorder, rightBorder, bottomBorder };
        }

        /// <summary>
        /// Fills the whole box. Because BuildNormalAppearance sets the clip first, only the part
        /// inside the border is painted.
        /// </summary>
        private void FillBackground(PdfAnnotationAppearance appearance, PdfColor color)
        {
            double width = appearance.Width;
            double height = appearance.Height;

            ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, 0);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, height);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, height);
            ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

            ContentOperatorWriter.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace.FamilyName);

            // The same shared buffer is filled here; only the returned count of entries is passed
            // on to SetFillColor.
            int colorComponentsLength = color.GetComponents(doubleBuffer);

            ContentOperatorWriter.SetFillColor(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace, doubleBuffer, 0, colorComponentsLength);
            ContentOperatorWriter.FillPath(appearance.Graphics.ContentStream.InternalStream);
        }
    }
}
