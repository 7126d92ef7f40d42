/*
 * Walks a page content stream and copies out the operators inside marked content tagged /OC whose
 * property list /Name equals OptionalContentGroupName. It also builds a resource dictionary for
 * the names those operators use. HandleOperator is called once per parsed operator: it keeps the
 * graphics-state stack current for the operators it handles and tracks marked-content depth in
 * _inMarkedContent. When the matching BDC opens, the outer graphics states and, inside a text
 * object, the text state are written first, so the copied operators draw as they did in place. The
 * matching EMC writes the closing ET and Q operators, and ContentStream and Resources hold the
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.Pcl
{
    //NOTE!: inside text object - only graphics state operators and text state operators are allowed
    internal class OptionalContentGroupExtractor : PdfContentParser
    {
        /// <summary>
        /// Compared with the /Name of each /OC property list at BDC; an equal value starts copying.
        /// </summary>
        private string _optionalContentGroupName;
        /// <summary>
        /// Marked-content nesting depth counted from the matching BDC; 0 means outside, and every
        /// copying decision tests it for &gt; 0. Nested BDC and BMC raise it only while already
        /// inside, so marked content outside the layer leaves it at 0.
        /// </summary>
        private int _inMarkedContent;
        /// <summary>
        /// True between BT and ET; decides whether the BDC preamble opens a text object and whether
        /// the closing EMC writes ET.
        /// </summary>
        private bool _inTextObject;
        /// <summary>
        /// Serializer that COS operands and the inline image dictionary write themselves through;
        /// built over the block stream created in the constructor with a no-security handler.
        /// </summary>
        private SaveContext _writer;
        /// <summary>
        /// Receives the copied content bytes; exposed as ContentStream.
        /// </summary>
        private PdfBlockStream _memoryStream;
        /// <summary>
        /// Root of the gathered resources; its seven entries are the sub-dictionaries below, linked
        /// in the constructor.
        /// </summary>
        private PdfCosDictionary _resources;
        /// <summary>
        /// Each sub-dictionary maps a resource name as used by the operators to the object found
        /// for it; a name seen again just overwrites its entry.
        /// </summary>
        private PdfCosDictionary _xObjects;
        private PdfCosDictionary _fonts;
        private PdfCosDictionary _colorSpaces;
        private PdfCosDictionary _extGStates;
        private PdfCosDictionary _shadings;
        private PdfCosDictionary _patterns;
        /// <summary>
        /// Property lists named by BDC operands; entries are added only while inside the layer,
        /// including the matching list itself.
        /// </summary>
        private PdfCosDictionary _properties;

        /// <summary>
        /// Starts from a fresh default graphics state.
        /// </summary>
        internal OptionalContentGroupExtractor() : this(new PdfGraphicsState())
        {
        }

        /// <summary>
        /// Hands the starting state to the base parser; every state on graphicsState when the
        /// matching BDC arrives is replayed into the output.
        /// </summary>
        internal OptionalContentGroupExtractor(PdfGraphicsState state) : base(state)
        {
            _memoryStream = new PdfBlockStream();
            _writer = new SaveContext(0, _memoryStream, new PdfNoSecurityHandler(), false);
            _inMarkedContent = 0;
            _inTextObject = false;
            _xObjects = new PdfCosDictionary();
            _colorSpaces = new PdfCosDictionary();
            _fonts = new PdfCosDictionary();
            _extGStates = new PdfCosDictionary();
            _shadings = new PdfCosDictionary();
            _patterns = new PdfCosDictionary();
            _properties = new PdfCosDictionary();
            _resources = new PdfCosDictionary();

            // Linking the sub-dictionaries now means later additions through _fonts and the rest
            // appear in Resources with no assembly step at the end.
            _resources[PdfNames.XObject] = _xObjects;
            _resources[PdfNames.Font] = _fonts;
            _resources[PdfNames.ColorSpace] = _colorSpaces;
            _resources[PdfNames.ExtGState] = _extGStates;
            _resources[PdfNames.Shading] = _shadings;
            _resources[PdfNames.Pattern] = _patterns;
            _resources[PdfNames.Properties] = _properties;
        }

        /// <summary>
        /// Set it before parsing; it is read at each BDC with an /OC tag.
        /// </summary>
        internal string OptionalContentGroupName
        {
            get { return _optionalContentGroupName; }
            set { _optionalContentGroupName = value; }
        }

        /// <summary>
        /// Holds the extracted operators; read it after the last operator has been handled.
        /// </summary>
        internal PdfBlockStream ContentStream
        {
            get { return _memoryStream; }
            set { _memoryStream = value; }
        }

        /// <summary>
        /// The gathered resources that pair with ContentStream.
        /// </summary>
        internal PdfCosDictionary Resources
        {
            get { return _resources; }
            set { _resources = value; }
        }

        /// <summary>
        /// doubleOperands[0] holds the count of numeric operands, which follow from index 1, and
        /// objectOperands holds the other operands in order. The branch chain updates state and
        /// gathers resources first; the block at the end then writes the operator out when inside
        /// the layer, so a state written at BDC reflects every operator before it.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType opId, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            // gs is the top state as it stood before this operator; q pushes a copy, and the
            // setters below change gs itself.
            var gs = graphicsState.Peek();


            if (opId == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushing a copy lets Q bring the earlier values back by popping.
                graphicsState.Push(new PdfGraphicsState(gs));
            }
            else if (opId == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                graphicsState.Pop();
            }
            else if (opId == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are gathered only inside the layer, unlike fonts, ExtGStates, color
                // spaces and patterns below, which are gathered wherever they appear.
                if (_inMarkedContent > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var xobject = FindXObjectInResources(context as PdfCosDictionary, name);

                    if (xobject != null)
                    {
                        _xObjects[name] = xobject;
                    }
                }
            }
            else if (opId == PdfContentStreamOperatorType.BeginText)
            {
                _inTextObject = true;
                // The text matrices start as identity; the CTM is replayed apart from them.
                HandleBeginText(gs);
            }
            else if (opId == PdfContentStreamOperatorType.EndText)
            {
                // Clearing the flag means a matching BDC after ET opens no BT in its preamble.
                _inTextObject = false;
            }
            else if (opId == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(gs);
            }
            else if (opId == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are gathered even outside the layer, so a Tf set before the layer, which
                // the preamble replays by name, still has its font in Resources.
                var name = objectOperands[0] as PdfCosName;
                var font = FindFontInResources(context as PdfCosDictionary, name);

                if (font != null)
                {
                    _fonts[name] = font;
                }

                // Index 1 is the size because index 0 holds the count: with /F1 12 Tf the size is
                // 12, and the preamble writes the stored name back as /F1 12 Tf.
                gs.FontSize = doubleOperands[1];
                gs.FontDictionaryID = name.Value;
            }
            else if (opId == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Only the resource is gathered; its parameters are not applied to gs, so the BDC
                // preamble does not replay them.
                var name = objectOperands[0] as PdfCosName;
                var extGState = FindExtGStateInResources(context as PdfCosDictionary, name);

                if (extGState != null)
                {
                    _extGStates[name] = extGState;
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The base handler updates the color space first; the ID recorded next is what
                // WriteGraphicsState writes back with CS.
                HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);


                var name = objectOperands[0] as PdfCosName;
                gs.StrokeColorSpaceID = name.Value;
                // The three device spaces are written by name alone and have no resource entry;
                // any other name is looked up and stored when found.
                if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" &&
                    name.Value != "/DeviceGray")
                {
                    var cs = FindColorSpaceInResources(context as PdfCosDictionary, name);
                    if (cs != null)
                    {
                        _colorSpaces[name] = cs;
                    }
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same as the stroke case, for the fill space that WriteGraphicsState writes back
                // with cs.
                HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);


                var name = objectOperands[0] as PdfCosName;
                gs.FillColorSpaceID = name.Value;
                if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" && name.Value != "/DeviceGray")
                {
                    var cs = FindColorSpaceInResources(context as PdfCosDictionary, name);
                    if (cs != null)
                    {
                        _colorSpaces[name] = cs;
                    }
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, are gathered only inside the layer.
                if (_inMarkedContent > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var shading = FindShadingInResources(context as PdfCosDictionary, name);

                    if (shading != null)
                    {
                        _shadings[name] = shading;
                    }
                }
            }
            else if (opId == PdfContentStreamOperatorType.BeginImage)
            {
                // The dictionary after BI is parsed from tokens already read; the bytes after ID
                // are then read directly from objectParser.Stream.
                var imageDictionary = objectParser.ParseDictionary(workBuffer, 0, 0);

                if (_inMarkedContent > 0)
                {
                    // BI, the dictionary and ID are written here because the echo at the end of
                    // this method skips BeginImage.
                    PdfTokenWriter.WriteText(_memoryStream, "\nBI\n");
                    imageDictionary.WriteTo(_writer, 0);
                    PdfTokenWriter.WriteText(_memoryStream, "\nID");
                }

                // One byte after ID is taken as the separator and copied as is; a CR followed by
                // LF counts as a two-byte separator.
                var b = objectParser.Stream.ReadByte();

                if (_inMarkedContent > 0)
                {
                    _memoryStream.WriteByte((byte) b);
                }

                if (b == 13 && objectParser.Stream.Peek() == 10)
                {
                    b = objectParser.Stream.ReadByte();

                    if (_inMarkedContent > 0)
                    {
                        _memoryStream.WriteByte((byte) b);
                    }
                }

                long read = 0;

                // The data length is worked out only for abbreviated keys: w*h*3 for /RGB, w*h*4
                // for /CMYK and w*h for /Gray at 8 bits. At 1 bit, /Gray or /Mask rows are padded
                // to whole bytes, so W 10 H 2 BPC 1 gives (10+7)/8*2 = 4 bytes. A missing /CS
                // counts as /Mask, and any other case leaves read at 0.
                var w = imageDictionary.GetIntValue(PdfNames.W, 0);
                var h = imageDictionary.GetIntValue(PdfNames.H, 0);
                var bpc = imageDictionary.GetIntValue("/BPC", 0);
                var cs = imageDictionary.GetStringValue("/CS", "/Mask");

                if (w > 0 && h > 0 && bpc != 0)
                {
                    if (bpc == 8)
                    {
                        switch (cs)
                        {
                            case "/RGB":
                                // The long casts keep products such as w*h*4 from overflowing int.
                                read = (long) w*h*3;
                                break;
                            case "/CMYK":
                                read = (long) w*h*4;
                                break;
                            case "/Gray":
                                read = (long) w*h;
                                break;
                        }
                    }
                    else if (bpc == 1)
                    {
                        if (cs == "/Gray" || cs == "/Mask")
                        {
                            read = ((long) w + 7)/8*h;
                        }
                    }
                }

                if (read > 0)
                {
                    // Copies the known length in chunks of at most 4096 bytes; a read returning 0
                    // or less stops early, and the EI scan continues from there.
                    var buffer = new byte[(int) Math.Min(read, 4096)];
                    var remaining = read;

                    while (remaining > 0)
                    {
                        var count = objectParser.Stream.Read(buffer, 0, (int) Math.Min(remaining, buffer.Length));
                        if (count <= 0)
                        {
                            break;
                        }

                        if (_inMarkedContent > 0)
                        {
                            _memoryStream.Write(buffer, 0, count);
                        }

                        remaining -= count;
                    }
                }
                else
                {
                    // With no known length, the first data byte is read and the EI scan starts
                    // from it.
                    b = objectParser.Stream.ReadByte();

                    if (_inMarkedContent > 0)
                    {
                        _memoryStream.WriteByte((byte)b);
                    }
                }

                // l holds the byte read just before the current one.
                var l = 0;

                // This scans byte by byte for E then I, where the next byte passes
                // PdfSyntaxHelper.OpenPath and the byte before E passes it or is > or ~. This
                // keeps an "EI" inside the image data from ending the image. The loop also stops
                // at end of stream (-1).
                while (b != -1)
                {
                    if (b == 0x45)
                    {
                        // E
                        b = objectParser.Stream.ReadByte();

                        if (_inMarkedContent > 0)
                        {
                            _memoryStream.WriteByte((byte)b);
                        }

                        if (b == 0x49 && PdfSyntaxHelper.IsWhiteSpace(objectParser.Stream.Peek()))
                        {
                            // I
                            if (PdfSyntaxHelper.IsWhiteSpace(l) || l == 0x3E || l == 0x7E) // > ~
                            {
                                if (_inMarkedContent <= 0)
                                {
                                    break;
                                }
                                _memoryStream.WriteByte((byte) 0x0A);
                                break;
                            }
                        }
                    }

                    // Advances one byte, copying it when inside; after an E that did not end the
                    // image, the byte that followed E becomes l.
                    l = b;
                    b = objectParser.Stream.ReadByte();
                    if (_inMarkedContent > 0)
                    {
                        _memoryStream.WriteByte((byte) b);
                    }
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC only sets numeric components; its numbers are written by the echo at the end.
                HandleSetStrokeColor(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN may end with a pattern name; when present, it is looked up and kept as
                // StrokePatternColorID, so the preamble can write it back with SCN.
                HandleSetStrokeColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var pattern = FindPatternInResources(context as PdfCosDictionary, name);
                    if (pattern != null)
                    {
                        _patterns[name] = pattern;
                    }

                    gs.StrokePatternColorID = name.Value;
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as SCN, for the fill pattern that the preamble writes back with scn.
                HandleSetFillColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var pattern = FindPatternInResources(context as PdfCosDictionary, name);
                    if (pattern != null)
                    {
                        _patterns[name] = pattern;
                    }

                    gs.FillPatternColorID = name.Value;
                }
            }
            else if (opId == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // The RG, rg, K, k, G and g branches only update gs through the base handlers; the
                // preamble replays the result.
                HandleSetRgbStroke(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(gs, doubleOperands);
            }
            else if (opId == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // match starts true when already inside, so any nested BDC, whatever its tag,
                // raises the depth and is echoed.
                var match = _inMarkedContent > 0;
                PdfCosDictionary properties = null;
                var tag = objectOperands[0] as PdfCosName;
                var name = objectOperands[1] as PdfCosName;

                if (name != null)
                {
                    // If the second operand is an inline dictionary, name is null and no lookup
                    // happens, so this BDC counts only when already inside.
                    properties = FindPropertyInResources(context as PdfCosDictionary, name);
                }

                if (tag.Value == "/OC" && properties != null)
                {
                    // Only /Name is compared, so every group with that name is extracted.
                    var ocgName = properties.GetStringValue("/Name", "");
                    if (ocgName == OptionalContentGroupName)
                    {
                        match = true;

                        // The preamble is written only on entry from depth 0; a nested matching
                        // BDC is just counted.
                        if (_inMarkedContent == 0)
                        {
                            PdfTokenWriter.WriteText(_memoryStream, "\n");

                            //add graphics state operators before
                            var numGS = graphicsState.Count;
                            // Pops the whole stack with the bottom state landing at index 0:
                            // states A, B, C from bottom to top give [A, B, C], so the outer
                            // states are written oldest first.
                            var stack = new List<PdfGraphicsState>();
                            while (graphicsState.Count > 0)
                            {
                                stack.Insert(0, graphicsState.Pop());
                            }

                            // Each outer state is written and followed by q, which leaves numGS-1
                            // saves open. The Q loop at EMC closes the same number, provided the
                            // q/Q inside the layer are balanced. Each state holds the whole CTM, so
                            // the one just written is undone after q before the next is written.
                            for (var i = 0; i < numGS - 1; i++)
                            {
                                WriteGraphicsState(_memoryStream, stack[i]);
                                PdfTokenWriter.WriteText(_memoryStream, "q\n");
                                var inverse = new PdfMatrix(stack[i].CTM);
                                inverse.Invert();
                                ContentOperatorWriter.ConcatMatrix(_memoryStream, inverse.M11, inverse.M12, inverse.M21, inverse.M22, inverse.TX, inverse.TY);
                            }

                            // Pushes them back in the same order, leaving graphicsState as it was.
                            for (var i = 0; i < stack.Count; i++)
                            {
                                graphicsState.Push(stack[i]);
                            }

                            // The top state is written last without q or an inverse, so the
                            // layer's own operators run on its CTM.
                            WriteGraphicsState(_memoryStream, gs);

                            // Inside a text object, the preamble opens BT and sets font, rendering
                            // mode and Tm, so the text operators that follow run in an open text
                            // object with the current text matrix.
                            if (_inTextObject)
                            {
                                PdfTokenWriter.WriteText(_memoryStream, "BT\n");

                                //add text state operators before
                                if (!string.IsNullOrEmpty(gs.FontDictionaryID))
                                {
                                    PdfTokenWriter.WriteText(_memoryStream, gs.FontDictionaryID + " ");
                                    PdfTokenWriter.WriteNumbers(_memoryStream, gs.FontSize);
                                    PdfTokenWriter.WriteText(_memoryStream, "Tf\n");
                                }

                                PdfTokenWriter.WriteIntegers(_memoryStream, (int) gs.TextRenderingMode);
                                PdfTokenWriter.WriteText(_memoryStream, "Tr\n");

                                PdfTokenWriter.WriteNumbers(_memoryStream, gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY);
                                PdfTokenWriter.WriteText(_memoryStream, "Tm\n");
                            }
                        }
                    }
                }

                // Incrementing after the preamble means the echo at the end now writes this BDC
                // itself.
                if (match)
                {
                    _inMarkedContent++;
                }

                // Storing the list once inside, including the matching one, lets the echoed BDC
                // name resolve in Resources.
                if (_inMarkedContent > 0 && properties != null)
                {
                    _properties[name] = properties;
                }
            }
            else if (opId == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC counts only when inside, so its EMC keeps the depth balanced.
                if (_inMarkedContent > 0)
                {
                    _inMarkedContent++;
                }
            }
            else if (opId == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // At depth 1 this EMC closes the layer. ET closes a text object the preamble may
                // have opened. EMC is written here because the echo below no longer runs once
                // depth drops to 0. Count - 1 Q operators balance the q written per outer state:
                // with three states at BDC and three now, two Q are written.
                if (_inMarkedContent == 1)
                {
                    if (_inTextObject)
                    {
                        PdfTokenWriter.WriteText(_memoryStream, "ET\n");
                    }

                    PdfTokenWriter.WriteText(_memoryStream, "\nEMC\n");

                    for (var i = 0; i < graphicsState.Count - 1; i++)
                    {
                        PdfTokenWriter.WriteText(_memoryStream, "Q\n");
                    }
                }

                // Nested EMCs only decrement; since depth stays above 0, the echo writes them.
                if (_inMarkedContent > 0)
                {
                    _inMarkedContent--;
                }
            }

            // BeginImage is excluded because its BI, dictionary, ID, data and EI were already
            // written above. Numbers are written from index 1, since index 0 holds their count.
            if (_inMarkedContent > 0 && opId != PdfContentStreamOperatorType.BeginImage)
            {
                // SCN and scn put components before a pattern name, as in 0.2 0.4 /P1 scn, so
                // numbers go first here.
                if (opId == PdfContentStreamOperatorType.SetStrokeColorN ||
                    opId == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        PdfTokenWriter.WriteNumbers(_memoryStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (var i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].WriteTo(_writer, 0);
                        _memoryStream.WriteByte((byte)0x20); // space
                    }
                }
                else
                {
                    // Other operators get names and objects first, then numbers, as in /F1 12 Tf;
                    // an operator such as 1 0 0 1 72 0 cm has only numbers and is written from
                    // doubleOperands alone.
                    for (var i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].WriteTo(_writer, 0);
                        _memoryStream.WriteByte((byte)0x20); // space
                    }

                    if (doubleOperands[0] > 0)
                    {
                        PdfTokenWriter.WriteNumbers(_memoryStream, doubleOperands, 1, (int) doubleOperands[0]);
                    }
                }

                //add operator & newline

                var opTemplate = PdfContentStreamOperator.GetOpCode(opId);
                PdfTokenWriter.WriteText(_memoryStream, opTemplate + "\n");
            }
        }


        /// <summary>
        /// Writes a whole state as operators: cm with the state's full CTM, line cap, join, width,
        /// miter limit, stroke and fill color space and color, dash pattern, then a BT ... ET block
        /// for the text state. Its cm concatenates onto the current CTM, so the caller must undo it
        /// before writing another state.
        /// </summary>
        private void WriteGraphicsState(Stream stream, PdfGraphicsState pathState)
        {
            //add default line attributes and color state
            ContentOperatorWriter.ConcatMatrix(stream, pathState.CTM.M11, pathState.CTM.M12, pathState.CTM.M21,
                pathState.CTM.M22, pathState.CTM.TX, pathState.CTM.TY);
            ContentOperatorWriter.SetLineCap(stream, (int) pathState.LineCap);
            ContentOperatorWriter.SetLineJoin(stream, (int) pathState.LineJoin);
            ContentOperatorWriter.SetLineWidth(stream, pathState.LineWidth);
            ContentOperatorWriter.SetMiterLimit(stream, pathState.MiterLimit);
            ContentOperatorWriter.SetStrokeColorSpace(stream, pathState.StrokeColorSpaceID);
            // A pattern space, named /Pattern or resolved to pattern type, is written with SCN and
            // its pattern name; any other space is written with SC and its components.
            if (pathState.StrokeColorSpaceID == "/Pattern" ||
                pathState.StrokeColorSpace != null && pathState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                ContentOperatorWriter.SetStrokeColorN(stream, pathState.StrokeColorSpace, pathState.StrokePatternColorID,
                    pathState.StrokeColor, 0, pathState.StrokeColor.Length);
            else
                ContentOperatorWriter.SetStrokeColor(stream, pathState.StrokeColorSpace, pathState.StrokeColor, 0,
                    pathState.StrokeColor.Length);
            ContentOperatorWriter.SetFillColorSpace(stream, pathState.FillColorSpaceID);
            // Fill follows the same rule, using scn or sc.
            if (pathState.FillColorSpaceID == "/Pattern" ||
                pathState.FillColorSpace != null && pathState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                ContentOperatorWriter.SetFillColorN(stream, pathState.FillColorSpace, pathState.FillPatternColorID, pathState.FillColor, 0,
                    pathState.FillColor.Length);
            else
                ContentOperatorWriter.SetFillColor(stream, pathState.FillColorSpace, pathState.FillColor, 0, pathState.FillColor.Length);
            ContentOperatorWriter.SetDashPattern(stream, pathState.DashPattern, pathState.DashPhase);

            // text state parameters
            PdfTokenWriter.WriteText(stream, "BT\n");
            if (!string.IsNullOrEmpty(pathState.FontDictionaryID))
            {
                PdfTokenWriter.WriteText(stream, pathState.FontDictionaryID + " ");
                PdfTokenWriter.WriteNumbers(stream, pathState.FontSize);
                PdfTokenWriter.WriteText(stream, "Tf\n");
            }
            PdfTokenWriter.WriteIntegers(stream, (int) pathState.TextRenderingMode);
            PdfTokenWriter.WriteText(stream, "Tr\n");
            PdfTokenWriter.WriteNumbers(stream, pathState.Tm.M11, pathState.Tm.M12, pathState.Tm.M21,
                pathState.Tm.M22, pathState.Tm.TX, pathState.Tm.TY);
            PdfTokenWriter.WriteText(stream, "Tm\n");
            PdfTokenWriter.WriteText(stream, "ET\n");
        }
    }
}
