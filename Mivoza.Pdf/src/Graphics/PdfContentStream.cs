using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Provides means for writing Pdf document content directly into underlying content stream.
    /// </summary>
    public class PdfContentStream
    {
        private PdfGraphics owner;

        /// <summary>
        /// Instantiates a new PdfContentStream.
        /// </summary>
        /// <param name="graphics">The Pdf graphics that owns this content stream.</param>
        public PdfContentStream(PdfGraphics graphics)
        {
            // Every method dereferences the owner to reach its content stream, so a null owner is
            // rejected here, up front.
            if (graphics == null)
                throw new ArgumentNullException("graphics");

            this.owner = graphics;
        }

        /// <summary>
        /// Writes a byte to current position within current stream.
        /// It will be written to current content stream.
        /// </summary>
        /// <param name="b">The byte to write.</param>
        public void WriteByte(byte b)
        {
            this.owner.ContentStream.InternalStream.WriteByte(b);
        }

        /// <summary>
        /// Writes a sequence of bytes to current position within current stream.
        /// It will be written to current content stream.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        public void WriteBytes(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            // The whole buffer is written, starting at offset zero.
            this.WriteBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Adds new content stream operator into stream.
        /// </summary>
        /// <param name="op">The content stream operator to add.</param>
        public void AddOperator(PdfContentStreamOperator op)
        {
            // The operator writes its own operands and keyword straight into the internal stream.
            op.Write(this.owner.ContentStream.InternalStream);
        }

        /// <summary>
        /// Clears underlying content stream.
        /// </summary>
        public void Clear()
        {
            // Clearing is delegated to the owning graphics, which holds the content stream.
            this.owner.Clear();
        }

        /// <summary>
        /// Resets coordinate system to default Pdf coordinate system by only resetting height translation.
        /// </summary>
        public void ResetPdfCoordinateSystem()
        {
            // This only changes the document's coordinate handling. Nothing is written to the
            // stream here.
            this.owner.Document.ResetCoordinateSystem();
        }

        /// <summary>
        /// Restores visual coordinate system by only restoring height translation.
        /// </summary>
        public void RestoreVisualCoordinateSystem()
        {
            // This is the counterpart to ResetPdfCoordinateSystem, and it too is delegated to the
            // document.
            this.owner.Document.RestoreCoordinateSystem();
        }

        /// <summary>
        /// Writes a sequence of bytes to current position within current stream.
        /// It will be written to current content stream.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to stream.</param>
        /// <param name="count">The number of bytes to write to the stream.</param>
        public void WriteBytes(byte[] buffer, int offset, int count)
        {
            this.owner.ContentStream.InternalStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Paints shape of current path item in nonzero winding number rule, TOGETHER WITH STROKE, and ends path. It will use Graphics current stroke, stroke color and other path stroking settings.
        /// </summary>
        /// <param name="fillMode">The area filling mode (either winding number or even-odd).</param>
        public void CloseFillNonZeroStroke(PdfFillMode fillMode)
        {
            // Any fill mode other than NonZeroWinding selects the even-odd form "b*".
            string op = (fillMode == PdfFillMode.NonZeroWinding) ? "b " : "b* ";
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, op);
        }

        /// <summary>
        /// Paints shape of current path item in nonzero winding number rule, TOGETHER WITH STROKE, and ends path. It will use Graphics current fill, stroke and other path settings.
        /// </summary>
        /// <param name="fillMode">The area filling mode (either winding number or even-odd).</param>
        public void FillNonZeroStroke(PdfFillMode fillMode)
        {
            // Any fill mode other than NonZeroWinding selects the even-odd form "B*".
            string op = (fillMode == PdfFillMode.NonZeroWinding) ? "B " : "B* ";
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, op);
        }

        /// <summary>
        /// Begins a marked-content sequence with an associated property list, designating that sequence as a marked-content element.
        /// </summary>
        /// <param name="tag">A tag that indicates the role or significance of the marked content element within the document.</param>
        /// <param name="properties">Either an in-line dictionary containing the property list or a name object associated with it in the Properties sub-dictionary of the current resource dictionary.</param>
        /// <exception cref="System.ArgumentNullException">In <b>tag</b> or <b>properties</b> is null (VB.NET Nothing) reference.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">In <b>properties</b> is not a dictionary and is not a name object.</exception>
        /// <remarks>
        /// Although both direct and indirect objects may be used as marked-content properties, it is best not to use indirect objects if the property list dictionary is to be stored 
        /// as part of a PDF file compressed using cross-reference streams (PDF 1.5).
        /// This restriction prevents the PDF processor from resolving references to marked-content properties independently of any other objects that may appear in an object stream. 
        /// Doing so, in turn, impedes the PDF processor’s ability to access needed document information in a timely manner.
        /// </remarks>
        public void BeginMarkedContentWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            if (properties == null)
                throw new ArgumentNullException("properties");

            // This is checked before anything is written, so a rejected call leaves the content
            // stream untouched and never holds half an operator.
            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
                throw new ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");

            // The context prints straight into the page's internal stream, so the tag and property
            // operands land in place ahead of the operator, which PDF content syntax requires to
            // come last.
            PrintContext context = new PrintContext(0, this.owner.ContentStream.InternalStream, new PrintSettings(), false);

            // The tag must be printed before the properties: BDC takes its operands in the order
            // tag, then property list.
            tag.Print(context, 0L);
            properties.WriteTo(context, 0L);

            // The leading space keeps the operator apart from the last printed token, because the
            // printed properties may not end with whitespace.
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, " BDC ");
        }

        /// <summary>
        /// Begins an inline image object.
        /// </summary>
        public void BeginInlineImage()
        {
            // An inline image must follow the sequence BI, then its parameters, then ID, the data,
            // and EI. This writes only the first keyword.
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "BI ");
        }

        /// <summary>
        /// Begins a marked-content sequence with an associated property list, designating that sequence as a marked-content element.
        /// </summary>
        /// <param name="tag">A tag that indicates the role or significance of the marked content element within the document.</param>
        /// <exception cref="System.ArgumentNullException">In <b>tag</b> is a null (Nothing in Visual Basic) reference.</exception>
        /// <remarks>
        /// Although both direct and indirect objects may be used as marked-content properties, it is best not to use indirect objects if the property list dictionary is to be stored 
        /// as part of a PDF file compressed using cross-reference streams (PDF 1.5).
        /// This restriction prevents the PDF processor from resolving references to marked-content properties independently of any other objects that may appear in an object stream. 
        /// Doing so, in turn, impedes the PDF processor’s ability to access needed document information in a timely manner.
        /// </remarks>
        public void BeginMarkedContent(PdfCosName tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");

            // The tag is escaped into PDF name syntax, so that characters such as spaces or
            // delimiters inside the tag value do not split or end the token.
            string tagCode = Writer.EscPdfName(tag.Value, true);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, tagCode + " BMC ");
        }

        /// <summary>
        /// Appends text block operator.
        /// </summary>
        public void BeginText()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "BT ");
        }

        /// <summary>
        /// Begins a compatibility section. Unrecognized operators (along with their operands) shall be ignored without error.
        /// </summary>
        public void BeginCompatibilitySection()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "BX ");
        }

        /// <summary>
        /// Appends a cubic Bezier curve to current path.
        /// The curve extends from the current point to the point (x3, y3), using (x1, y1) and (x2, y2) as the Bezier control points.
        /// The new current point shall be (x3, y3).
        /// </summary>
        /// <param name="x1">The x coordinate of the first Bezier control point.</param>
        /// <param name="y1">The y coordinate of the first Bezier control point.</param>
        /// <param name="x2">The x coordinate of the second Bezier control point.</param>
        /// <param name="y2">The y coordinate of the second Bezier control point.</param>
        /// <param name="x3">The x coordinate of the end point of Bezier curve.</param>
        /// <param name="y3">The y coordinate of the end point of Bezier curve.</param>
        public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // The six operands must stay in control-point order, then end point: x1 y1 x2 y2 x3
            // y3.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x1, y1, x2, y2, x3, y3 });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "c ");
        }

        /// <summary>
        /// Modifies CTM.
        /// </summary>
        /// <param name="a">(Required) The value a from matrix [a b c d e f].</param>
        /// <param name="b">(Required) The value b from matrix [a b c d e f].</param>
        /// <param name="c">(Required) The value c from matrix [a b c d e f].</param>
        /// <param name="d">(Required) The value d from matrix [a b c d e f].</param>
        /// <param name="e">(Required) The value e from matrix [a b c d e f].</param>
        /// <param name="f">(Required) The value f from matrix [a b c d e f].</param>
        public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
        {
            // The order a b c d e f must be kept, since cm reads the matrix in exactly that
            // sequence.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "cm ");
        }

        /// <summary>
        /// Sets nonstroking (fill) color space to the specified color space.
        /// </summary>
        /// <param name="colorSpace">The non-stroking color space.</param>
        public void SetFillColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
                throw new ArgumentNullException("colorSpace");

            // The colour space is turned into a resource reference by the document, and that
            // reference becomes the cs operand.
            string cs = this.owner.Document.GenerateColorSpaceReference(colorSpace);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, cs + " cs ");
        }

        /// <summary>
        /// Sets stroking color space to the specified color space.
        /// </summary>
        /// <param name="colorSpace">The stroking color space.</param>
        public void SetStrokeColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
                throw new ArgumentNullException("colorSpace");

            // This works as in SetFillColorSpace, but writes the stroking operator CS.
            string cs = this.owner.Document.GenerateColorSpaceReference(colorSpace);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, cs + " CS ");
        }

        /// <summary>
        /// Sets current dash pattern.
        /// </summary>
        /// <param name="dashPhase">Required. Phase to draw dash.
        /// Nonnegative integer. The value of phase shall be adjusted to account for any adjustment to the coordinate system in effect at the time when 
        /// d is invoked, such as might be done if the content stream is to be used as an Pattern cell. If the value of phase exceeds the total length of the 
        /// dash array, Acrobat viewers shall reduce it modulo that length.</param>
        /// <param name="dashPattern">Required. Array. Dash pattern array.
        /// An array that shall be used as the dash array describing the line dash pattern. The elements of the array shall be numbers that 
        /// specify the lengths, in unit space, of consecutive dashes and gaps in the dash pattern. The numbers shall be nonnegative, with 
        /// at least one element being positive; otherwise, the viewer shall issue an error message (see Section 3.8.6, “Error Handling”).
        /// A gap is equivalent to a dash with a value of zero. For example, the array [a b c d0] gives a dash of a followed by a gap of b followed by another
        /// dash of c followed by a gap of d, with the pattern repeated indefinitely. The same array can be produced by specifying the array [a + b c + d] or 
        /// the array [a b + c d] or the array [a b + c + d]. The array shall have an even number of elements, except that a single number a shall
        /// be interpreted to mean the same as the array [a].
        /// EXAMPLE 9.2
        /// A dash pattern of [3 0], for example, gives dashes 3 units long with 3-unit gaps between them. A dash pattern of 
        /// [2 1] gives a pattern with 2-unit solid dashes alternating with 1-unit gaps. A dash pattern of [1 (n−1)] has a dash of one unit 
        /// followed by a gap of n−1 units; by varying n, rulings with different degrees of fineness can be painted. A solid line corresponds
        /// to a dash array of []. </param>
        public void SetLineDashPattern(double dashPhase, double[] dashPattern)
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "[");
            // A null or empty pattern still writes the brackets, producing "[]", which the
            // operator reads as a solid line. Otherwise, for example, phase 2 with pattern {3, 1}
            // is written as the array 3 1 followed by the phase 2 and then "d".
            if (dashPattern != null && dashPattern.Length > 0)
            {
                PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, dashPattern);
            }
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "]");
            // The phase goes after the closing bracket because the d operator takes the array
            // first and the phase second.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { dashPhase });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "d ");
        }

        /// <summary>
        /// Displays a image.
        /// </summary>
        /// <param name="image">The image to be displayed.</param>
        public void ShowImage(PdfImage image)
        {
            // The image's dictionary is registered through the document, and the returned name is
            // drawn with Do.
            string n = this.owner.Document.GenerateReference(image.CosDictionary);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " Do ");
        }

        /// <summary>
        /// Displays a form object.
        /// </summary>
        /// <param name="xObject">The form to be displayed.</param>
        public void ShowFormXObject(PdfFormXObject xObject)
        {
            // Forms use the same Do operator as images. Only the referenced dictionary differs.
            string n = this.owner.Document.GenerateReference(xObject.CosDictionary);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " Do ");
        }

        /// <summary>
        /// Designate a marked-content point with an associated property list.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point within the document.</param>
        /// <param name="properties">A property list describing properties of the marked content element.</param>
        /// <exception cref="System.ArgumentNullException">In <b>tag</b> or <b>properties</b> is null (VB.NET Nothing) reference.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">In <b>properties</b> is not a dictionary and is not a name object.</exception>
        /// <remarks>
        /// Although both direct and indirect objects may be used as marked-content properties, it is best not to use indirect objects if the property list dictionary is to be stored 
        /// as part of a PDF file compressed using cross-reference streams (PDF 1.5).
        /// This restriction prevents the PDF processor from resolving references to marked-content properties independently of any other objects that may appear in an object stream. 
        /// Doing so, in turn, impedes the PDF processor’s ability to access needed document information in a timely manner.
        /// </remarks>
        public void DefineMarkedContentPointWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            if (properties == null)
                throw new ArgumentNullException("properties");

            // Only a name or a dictionary is accepted as the property operand, and this is checked
            // before any bytes are written.
            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
                throw new ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");

            // This is the same pattern as BeginMarkedContentWithPropertyList: the operands are
            // printed in place, tag first, and the operator is written last with a separating
            // space.
            PrintContext context = new PrintContext(0, this.owner.ContentStream.InternalStream, new PrintSettings(), false);

            tag.Print(context, 0L);
            properties.WriteTo(context, 0L);

            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, " DP ");
        }

        /// <summary>
        /// Ends an inline image object.
        /// </summary>
        public void EndInlineImage()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "EI ");
        }

        /// <summary>
        /// Ends a marked-content sequence begun by a BMC or BDC operator.
        /// </summary>
        public void EndMarkedContent()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "EMC ");
        }

        /// <summary>
        /// Ends a text object, discarding the text matrix.
        /// </summary>
        public void EndText()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "ET ");
        }

        /// <summary>
        /// Ends a compatibility section begun by a BX operator.
        /// </summary>
        public void EndCompatibilitySection()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "EX ");
        }

        /// <summary>
        /// Paints shape of current path item in specified fill mode, and ends path ignoring clip mark of current path item. It will use Graphics current fill and other settings that are used when filling path.
        /// </summary>
        /// <param name="fillMode">The area filling mode (either winding number or even-odd).</param>
        public void FillPath(PdfFillMode fillMode)
        {
            // Any fill mode other than NonZeroWinding selects the even-odd form "f*".
            string op = (fillMode == PdfFillMode.NonZeroWinding) ? "f " : "f* ";
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, op);
        }

        /// <summary>
        /// Sets the non-stroking gray level for use in the DeviceGray color space.
        /// </summary>
        /// <param name="g">The g In range 0.0 to 1.0.</param>
        public void SetGrayFillColor(double g)
        {
            // Out-of-range gray levels are clamped rather than rejected. For example, -0.5 becomes
            // 0.0 and 1.2 becomes 1.0.
            g = (g < 0.0) ? 0.0 : ((g > 1.0) ? 1.0 : g);
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { g });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "g ");
        }

        /// <summary>
        /// Sets the stroking gray level for use in the DeviceGray color space.
        /// </summary>
        /// <param name="g">The g In range 0.0 to 1.0.</param>
        public void SetGrayStrokeColor(double g)
        {
            // This uses the same clamping as SetGrayFillColor, bounding the level to 0.0 to 1.0.
            g = (g < 0.0) ? 0.0 : ((g > 1.0) ? 1.0 : g);
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { g });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "G ");
        }

        /// <summary>
        /// Sets the extended graphics state to the specified extended graphics state object.
        /// </summary>
        /// <param name="gs">The extended graphics state.</param>
        public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
        {
            // The state object is registered with the document, and its resource name becomes the
            // gs operand.
            string n = this.owner.Document.GenerateGraphicStateReference(gs);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " gs ");
        }

        /// <summary>
        /// Closes an open path.
        /// This operator shall terminate the current subpath (see 8.5.2.1, “General”). If the current path item is already closed - 
        /// that is, if the current point is equal to the subpath starting point - this operator shall have no effect.
        /// </summary>
        public void CloseSubpath()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "h ");
        }

        /// <summary>
        /// Sets the flatness tolerance in the graphics state. flatness is a number in the range 0 to 100; a value of 0 specifies the output device’s default flatness tolerance.
        /// </summary>
        /// <param name="flatness">The flatness tolerance.</param>
        public void SetFlatnessTolerance(double flatness)
        {
            // Flatness is clamped to 0 to 100. For example, 150 becomes 100 and -3 becomes 0,
            // where 0 means the device default.
            flatness = (flatness < 0.0) ? 0.0 : ((flatness > 100.0) ? 100.0 : flatness);
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { flatness });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "i ");
        }

        /// <summary>
        /// Begins the data portion of an inline image object.
        /// </summary>
        public void BeginInlineImageData()
        {
            // The image data written next must follow this keyword, and EndInlineImage must close
            // it.
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "ID ");
        }

        /// <summary>
        /// Sets the part of the graphics state that specified end points and junctions of stroked path segments.
        /// </summary>
        /// <param name="lineJoin">The line join to use.</param>
        public void SetLineJoin(PdfLineJoin lineJoin)
        {
            // The enum's numeric value is written directly as the operand, so the PdfLineJoin
            // values must match the line join codes of the j operator.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { (int)lineJoin });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "j ");
        }

        /// <summary>
        /// Sets the part of the graphics state that specified the shape of the ends of a lines.
        /// </summary>
        /// <param name="lineCap">The line cap to use.</param>
        public void SetLineCap(PdfLineCap lineCap)
        {
            // Likewise, the PdfLineCap numeric values are written directly, so they must match the
            // cap codes of the J operator.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { (int)lineCap });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "J ");
        }

        /// <summary>
        /// Sets the non-stroking color to the specified CMYK color.
        /// </summary>
        /// <param name="c">The c component In range 0.0 to 1.0.</param>
        /// <param name="m">The m component In range 0.0 to 1.0.</param>
        /// <param name="y">The y component In range 0.0 to 1.0.</param>
        /// <param name="k">The k component In range 0.0 to 1.0.</param>
        public void SetCmykFillColor(double c, double m, double y, double k)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { c, m, y, k });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "k ");
        }

        /// <summary>
        /// Sets the stroking color to the specified CMYK color.
        /// </summary>
        /// <param name="c">The c component In range 0.0 to 1.0.</param>
        /// <param name="m">The m component In range 0.0 to 1.0.</param>
        /// <param name="y">The y component In range 0.0 to 1.0.</param>
        /// <param name="k">The k component In range 0.0 to 1.0.</param>
        public void SetCmykStrokeColor(double c, double m, double y, double k)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { c, m, y, k });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "K ");
        }

        /// <summary>
        /// Appends a straight line segment from the current point to the point (x, y).
        ///  The new current point shall be (x, y).
        /// </summary>
        /// <param name="x">The x coordinate of line end point.</param>
        /// <param name="y">The y coordinate of line end point.</param>
        public void LineTo(double x, double y)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x, y });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "l ");
        }

        /// <summary>
        /// Begins a new subpath by moving the current point to coordinates (x, y), omitting any connecting line segment. If the previous path construction operator in the current path was also 'm', the new 'm' overrides it - 
        /// that is, it is possible for a path to consist of only a single 'm' operator.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public void MoveTo(double x, double y)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x, y });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "m ");
        }

        /// <summary>
        /// Sets the miter limit in graphics state.
        /// </summary>
        /// <param name="miterLimit">The miter limit.</param>
        public void SetMiterLimit(double miterLimit)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { miterLimit });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "M ");
        }

        /// <summary>
        /// Designates a marked content point to specified tag.
        /// </summary>
        /// <param name="tag">A name object indicating the role or significance of the point within the document.</param>
        /// <exception cref="System.ArgumentNullException">In <b>tag</b> is a null (Nothing in Visual Basic) reference.</exception>
        public void DefineMarkedContentPoint(PdfCosName tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");

            // The escaping here matches BeginMarkedContent, so a tag is written the same way
            // whether it marks a point or a sequence.
            string tagCode = Writer.EscPdfName(tag.Value, true);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, tagCode + " MP ");
        }

        /// <summary>
        /// Ends path without filling or stroking it.
        /// </summary>
        public void EndPath()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "n ");
        }

        /// <summary>
        /// Saves current graphics state.
        /// </summary>
        public void SaveGraphicsState()
        {
            // Each q should be paired with a later Q, so that state changes stay local.
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "q ");
        }

        /// <summary>
        /// Restores last graphics state.
        /// </summary>
        public void RestoreGraphicsState()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Q ");
        }

        /// <summary>
        /// Appends a rectangle to current path.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void Rectangle(double x, double y, double width, double height)
        {
            // The operands are the corner, then width and height, in the order re expects.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x, y, width, height });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "re ");
        }

        /// <summary>
        /// Sets the non-stroking color to RGB color.
        /// </summary>
        /// <param name="r">Red color component.</param>
        /// <param name="g">Green color component.</param>
        /// <param name="b">Blue color component.</param>
        public void SetRgbFillColor(double r, double g, double b)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { r, g, b });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "rg ");
        }

        /// <summary>
        /// Sets the stroking color to RGB color.
        /// </summary>
        /// <param name="r">Red color component.</param>
        /// <param name="g">Green color component.</param>
        /// <param name="b">Blue color component.</param>
        public void SetRgbStrokeColor(double r, double g, double b)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { r, g, b });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "RG ");
        }

        /// <summary>
        /// Closes current path item and strokes its shape, ending path afterwards. It will use Graphics current stroke, stroke color and other path stroking settings.
        /// </summary>
        public void CloseAndStrokePath()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "s ");
        }

        /// <summary>
        /// Paints shape of current path item in stroke, and ends path ignoring clip mark of current path item. It will use Graphics current stroke, stroke color and other path stroking settings.
        /// </summary>
        public void StrokePath()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "S ");
        }

        /// <summary>
        /// Sets fill color in current color space.
        /// </summary>
        /// <param name="color">Color components. If the current non-stroking color space is a Lab space, a, b are represented in a two's-complement form to accommodate their signed nature.</param>
        public void SetFillColor(double[] color)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, color);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "sc ");
        }

        /// <summary>
        /// Sets stroke color in current color space.
        /// </summary>
        /// <param name="color">Color components. If the current stroking color space is a Lab space, a, b are represented in a two's-complement form to accommodate their signed nature.</param>
        public void SetStrokeColor(double[] color)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, color);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "SC ");
        }

        /// <summary>
        /// Sets fill color in ICCBased, Separation or DeviceN color space.
        /// </summary>
        /// <param name="color">Color components.</param>
        public void SetFillColorN(double[] color)
        {
            this.SetFillColorN(color, null);
        }

        /// <summary>
        /// Sets fill pattern in Pattern color space.
        /// </summary>
        /// <param name="pattern">The Non-stroking pattern.</param>
        public void SetFillColorN(PdfPattern pattern)
        {
            this.SetFillColorN(null, pattern);
        }

        /// <summary>
        /// Sets fill value in Pattern color space.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="pattern">The non-stroking pattern.</param>
        public void SetFillColorN(double[] color, PdfPattern pattern)
        {
            // Operands are written as colour components, then the pattern name, then the operator.
            // A pattern alone gives "/Name scn". Components plus a pattern give "c1 c2 c3 /Name
            // scn". If both are null, only "scn " is written.
            if (color != null)
                PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, color);
            if (pattern != null)
            {
                // The pattern is registered through the document, and its resource name is
                // emitted. A trailing space separates that name from the operator.
                string n = this.owner.Document.GeneratePatternReference(pattern);
                PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " ");
            }
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "scn ");
        }

        /// <summary>
        /// Sets stroke color in ICCBased, Separation or DeviceN color space.
        /// </summary>
        /// <param name="color">Color components.</param>
        public void SetStrokeColorN(double[] color)
        {
            this.SetStrokeColorN(color, null);
        }

        /// <summary>
        /// Sets stroke pattern in Pattern color space.
        /// </summary>
        /// <param name="pattern">The stroking pattern.</param>
        public void SetStrokeColorN(PdfPattern pattern)
        {
            this.SetStrokeColorN(null, pattern);
        }

        /// <summary>
        /// Sets stroke value in Pattern color space.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="pattern">The stroking pattern.</param>
        public void SetStrokeColorN(double[] color, PdfPattern pattern)
        {
            // The operand order matches SetFillColorN: components, then the pattern name, then
            // SCN.
            if (color != null)
                PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, color);
            if (pattern != null)
            {
                string n = this.owner.Document.GeneratePatternReference(pattern);
                PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " ");
            }
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "SCN ");
        }

        /// <summary>
        /// Fills the clipping area with the specified shading from current graphics state.
        /// </summary>
        /// <param name="sh">The shading to show.</param>
        /// <exception cref="System.ArgumentNullException">In <b>sh</b> is a null reference (Nothing in Visual Basic).</exception>
        public void ShowShading(PdfShading sh)
        {
            if (sh == null)
                throw new ArgumentNullException("sh");

            // The shading is registered with the document, and its name is the sh operand.
            string n = this.owner.Document.GenerateShadingReference(sh);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, n + " sh ");
        }

        /// <summary>
        /// Moves to the start of the next line, offset from the start of the current line by TL.
        /// TL is the current leading parameter in the text state.
        /// </summary>
        public void MoveToStartOfNextTextLine()
        {
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "T* ");
        }

        /// <summary>
        /// Sets the text character spacing.
        /// </summary>
        /// <param name="characterSpacing">Character spacing.</param>
        public void SetCharacterSpacing(double characterSpacing)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { characterSpacing });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tc ");
        }

        /// <summary>
        /// Moves text cursor relative to current position.
        /// </summary>
        /// <param name="tx">x coordinate.</param>
        /// <param name="ty">y coordinate.</param>
        public void MoveTextPosition(double tx, double ty)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { tx, ty });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Td ");
        }

        /// <summary>
        /// Moves text cursor relative to current position and sets default text leading parameter.
        /// </summary>
        /// <param name="tx">x coordinate.</param>
        /// <param name="ty">y coordinate.</param>
        public void MoveTextPositionAndSetLeading(double tx, double ty)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { tx, ty });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "TD ");
        }

        /// <summary>
        /// Sets text font and size.
        /// </summary>
        /// <param name="font">Font object.</param>
        /// <param name="size">Font size.</param>
        public void SetTextFontAndSize(PdfFont font, double size)
        {
            if (font == null)
                throw new ArgumentNullException("font");

            // The font is registered with the document, and its resource name is written first. Tf
            // needs the name before the size.
            string f = this.owner.Document.GenerateFontReference(font);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, f + " ");
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { size });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tf ");
        }

        /// <summary>
        /// Shows text on the canvas as string sequences.
        /// </summary>
        /// <param name="text">The string text.</param>
        /// <remarks>The string text is visualized in using current graphics font.</remarks>
        /// <exception cref="System.ArgumentNullException">In <b>text</b> is a null reference (Nothing in Visual Basic).</exception>
        public void ShowText(PdfCosBinaryString text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // The string is printed in place through a context bound to the internal stream, so
            // its PDF string syntax precedes Tj.
            PrintContext context = new PrintContext(0, this.owner.ContentStream.InternalStream, new PrintSettings(), false);
            text.Print(context, 0L);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tj ");
        }

        /// <summary>
        /// Shows text on the canvas.
        /// </summary>
        /// <param name="textArray">The text array.</param>
        /// <remarks>The text array is visualized in using current graphics font.</remarks>
        /// <exception cref="System.ArgumentNullException">In <b>textArray</b> is a null reference (Nothing in Visual Basic).</exception>
        public void ShowTextArray(PdfCosArray textArray)
        {
            if (textArray == null)
                throw new ArgumentNullException("textArray");

            // The array is printed in place before TJ, so its strings and numeric adjustments are
            // written in their PDF array syntax.
            PrintContext context = new PrintContext(0, this.owner.ContentStream.InternalStream, new PrintSettings(), false);
            textArray.Print(context, 0L);
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "TJ ");
        }

        /// <summary>
        /// Sets default leading interline offset.
        /// </summary>
        /// <param name="textLeading">Default leading.</param>
        public void SetTextLeading(double textLeading)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { textLeading });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "TL ");
        }

        /// <summary>
        /// Sets the text line matrix and text matrix.
        /// </summary>
        /// <param name="a">(Required) The value a from matrix [a b c d e f].</param>
        /// <param name="b">(Required) The value b from matrix [a b c d e f].</param>
        /// <param name="c">(Required) The value c from matrix [a b c d e f].</param>
        /// <param name="d">(Required) The value d from matrix [a b c d e f].</param>
        /// <param name="e">(Required) The value e from matrix [a b c d e f].</param>
        /// <param name="f">(Required) The value f from matrix [a b c d e f].</param>
        public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
        {
            // The matrix operands follow the same a to f order as ConcatenateMatrix.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tm ");
        }

        /// <summary>
        /// Sets the text rendering mode.
        /// </summary>
        /// <param name="textRenderingMode">The text rendering mode.</param>
        public void SetTextRendering(PdfTextRenderingMode textRenderingMode)
        {
            // The rendering mode is written through WriteIntegers, so it appears as a whole
            // number. The enum value must match the Tr mode codes.
            PdfTokenWriter.WriteIntegers(this.owner.ContentStream.InternalStream, new long[] { (int)textRenderingMode });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tr ");
        }

        /// <summary>
        /// Sets the text rise.
        /// </summary>
        /// <param name="textRise">The text rise.</param>
        public void SetTextRise(double textRise)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { textRise });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Ts ");
        }

        /// <summary>
        /// Sets the word spacing.
        /// </summary>
        /// <param name="wordSpacing">The word spacing.</param>
        public void SetWordSpacing(double wordSpacing)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { wordSpacing });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tw ");
        }

        /// <summary>
        /// Sets the text horizontal scale.
        /// </summary>
        /// <param name="horizontalScaling">The horizontal scaling.</param>
        public void SetTextHorizontalScaling(double horizontalScaling)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { horizontalScaling });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "Tz ");
        }

        /// <summary>
        /// Appends a cubic Bezier curve to current path.
        /// The curve extends from the current point to the point (x3, y3), using the current point and (x2, y2) as the Bezier control points. In this operator, the first control point is implicitly defined to be the current point.
        /// The new current point shall be (x3, y3).
        /// </summary>
        /// <param name="x2">The x coordinate of the second Bezier control point.</param>
        /// <param name="y2">The y coordinate of the second Bezier control point.</param>
        /// <param name="x3">The x coordinate of the end point of Bezier curve.</param>
        /// <param name="y3">The y coordinate of the end point of Bezier curve.</param>
        public void VCurveTo(double x2, double y2, double x3, double y3)
        {
            // There are only four operands because v takes its first control point from the
            // current point.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x2, y2, x3, y3 });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "v ");
        }

        /// <summary>
        /// Sets graphics state line width.
        /// </summary>
        /// <param name="lineWidth">The line width.</param>
        public void SetLineWidth(double lineWidth)
        {
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { lineWidth });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "w ");
        }

        /// <summary>
        /// Modifies the current clipping path by intersecting it with current path. The clip path created is not final until next path painting operator.
        /// This operator shall modify the current clipping path by intersecting it with current path item.
        /// </summary>
        /// <param name="fillMode">The area filling mode (either winding number or even-odd).</param>
        public void SetClipPath(PdfFillMode fillMode)
        {
            // Any fill mode other than NonZeroWinding selects the even-odd clip "W*". The clip
            // takes effect only after the next path painting or EndPath operator.
            string op = (fillMode == PdfFillMode.NonZeroWinding) ? "W " : "W* ";
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, op);
        }

        /// <summary>
        /// Appends a cubic Bezier curve to current path.
        /// The curve extends from the current point to the point (x3, y3), using (x1, y1) and (x3, y3) as the Bezier control points. In this operator, the second control point is assumed to be the same as the end point.
        /// The new current point shall be (x3, y3).
        /// </summary>
        /// <param name="x1">The x coordinate of the first Bezier control point.</param>
        /// <param name="y1">The y coordinate of the first Bezier control point.</param>
        /// <param name="x3">The x coordinate of the end point of Bezier curve.</param>
        /// <param name="y3">The y coordinate of the end point of Bezier curve.</param>
        public void YCurveTo(double x1, double y1, double x3, double y3)
        {
            // There are only four operands because y uses the end point as its second control
            // point.
            PdfTokenWriter.WriteNumbers(this.owner.ContentStream.InternalStream, new double[] { x1, y1, x3, y3 });
            PdfTokenWriter.WriteText(this.owner.ContentStream.InternalStream, "y ");
        }
    }
}
