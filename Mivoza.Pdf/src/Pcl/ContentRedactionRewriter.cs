/*
 * Redacts a PDF content stream by parsing it and writing a new one into OutputStream. The parser
 * calls HandleOperator once per operator. Most operators are copied byte for byte from the source
 * stream between operatorStartIndex and operatorEndIndex. Text-showing operators are rebuilt as TJ
 * arrays in which covered glyphs are replaced by position adjustments, and image or form XObjects
 * are rewritten in place before their Do is emitted. Coverage is tested against the parallel area
 * lists of a RedactionContext, which must be set as Context before parsing. Form XObjects go
 * through a nested rewriter that uses the same areas, and formStack stops a form from being
 * entered again while it is already being rewritten.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Redaction;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Rewrites a content stream operator by operator into OutputStream, copying untouched
    /// operators verbatim and re-emitting text, images and forms with covered content removed.
    /// </summary>
    internal class ContentRedactionRewriter : StyledTextExtractionParser
    {
        /// <summary>
        /// Reused chunk buffer for verbatim copying, so an operator longer than 16384 bytes is
        /// copied in several reads.
        /// </summary>
        Byte[] copyBuffer;
        PdfBlockStream outputStream;
        PdfContentStreamOperatorType lastOperator;
        /// <summary>
        /// Forms currently being rewritten along the nesting chain, compared by reference in
        /// RedactForm so that a form drawing itself, directly or through another form, is not
        /// rewritten again.
        /// </summary>
        List<PdfCosStream> formStack;
        /// <summary>
        /// Numeric operands of the latest single-string show operator, saved before the base
        /// handler runs so ShowString can re-emit the spacing values that operator carried.
        /// </summary>
        Double[] showOperands;

        internal ContentRedactionRewriter()
        {
            outputStream = new PdfBlockStream();
            copyBuffer = new Byte[16384];
            formStack = new List<PdfCosStream>();
        }

        /// <summary>
        /// Starts from a given graphics state; RedactForm uses this so form content is measured
        /// under the CTM in effect where the form is drawn.
        /// </summary>
        internal ContentRedactionRewriter(PdfGraphicsState state)
            : base(state)
        {
            outputStream = new PdfBlockStream();
            copyBuffer = new Byte[16384];
            formStack = new List<PdfCosStream>();
        }

        /// <summary>
        /// Receives the rewritten content; RedactForm gives each nested rewriter a fresh stream and
        /// encodes it afterwards.
        /// </summary>
        internal PdfBlockStream OutputStream
        {
            get { return outputStream; }
            set { outputStream = value; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Length of the current operator's source bytes, operands included, captured up front
            // for the verbatim copy branch.
            Int64 remaining = operatorEndIndex - operatorStartIndex;

            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                // These show-text variants reach ShowString through the base handler, which
                // writes their replacement or original bytes.
                showOperands = doubleOperands;
                base.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The whole array operator is always rebuilt, even when nothing in it is covered,
                // because WriteTextArray re-serializes every element.
                WriteTextArray(graphicsState.Peek(), context as PageParsingContext, objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PageParsingContext pageContext = (context as PageParsingContext);

                PdfCosDictionary resources = pageContext.Resources;
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // Images and forms are changed in the shared stream object itself, so every later
                // use of the same XObject sees the redacted data; the Do operator is then written
                // again by name.
                PdfCosStream xObject = FindXObjectInResources(resources, xObjectName);

                if (xObject != null)
                {
                    String subtype = xObject.GetStringValue("/Subtype", "");

                    if (subtype == "/Image")
                    {
                        RedactImage(graphicsState.Peek(), context as RedactionContext, xObject);
                        PdfTokenWriter.WriteText(outputStream, xObjectName.Value + " Do\n");
                    }
                    else if (subtype == "/Form")
                    {
                        RedactForm(graphicsState.Peek(), context as RedactionContext, xObject);
                        PdfTokenWriter.WriteText(outputStream, xObjectName.Value + " Do\n");
                    }
                }
            }
            else
            {
                // The base handler runs first so graphics and text state stay current for later
                // coverage tests; the source bytes are then copied unchanged.
                base.HandleOperator(op, doubleOperands, objectOperands);

                // Rewinds the source to the operator start so its exact original bytes, operands
                // included, are copied.
                objectParser.Stream.Position = operatorStartIndex;

                while (remaining > 0)
                {
                    Int32 count = (Int32)Math.Min(remaining, copyBuffer.Length);
                    count = objectParser.Stream.Read(copyBuffer, 0, count);

                    outputStream.Write(copyBuffer, 0, count);
                    remaining -= count;
                }
            }
            lastOperator = op;
        }

        /// <summary>
        /// Called by the base handler for each single string shown. When RedactString returns a
        /// replacement array, the operator is re-emitted as TJ with that array, preceded by the
        /// line move and spacing the original operator implied; otherwise the original operator
        /// bytes are copied unchanged.
        /// </summary>
        protected internal override void ShowString(PdfGraphicsState state, PageParsingContext context, PdfCosString text, PdfContentStreamOperatorType operatorType)
        {
            // Starts at x 0 because a single-string operator has no preceding adjustment number.
            PdfCosArray replacement = RedactString(state, context, text, 0);

            if (replacement != null)
            {
                if (operatorType == PdfContentStreamOperatorType.ShowText3)
                {
                    // A replacement TJ does not move to the next line, so T* is written first to
                    // keep the original operator's line advance.
                    PdfTokenWriter.WriteText(outputStream, "\nT*\n");
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText4 && showOperands != null && showOperands[0] >= 2)
                {
                    // showOperands[0] is read as the count of numeric operands; with at least two,
                    // the first is written as Tw and the second as Tc before T*. Invariant culture
                    // keeps the decimal separator a period, as PDF syntax requires.
                    PdfTokenWriter.WriteText(outputStream, "\n" + showOperands[1].ToString(CultureInfo.InvariantCulture) + " Tw " + showOperands[2].ToString(CultureInfo.InvariantCulture) + " Tc T*\n");
                }
                // Strings inside a content stream are not encrypted individually, so the array is
                // written through a no-op security handler.
                SaveContext writer = new SaveContext(0, outputStream, new PdfNoSecurityHandler(), false);
                replacement.WriteTo(writer, 0);
                PdfTokenWriter.WriteText(outputStream, "TJ\n");
            }
            else
            {
                objectParser.Stream.Position = operatorStartIndex;

                Int64 remaining = operatorEndIndex - operatorStartIndex;

                while (remaining > 0)
                {
                    Int32 count = (Int32)Math.Min(remaining, copyBuffer.Length);
                    count = objectParser.Stream.Read(copyBuffer, 0, count);

                    outputStream.Write(copyBuffer, 0, count);
                    remaining -= count;
                }
            }
        }

        /// <summary>
        /// Rebuilds a TJ array. Each string is replaced by the pieces RedactString returns, or kept
        /// when it returns null, and every non-string element is copied. The most recent number is
        /// passed as the next string's start x. Example: [(AB) -250 (CD)] with only D covered gives
        /// [(AB) -250 (C) n], where n is the negative adjustment for D's width.
        /// </summary>
        private void WriteTextArray(PdfGraphicsState state, PageParsingContext context, PdfCosArray operands)
        {
            // Starts a new line so the array does not run into the previous operator's bytes.
            PdfTokenWriter.WriteText(outputStream, "\n");

            PdfCosArray result = new PdfCosArray();
            Double lastAdjustment = 0;

            for (Int32 i = 0; i < operands.Length; i++)
            {
                PdfCosString item = operands[i] as PdfCosString;

                if (item != null)
                {
                    PdfCosArray replaced = RedactString(state, context, item, lastAdjustment);

                    if (replaced != null)
                    {
                        for (Int32 j = 0; j < replaced.Length; j++)
                        {
                            result.Add(replaced[j]);
                        }
                    }
                    else
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    result.Add(operands[i]);

                    PdfCosNumber number = operands[i] as PdfCosNumber;
                    if (number != null)
                    {
                        // Only the latest number is kept; several numbers in a row are not summed.
                        lastAdjustment = number.Value;
                    }
                }
            }

            SaveContext writer = new SaveContext(0, outputStream, new PdfNoSecurityHandler(), false);
            result.WriteTo(writer, 0);
            PdfTokenWriter.WriteText(outputStream, "TJ\n");
        }

        /// <summary>
        /// Returns null when the current font has no decoder or no metrics, or when no glyph is
        /// covered. Otherwise it returns the kept glyph runs as strings, with a negative adjustment
        /// in place of each covered run, so later glyphs keep their positions.
        /// </summary>
        private PdfCosArray RedactString(PdfGraphicsState state, PageParsingContext context, PdfCosString text, Double startX)
        {
            PdfCosArray result = null;

            Byte[] bytes = text.BinaryValue;

            RedactionContext redactContext = context as RedactionContext;

            if (context.FontDecoders.ContainsKey(state.FontDictionary))
            {
                FontDecoder fontDecoder = context.FontDecoders[state.FontDictionary];
                List<PdfTextGlyph> glyphs = fontDecoder.DecodeGlyphs(bytes);

                Int32 j;
                for (j = 0; j < glyphs.Count; j++)
                {
                    glyphs[j].GlyphCorners[0].X = startX;
                }

                // The combined CTM and Tm scale gives TransformedFontSize, which is used below to
                // turn removed widths into TJ units.
                PdfMatrix matrix = new PdfMatrix(state.CTM);
                matrix.Multiply(state.Tm);
                PdfPoint scale = new PdfPoint(matrix.XScale, matrix.YScale);
                PdfTextFragment fragment = new PdfTextFragment();
                fragment.FontSize = state.FontSize;
                fragment.TransformedFontSize = state.FontSize * scale.Y;
                fragment.Glyphs = new PdfTextGlyphCollection(glyphs);

                if (context.FontMetrics.ContainsKey(state.FontDictionary))
                {
                    PdfFontMetrics metrics = context.FontMetrics[state.FontDictionary];
                    LayOutGlyphs(fragment, state, metrics, null);

                    // Walks backwards so that removals do not shift indexes still to be checked.
                    for (j = fragment.Glyphs.Count - 1; j >= 0; j--)
                    {
                        if (fragment.Glyphs[j].CharCode == 0 && fragment.Glyphs[j].Text == " ")
                        {
                            fragment.Glyphs.RemoveGlyphAt(j);
                        }
                    }

                    // Covered glyphs as flat (start, count) pairs of consecutive indexes; for
                    // example, covered glyphs 2, 3 and 6 give [2, 2, 6, 1].
                    List<Int32> ranges = new List<Int32>();

                    for (Int32 glyphIndex = 0; glyphIndex < glyphs.Count; glyphIndex++)
                    {
                        for (Int32 areaIndex = 0; areaIndex < redactContext.Rectangles.Count; areaIndex++)
                        {
                            if ((redactContext.RedactTypes[areaIndex] & PdfContentRedactType.Text) != 0)
                            {
                                // A partial area covers a glyph whose corner polygon merely
                                // intersects it; a non-partial area needs every glyph corner
                                // inside the rectangle.
                                Boolean covered = (redactContext.PartialFlags[areaIndex] && ContentOperatorWriter.RectangleIntersectsPolygon(redactContext.Rectangles[areaIndex], glyphs[glyphIndex].GlyphCorners)) || (!redactContext.PartialFlags[areaIndex] && ContentOperatorWriter.AllPointsInRectangle(redactContext.Rectangles[areaIndex], glyphs[glyphIndex].GlyphCorners));

                                if (covered)
                                {
                                    if (ranges.Count == 0)
                                    {
                                        ranges.Add(glyphIndex);
                                        ranges.Add(1);
                                    }
                                    else
                                    {
                                        Int32 rangeCount = ranges.Count;

                                        // Extends the last run when this glyph directly follows
                                        // it; otherwise a new run is opened.
                                        if (ranges[rangeCount - 2] + ranges[rangeCount - 1] == glyphIndex)
                                        {
                                            ranges[rangeCount - 1] = ranges[rangeCount - 1] + 1;
                                        }
                                        else
                                        {
                                            ranges.Add(glyphIndex);
                                            ranges.Add(1);
                                        }
                                    }

                                    // One covering area is enough, and stopping here keeps a glyph
                                    // from being added twice.
                                    break;
                                }
                            }
                        }
                    }

                    if (ranges.Count > 0)
                    {
                        result = new PdfCosArray();
                        PdfCosString part = null;

                        List<Byte> partBytes = new List<Byte>();
                        Double removedWidth = 0;
                        Int32 nextStart = 0;
                        // For each run, writes the kept glyphs since the previous run as one
                        // string, then one adjustment for the removed run.
                        for (Int32 rangeIndex = 0; rangeIndex < ranges.Count; rangeIndex += 2)
                        {
                            Int32 rangeStart = ranges[rangeIndex];
                            Int32 count = ranges[rangeIndex + 1];

                            partBytes.Clear();
                            for (Int32 keptIndex = nextStart; keptIndex < rangeStart; keptIndex++)
                            {
                                // Codes are written big-endian over CidCount bytes; e.g. code
                                // 0x0102 in 2 bytes gives 0x01, 0x02.
                                Int32 shift = (glyphs[keptIndex].CidCount - 1) * 8;
                                for (Int32 byteIndex = 0; byteIndex < glyphs[keptIndex].CidCount; byteIndex++)
                                {
                                    partBytes.Add((Byte)((glyphs[keptIndex].CharCode >> shift) & 0xff));
                                    shift -= 8;
                                }
                            }
                            if (partBytes.Count > 0)
                            {
                                part = new PdfCosString();
                                part.BinaryValue = partBytes.ToArray();
                                result.Add(part);
                            }

                            removedWidth = 0;
                            for (Int32 removedIndex = rangeStart; removedIndex < rangeStart + count; removedIndex++)
                            {
                                removedWidth = removedWidth + glyphs[removedIndex].Width;
                            }

                            if (removedWidth > 0)
                            {
                                // TJ numbers are in thousandths of text space and negative values
                                // move the following glyphs right, here by the removed width.
                                // Example: width 6 at transformed size 12 gives -500.
                                PdfCosNumber adjustment = new PdfCosNumber(-removedWidth * 1000 / fragment.TransformedFontSize);
                                result.Add(adjustment);
                            }

                            nextStart = rangeStart + count;
                        }

                        removedWidth = 0;

                        partBytes.Clear();
                        // Writes the glyphs after the last covered run; for example, 5 glyphs with
                        // runs [1, 2] give (g0), an adjustment, then (g3 g4).
                        for (Int32 keptIndex = nextStart; keptIndex < glyphs.Count; keptIndex++)
                        {
                            Int32 shift = (glyphs[keptIndex].CidCount - 1) * 8;
                            for (Int32 byteIndex = 0; byteIndex < glyphs[keptIndex].CidCount; byteIndex++)
                            {
                                partBytes.Add((Byte)((glyphs[keptIndex].CharCode >> shift) & 0xff));
                                shift -= 8;
                            }
                        }
                        if (partBytes.Count > 0)
                        {
                            part = new PdfCosString();
                            part.BinaryValue = partBytes.ToArray();
                            result.Add(part);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Blanks the parts of an image XObject that fall inside image-type areas and re-encodes
        /// its stream in place. The CTM maps the unit square onto the page, giving the image's
        /// corners. Each overlapping area is taken back into unit square space and then into pixel
        /// coordinates. Nothing is changed when no area overlaps or the image decodes as JPEG 2000.
        /// </summary>
        private void RedactImage(PdfGraphicsState state, RedactionContext redactContext, PdfCosStream imageStream)
        {
            PdfPoint[] unitSquare = new PdfPoint[4];

            unitSquare[0] = new PdfPoint(0.0, 0.0);
            unitSquare[1] = new PdfPoint(1.0, 0.0);
            unitSquare[2] = new PdfPoint(1.0, 1.0);
            unitSquare[3] = new PdfPoint(0.0, 1.0);

            PdfPoint[] corners = unitSquare;

            // Transforms the unitSquare array itself, since corners refers to the same array.
            state.CTM.TransformPoints(corners);

            Mivoza.Pdf.Content.PdfVisualImage image = null;

            for (Int32 i = 0; i < redactContext.Rectangles.Count; i++)
            {
                if ((redactContext.RedactTypes[i] & PdfContentRedactType.Image) != 0)
                {
                    PdfPoint[] clipped = redactContext.Rectangles[i].Transform(corners);

                    if (clipped != null && clipped.Length > 0)
                    {
                        // Back into unit square space, where 0 to 1 spans the image on both axes.
                        state.CTM.InverseTransformPoints(clipped);

                        // Decodes at most once, on the first overlapping area, and reuses the
                        // pixels for later areas.
                        if (image == null)
                        {
                            image = Mivoza.Pdf.Imaging.PdfImageDecoder.Decode(imageStream, true);

                            if (image.ImageFormat == Mivoza.Pdf.Content.PdfVisualImageFormat.Jpeg2000)
                            {
                                // Returns before any area is applied or the stream is re-encoded,
                                // leaving a JPEG 2000 image unchanged.
                                return;
                            }
                        }

                        // The bounds start inverted so that the first point sets them.
                        Int32 minY = image.Height - 1;
                        Int32 maxY = 0;
                        Int32 minX = image.Width - 1;
                        Int32 maxX = 0;

                        for (Int32 p = 0; p < clipped.Length; p++)
                        {
                            // Rounds to the nearest pixel and clamps to the image; for example, x
                            // 0.25 on a 101-pixel-wide image gives 25.5, truncated to 25.
                            clipped[p].X = (Int32)((clipped[p].X * (image.Width - 1)) + 0.5);
                            clipped[p].X = (clipped[p].X < 0.0) ? 0.0 : (clipped[p].X > image.Width - 1) ? image.Width - 1 : clipped[p].X;

                            // Flips y, because pixel row 0 is the top of the image while unit
                            // square y 0 is its bottom.
                            clipped[p].Y = (Int32)((((1.0 - clipped[p].Y) * (image.Height - 1)) + 0.5));
                            clipped[p].Y = (clipped[p].Y < 0.0) ? 0.0 : (clipped[p].Y > image.Height - 1) ? image.Height - 1 : clipped[p].Y;

                            if (clipped[p].X < minX)
                            {
                                minX = (Int32)clipped[p].X;
                            }
                            if (clipped[p].X > maxX)
                            {
                                maxX = (Int32)clipped[p].X;
                            }
                            if (clipped[p].Y < minY)
                            {
                                minY = (Int32)clipped[p].Y;
                            }
                            if (clipped[p].Y > maxY)
                            {
                                maxY = (Int32)clipped[p].Y;
                            }
                        }

                        // Four points whose diagonals span equal widths and heights are treated as
                        // a box covering their bounds; a box spanning every pixel clears the whole
                        // image.
                        if (clipped.Length == 4 && System.Math.Abs(clipped[0].X - clipped[2].X) == System.Math.Abs(clipped[1].X - clipped[3].X) && System.Math.Abs(clipped[0].Y - clipped[2].Y) == System.Math.Abs(clipped[1].Y - clipped[3].Y))
                        {
                            if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
                            {
                                image.ClearImageData();
                            }
                            else
                            {
                                image.RedactArea(minX, minY, maxX, maxY);
                            }
                        }
                        else
                        {
                            // Any other polygon is scan-converted, with one slot per pixel row of
                            // the bounding box that RasterizeEdge fills with that row's start and
                            // end x.
                            Int32[][] rows = new Int32[maxY - minY + 1][];

                            for (Int32 n = 0; n < clipped.Length - 1; n++)
                            {
                                RasterizeEdge((Int32)clipped[n].X, (Int32)clipped[n].Y, (Int32)clipped[n + 1].X, (Int32)clipped[n + 1].Y, rows, minY);
                            }

                            // Closing edge from the last point back to the first.
                            RasterizeEdge((Int32)clipped[clipped.Length - 1].X, (Int32)clipped[clipped.Length - 1].Y, (Int32)clipped[0].X, (Int32)clipped[0].Y, rows, minY);

                            for (Int32 row = 0; row < rows.Length; row++)
                            {
                                // Rows that no edge reached stay null and are skipped.
                                if (rows[row] != null)
                                {
                                    image.RedactRow(rows[row][0], rows[row][1], row + minY);
                                }
                            }
                        }
                    }
                }
            }

            if (image != null)
            {
                // One-bit-per-pixel images whose filter name contains CCITT or CCF are re-encoded
                // with the CCITT encoder; every other image goes through Flate. Decode parameters
                // are dropped or adjusted because they described the previous encoding.
                if (image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
                {
                    String filter = imageStream.GetStringValue("/Filter", "");
                    if (filter.IndexOf("CCITT") != -1 || filter.IndexOf("CCF") != -1)
                    {
                        Mivoza.Pdf.Core.Filters.CcittEncoder encoder = new Mivoza.Pdf.Core.Filters.CcittEncoder(image.Width, image.Height, image.ImageStream);
                        imageStream.InternalStream = encoder.Encode();
                        imageStream[PdfNames.Filter] = (PdfCosObject)PdfNames.CCITTFaxDecode;
                        PdfCosDictionary decodeParams = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (decodeParams == null)
                        {
                            decodeParams = new PdfCosDictionary();
                            imageStream[PdfNames.DecodeParms] = (PdfCosObject)decodeParams;
                        }
                        // Other existing parameters are kept; only BlackIs1 is set and Predictor
                        // removed.
                        decodeParams[PdfNames.BlackIs1] = (PdfCosObject)PdfCosBoolean.True;
                        decodeParams[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        imageStream.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
                        imageStream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
                        imageStream[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    imageStream.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
                    imageStream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
                    imageStream[PdfNames.DecodeParms] = null;
                }
            }
        }

        /// <summary>
        /// Records, for each pixel row an edge crosses, the x where it crosses, in rows indexed
        /// from rowOffset. A row's first crossing stores [x, -1], and a later one overwrites the
        /// second slot, so after all edges each row holds two boundary x values. Rows y0 to y1 - 1
        /// are written; a horizontal edge writes only its own row.
        /// </summary>
        private void RasterizeEdge(Int32 x0, Int32 y0, Int32 x1, Int32 y1, Int32[][] rows, Int32 rowOffset)
        {
            // Swaps the ends so that y increases along the walk.
            if (y0 > y1)
            {
                Int32 temp = x0;
                x0 = x1;
                x1 = temp;

                temp = y0;
                y0 = y1;
                y1 = temp;
            }

            // Direction of x per step. A zero dx yields -1, but that case is handled by the
            // vertical branch, which does not use step.
            Int32 step = (x1 - x0) > 0 ? 1 : -1;
            Int32 dy = y1 - y0;

            Int32 dx, i, error;

            // A horizontal edge marks only x0 for its row.
            if (dy <= 0)
            {
                if (rows[y1 - rowOffset] == null)
                {
                    rows[y1 - rowOffset] = new Int32[2];
                    rows[y1 - rowOffset][0] = x0;
                    rows[y1 - rowOffset][1] = -1;
                }
                else
                {
                    rows[y1 - rowOffset][1] = x0;
                }

                return;
            }

            Int32 absDx = System.Math.Abs(dx = x1 - x0);

            // Vertical edge: the same x on every row.
            if (absDx == 0)
            {
                i = dy;
                while (i > 0)
                {
                    if (rows[y0 - rowOffset + dy - i] == null)
                    {
                        rows[y0 - rowOffset + dy - i] = new Int32[2];
                        rows[y0 - rowOffset + dy - i][0] = x0;
                        rows[y0 - rowOffset + dy - i][1] = -1;
                    }
                    else
                    {
                        rows[y0 - rowOffset + dy - i][1] = x0;
                    }

                    i--;
                }
                return;
            }

            // Edge at 45 degrees: x moves one pixel per row.
            if (absDx == dy)
            {
                i = dy;
                while (i > 0)
                {
                    if (rows[y0 - rowOffset + dy - i] == null)
                    {
                        rows[y0 - rowOffset + dy - i] = new Int32[2];
                        rows[y0 - rowOffset + dy - i][0] = x0;
                        rows[y0 - rowOffset + dy - i][1] = -1;
                    }
                    else
                    {
                        rows[y0 - rowOffset + dy - i][1] = x0;
                    }

                    x0 += step;

                    i--;
                }
                return;
            }

            // Steep edge, Bresenham style, where x moves at most one pixel per row; for example,
            // (0,0) to (2,5) gives rows 0 to 4 the x values 0, 1, 1, 2, 2. Leftward edges start
            // with a different error.
            if (dy > absDx)
            {
                if (dx >= 0)
                {
                    error = 0;
                }
                else
                {
                    error = -dy + 1;
                }

                for (i = dy; i > 0; i--)
                {
                    if (rows[y0 - rowOffset + dy - i] == null)
                    {
                        rows[y0 - rowOffset + dy - i] = new Int32[2];
                        rows[y0 - rowOffset + dy - i][0] = x0;
                        rows[y0 - rowOffset + dy - i][1] = -1;
                    }
                    else
                    {
                        rows[y0 - rowOffset + dy - i][1] = x0;
                    }

                    if ((error = error + absDx) > 0)
                    {
                        x0 += step;
                        error -= dy;
                    }
                }
                return;
            }

            // Shallow edge: x moves absDx / dy whole pixels per row, plus one more when the
            // carried remainder overflows; for example, (0,0) to (7,2) gives rows 0 and 1 the x
            // values 0 and 4.
            Int32 wholeStep = (absDx / dy) * step;
            Int32 remainder = absDx % dy;

            if (dx >= 0)
            {
                error = 0;
            }
            else
            {
                error = -dy + 1;
            }

            for (i = dy; i > 0; i--)
            {
                if (rows[y0 - rowOffset + dy - i] == null)
                {
                    rows[y0 - rowOffset + dy - i] = new Int32[2];
                    rows[y0 - rowOffset + dy - i][0] = x0;
                    rows[y0 - rowOffset + dy - i][1] = -1;
                }
                else
                {
                    rows[y0 - rowOffset + dy - i][1] = x0;
                }

                x0 += wholeStep;

                if ((error = error + remainder) > 0)
                {
                    x0 += step;
                    error -= dy;
                }
            }
        }

        /// <summary>
        /// Rewrites a form XObject's content with a nested rewriter and replaces its stream with
        /// the Flate-encoded result. The nested run uses the caller's state with the form /Matrix
        /// applied, the same areas in the same order, and a form stack extended by this form. A
        /// form already on the stack is left as it is.
        /// </summary>
        private void RedactForm(PdfGraphicsState state, RedactionContext redactContext, PdfCosStream form)
        {
            for (Int32 i = 0; i < formStack.Count; i++)
            {
                if (Object.ReferenceEquals(formStack[i], form))
                {
                    return;
                }
            }

            PdfCosArray matrixArray = form[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                PdfMatrix formMatrix = new PdfMatrix(matrixArray.ToDoubleArray());
                state = new PdfGraphicsState(state);
                state.CTM.Multiply(formMatrix);
            }

            ContentRedactionRewriter formRewriter = new ContentRedactionRewriter(state);
            formRewriter.formStack.AddRange(formStack);
            formRewriter.formStack.Add(form);

            RedactionContext formContext = new RedactionContext(form);
            // The three lists are parallel by index, so all three are copied together to keep each
            // area's type and partial flag aligned.
            formContext.Rectangles.AddRange(redactContext.Rectangles);
            formContext.RedactTypes.AddRange(redactContext.RedactTypes);
            formContext.PartialFlags.AddRange(redactContext.PartialFlags);

            formRewriter.Context = formContext;
            formRewriter.OutputStream = new PdfBlockStream();
            formRewriter.ParseContent(form.DecodedStream, true, true);

            // Rewinds the output, which the nested parse left at its end, before encoding.
            formRewriter.OutputStream.Position = 0;
            // DecodeParms is cleared because it belonged to the previous filter.
            form[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
            form[PdfNames.DecodeParms] = null;
            form.InternalStream = StreamFilters.FlateEncode(formRewriter.OutputStream);
        }
    }
}
