/*
 * Walks a content stream's operators with a stack of graphics states and collects the shown text
 * as fragments. Text state operators update the top state; font selection fills the shared
 * context's decoder and metrics caches; show operators decode bytes into glyphs, build a fragment,
 * pass it to the SetFragmentStyle hook and, when metrics exist, lay it out. Layout gives each
 * glyph a box, advances the text line matrix, may trim glyphs to a view box and inserts spaces at
 * wide gaps. Form XObjects are parsed by a nested styled parser whose fragments are appended here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.Pcl
{
    class TextExtractionParser : PdfContentParser
    {
        protected List<PdfTextFragment> fragments;
        PdfContentStreamOperatorType lastOperator;

        public TextExtractionParser()
        {
            fragments = new List<PdfTextFragment>();
            lastOperator = PdfContentStreamOperatorType.Stroke;

        }

        internal TextExtractionParser(PdfGraphicsState initialState)
            : base(initialState)
        {
            fragments = new List<PdfTextFragment>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
        }

        internal List<PdfTextFragment> Fragments
        { get { return this.fragments; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // An operator with invalid operands is skipped without any state change, and
            // lastOperator keeps its old value.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;

            PageParsingContext tw = context as PageParsingContext;

            PdfGraphicsState gs = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushing a copy lets the matching restore discard every change made in between by
                // popping it.
                graphicsState.Push(new PdfGraphicsState(gs));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.HandleBeginText(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                this.HandleInlineImage(new PdfContentStreamContainer(tw.Resources as PdfCosDictionaryContainer), null, false);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                tw = context as PageParsingContext;
                PdfCosDictionary resources = tw.Resources;
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream xObject = FindXObjectInResources(resources, name);
                if (xObject != null)
                {
                    string subtype = xObject.GetStringValue("/Subtype", "");
                    // Only form XObjects are parsed for text; a form already being parsed higher
                    // up the Parent chain is skipped, so a form that draws itself, directly or
                    // through another form, cannot recurse without end.
                    if (subtype == "/Form" && !IsFormInProgress(resources, xObject))
                    {
                        PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix matrix;
                        // With a form matrix, a copy of the state takes the matrix into its CTM so
                        // the caller's state is left unchanged; without one the current state is
                        // passed as it is.
                        if (matrixArray != null)
                        {
                            matrix = new PdfMatrix(matrixArray.ToDoubleArray());
                             gs = new PdfGraphicsState(gs);
                             gs.CTM.Multiply(matrix);
                        }
                        StyledTextExtractionParser t = new StyledTextExtractionParser(gs);
                        // Linking the form to the resources in effect builds the chain
                        // IsFormInProgress walks, and pointing Resources at the form makes font
                        // and XObject lookups inside it use the form's own dictionary.
                        xObject[PdfNames.Parent] = tw.Resources;
                        tw.Resources = xObject;
                        t.Context = tw;
                        t.ParseContent(xObject.DecodedStream, true, true);
                        // The link and the resources are put back once the nested parse returns,
                        // so the chain exists only while the form is being parsed.
                        xObject[PdfNames.Parent] = null;
                        tw.Resources = resources;

                      
                        for (int i = 0; i < t.Fragments.Count; i++)
                        {
                            this.fragments.Add(t.Fragments[i]);
                        }
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                tw = context as PageParsingContext;
                // The size is the second operand and the font name the first; a non-name operand
                // leaves an empty ID.
                gs.FontSize = doubleOperands[1];
                PdfCosName fontDictionaryID = objectOperands[0] as PdfCosName;
                gs.FontDictionaryID = (fontDictionaryID != null) ? fontDictionaryID.Value : "";
                gs.FontDictionary = FindFontInResources(tw.Resources, fontDictionaryID);
                if (gs.FontDictionary != null)
                {
                    // A decoder is built once per font dictionary and reused by later font
                    // selections and by nested forms sharing this context.
                    if (!tw.FontDecoders.ContainsKey(gs.FontDictionary))
                    {
                        tw.FontDecoders[gs.FontDictionary] = new FontDecoder(gs.FontDictionary, tw.Encodings);
                    }

                    if (!tw.FontMetrics.ContainsKey(gs.FontDictionary))
                    {
                        // Metrics depend on the decoder's encoding, so the decoder has to exist
                        // first; a null result is not cached, so building is tried again on the
                        // next selection of that font.
                        PdfFontMetrics fm = PdfFontMetrics.FromFontDictionary(gs.FontDictionary, tw.FontDecoders[gs.FontDictionary].Encoding);
                        if (fm != null)
                        {
                            tw.FontMetrics[gs.FontDictionary] = fm;
                        }
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;
                ShowString(gs, context as PageParsingContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                HandleMoveStartNextTextLine(gs);
                PdfCosString text = objectOperands[0] as PdfCosString;
                ShowString(gs, context as PageParsingContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The spacing operands are stored in the state before the line move, so they also
                // apply to every later string.
                gs.WordSpacing = doubleOperands[1];
                gs.CharacterSpacing = doubleOperands[2];
                HandleMoveStartNextTextLine(gs);
                PdfCosString text = objectOperands[0] as PdfCosString;
                ShowString(gs, context as PageParsingContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // Each string in the array is decoded and all glyphs go into one fragment; the
                // numbers between strings shift positions in thousandths of the font size.
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;
                tw = context as PageParsingContext;
                // With no font selected or no decoder for it, the whole array produces nothing and
                // the text position does not move.
                if (gs.FontDictionary != null && tw.FontDecoders.ContainsKey(gs.FontDictionary))
                {
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                    FontDecoder fe = tw.FontDecoders[gs.FontDictionary];
                    double xoffset = 0, xoffsetsum = 0;
                    for (int i = 0; i < textArray.Length; i++)
                    {
                        PdfCosString text = textArray[i] as PdfCosString;
                        if (text != null)
                        {
                            List<PdfTextGlyph> stringGlyphs = fe.DecodeGlyphs(text.BinaryValue);
                            for (int j = 0; j < stringGlyphs.Count; j++)
                            {
                                // The first corner's X temporarily holds the sum of adjustments
                                // seen before this string, which LayOutGlyphs subtracts from the
                                // glyph's offset. For [(AB) -200 (C)] A and B hold 0 and C holds
                                // -200, so C starts 200 units further right.
                                stringGlyphs[j].GlyphCorners[0].X = xoffset;
                            }
                            // Reset at each string, so it ends up holding only the adjustments
                            // after the last string.
                            xoffsetsum = 0;
                            glyphs.AddRange(stringGlyphs);
                        }
                        else
                        {
                            PdfCosNumber number = textArray[i] as PdfCosNumber;
                            if (number != null)
                            {
                                xoffset += number.Value;
                                xoffsetsum += number.Value;
                            }
                        }
                    }
                    PdfMatrix transform = new PdfMatrix(gs.CTM);
                    transform.Multiply(gs.Tm);
                    PdfPoint dscale = new PdfPoint(transform.XScale, transform.YScale);
                    PdfTextFragment fragment = new PdfTextFragment();
                    fragment.FontSize = gs.FontSize;
                    // Scaled by the vertical scale of CTM times Tm; a size of 10 under a matrix
                    // that doubles heights gives 20.
                    fragment.TransformedFontSize = gs.FontSize * dscale.Y;
                    fragment.PostScriptFontName = gs.GetFontName();
                    fragment.FontDictionary = gs.FontDictionary;
                    fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                    // The fragment is listed before styling and layout; both change this same
                    // object, so the listed entry sees their results.
                    fragments.Add(fragment);
                    SetFragmentStyle(fragment, gs);
                    // Without cached metrics the fragment keeps its decoded glyphs but gets no
                    // boxes or text, and the text line matrix is not advanced.
                    if (tw.FontMetrics.ContainsKey(gs.FontDictionary))
                    {
                        PdfFontMetrics fm = tw.FontMetrics[gs.FontDictionary];
                        LayOutGlyphs(fragment, gs, fm, tw.ExtractionOptions);
                    }
                    if (xoffsetsum != 0)
                    {
                        gs.Tlm.Translate(-xoffsetsum * gs.FontSize / 1000.0, 0);
                    }
                }
            }
            lastOperator = op;
        }

        /// <summary>
        /// Builds one fragment from a single string the same way the array case does, minus the
        /// adjustments; with no font or no decoder the string is ignored.
        /// </summary>
        protected internal virtual void ShowString(PdfGraphicsState gs, PageParsingContext context, PdfCosString textString, PdfContentStreamOperatorType op)
        {
            byte[] text = textString.BinaryValue;
            if (gs.FontDictionary != null && context.FontDecoders.ContainsKey(gs.FontDictionary))
            {
                FontDecoder fe = context.FontDecoders[gs.FontDictionary];
                List<PdfTextGlyph> glyphs = fe.DecodeGlyphs(text);
                PdfMatrix transform = new PdfMatrix(gs.CTM);
                transform.Multiply(gs.Tm);
                PdfPoint dscale = new PdfPoint(transform.XScale, transform.YScale);

                PdfTextFragment fragment = new PdfTextFragment();
                fragment.FontSize = gs.FontSize;
                fragment.TransformedFontSize = gs.FontSize * dscale.Y;
                fragment.PostScriptFontName = gs.GetFontName();
                fragment.FontDictionary = gs.FontDictionary;
                fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                fragments.Add(fragment);
                SetFragmentStyle(fragment, gs);
                if (context.FontMetrics.ContainsKey(gs.FontDictionary))
                {
                    PdfFontMetrics fm = context.FontMetrics[gs.FontDictionary];
                    LayOutGlyphs(fragment, gs, fm, context.ExtractionOptions);
                }
            }
        }

        /// <summary>
        /// Hook called for each new fragment; the base parser leaves brush and pen unset.
        /// </summary>
        protected virtual void SetFragmentStyle(PdfTextFragment fragment, PdfGraphicsState gs)
        {

        }

        /// <summary>
        /// Follows the Parent links from the current resources and reports whether the form is one
        /// of them, meaning it is already being parsed. The visited list, compared by reference,
        /// stops the walk if the links form a cycle. Drawing form A from within A finds A at the
        /// first step and returns true.
        /// </summary>
        private static bool IsFormInProgress(PdfCosDictionary resources, PdfCosStream form)
        {
            List<PdfCosDictionary> visited = new List<PdfCosDictionary>();
            PdfCosDictionary current = resources;
            while (current != null && !visited.Any(v => object.ReferenceEquals(v, current)))
            {
                if (object.ReferenceEquals(current, form))
                {
                    return true;
                }
                visited.Add(current);
                current = current[PdfNames.Parent] as PdfCosDictionary;
            }
            return false;
        }

        /// <summary>
        /// Reads each glyph's first corner X as its offset adjustment before overwriting all four
        /// corners with the laid-out box.
        /// </summary>
        protected void LayOutGlyphs(PdfTextFragment fragment, PdfGraphicsState gs, PdfFontMetrics metrics, PdfTextExtractionOptions options)
        {

            PdfTextGlyphCollection glyphs = fragment.Glyphs;
            double currentXOffset = 0;
            double advanceWidth = 0;
            // The box height above the baseline is the font's ascent when it is above 1, else 750
            // units.
            double descent = (metrics.Ascent > 1) ? metrics.Ascent : 750;
            // Glyph widths, offsets and the 170 gap below are in thousandths of the font size;
            // scale turns them into text space units, e.g. 0.012 at size 12.
            double scale = gs.FontSize / 1000;

            // Two entries per glyph: its start offset, then its advance width, both in glyph
            // units.
            double[] glyphAdvances = new double[glyphs.Count * 2];

            PdfMatrix transform = new PdfMatrix(gs.CTM);
            transform.Multiply(gs.Tlm);
            // Boxes are built relative to the start of the text line and raised by the text rise
            // before being mapped through CTM times Tlm.
            transform.Translate(0, gs.TextRise);

            PdfPoint[] points=null;
            for (int i = 0; i < glyphs.Count; i++)
            {

                points = glyphs[i].GlyphCorners;
                // Character spacing is in text space, so it is converted to glyph units: 0.5 at
                // size 10 adds 50.
                advanceWidth = metrics.GetWidth(glyphs[i].CharCode) + gs.CharacterSpacing * 1000 / gs.FontSize;

                // Word spacing applies only to code 32 decoded as a single space.
                if (glyphs[i].CharCode == 32 && glyphs[i].Text == " ")
                {
                    advanceWidth += gs.WordSpacing * 1000 / gs.FontSize;
                }

                glyphAdvances[2 * i] = currentXOffset - points[0].X;
                glyphAdvances[2 * i + 1] = advanceWidth;

                // With size 12 (scale 0.012), horizontal scaling 1 and widths of 500, the second
                // glyph spans x 6 to 12 and its box reaches 9 units up for an ascent of 750.
                points[0].X = (currentXOffset - points[0].X) * scale * gs.HorizontalScaling;
                points[0].Y = 0;
                points[1].X = points[0].X + advanceWidth * scale * gs.HorizontalScaling;
                points[1].Y = 0;
                points[2].X = points[1].X;
                points[2].Y = descent * scale;
                points[3].X = points[0].X;
                points[3].Y = descent * scale;

                currentXOffset += advanceWidth;
                transform.TransformPoints(points);
            }
            double textWidth = 0;

            if (glyphs.Count>0)
            {
                // The width is the last glyph's start plus its advance, so adjustments between
                // strings are included.
                textWidth = glyphAdvances[glyphAdvances.Length - 2] + glyphAdvances[glyphAdvances.Length - 1];
            }
            // The line advance happens before trimming, so glyphs removed below still move the
            // text position.
            gs.Tlm.Translate(textWidth * scale, 0);

            //trim text

            if (options != null && options.ViewBox != null)
            {
                // Removes glyphs outside the view box and returns their offsets rebased to the
                // first kept glyph.
                glyphAdvances = TrimToArea(glyphs, options.ViewBox, options.IncludePartialMatches, glyphAdvances);
            }

            //join text
            StringBuilder textBuilder = new StringBuilder();
            List<int> spaceIndices = new List<int>();
            for (int i = 0; i < glyphAdvances.Length; i += 2)
            {
                // A gap above 170 units between the end of one glyph and the start of the next,
                // with neither being a space, adds a space: starts 0 and 700 with advance 500
                // leave a gap of 200.
                if (i != 0 && glyphAdvances[i] - (glyphAdvances[i - 2] + glyphAdvances[i - 1]) > 170 && glyphs[i / 2].Text != (" ") && glyphs[(i - 2) / 2].Text != (" "))
                {
                    textBuilder.Append(" ");
                    spaceIndices.Add(i / 2);
                }
                textBuilder.Append(glyphs[i / 2].Text);
            }
            for (int i = 0; i < spaceIndices.Count; i++)
            {
                // Indices were recorded before any insertion, so adding i accounts for the spaces
                // inserted earlier: recorded 2 and 5 become 2 and 6.
                InsertSpaceGlyph(glyphs, (spaceIndices[i] + i));

            }
            fragment.Text = textBuilder.ToString();

        }

        /// <summary>
        /// The space box spans from the previous glyph's right edge to the next glyph's left edge,
        /// taking corners from both; at index 0 it runs from x 0 to the first glyph.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph spaceGlyph = new PdfTextGlyph { Text = " ", CharCode = 0, CidCount = 1, GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() } };
            if (index == 0)
            {

                spaceGlyph.GlyphCorners[0].X = 0;
                spaceGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                spaceGlyph.GlyphCorners[3].X = 0;
                spaceGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
            }
            else
            {
                spaceGlyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                spaceGlyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                spaceGlyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                spaceGlyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                spaceGlyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;
            }
            glyphs.InsertGlyph(index, spaceGlyph);
        }

        /// <summary>
        /// Walks backwards so removing a glyph does not shift those still to be checked, and
        /// inserts each kept pair at the front so offsets stay in glyph order. A glyph is kept if
        /// all four corners fall in the area, or, with partial matches, if any one does.
        /// </summary>
        private double[] TrimToArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] advances)
        {
            int i, j;
            int charCount = 0;
            List<double> tempCharAdv = new List<double>(advances.Length);

            for (i = glyphs.Count - 1; i >= 0; i--)
            {
                charCount = 0;
                for (j = 0; j < glyphs[i].GlyphCorners.Length; j++)
                {
                    if (area.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
                    {
                        charCount++;
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }

                if (charCount == 4 || (charCount > 0 && includePartialMatches != false))
                {
                    tempCharAdv.Insert(0, advances[2 * i]);
                    tempCharAdv.Insert(1, advances[2 * i + 1]);
                }
                else
                {
                    glyphs.RemoveGlyphAt(i);
                }
            }

            advances = tempCharAdv.ToArray();

            // Offsets are rebased so the first kept glyph starts at 0; kept starts 500 and 1000
            // become 0 and 500, and advances are unchanged.
            if (advances.Length > 0)
            {
                double xoff = advances[0];
                for (i = 0; i < advances.Length; i += 2)
                {
                    advances[i] = advances[i] - xoff;
                }
            }

            return advances;
        }
    }
}
