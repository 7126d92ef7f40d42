/*
 * Extends the text extraction parser so that each text fragment also carries the fill and stroke
 * styling in force when it was shown. HandleOperator takes the color space, color, matrix and line
 * width, cap and join operators, updating the graphics state on top of the stack in place, and
 * passes every other operator to the base parser. The base parser calls SetFragmentStyle for each
 * fragment it creates, and this override turns the colors, line width, cap and join into a brush,
 * a pen or both according to the text rendering mode.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.Pcl
{
    class StyledTextExtractionParser : TextExtractionParser
    {
        public StyledTextExtractionParser()
        {
        }

        /// <summary>
        /// Used for form XObjects: the nested parse starts from the caller's graphics state, with
        /// the form matrix already applied when the form has one.
        /// </summary>
        internal StyledTextExtractionParser(PdfGraphicsState initialState)
            : base(initialState)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // An operator with invalid operands is dropped here and never reaches the base parser.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;
            PageParsingContext tw = context as PageParsingContext;
            // Handlers change this top state in place, so a later restore operator in the base
            // parser discards the changes along with the popped state.
            PdfGraphicsState gs = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                this.HandleSetStrokeColorSpace(gs, tw.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(gs, tw.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor ||
                op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor ||
                op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(gs, doubleOperands);
            }
            else
            {
                // Save and restore, text state, font selection, show and form operators all go to
                // the base parser, which builds the fragments.
                base.HandleOperator(op, doubleOperands, objectOperands);
            }
        }

        /// <summary>
        /// A fill rendering mode sets a brush, a stroke mode sets a pen, and the fill-and-stroke
        /// modes set both; any other mode leaves the fragment unstyled. Nothing is set unless both
        /// the color space and the color are present.
        /// </summary>
        protected override void SetFragmentStyle(PdfTextFragment fragment, PdfGraphicsState gs)
        {
            if (gs.TextRenderingMode == PdfTextRenderingMode.FillText || gs.TextRenderingMode == PdfTextRenderingMode.FillAndClipText
                || gs.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || gs.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (gs.FillColorSpace != null && gs.FillColor != null)
                {
                    // A pattern color space yields a pattern brush built from the pattern color;
                    // any other space converts the color components to a plain color.
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        fragment.Brush = new PdfPatternBrush(gs.FillColorSpace.GetColor(gs.FillColor) as PdfPatternColor);
                    }
                    else
                    {
                        fragment.Brush = new PdfBrush(gs.FillColorSpace.GetColor(gs.FillColor));
                    }
                }
            }

            if (gs.TextRenderingMode == PdfTextRenderingMode.StrokeText || gs.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText
                || gs.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || gs.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (gs.StrokeColorSpace != null && gs.StrokeColor != null)
                {
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {

                        // The pen width is the state's line width, as left by the last line width
                        // operator.
                        fragment.Pen = new PdfPatternPen(gs.StrokeColorSpace.GetColor(gs.StrokeColor) as PdfPatternColor, gs.LineWidth);
                    }
                    else
                    {
                        fragment.Pen = new PdfPen(gs.StrokeColorSpace.GetColor(gs.StrokeColor), gs.LineWidth);
                    }
                    // Cap and join are copied after either kind of pen is built, so pattern and
                    // plain pens get them alike.
                    fragment.Pen.LineCap = gs.LineCap;
                    fragment.Pen.LineJoin = gs.LineJoin;
                }
            }
        }
    }
}
