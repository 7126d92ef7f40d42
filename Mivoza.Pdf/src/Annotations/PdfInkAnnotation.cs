/*
 * Stores free-hand strokes for a PDF ink annotation as flat coordinate pairs in the annotation
 * dictionary, and rebuilds a Flate-compressed form XObject appearance whenever the strokes, color
 * or width change. Points converts between those pairs and point arrays through
 * PageCoordinateHelper using the annotation's page, and setting it also recomputes Rect around the
 * strokes. BuildNormalAppearance reads Opacity, Rotation, StandardRectangle, InkColor, InkWidth
 * and InkList together, so each setter leaves the dictionary consistent before it calls that
 * method. The annotation must be on a page before Points can be set.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;
using System;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents an ink annotation (PDF 1.4) that displays a scribble in the form of one or more free-hand curves.
    /// </summary>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// initializes new instance of PdfInkAnnotation.
        /// </summary>
        public PdfInkAnnotation()
        {
            // A new annotation starts with no strokes, a 1 by 1 Rect and an RGB color of (1, 0,
            // 0), which InkColor reads back as 255, 0, 0.
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Ink;
            this.AnnotationDictionary[PdfNames.InkList] = new PdfCosArray();
            this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(1, 0, 0);
            this.annotationType = PdfAnnotationType.Ink;
        }

        /// <summary>
        /// Wraps an existing dictionary without writing Subtype, InkList, Rect or C, so the getters
        /// below see whatever that dictionary already holds.
        /// </summary>
        internal PdfInkAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Ink;
        }

        /// <summary>
        /// Gets or sets array of points that forms the annotation's lines.
        /// </summary>
        public PdfPoint[][] Points
        {
            get
            {
                PdfPoint[][] result = null;

                // The getter returns null when InkList is missing, is not an array or is empty.
                PdfCosArray ink_list = this.AnnotationDictionary[PdfNames.InkList] as PdfCosArray;
                if ((ink_list != null) && (ink_list.Length > 0))
                {
                    result = new PdfPoint[ink_list.Length][];

                    for (int i = 0; i < result.Length; i++)
                    {
                        // An entry that is not an array leaves its slot in the result null rather
                        // than shortening the outer array.
                        PdfCosArray cos_points = ink_list[i] as PdfCosArray;
                        if (cos_points != null)
                        {
                            // Numbers are read in pairs and an odd trailing number is dropped, so
                            // a stroke stored as 5 numbers yields 2 points.
                            result[i] = new PdfPoint[cos_points.Length / 2];

                            for (int j = 0; j < result[i].Length; j++)
                            {
                                double x = cos_points.GetElementAsNumber(2 * j);
                                double y = cos_points.GetElementAsNumber((2 * j) + 1);

                                // With a page, stored values are converted by the inverse of the
                                // conversion the setter applies; without one, the raw stored
                                // numbers are returned.
                                if (Page != null)
                                {
                                    result[i][j] = PageCoordinateHelper.UserToUnnormalizedUser(new PdfPoint(x, y), this.Page);
                                }
                                else
                                {
                                    result[i][j] = new PdfPoint(x, y);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            set
            {
                // This check runs before the null case, so even clearing the strokes needs a page.
                if (this.Page == null)
                {
                    throw new ArgumentException("You must add the annotation to a page before setting the Points property.");
                }

                if (value == null)
                {
                    // Clearing returns early, so Rect keeps its last value and the appearance is
                    // not rebuilt.
                    this.AnnotationDictionary[PdfNames.InkList] = null;
                    return;
                }
                else
                {
                    // These starting bounds are replaced by the first real point, since every
                    // later point is compared against them.
                    double left = 999999;
                    double bottom = 999999;
                    double right = -999999;
                    double top = -999999;
                    bool hasPoints = false;

                    PdfCosArray ink_list = new PdfCosArray();
                    this.AnnotationDictionary[PdfNames.InkList] = ink_list;
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Null or empty strokes are skipped entirely, so stroke indices read back
                        // from Points can differ from the indices passed in.
                        if ((value[i] != null) && (value[i].Length > 0))
                        {
                            PdfCosArray cos_points = new PdfCosArray();

                            for (int j = 0; j < value[i].Length; j++)
                            {
                                // Null points inside a stroke are skipped, and a stroke whose
                                // points are all null is still added as an empty array.
                                if (value[i][j] != null)
                                {
                                    // The bounding box is taken from the converted coordinates,
                                    // the same values that are written to InkList.
                                    PdfPoint point = PageCoordinateHelper.UnnormalizedUserToUser(value[i][j], this.Page);

                                    cos_points.Add(new PdfCosNumber(point.X));
                                    cos_points.Add(new PdfCosNumber(point.Y));

                                    if (point.X < left)
                                    {
                                        left = point.X;
                                    }

                                    if (point.X > right)
                                    {
                                        right = point.X;
                                    }

                                    if (point.Y < bottom)
                                    {
                                        bottom = point.Y;
                                    }

                                    if (point.Y > top)
                                    {
                                        top = point.Y;
                                    }

                                    hasPoints = true;
                                }
                            }

                            ink_list.Add(cos_points);
                        }
                    }

                    // When no point was stored, Rect keeps its previous value.
                    if (hasPoints)
                    {
                        // Example: converted points (100, 200) and (150, 260) give Rect [75 175
                        // 175 285], a 25-unit margin on every side.
                        this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(left - 25, bottom - 25, right + 25, top + 25);
                    }
                }

                // Runs after Rect is updated, because the appearance's origin and size come from
                // the annotation's rectangle.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets annotation's line color.
        /// </summary>
        public PdfColor InkColor
        {
            get
            {
                PdfColor ret_val = null;

                // A missing or non-array C entry yields null, which also stops
                // BuildNormalAppearance from drawing any strokes.
                PdfCosArray c = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (c != null)
                {
                    double[] components = c.ToDoubleArray();
                    // Only 1, 3 or 4 components map to a color; any other count returns null.
                    switch (components.Length)
                    {
                        case 1:
                            ret_val = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // Each component is scaled to 0 to 255 and rounded, so 0.5 becomes
                            // 127.5 + 0.5 = 128.
                            ret_val = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                            break;
                        case 4:
                            ret_val = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }

                return ret_val;
            }

            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK colors are accepted because the getter can only
                    // rebuild those three kinds from C.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("InkColor", "InkColor must be Gray, RGB or CMYK.");
                    }

                    // The color's component values are stored unchanged, so their count decides
                    // which kind the getter returns.
                    double[] condition = value.ComponentValues;

                    this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(condition);
                }
                else
                {
                    this.AnnotationDictionary[PdfNames.C] = null;
                }

                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets annotation's line width.
        /// </summary>
        public double InkWidth
        {
            get
            {
                // The width defaults to 1 when there is no BS dictionary or it has no /W entry.
                double ret_val = 1;

                PdfCosDictionary bs = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    ret_val = bs.GetNumberValue("/W", 1);
                }

                return ret_val;
            }

            set
            {
                // Zero is allowed; BuildNormalAppearance then draws no strokes.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                else if (value != InkWidth)
                {
                    PdfCosDictionary bs = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        // A BS dictionary created here also gets its style entry before the width
                        // is written.
                        bs = new PdfCosDictionary();
                        this.AnnotationDictionary[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }

                    bs[PdfNames.W] = new PdfCosNumber(value);

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Represents the area of the annotation in it's coordinate system.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when trying to set this property.</exception>
        public override Graphics.PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                // Rect is derived from the stroke points in the Points setter, so setting it
                // directly is refused.
                throw new System.InvalidOperationException("VisualRectangle property cannot be set for ink annotations, use the Points property instead.");
            }
        }

        // generates appearance stream for the annotation
        internal override void BuildNormalAppearance()
        {
            // A fresh stream is built on every call and replaces the previous appearance entirely.
            PdfCosStream appearance_stream = new PdfCosStream();
            appearance_stream[PdfNames.Type] = PdfNames.XObject;
            appearance_stream[PdfNames.Subtype] = PdfNames.Form;
            appearance_stream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procset_array = new PdfCosArray();
            procset_array.Add(PdfNames.PDF);
            PdfCosDictionary resource_map = new PdfCosDictionary();
            resource_map[PdfNames.ProcSet] = procset_array;

            string opacity_code = "";

            // An opacity graphics state is added only for values from 0 up to below 1; it sets
            // both stroking and non-stroking alpha.
            if ((base.Opacity < 1) && (base.Opacity >= 0))
            {
                PdfCosDictionaryContainer opacityState = new PdfCosDictionaryContainer();
                opacityState[PdfNames.Type] = PdfNames.ExtGState;
                opacityState[PdfNames.CA] = new PdfCosNumber(base.Opacity);
                opacityState[PdfNames.ca] = new PdfCosNumber(base.Opacity);

                PdfCosDictionary graphics = new PdfCosDictionary();
                graphics["/Opacity"] = opacityState;

                resource_map[PdfNames.ExtGState] = graphics;
                opacity_code = "/Opacity gs\n";
            }

            appearance_stream[PdfNames.Resources] = resource_map;
            appearance_stream.InternalStream = new PdfBlockStream();
            // The opacity operator is written first so that it applies to everything drawn after
            // it.
            PdfTokenWriter.WriteText(appearance_stream.InternalStream, opacity_code);

            PdfStandardRectangle pen_rectangle = StandardRectangle;
            double width = pen_rectangle.Width;
            double height = pen_rectangle.Height;
            int rotate = base.Rotation;

            // For a quarter-turn rotation the form's width and height are swapped.
            if ((rotate == 90) || (rotate == -90) || (rotate == 270) || (rotate == -270))
            {
                width = pen_rectangle.Height;
                height = pen_rectangle.Width;
                // Example: a rectangle 200 wide and 100 high gives width 100, height 200, rw = 2
                // and rh = 0.5, written as the matrix 0.5 0 0 2 0 0.
                double rw = pen_rectangle.Width / width;
                double rh = pen_rectangle.Height / height;
                PdfTokenWriter.WriteNumbers(appearance_stream.InternalStream, rh, 0, 0, rw);
                PdfTokenWriter.WriteText(appearance_stream.InternalStream, "0 0 cm\n");
            }

            // The bounding box always starts at the origin, which is why stroke coordinates are
            // shifted by the rectangle's lower-left corner below.
            double[] rotate_bbox = new double[] { 0, 0, width, height };
            appearance_stream[PdfNames.BBox] = new PdfCosArray(rotate_bbox);
            double[] matrix = ContentOperatorWriter.BuildPageRotationMatrix(rotate_bbox, rotate);
            // The form matrix comes from the rotation and the possibly swapped box, so rotated
            // pages show the strokes turned with the page.
            appearance_stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            double width_value = InkWidth;
            // Without a color or with zero width, no strokes are written, though the stream still
            // carries the opacity and matrix set above.
            if ((InkColor != null) && (width_value > 0))
            {
                // The color's components are copied into the shared doubleBuffer and only the
                // returned count of them is written.
                int componentCount = InkColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(appearance_stream.InternalStream, doubleBuffer, 0, componentCount, true);
                PdfTokenWriter.WriteNumbers(appearance_stream.InternalStream, width_value);
                PdfTokenWriter.WriteText(appearance_stream.InternalStream, "w\n");
                PdfCosArray points = AnnotationDictionary[PdfNames.InkList] as PdfCosArray;

                if (points != null)
                {
                    for (int i = 0; i < points.Length; i++)
                    {
                        PdfCosArray subpoints = points[i] as PdfCosArray;
                        if ((subpoints != null) && (subpoints.Length > 0))
                        {
                            double[] p = subpoints.ToDoubleArray();

                            if (p.Length > 1)
                            {
                                // Example: with the rectangle's lower-left at (75, 175), a stored
                                // point (100, 200) is drawn at (25, 25).
                                double x1 = p[0] - pen_rectangle.LLX;
                                double y1 = p[1] - pen_rectangle.LLY;
                                PdfTokenWriter.WriteNumbers(appearance_stream.InternalStream, x1, y1);
                                PdfTokenWriter.WriteText(appearance_stream.InternalStream, "m\n");
                            }

                            // Each further pair becomes a line segment from the previous point.
                            for (int j = 2; j < p.Length; j += 2)
                            {
                                double x = p[j] - pen_rectangle.LLX;
                                double y = p[j + 1] - pen_rectangle.LLY;
                                PdfTokenWriter.WriteNumbers(appearance_stream.InternalStream, x, y);
                                PdfTokenWriter.WriteText(appearance_stream.InternalStream, "l\n");
                            }

                            // A stroke is painted only when it has at least two points; a single
                            // point gets a move with no paint.
                            if (p.Length > 3)
                            {
                                PdfTokenWriter.WriteText(appearance_stream.InternalStream, "S\n");
                            }
                        }
                    }
                }
            }

            // The content is compressed first and Filter is set to match, so readers decode the
            // stream correctly.
            appearance_stream.InternalStream = StreamFilters.FlateEncode(appearance_stream.InternalStream);
            appearance_stream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary value_node = new PdfCosDictionary();
            value_node[PdfNames.N] = appearance_stream;
            // The AP entry is replaced with a dictionary holding only the normal appearance, and
            // the cached appearance object is updated to the same stream.
            AnnotationDictionary[PdfNames.AP] = value_node;
            appearance = new PdfAnnotationAppearance(appearance_stream);
        }
    }
}
