/*
 * Builds and edits a redaction annotation whose dictionary holds the border color (C), the
 * interior color (IC), the border style (BS) and an optional overlay form (RO). Setters write
 * their value into the annotation dictionary and then rebuild the appearance streams, so the AP
 * entry is derived from the current entries rather than edited directly. BuildNormalAppearance
 * writes the normal stream, which only strokes the border. It then calls BuildRedactedAppearance
 * for a second stream, used for both the rollover and down states, which either draws the overlay
 * form or fills the rectangle with the interior color.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a PDF redaction annotation.
    /// </summary>
    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        #region ..Props..

        /// <summary>
        /// Overlay form read from or written to the RO entry; when it is set,
        /// BuildRedactedAppearance draws it in place of the interior-color fill.
        /// </summary>
        private PdfFormXObject roId;

        #endregion

        #region ..Contructor..

        /// <summary>
        /// Initializes a PdfRedactionAnnotation object.
        /// </summary>
        public PdfRedactionAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Redact;

            // A new annotation starts with a one-point rectangle and three-zero C and IC arrays,
            // so both colors read back as black RGB until changed.
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[3]);
            AnnotationDictionary[PdfNames.IC] = new PdfCosArray(new double[3]);

            annotationType = PdfAnnotationType.Redaction;

            // Building here gives a new annotation its AP entry at once; the loading constructor
            // below makes no rebuild call, so a loaded AP stays as it is until a setter runs.
            BuildNormalAppearance();
        }

        internal PdfRedactionAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Redaction;

            // An RO entry that is not a stream is ignored, leaving OverlayAppearance null.
            PdfCosStream roStream = dictionary[PdfNames.RO] as PdfCosStream;
            if (roStream != null)
            {
                roId = new PdfFormXObject(roStream);
            }
        }

        #endregion

        #region ..Public..

        /// <summary>
        /// Gets or sets the RGB interior color. Use 8-bit unsigned integer values (byte).
        /// Set to null to specify no color.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                PdfRgbColor rgbColor = null;
                PdfCosArray icArray = AnnotationDictionary[PdfNames.IC] as PdfCosArray;
                if (icArray != null && icArray.Length > 0)
                {
                    double[] colors = icArray.ToDoubleArray();
                    // IC entries are 0..1 fractions scaled to bytes with rounding: 0.5 gives 127.5
                    // + 0.5 = 128. One entry is gray copied to all three channels, four entries
                    // use only their first three, and any other length returns null.
                    switch (colors.Length)
                    {
                        case 1:
                            {
                                rgbColor = new PdfRgbColor((byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[0]) + 0.5));
                            } break;
                        case 3:
                        case 4:
                            {
                                rgbColor = new PdfRgbColor((byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[1]) + 0.5), (byte)((255 * colors[2]) + 0.5));
                            } break;
                    }
                }
                return rgbColor;
            }
            set
            {
                // When value is null and IC already yields no color, nothing is written and
                // nothing is rebuilt.
                if (OverlayInteriorColor != value)
                {
                    if (value != null)
                    {
                        // ComponentValues goes into the IC array directly, with no scaling in this
                        // setter.
                        double[] colors = value.ComponentValues;
                        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(colors);
                    }
                    else
                    {
                        // Clearing IC leaves the redacted appearance without a fill operator.
                        AnnotationDictionary[PdfNames.IC] = null;
                    }

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color (default: Black).
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Color is not Gray or RGB or CMYK.</exception>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray cArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (cArray != null && cArray.Length > 0)
                {
                    double[] colors = cArray.ToDoubleArray();
                    // The entry count picks the color space: one is gray, three is RGB (rounded to
                    // bytes as for IC) and four is CMYK; any other count gives null.
                    switch (colors.Length)
                    {
                        case 1:
                            {
                                color = new PdfGrayColor(colors[0]);
                            } break;
                        case 3:
                            {
                                color = new PdfRgbColor((byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[1]) + 0.5), (byte)((255 * colors[2]) + 0.5));
                            } break;
                        case 4:
                            {
                                color = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
                            } break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // Other color spaces throw before the dictionary is touched, so C keeps its
                    // previous value.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }

                    double[] colors = value.ComponentValues;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colors);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }

                // Unlike the interior color and width setters, there is no equality check here, so
                // every assignment rebuilds both appearance streams.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the the border width in points (default: 1).
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Value cannot be negative.</exception>
        public double BorderWidth
        {
            get
            {
                // The default of 1 applies when BS or its W entry is missing.
                double width = 1;
                PdfCosDictionary bs = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    width = bs.GetNumberValue("/W", 1.0);
                }

                return width;
            }
            set
            {
                // Zero is accepted; with zero width BuildNormalAppearance writes neither a w
                // operator nor a stroke.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }

                // Setting 1 on an annotation without BS matches the reported default, so no BS
                // dictionary is created and no rebuild happens.
                if (value != BorderWidth)
                {
                    PdfCosDictionary bs = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        bs = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }

                    bs[PdfNames.W] = new PdfCosNumber(value);

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the form XObject which is drawn over the redacted area.
        /// </summary>
        public PdfFormXObject OverlayAppearance
        {
            // Changing the overlay rebuilds the appearance, so the rollover and down streams draw it.
            get { return roId; }
            set
            {
                roId = value;
                if (roId != null)
                {
                    // RO holds the overlay's content stream object, and BuildRedactedAppearance
                    // references that same object again as an XObject resource.
                    AnnotationDictionary[PdfNames.RO] = roId.ContentStreamContainer;
                }
                else
                {
                    AnnotationDictionary[PdfNames.RO] = null;
                }

                BuildNormalAppearance();
            }
        }

        #endregion

        /// <summary>
        /// Resizing rebuilds the appearances because their BBox and rectangle path are taken from
        /// this rectangle.
        /// </summary>
        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }
            set
            {
                base.StandardRectangle = value;
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Replaces the whole AP dictionary on each call with a new N stream and one redacted
        /// stream shared by R and D, then wraps N in the appearance field.
        /// </summary>
        internal override void BuildNormalAppearance()
        {
            PdfCosStream appearanceStream = new PdfCosStream();
            //create Form XObject
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            //prepare resources for appearance stream (Extended Gs)
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;

            //check Opacity
            string opacityCommand = "";
            // Opacity in [0, 1) adds an ExtGState named /Opacity that sets both stroking and
            // non-stroking alpha, and emits its gs operator; a value of 1 or outside the range
            // writes neither.
            if (Opacity < 1 && Opacity >= 0)
            {
                //create ExtGState dictionary
                PdfCosDictionary ExtGSDictionary = new PdfCosDictionaryContainer();
                ExtGSDictionary[PdfNames.Type] = PdfNames.ExtGState;
                //set stroking alpha constant
                ExtGSDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                //set non stroking alpha constant
                ExtGSDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary ResourceExtGSDictionary = new PdfCosDictionary();
                //add ExtGState dictionary into resource
                ResourceExtGSDictionary["/Opacity"] = ExtGSDictionary;

                //add Resources ExtGState dictionary
                resourcesDictionary[PdfNames.ExtGState] = ResourceExtGSDictionary;

                opacityCommand = "/Opacity gs\r\n";
            }
            appearanceStream[PdfNames.Resources] = resourcesDictionary;

            PdfStandardRectangle displayRectangle = StandardRectangle;
            double width = displayRectangle.Width;
            double height = displayRectangle.Height;
            int rotation = Rotation;
            // A quarter-turn rotation swaps width and height before the BBox is built; for
            // example, a 100 x 50 rectangle at rotation 90 gives BBox 0 0 50 100. The matrix is
            // then built from that BBox and the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = displayRectangle.Height;
                height = displayRectangle.Width;
            }

            double borderWidth = BorderWidth;

            //actual width is width - borderWidth (to simulate real drawing a stroke occupies the indicated dimensions + stroke width /2 at each side of the path)
            //the bounding box is very important since the stroke can go out of the rectangle.
            double[] BBoxArray = new double[] { 0, 0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(BBoxArray);
            double[] matrixArray = ContentOperatorWriter.BuildPageRotationMatrix(BBoxArray, rotation);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixArray);

            appearanceStream.InternalStream = new PdfBlockStream();
            PdfTokenWriter.WriteText(appearanceStream.InternalStream, opacityCommand);

            // Here index is only ever 0 (empty painting operator) or 2 (stroke); the fill
            // operators are not reached because the interior color is drawn only in the redacted
            // appearance.
            string[] operators = new string[] { "", "f", "S", "B" };
            int index = 0;
            //set border color
            if (BorderColor != null && borderWidth > 0)
            {
                int componentCount = BorderColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, componentCount, true);
                index = 2;
            }

            //set line width
            if (borderWidth > 0)
            {
                PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { borderWidth });
                PdfTokenWriter.WriteText(appearanceStream.InternalStream, "w\n");
            }
            
            // For example, width 100, height 50 and border 2 give 1 1 98 48 re, so the stroke's
            // outer edge lands on the BBox edge.
            PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
            PdfTokenWriter.WriteText(appearanceStream.InternalStream, "re\n");
            PdfTokenWriter.WriteText(appearanceStream.InternalStream, operators[index] + "\n");

            // The content is compressed only after all operators are written, and the Filter entry
            // is set to match.
            appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary dictionary = new PdfCosDictionary();
            dictionary[PdfNames.N] = appearanceStream;

            // R and D reference the same stream object, so the rollover and down states draw an
            // identical redacted look.
            var redactedAppearance = BuildRedactedAppearance();
            dictionary[PdfNames.R] = redactedAppearance;
            dictionary[PdfNames.D] = redactedAppearance;

            //set internal dictionary in main annotation dictionary
            AnnotationDictionary[PdfNames.AP] = dictionary;

            // The appearance field wraps only the normal stream.
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <summary>
        /// Builds the stream for the rollover and down states; it adds no opacity ExtGState, so
        /// Opacity affects only the normal stream.
        /// </summary>
        internal PdfCosStream BuildRedactedAppearance()
        {
            PdfCosStream redactedAppearance = new PdfCosStream();
            //create Form XObject
            redactedAppearance[PdfNames.Type] = PdfNames.XObject;
            redactedAppearance[PdfNames.Subtype] = PdfNames.Form;
            redactedAppearance[PdfNames.FormType] = new PdfCosNumber(1);

            //prepare resources for appearance stream
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;

            redactedAppearance[PdfNames.Resources] = resourcesDictionary;

            PdfStandardRectangle displayRectangle = StandardRectangle;
            double width = displayRectangle.Width;
            double height = displayRectangle.Height;
            int rotation = Rotation;
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = displayRectangle.Height;
                height = displayRectangle.Width;
            }

            double[] BBoxArray = new double[] { 0, 0, width, height };
            redactedAppearance[PdfNames.BBox] = new PdfCosArray(BBoxArray);

            double[] matrixArray = ContentOperatorWriter.BuildPageRotationMatrix(BBoxArray, rotation);
            redactedAppearance[PdfNames.Matrix] = new PdfCosArray(matrixArray);

            redactedAppearance.InternalStream = new PdfBlockStream();

            // With an overlay, the form is placed as XObject /OverlayAppearance and scaled to fill
            // the box: a 200 x 100 box with a 100 x 50 overlay gives 2 0 0 2 0 0 cm.
            if (roId != null)
            {
                PdfCosDictionary xObject = new PdfCosDictionary();
                resourcesDictionary[PdfNames.XObject] = xObject;
                xObject["/OverlayAppearance"] = roId.ContentStreamContainer;

                PdfTokenWriter.WriteNumbers(redactedAppearance.InternalStream, new double[] { width / roId.Width, 0, 0, height / roId.Height, 0, 0 });
                PdfTokenWriter.WriteText(redactedAppearance.InternalStream, " cm\n/OverlayAppearance Do");
            }
            else
            {
                //set the border
                double borderWidth = 0;

                string[] operators = new string[] { "", "f", "S", "B" };
                int index = 0;
                //draw rectangle interior
                if (OverlayInteriorColor != null)
                {
                    var componentCount = OverlayInteriorColor.GetComponents(doubleBuffer, 0);
                    PdfTokenWriter.WriteDeviceColor(redactedAppearance.InternalStream, doubleBuffer, 0, componentCount, false);
                    index++;
                }
                PdfTokenWriter.WriteNumbers(redactedAppearance.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
                PdfTokenWriter.WriteText(redactedAppearance.InternalStream, "re\n");
                PdfTokenWriter.WriteText(redactedAppearance.InternalStream, operators[index] + "\n");
            }
            redactedAppearance.InternalStream = StreamFilters.FlateEncode(redactedAppearance.InternalStream);
            redactedAppearance[PdfNames.Filter] = PdfNames.FlateDecode;

            return redactedAppearance;
        }
    }
}
