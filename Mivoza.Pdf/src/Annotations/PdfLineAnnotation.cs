/*
 * Implements a line annotation that keeps its geometry and style in the COS annotation dictionary:
 * L holds the two endpoints, C the line color, IC the interior color, BS the width and LE the two
 * end symbols. Every property reads that dictionary on each get, so nothing is cached. Each setter
 * writes the dictionary and then calls BuildNormalAppearance, which regenerates a Flate-compressed
 * Form XObject from the stored values and installs it as the normal appearance. The point setters
 * also rebuild Rect as the line's bounding box padded by five line widths, and they need the
 * annotation to be on a page first.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the class implements the line annotation of the PDF specification.
    /// Line annotations display a single straight line between two points, which includes start and end symbols.
    /// </summary>
    public class PdfLineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the PdfLineAnnotation class.
        /// </summary>
        public PdfLineAnnotation()
        {
            // A new annotation starts as a red line from (0,0) to (1,1) with a one-unit Rect.
            // BuildNormalAppearance then runs once, so an AP entry exists before any property is
            // set.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Line;
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] {1, 0, 0});
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {0, 0, 1, 1});
            AnnotationDictionary[PdfNames.L] = new PdfCosArray(new double[] {0, 0, 1, 1});
            annotationType = PdfAnnotationType.Line;
            BuildNormalAppearance();
        }

        /// <summary>
        /// Wraps a dictionary that already exists and does not rebuild the appearance, so any AP
        /// stream already in it is kept until a setter runs.
        /// </summary>
        internal PdfLineAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            annotationType = PdfAnnotationType.Line;
        }

        /// <summary>
        /// Gets or sets a PdfColor that represents the color that is used to fill the area of annotation.
        /// If this color is null an annotation is shown in transparent color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                // IC is optional. When it is absent or is not an array, the getter returns null,
                // which means no fill.
                PdfCosArray colorArray = AnnotationDictionary[PdfNames.IC] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] colorComponents = colorArray.ToDoubleArray();
                    // The array length selects the color space: 1 is gray, 3 is RGB and 4 is CMYK.
                    // Any other length, including an empty array, returns null.
                    switch (colorComponents.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            // RGB components in 0..1 are scaled to bytes with round-half-up. For
                            // example, 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.5, which
                            // truncates to 255.
                            color = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                // The appearance is regenerated only when the new value differs from the color the
                // getter builds from IC.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                            value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                            value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        // Stores the color's component values directly, so the array length
                        // matches one of the cases the getter decodes.
                        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(value.ComponentValues);
                    }
                    else
                    {
                        // Setting null assigns a null entry for IC. After that the getter returns
                        // null and the appearance has no fill color.
                        AnnotationDictionary[PdfNames.IC] = null;
                    }
                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfColor object that represents of the color of the line that annotations draws.
        /// </summary>
        public PdfColor LineColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray colorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] colorComponents = colorArray.ToDoubleArray();
                    switch (colorComponents.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                // Unlike InteriorColor, this setter has no equality check, so every assignment
                // rebuilds the appearance.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("LineColor", "LineColor must be Gray, RGB or CMYK.");
                    }
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(value.ComponentValues);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }
                // A null LineColor still rebuilds the appearance. BuildNormalAppearance then skips
                // the stroke color, and the line is not stroked.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets a double value that represents the line width that is used to draw annotation.
        /// </summary>
        public double LineWidth
        {
            get
            {
                // With no BS dictionary, or no W entry inside it, the width defaults to 1.
                double borderWidth = 1;
                PdfCosDictionary borderMap = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (borderMap != null)
                {
                    borderWidth = borderMap.GetNumberValue("/W", 1);
                }
                return borderWidth;
            }
            set
            {
                // Zero is accepted. A width of 0 makes BuildNormalAppearance omit both the stroke
                // color and the w operator.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                if (value != LineWidth)
                {
                    PdfCosDictionary borderMap = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    // A missing border style dictionary is created and attached here, with its S
                    // entry set, before the width is written into it.
                    if (borderMap == null)
                    {
                        borderMap = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = borderMap;
                        borderMap[PdfNames.S] = PdfNames.S;
                    }
                    borderMap[PdfNames.W] = new PdfCosNumber(value);
                    // Rect is recomputed only when L holds exactly four numbers. Otherwise only
                    // the width changes.
                    PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
                    if (line != null && line.Length == 4)
                    {
                        double x1 = line.GetElementAsNumber(0);
                        double y1 = line.GetElementAsNumber(1);
                        double x2 = line.GetElementAsNumber(2);
                        double y2 = line.GetElementAsNumber(3);
                        // This reads LineWidth after the BS entry has been written, so the padding
                        // is computed from the value now stored. For example, with L = [10 20 110
                        // 70] and width 2, Rect becomes [0 10 120 80].
                        double oldWidth = LineWidth;
                        AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(x1, x2) - 5 * oldWidth,
                                                                Math.Min(y1, y2) - 5 * oldWidth,
                                                                Math.Max(x1, x2) + 5 * oldWidth,
                                                                Math.Max(y1, y2) + 5 * oldWidth});
                    }
                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfLineEndSymbol that designates the line symbol of the start point.
        /// </summary>
        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                // Only the first element of the LE array is used for the start symbol. If there is
                // no LE array, the result is None.
                PdfCosArray endStyle = AnnotationDictionary.GetKeyValueAsArray("/LE", null) as PdfCosArray;
                if (endStyle != null)
                {
                    PdfCosName style = endStyle[0] as PdfCosName;
                    // Names other than the four listed leave the result at None.
                    switch (style.Value)
                    {
                        case "/None":
                            symbol = PdfLineEndSymbol.None;
                            break;
                        case "/Circle":
                            symbol = PdfLineEndSymbol.Circle;
                            break;
                        case "/ClosedArrow":
                            symbol = PdfLineEndSymbol.ClosedArrow;
                            break;
                        case "/OpenArrow":
                            symbol = PdfLineEndSymbol.OpenArrow;
                            break;
                    }
                }
                return symbol;
            }
            set
            {
                if (value != StartLineSymbol)
                {
                    PdfCosArray style = AnnotationDictionary[PdfNames.LE] as PdfCosArray;
                    if (style == null)
                    {
                        // When LE is missing, it is created with both ends set to /None, so
                        // setting only one end leaves the other as None.
                        style = new PdfCosArray();
                        style.Add(new PdfCosName("/None"));
                        style.Add(new PdfCosName("/None"));
                        AnnotationDictionary[PdfNames.LE] = style;
                    }
                    // The enum member's name becomes the PDF name; for example, ClosedArrow is
                    // written as /ClosedArrow, which is one of the names the getter maps back.
                    style[0] = new PdfCosName("/" + value);
                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfLineEndSymbol that designates the line symbol of the end point.
        /// </summary>
        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                PdfCosArray endStyle = AnnotationDictionary.GetKeyValueAsArray("/LE", null) as PdfCosArray;
                if (endStyle != null)
                {
                    PdfCosName style = endStyle[1] as PdfCosName;
                    switch (style.Value)
                    {
                        case "/None":
                            symbol = PdfLineEndSymbol.None;
                            break;
                        case "/Circle":
                            symbol = PdfLineEndSymbol.Circle;
                            break;
                        case "/ClosedArrow":
                            symbol = PdfLineEndSymbol.ClosedArrow;
                            break;
                        case "/OpenArrow":
                            symbol = PdfLineEndSymbol.OpenArrow;
                            break;
                    }
                }
                return symbol;
            }
            set
            {
                if (value != EndLineSymbol)
                {
                    PdfCosArray endStyle = AnnotationDictionary[PdfNames.LE] as PdfCosArray;
                    if (endStyle == null)
                    {
                        endStyle = new PdfCosArray();
                        endStyle.Add(new PdfCosName("/None"));
                        endStyle.Add(new PdfCosName("/None"));
                        AnnotationDictionary[PdfNames.LE] = endStyle;
                    }
                    // Writes only the second LE slot, so the start symbol in slot 0 is left
                    // unchanged.
                    endStyle[1] = new PdfCosName("/" + value);
                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets a PdfVisualRectangle value that represents the rectangle that the annotation occupies on a page.
        /// This property is not used by the PdfLineAnnotation instance. Use the StartPoint and EndPoint properties to set rectangle for the line annotation.
        /// </summary>
        /// <exception cref=" System.InvalidOperationException">
        /// Thrown  when trying to set VisualRectangle of the PdfLineAnnotation.
        /// </exception>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                // Rect is derived from L and the line width by the point and width setters.
                // Assigning it directly is therefore rejected in every case.
                throw new InvalidOperationException("VisualRectangle property cannot be set for line annotations, use the StartPoint / EndPoint properties instead.");
            }
        }

        /// <summary>
        /// Gets or sets a PdfPoint that specifies the start point of the line.
        /// </summary>
        public PdfPoint StartPoint
        {
            get
            {
                PdfPoint point = null;
                PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
                if (line != null && line.Length == 4)
                {
                    point = new PdfPoint();
                    point.X = line.GetElementAsNumber(0);
                    point.Y = line.GetElementAsNumber(1);
                    // L is stored in the page's user space. When a page is attached, the point is
                    // converted with PageCoordinateHelper before it is returned; with no page, the
                    // raw L values come back.
                    if (Page != null)
                    {
                        point = PageCoordinateHelper.UserToUnnormalizedUser(point, Page);
                    }
                }
                return point;
            }
            set
            {
                // The page is needed to convert the point back into the stored coordinate space,
                // so this check comes before any change to L.
                if (Page == null)
                {
                    throw new ArgumentException("The annotation must be added to a page before setting the StartPoint property.");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("StartPoint");
                }
                PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
                if (line == null || line.Length != 4)
                {
                    line = new PdfCosArray();
                    line.Add(new PdfCosNumber(0));
                    line.Add(new PdfCosNumber(0));
                    line.Add(new PdfCosNumber(1));
                    line.Add(new PdfCosNumber(1));
                    AnnotationDictionary[PdfNames.L] = line;
                }
                // Converts with the inverse of the getter's mapping, so a point that is read and
                // then written back keeps its stored value.
                value = PageCoordinateHelper.UnnormalizedUserToUser(value, Page);
                line[0] = new PdfCosNumber(value.X);
                line[1] = new PdfCosNumber(value.Y);
                double oldX = line.GetElementAsNumber(2);
                double oldY = line.GetElementAsNumber(3);
                double width = LineWidth;
                // Rect is the bounding box of the new start point and the stored end point, padded
                // on every side by five line widths. For example, with start (10,20), end (110,70)
                // and width 1, Rect is [5 15 115 75].
                AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(value.X, oldX) - 5 * width,
                                                                     Math.Min(value.Y, oldY) - 5 * width,
                                                                     Math.Max(value.X, oldX) + 5 * width,
                                                                     Math.Max(value.Y, oldY) + 5 * width});
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets a PdfPoint that specifies the end point of the line.
        /// </summary>
        public PdfPoint EndPoint
        {
            get
            {
                PdfPoint point = null;
                PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
                if (line != null && line.Length == 4)
                {
                    point = new PdfPoint();
                    point.X = line.GetElementAsNumber(2);
                    point.Y = line.GetElementAsNumber(3);
                    if (Page != null)
                    {
                        point = PageCoordinateHelper.UserToUnnormalizedUser(point, Page);
                    }
                }
                return point;
            }
            set
            {
                if (Page == null)
                {
                    throw new ArgumentException("The annotation must be added to a page before setting the StartPoint property.");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("StartPoint");
                }
                // A missing or malformed L is replaced by the default [0 0 1 1] before slots 2 and
                // 3 are overwritten, so the start point falls back to (0,0).
                PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
                if (line == null || line.Length != 4)
                {
                    line = new PdfCosArray();
                    line.Add(new PdfCosNumber(0));
                    line.Add(new PdfCosNumber(0));
                    line.Add(new PdfCosNumber(1));
                    line.Add(new PdfCosNumber(1));
                    AnnotationDictionary[PdfNames.L] = line;
                }
                value = PageCoordinateHelper.UnnormalizedUserToUser(value, Page);
                line[2] = new PdfCosNumber(value.X);
                line[3] = new PdfCosNumber(value.Y);
                double oldX = line.GetElementAsNumber(0);
                double oldY = line.GetElementAsNumber(1);
                double width = LineWidth;
                // This is the same padded bounding box as in StartPoint, now using the stored
                // start point and the new end point.
                AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(value.X, oldX) - 5 * width,
                                                                     Math.Min(value.Y, oldY) - 5 * width,
                                                                     Math.Max(value.X, oldX) + 5 * width,
                                                                     Math.Max(value.Y, oldY) + 5 * width});
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Builds a new Form XObject from the current dictionary state and replaces AP. Any earlier
        /// appearance stream is discarded, and the appearance field is updated to match.
        /// </summary>
        internal override void BuildNormalAppearance()
        {
            PdfCosStream form = new PdfCosStream();
            form[PdfNames.Type] = PdfNames.XObject;
            form[PdfNames.Subtype] = PdfNames.Form;
            form[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSets = new PdfCosArray();
            procSets.Add(PdfNames.PDF);
            PdfCosDictionary resource = new PdfCosDictionary();
            resource[PdfNames.ProcSet] = procSets;
            String opacityCommand = "";
            // Opacity in the range [0,1) adds an ExtGState resource named Opacity, which sets both
            // stroking (CA) and non-stroking (ca) alpha, and invokes it with gs. An opacity of 1
            // or more, or a negative one, writes nothing.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer opacityState = new PdfCosDictionaryContainer();
                opacityState[PdfNames.Type] = PdfNames.ExtGState;
                opacityState[PdfNames.CA] = new PdfCosNumber(Opacity);
                opacityState[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary extendedGraphics = new PdfCosDictionary();
                extendedGraphics["/Opacity"] = opacityState;
                resource[PdfNames.ExtGState] = extendedGraphics;
                opacityCommand = "/Opacity gs\r\n";
            }
            form[PdfNames.Resources] = resource;
            form.InternalStream = new PdfBlockStream();
            PdfTokenWriter.WriteText(form.InternalStream, opacityCommand);
            PdfStandardRectangle rect = StandardRectangle;
            double width = rect.Width;
            double height = rect.Height;
            int rotation = Rotation;
            // For quarter-turn rotations the form's width and height are swapped, and a scaling cm
            // is written. For example, a 200×100 Rect gives width 100 and height 200, so ratiox =
            // 2, ratioy = 0.5 and the operands are 0.5 0 0 2 0 0.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
                double ratiox = rect.Width / width;
                double ratioy = rect.Height / height;
                PdfTokenWriter.WriteNumbers(form.InternalStream, new double[] {ratioy, 0, 0, ratiox});
                PdfTokenWriter.WriteText(form.InternalStream, "0 0 cm\n");
            }
            double[] bbox = new double[] {0, 0, width, height};
            form[PdfNames.BBox] = new PdfCosArray(bbox);
            // BBox starts at the origin, so the line coordinates below are shifted by Rect's
            // lower-left corner to land inside it. The form Matrix is built from that box and the
            // rotation.
            double[] matrix = ContentOperatorWriter.BuildPageRotationMatrix(bbox, rotation);
            form[PdfNames.Matrix] = new PdfCosArray(matrix);
            double lineWidth = LineWidth;
            // paintNum indexes this table as a bit pattern: +2 when a stroke color is set and +1
            // when a fill color is set. So 3 selects B (fill and stroke), 2 selects S, 1 selects
            // f, and 0 writes no painting operator.
            String[] operators = new String[] {"", "f", "S", "B"};
            int paintNum = 0;
            // The stroke color is written only when a color exists and the width is positive, so a
            // zero width leaves the line unstroked even if LineColor is set.
            if (LineColor != null && lineWidth > 0)
            {
                // GetComponents fills the shared doubleBuffer and returns the number of
                // components. That count tells WriteDeviceColor how many values to emit, with true
                // for the line color and false for the interior color.
                int strokeColorOffset = LineColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(form.InternalStream, doubleBuffer, 0, strokeColorOffset, true);
                paintNum = 2;
            }
            if (InteriorColor != null)
            {
                int fillColorOffset = InteriorColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(form.InternalStream, doubleBuffer, 0, fillColorOffset, false);
                paintNum += 1;
            }
            if (lineWidth > 0)
            {
                PdfTokenWriter.WriteNumbers(form.InternalStream, new double[] {lineWidth});
                PdfTokenWriter.WriteText(form.InternalStream, "w\n");
            }
            PdfCosArray line = AnnotationDictionary[PdfNames.L] as PdfCosArray;
            if (line != null && line.Length == 4)
            {
                // Translates the stored L coordinates into form space by subtracting Rect's
                // lower-left corner.
                PdfPoint startPoint = new PdfPoint(line.GetElementAsNumber(0) - rect.LLX, line.GetElementAsNumber(1) - rect.LLY);
                PdfPoint endPoint = new PdfPoint(line.GetElementAsNumber(2) - rect.LLX, line.GetElementAsNumber(3) - rect.LLY);
                // Symbols are drawn before the line so that each can return the point where the
                // line should begin or end. An arrow or circle pulls the line endpoint back to its
                // edge, while None returns the original point.
                PdfPoint start = DrawStartSymbol(form.InternalStream, startPoint, endPoint);
                PdfPoint end = DrawEndSymbol(form.InternalStream, startPoint, endPoint);
                PdfTokenWriter.WriteNumbers(form.InternalStream, new double[] {start.X, start.Y});
                PdfTokenWriter.WriteText(form.InternalStream, "m\n");
                PdfTokenWriter.WriteNumbers(form.InternalStream, new double[] {end.X, end.Y});
                // The symbol helpers only build subpaths, so this single painting operator fills
                // and strokes the symbols and the line together.
                PdfTokenWriter.WriteText(form.InternalStream, "l " + operators[paintNum] + "\n");
            }
            // The content is run through FlateEncode before the stream is marked FlateDecode, so
            // the Filter entry must describe the bytes it produces.
            form.InternalStream = StreamFilters.FlateEncode(form.InternalStream);
            form[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary appearanceMap = new PdfCosDictionary();
            appearanceMap[PdfNames.N] = form;
            // Overwrites any existing AP dictionary with one holding only the normal (N)
            // appearance.
            AnnotationDictionary[PdfNames.AP] = appearanceMap;
            appearance = new PdfAnnotationAppearance(form);
        }

        /// <summary>
        /// Dispatches on StartLineSymbol, passing the start point as the symbol's anchor. It
        /// returns the point where the line should start.
        /// </summary>
        private PdfPoint DrawStartSymbol(Stream output, PdfPoint startPoint, PdfPoint endPoint)
        {
            PdfLineEndSymbol currentcoords = StartLineSymbol;
            PdfPoint point = null;
            switch (currentcoords)
            {
                case PdfLineEndSymbol.None:
                    point = startPoint;
                    break;
                case PdfLineEndSymbol.Circle:
                    point = DrawCircle(output, startPoint, endPoint);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    point = DrawArrow(output, startPoint, endPoint, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    point = DrawArrow(output, startPoint, endPoint, true);
                    break;
            }
            return point;
        }

        /// <summary>
        /// Mirrors DrawStartSymbol with the points swapped, so the end symbol is anchored at the
        /// end point and points toward the start.
        /// </summary>
        private PdfPoint DrawEndSymbol(Stream output, PdfPoint startPoint, PdfPoint endPoint)
        {
            PdfLineEndSymbol currentcoords = EndLineSymbol;
            PdfPoint point = null;
            switch (currentcoords)
            {
                case PdfLineEndSymbol.None:
                    point = endPoint;
                    break;
                case PdfLineEndSymbol.Circle:
                    point = DrawCircle(output, endPoint, startPoint);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    point = DrawArrow(output, endPoint, startPoint, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    point = DrawArrow(output, endPoint, startPoint, true);
                    break;
            }
            return point;
        }

        /// <summary>
        /// Appends an arrowhead subpath at tip, aimed along the line toward otherEnd, without
        /// painting it. It returns the point where the line should connect to the head.
        /// </summary>
        private PdfPoint DrawArrow(Stream output, PdfPoint tip, PdfPoint otherEnd, bool isOpen)
        {
            double lineWidth = LineWidth;
            // The head length is the smaller of one third of the line's length and five line
            // widths, so short lines get proportionally smaller heads.
            double x = Math.Sqrt((tip.X - otherEnd.X) * (tip.X - otherEnd.X) + (tip.Y - otherEnd.Y) * (tip.Y - otherEnd.Y));
            double arrowLength = Math.Min(x / 3, lineWidth * 5);
            // The y difference is reversed, so the cosine and negated sine used below give the
            // unit direction from tip toward otherEnd. The point (x3, y3) lies arrowLength along
            // the line.
            double angle = Math.Atan2(tip.Y - otherEnd.Y, otherEnd.X - tip.X);
            double x3 = tip.X + arrowLength * Math.Cos(angle);
            double y3 = tip.Y - arrowLength * Math.Sin(angle);
            // The two base corners sit half an arrowLength on either side of (x3, y3),
            // perpendicular to the line. For example, with tip (0,0), other end (30,0) and width
            // 1, the length is 5, so the path is (5,-2.5) to (0,0) to (5,2.5).
            double xret = x3 - (arrowLength / 2) * Math.Sin(angle);
            double yret = y3 - (arrowLength / 2) * Math.Cos(angle);
            double xret2 = x3 + (arrowLength / 2) * Math.Sin(angle);
            double yret2 = y3 + (arrowLength / 2) * Math.Cos(angle);
            PdfTokenWriter.WriteNumbers(output, new double[] {xret, yret});
            PdfTokenWriter.WriteText(output, "m ");
            PdfTokenWriter.WriteNumbers(output, new double[] {tip.X, tip.Y});
            PdfTokenWriter.WriteText(output, "l ");
            PdfTokenWriter.WriteNumbers(output, new double[] {xret2, yret2});
            PdfTokenWriter.WriteText(output, "l ");
            // h closes the three points into a triangle for ClosedArrow. OpenArrow leaves a
            // two-segment chevron.
            if (!isOpen)
            {
                PdfTokenWriter.WriteText(output, "h ");
            }
            // A closed head returns its base midpoint, so the line stops at the triangle, giving
            // (5,0) in the example above. An open head returns the tip, so the line runs through
            // the chevron. A zero-length line gives a zero-size head and returns the tip.
            PdfPoint point = isOpen ? tip : new PdfPoint(x3, y3);
            return point;
        }

        /// <summary>
        /// Appends a circle centred on the given endpoint without painting it. It returns the point
        /// where the circle meets the line so the line stops at the circle's edge.
        /// </summary>
        private PdfPoint DrawCircle(Stream output, PdfPoint center, PdfPoint otherEnd)
        {
            double lineWidth = LineWidth;
            double radius = Math.Sqrt((center.X - otherEnd.X) * (center.X - otherEnd.X) + (center.Y - otherEnd.Y) * (center.Y - otherEnd.Y));
            // Despite its name, radius is the line's length. The circle's radius is the smaller of
            // one third of that length and three line widths; for example, a 30-unit line with
            // width 1 gives a radius of 3.
            double ovalRadius = Math.Min(radius / 3, lineWidth * 3);
            double angle1 = Math.Atan2(center.Y - otherEnd.Y, otherEnd.X - center.X);
            double x3 = center.X + ovalRadius * Math.Cos(angle1);
            double y3 = center.Y - ovalRadius * Math.Sin(angle1);
            // SplitTerm scales the control-point offsets of each of the four cubic arcs that
            // together trace the circle.
            const double SplitTerm = 0.552299976348877;
            // The path starts at the circle's rightmost point and runs counterclockwise through
            // the top, left and bottom quarter arcs back to the start.
            PdfTokenWriter.WriteNumbers(output, new double[] {center.X + ovalRadius, center.Y});
            PdfTokenWriter.WriteText(output, "m\n");
            PdfTokenWriter.WriteNumbers(output, new double[] {center.X + ovalRadius, center.Y + ovalRadius * SplitTerm, center.X + ovalRadius * SplitTerm, center.Y + ovalRadius, center.X, center.Y + ovalRadius});
            PdfTokenWriter.WriteText(output, "c\n");
            PdfTokenWriter.WriteNumbers(output, new double[] {center.X - ovalRadius * SplitTerm, center.Y + ovalRadius, center.X - ovalRadius, center.Y + ovalRadius * SplitTerm, center.X - ovalRadius, center.Y});
            PdfTokenWriter.WriteText(output, "c\n");
            PdfTokenWriter.WriteNumbers(output, new double[] {center.X - ovalRadius, center.Y - ovalRadius * SplitTerm, center.X - ovalRadius * SplitTerm, center.Y - ovalRadius, center.X, center.Y - ovalRadius});
            PdfTokenWriter.WriteText(output, "c\n");
            PdfTokenWriter.WriteNumbers(output, new double[] {center.X + ovalRadius * SplitTerm, center.Y - ovalRadius, center.X + ovalRadius, center.Y - ovalRadius * SplitTerm, center.X + ovalRadius, center.Y});
            PdfTokenWriter.WriteText(output, "c\n");
            // Returns the point radius units along the line toward the other end. For center
            // (0,0), other end (30,0) and radius 3, this is (3,0).
            return new PdfPoint(x3, y3);
        }
    }
}
