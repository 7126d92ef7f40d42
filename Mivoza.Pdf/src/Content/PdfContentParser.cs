/*
 * Reads a PDF content stream token by token, collects the operands that come before each operator
 * keyword, and hands each operator with its operands to the overridable HandleOperator hook.
 * Numbers go into a fixed double array whose slot 0 holds their count, while names, strings,
 * arrays and dictionaries go into an object list; both are cleared after every operator.
 * Subclasses keep graphics states on a stack that starts with one entry and call the protected
 * Handle* helpers to update a state for each operator. The Find*InResources helpers walk Resources
 * dictionaries up the Parent chain. HandleInlineImage reads from the object parser that
 * ParseContent creates, so it can only run while a parse is in progress.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Content parser object.
    /// </summary>
    public class PdfContentParser
    {
        #region PdfContentParser()
        /// <summary>
        /// Initializes a new instance of a <see cref="PdfContentParser"/> object.
        /// </summary>
        public PdfContentParser()
        {
            // Both constructors push one state before any parsing, so a subclass can read the top
            // of the stack before the content saves any state of its own.
            graphicsState = new Stack<PdfGraphicsState>();
            graphicsState.Push(new PdfGraphicsState());
            _objectOperands = new List<PdfCosObject>();

            // Slot 0 holds the number of numeric operands and slots 1 to 64 hold the values, so at
            // most 64 numbers can precede one operator. For example, after the tokens "1 0 0 1 50
            // 700", slot 0 is 6 and slots 1 to 6 hold the six values in order.
            _doubleOperands = new double[65];
            // A count of zero means no numeric operands have been collected yet.
            _doubleOperands[0] = 0;

            // Once Stop sets this flag, nothing in this class sets it back to false, so every
            // later ParseContent call on the same instance leaves its loop before reading a token.
            _stopRequested = false;
            // The lexer writes each token's bytes into this shared buffer and returns their
            // length. The next token overwrites them, so any token bytes that must be kept are
            // copied out first, as the String case in ParseContent does.
            workBuffer = new byte[16384];
        }
        #endregion

        #region PdfContentParser(PdfGraphicsState initialGraphicsState)
        /// <summary>
        /// Initializes a new instance of a <see cref="PdfContentParser"/> object.
        /// </summary>
        /// <param name="initialGraphicsState">Initial graphics state object for the parser.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfGraphicsState initialGraphicsState)
        {
            graphicsState = new Stack<PdfGraphicsState>();
            // Pushes a new state built from the given one, not the given object itself.
            graphicsState.Push(new PdfGraphicsState(initialGraphicsState));
            _objectOperands = new List<PdfCosObject>();

            // Same layout as in the default constructor: slot 0 is the count of numbers, slots 1
            // to 64 the values.
            _doubleOperands = new double[65];
            _doubleOperands[0] = 0;

            // Same reusable token buffer as in the default constructor.
            workBuffer = new byte[16384];
        }
        #endregion

        #region Context

        /// <summary>
        /// Gets or sets the context object for the parser.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }
        #endregion

        #region ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing)
        /// <summary>
        /// Parses the content stream.
        /// </summary>
        /// <param name="stream">Stream to parse.</param>
        /// <param name="clearOperandsList">A value indicating whether to clear the operands list before the parsing.</param>
        /// <param name="notifyEndParsing">A value indicating whether to notify the parser about end of parsing.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing)
        {
            PdfContentStreamOperatorType operatorType;
            ContentTokenType tokenType;

            int data = 0;

            bool done = false;

            // Both positions restart at 0, so the span reported for the first operator of this
            // stream starts at the beginning of the stream.
            operatorStartIndex = operatorEndIndex = 0;
            // Passing false keeps any operands collected after the last operator of an earlier
            // call, so the first operator of this call receives them as well.
            if (clearOperandsList)
            {
                _objectOperands.Clear();
                _doubleOperands[0] = 0;
            }

            // Holds the most recent object operand while it is added to the list; numbers never go
            // through it.
            PdfCosObject currentOperand = null;

            // A new object parser wraps each stream. It stays in the field until the end of this
            // method, so HandleOperator overrides and HandleInlineImage can read from the same
            // position during the parse.
            objectParser = new CosObjectParser(stream);

            while (!done)
            {
                // The flag is checked only between tokens, so an operator already being handled
                // runs to its end before the loop stops.
                if (_stopRequested)
                {
                    break;
                }

                // ReadToken fills workBuffer and returns the token's byte count. A negative count
                // means the lexer could not read a token, and the parse stops with an exception.
                data = objectParser.Lexer.ReadToken(workBuffer, out tokenType);
                if (data < 0)
                {
                    throw new PdfInvalidPageContentException("Invalid token in page content stream.");
                }


                switch (tokenType)
                {
                    // Either end token ends the loop. Operands read after the last operator stay
                    // in the lists unless the next call clears them.
                    case ContentTokenType.EndStream:
                    case ContentTokenType.EndOfInput:
                        done = true;
                        break;
                    case ContentTokenType.ArrayStart:
                        // The object parser reads the whole array, nested items included, so its
                        // elements never reach this switch as separate tokens and the array goes
                        // into the object list as one operand.
                        currentOperand = objectParser.ParseArray(workBuffer, 0, 0);
                        _objectOperands.Add(currentOperand);
                        break;
                    case ContentTokenType.DictionaryStart:

                        // As with arrays, the whole dictionary is read here and added as one
                        // object operand.
                        currentOperand = objectParser.ParseDictionary(workBuffer, 0, 0);
                        _objectOperands.Add(currentOperand);
                        break;
                    case ContentTokenType.Name:

                        // The name token's bytes are decoded as WinAnsi text and prefixed with
                        // "/", and GetMatchingName turns that text into the name object added as
                        // an operand.
                        currentOperand = PdfNames.GetMatchingName("/" + PdfWinAnsiEncoding.Instance.Decode(workBuffer, 0, data));
                        _objectOperands.Add(currentOperand);
                        break;
                    case ContentTokenType.Integer:
                        // Rejects a number when the array is full. With 64 numbers stored, slot 0
                        // is 64 and 64 + 1 >= 65, so the 65th number throws instead of writing
                        // past the end.
                        if ((int)_doubleOperands[0] + 1 >= _doubleOperands.Length)
                        {
                            throw new PdfInvalidPageContentException("Too many operands in page content stream.");
                        }
                        // The count is raised first, and the value then goes into the slot that
                        // the new count points to.
                        _doubleOperands[0]++;
                        // ParseNumber converts the token bytes to a double, so integer tokens are
                        // stored the same way as reals.
                        _doubleOperands[(int)_doubleOperands[0]] = PdfValueConverter.ParseNumber(workBuffer, 0, data);
                        break;
                    case ContentTokenType.Real:
                        // Same capacity check as for integers, since both kinds share the array.
                        if ((int)_doubleOperands[0] + 1 >= _doubleOperands.Length)
                        {
                            throw new PdfInvalidPageContentException("Too many operands in page content stream.");
                        }
                        _doubleOperands[0]++;
                        _doubleOperands[(int)_doubleOperands[0]] = PdfValueConverter.ParseNumber(workBuffer, 0, data);
                        break;
                    case ContentTokenType.String:
                        // The string bytes are copied out of workBuffer because the next token
                        // would overwrite them.
                        byte[] binaryValue = new byte[data];
                        Array.Copy(workBuffer, binaryValue, data);
                        currentOperand = new PdfCosString();
                        ((currentOperand as PdfCosString)).BinaryValue = binaryValue;
                        _objectOperands.Add(currentOperand);
                        break;
                    case ContentTokenType.Operator:
                        // The new span starts where the previous operator ended, so it covers this
                        // operator's operands and its keyword. For example, if the previous
                        // operator ended at 120 and the stream is at 145 after this keyword, the
                        // span is 120 to 145.
                        operatorStartIndex = operatorEndIndex;
                        operatorEndIndex = stream.Position;
                        // Maps the keyword bytes in workBuffer to an operator type.
                        operatorType = PdfContentStreamOperator.GetOperatorType(workBuffer, data);
                        // The handler gets the parser's own array and list, not copies. Both are
                        // reset on the next two lines, so a handler that needs the operands later
                        // must copy them itself.
                        HandleOperator(operatorType, _doubleOperands, _objectOperands);
                        _objectOperands.Clear();
                        _doubleOperands[0] = 0;
                        break;
                }
            }

            // The end hook runs only when the caller asks for it and the parse was not stopped, so
            // a stopped parse never reports its end.
            if (notifyEndParsing && !_stopRequested)
            {
                HandleEndParsing();
            }

            // Drops the parser reference. After this, objectParser is null until the next
            // ParseContent call, so HandleInlineImage can no longer be used.
            objectParser = null;
        }
        #endregion

        #region HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        /// <summary>
        /// Handles content stream operator.
        /// </summary>
        /// <param name="op">Operator type.</param>
        /// <param name="doubleOperands">Double operands.</param>
        /// <param name="objectOperands">Object operands.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
        }
        #endregion

        #region virtual void HandleEndParsing()
        /// <summary>
        /// Handles end parsing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleEndParsing()
        {
        }
        #endregion

        #region void Stop()
        /// <summary>
        /// Stops parsing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Stop()
        {
            // Only sets the flag. ParseContent sees it before reading its next token, and the flag
            // stays set for this instance.
            _stopRequested = true;
        }
        #endregion

        #region Internal

        /// <summary>
        /// Clears every saved state and pushes the given object, so the stack holds exactly one
        /// entry and that object becomes the current state.
        /// </summary>
        internal void ResetGraphicsState(PdfGraphicsState state)
        {
            graphicsState.Clear();
            graphicsState.Push(state);
            return;
        }
        #endregion

        #region bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)

        /// <summary>
        /// Determines whether the operator is valid.
        /// </summary>
        /// <param name="op">Operator type.</param>
        /// <param name="doubleOperands">Numeric operands.</param>
        /// <param name="objectOperands">Object operands.</param>
        /// <returns>A value indicating whether the operator is valid.</returns>
        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operators that have no case below stay valid whatever operands they have.
            bool isValid = true;

            switch (op)
            {
                case PdfContentStreamOperatorType.CCurveTo:
                    // Each case compares the numeric count in slot 0, and where needed the object
                    // count and type, with the shape the operator expects. For example, "1 0 0 1
                    // 50 700" before ConcatenateMatrix gives a count of 6 and no objects, which is
                    // valid, while "50 700" gives a count of 2, which is not.
                    isValid = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    isValid = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    // DisplayXObject needs exactly one name operand and no numbers.
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    // Rectangle needs exactly four numbers and no object operands.
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    // The RGB operators need exactly three numbers, so a count of 2 or 4 makes
                    // them invalid.
                    isValid = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    isValid = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // SetTextFontAndSize is the only case here that needs both one name and one
                    // number.
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    isValid = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.ShowText:
                    // ShowText and ShowText3 need a single string, ShowText2 a single array, and
                    // ShowText4 two numbers plus a string.
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosArray;
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
            }

            return isValid;
        }
        #endregion

        #region FindFontInResources
        /// <summary>
        /// Searches font in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="fontID">Font identifier.</param>
        /// <returns>Found font.</returns>
        protected PdfCosDictionary FindFontInResources(PdfCosDictionary containerDictionary, PdfCosName fontID)
        {
            // Stays null unless some level of the chain has the font.
            PdfCosDictionary font = null;

            // Checks Resources, then Font, then the given key at each level, starting at the given
            // dictionary and moving up through Parent, and returns the first match, so the nearest
            // definition wins. For example, if a page's own resources lack the font but its
            // parent's have it, the loop finds it on the second pass.
            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary fontCatalog = resources[PdfNames.Font] as PdfCosDictionary;
                    if (fontCatalog != null)
                    {
                        // An entry that is not a dictionary gives null, and the search goes on to
                        // the parent.
                        font = fontCatalog[fontID] as PdfCosDictionary;
                    }
                }

                if (font != null)
                {
                    break;
                }

                // The walk ends when Parent is missing or not a dictionary, and then null is
                // returned.
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return font;
        }
        #endregion

        #region FindColorSpaceInResources
        /// <summary>
        /// Searches color space in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="colorSpaceID">Color space identifier.</param>
        /// <returns>Found color space.</returns>
        protected PdfCosObject FindColorSpaceInResources(PdfCosDictionary containerDictionary, PdfCosName colorSpaceID)
        {
            PdfCosObject colorSpace = null;

            // The three device color space names are returned as given, with no resource lookup.
            if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" || colorSpaceID.Value == "/DeviceGray")
            {
                return colorSpaceID;
            }

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary colorSpaceCatalog = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                    if (colorSpaceCatalog != null)
                    {
                        // There is no cast here, so whatever object the entry holds is returned,
                        // dictionary or not.
                        colorSpace = colorSpaceCatalog[colorSpaceID];
                    }
                }

                if (colorSpace != null)
                {
                    break;
                }

                // Moves up through Parent the same way as the font search. When no level has the
                // entry, the result is null.
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return colorSpace;
        }
        #endregion

        #region FindXObjectInResources
        /// <summary>
        /// Searches XObject in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="xObjectID">XObject identifier.</param>
        /// <returns>Found XObject.</returns>
        protected PdfCosStream FindXObjectInResources(PdfCosDictionary containerDictionary, PdfCosName xObjectID)
        {
            PdfCosStream xObject = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary xObjectCatalog = resources[PdfNames.XObject] as PdfCosDictionary;
                    if (xObjectCatalog != null)
                    {
                        // Only stream entries count. Any other object under the key gives null,
                        // and the search goes on upward.
                        xObject = xObjectCatalog[xObjectID] as PdfCosStream;
                    }
                }

                if (xObject != null)
                {
                    break;
                }

                // Ends with null when the Parent chain runs out without finding a stream.
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return xObject;
        }
        #endregion

        #region FindShadingInResources
        /// <summary>
        /// Searches shading in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="shadingID">Shading identifier.</param>
        /// <returns>Found shading.</returns>
        protected PdfCosDictionary FindShadingInResources(PdfCosDictionary containerDictionary, PdfCosName shadingID)
        {
            PdfCosDictionary shading = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary shadingCatalog = resources[PdfNames.Shading] as PdfCosDictionary;
                    if (shadingCatalog != null)
                    {
                        // Shading entries are kept only when they cast to a dictionary. Otherwise
                        // the search goes on to the parent.
                        shading = shadingCatalog[shadingID] as PdfCosDictionary;
                    }
                }

                if (shading != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return shading;
        }
        #endregion

        #region FindPatternInResources
        /// <summary>
        /// Searches pattern in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="patternID">Pattern identifier.</param>
        /// <returns>Found pattern.</returns>
        protected PdfCosDictionary FindPatternInResources(PdfCosDictionary containerDictionary, PdfCosName patternID)
        {
            PdfCosDictionary pattern = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary patternCatalog = resources[PdfNames.Pattern] as PdfCosDictionary;
                    if (patternCatalog != null)
                    {
                        // Looks in the Pattern catalog of each level, with the same nearest-first
                        // rule as the other searches.
                        pattern = patternCatalog[patternID] as PdfCosDictionary;
                    }
                }

                if (pattern != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return pattern;
        }
        #endregion

        #region FindExtGStateInResources
        /// <summary>
        /// Searches ExtGState in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="gsID">ExtGState identifier.</param>
        /// <returns>Found ExtGState.</returns>
        protected PdfCosDictionary FindExtGStateInResources(PdfCosDictionary containerDictionary, PdfCosName gsID)
        {
            PdfCosDictionary gs = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary gsCatalog = resources[PdfNames.ExtGState] as PdfCosDictionary;
                    if (gsCatalog != null)
                    {
                        // Looks in ExtGState of each level, nearest first. An entry that is not a
                        // dictionary is treated as missing.
                        gs = gsCatalog[gsID] as PdfCosDictionary;
                    }
                }

                if (gs != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return gs;
        }
        #endregion

        #region FindPropertyInResources
        /// <summary>
        /// Searches property in resource dictionaries.
        /// </summary>
        /// <param name="containerDictionary">Dictionary to search</param>
        /// <param name="propertyID">Property identifier.</param>
        /// <returns>Found property.</returns>
        protected PdfCosDictionary FindPropertyInResources(PdfCosDictionary containerDictionary, PdfCosName propertyID)
        {
            PdfCosDictionary property = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary resources = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary propertyCatalog = resources[PdfNames.Properties] as PdfCosDictionary;
                    if (propertyCatalog != null)
                    {
                        // Looks in Properties of each level, nearest first, and keeps only
                        // dictionary entries.
                        property = propertyCatalog[propertyID] as PdfCosDictionary;
                    }
                }

                if (property != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return property;
        }
        #endregion

        #region Handle Operators

        #region HandleConcatenateMatrix
        /// <summary>
        /// Handles Concatenate Matrix operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="doubleOperands">Operands.</param>
        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            // Reads slots 1 to 6 whatever the count in slot 0 says, so it relies on six numbers
            // being present, as IsValidOperator checks for ConcatenateMatrix. The current CTM
            // object is changed in place.
            PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            gs.CTM.Multiply(matrix);
        }
        #endregion

        #region HandleSetStrokeColorSpace
        /// <summary>
        /// Handles Set Stroke Color Space operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="container">Dictionary to search for color space resource.</param>
        /// <param name="colorSpaceID">Color space identifier.</param>
        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // The ID is stored before the lookup, so it stays set even when no color space is
            // found and nothing else changes.
            gs.StrokeColorSpaceID = colorSpaceID.Value;
            // The three device names come back as themselves, so device spaces also go through
            // CreateFromCosColorSpace below.
            PdfCosObject csResource = FindColorSpaceInResources(container, colorSpaceID);

            if (csResource != null)
            {
                // If no color space can be created, the previous StrokeColorSpace object stays
                // even though the ID has already changed.
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(csResource);
                if (gs.StrokeColorSpace != null)
                {
                    // Name keeps the operand as written, while the cases below may replace the ID.
                    // For example, a resource "/CS0" that resolves to RGB ends with
                    // StrokeColorSpaceID "/DeviceRGB" and Name "/CS0".
                    gs.StrokeColorSpace.Name = colorSpaceID.Value;

                    switch (gs.StrokeColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.StrokeColorSpaceID = "/DeviceRGB";
                            // Each device case resets the color to a default of the right size:
                            // three zeros for RGB, 0 0 0 1 for CMYK and a single zero for gray.
                            gs.StrokeColor = new double[3];
                            break;

                        case PdfColorSpaceType.Cmyk:
                            gs.StrokeColorSpaceID = "/DeviceCMYK";
                            gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            break;

                        case PdfColorSpaceType.Gray:
                            gs.StrokeColorSpaceID = "/DeviceGray";
                            gs.StrokeColor = new double[1];
                            break;

                        case PdfColorSpaceType.Indexed:
                            (gs.StrokeColorSpace as PdfIndexedColorSpace).Init();
                            break;

                        case PdfColorSpaceType.IccBased:
                            // The color array is sized from the ICC space's alternate space. An
                            // alternate of any other type leaves the stroke color unchanged.
                            PdfIccColorSpace iccps = gs.StrokeColorSpace as PdfIccColorSpace;
                            if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.StrokeColor = new double[3];
                            }
                            else if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.StrokeColor = new double[1];
                            }
                            break;
                    }
                }
            }
            else if (colorSpaceID.Value == "/Pattern")
            {
                // Reached only when the lookup found nothing and the operand is "/Pattern". A
                // pattern color space is created with a null argument, and the color itself is not
                // reset.
                gs.StrokePatternColorID = "/Pattern";
                gs.StrokeColorSpace = new PdfPatternColorSpace(null);
                gs.StrokeColorSpace.Name = colorSpaceID.Value;
            }
        }
        #endregion

        #region HandleSetFillColorSpace
        /// <summary>
        /// Handles Set Fill Color Space operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="container">Dictionary to search for color space resource.</param>
        /// <param name="colorSpaceID">Color space identifier.</param>
        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // Same steps as HandleSetStrokeColorSpace, applied to the fill members: the ID is
            // stored first and stays even if the lookup fails.
            gs.FillColorSpaceID = colorSpaceID.Value;
            PdfCosObject csResource = FindColorSpaceInResources(container, colorSpaceID);

            if (csResource != null)
            {
                // If creation returns null, the previous fill color space object is kept.
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(csResource);
                if (gs.FillColorSpace != null)
                {
                    // The fill space keeps the name as written, while device cases below replace
                    // FillColorSpaceID with the device name.
                    gs.FillColorSpace.Name = colorSpaceID.Value;

                    switch (gs.FillColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.FillColorSpaceID = "/DeviceRGB";
                            // Fill color defaults match the stroke ones: zeros for RGB and gray,
                            // and 0 0 0 1 for CMYK.
                            gs.FillColor = new double[3];
                            break;

                        case PdfColorSpaceType.Cmyk:
                            gs.FillColorSpaceID = "/DeviceCMYK";
                            gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            break;

                        case PdfColorSpaceType.Gray:
                            gs.FillColorSpaceID = "/DeviceGray";
                            gs.FillColor = new double[1];
                            break;

                        case PdfColorSpaceType.Indexed:
                            (gs.FillColorSpace as PdfIndexedColorSpace).Init();
                            break;

                        case PdfColorSpaceType.IccBased:
                            PdfIccColorSpace iccps = gs.FillColorSpace as PdfIccColorSpace;
                            // The fill array is sized from the ICC alternate space. Other
                            // alternate types keep the current fill color.
                            if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.FillColor = new double[3];
                            }
                            else if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccps.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.FillColor = new double[1];
                            }
                            break;
                    }
                }
            }
            else if (colorSpaceID.Value == "/Pattern")
            {
                // Without a resource entry, only "/Pattern" installs a pattern fill space. Any
                // other unknown name changes only FillColorSpaceID.
                gs.FillPatternColorID = "/Pattern";
                gs.FillColorSpace = new PdfPatternColorSpace(null);
                gs.FillColorSpace.Name = colorSpaceID.Value;
            }
        }
        #endregion

        #region HandleSetStrokeColor
        /// <summary>
        /// Handles Set Stroke Color operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            // A plain color clears the pattern ID, so a numeric color replaces any pattern set
            // before.
            gs.StrokePatternColorID = "";
            // The array length comes from the numeric count. For example, "0.2 0.4 0.6" gives
            // count 3 and a new three-element color copied from slots 1 to 3. With no numbers the
            // color becomes an empty array, and name operands are ignored.
            gs.StrokeColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }
        #endregion

        #region HandleSetFillColor
        /// <summary>
        /// Handles Set Fill Color operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            // Fill counterpart of HandleSetStrokeColor: clears the pattern ID, then copies as many
            // components as slot 0 counts.
            gs.FillPatternColorID = "";
            gs.FillColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }
        #endregion

        #region HandleSetRgbStroke
        /// <summary>
        /// Handles Set Rgb Stroke operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            // Unlike the generic color operators, this also sets the ID and a new RGB color space,
            // so the color space follows the operator.
            gs.StrokeColorSpaceID = "/DeviceRGB";
            gs.StrokeColorSpace = new PdfRgbColorSpace();
            // The length still comes from the operand count, not a fixed 3. IsValidOperator is
            // where the count of three is checked.
            gs.StrokeColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }
        #endregion

        #region HandleSetRgbFill
        /// <summary>
        /// Handles Set Rgb Fill operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            // Sets the fill color space to RGB and copies the counted components, so four numbers
            // would give a four-element fill color.
            gs.FillColorSpaceID = "/DeviceRGB";
            gs.FillColorSpace = new PdfRgbColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }
        #endregion

        #region HandleSetCmykStroke
        /// <summary>
        /// Handles Set Cmyk Stroke operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            // Replaces the stroke color space with CMYK and copies slot 0's count of components
            // from slot 1 on.
            gs.StrokeColorSpaceID = "/DeviceCMYK";
            gs.StrokeColorSpace = new PdfCmykColorSpace();
            gs.StrokeColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }
        #endregion

        #region HandleSetCmykFill
        /// <summary>
        /// Handles Set Cmyk Fill operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            // Fill version of the CMYK operator, with the color length taken from the operand
            // count.
            gs.FillColorSpaceID = "/DeviceCMYK";
            gs.FillColorSpace = new PdfCmykColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }
        #endregion

        #region HandleSetGrayStroke
        /// <summary>
        /// Handles Set Gray Stroke operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            // Gray stroke: new gray color space and ID, then the counted components are copied.
            gs.StrokeColorSpaceID = "/DeviceGray";
            gs.StrokeColorSpace = new PdfGrayColorSpace();
            gs.StrokeColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }
        #endregion

        #region HandleSetGrayFill
        /// <summary>
        /// Handles Set Gray Fill operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            // Gray fill: same steps as the gray stroke operator, on the fill members.
            gs.FillColorSpaceID = "/DeviceGray";
            gs.FillColorSpace = new PdfGrayColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            System.Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }
        #endregion

        #region HandleSetLineWidth
        /// <summary>
        /// Handles Set Line Width operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            // Reads slot 1 directly. With no numbers present, this is whatever value the slot
            // still holds from an earlier operator, since slots are never cleared.
            gs.LineWidth = operands[1];
        }
        #endregion

        #region HandleSetLineCap
        /// <summary>
        /// Handles Set Line Cap operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            // The double is cut to an int before the enum cast, so 1.7 becomes 1. C# allows enum
            // values that have no named member, so an out-of-range number is kept as is.
            gs.LineCap = (PdfLineCap)(int)operands[1];
        }
        #endregion

        #region HandleSetLineJoin
        /// <summary>
        /// Handles Set Line Join operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            // Converted the same way as the line cap: cut to an int, then cast to the enum, with
            // no range check.
            gs.LineJoin = (PdfLineJoin)(int)operands[1];
        }
        #endregion

        #region HandleSetLineDashPattern
        /// <summary>
        /// Handles Set Line Dash Pattern operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        /// <param name="objectOperands">Object operands.</param>
        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
        {
            // The phase is taken from the first number only when a number is present. Otherwise
            // the old phase stays.
            if (operands[0] > 0)
            {
                gs.DashPhase = operands[1];
            }

            if (objectOperands.Count > 0)
            {
                // The first object operand is read as the dash array, and the pattern is replaced
                // only when an object operand exists.
                PdfCosArray pattern = objectOperands[0] as PdfCosArray;
                double[] pat = new double[pattern.Length];
                for (int i = 0; i < pat.Length; ++i)
                {
                    // Each element is converted with GetElementAsNumber. For example, "[3 2] 0"
                    // gives DashPattern {3, 2} and DashPhase 0.
                    pat[i] = pattern.GetElementAsNumber(i);
                }

                gs.DashPattern = pat;
            }
        }
        #endregion

        #region HandleBeginText
        /// <summary>
        /// Handles Begin Text operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        protected void HandleBeginText(PdfGraphicsState gs)
        {
            // Both text matrices are replaced with new default matrices, so no position from an
            // earlier text object carries over.
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }
        #endregion

        #region HandleSetTextMatrix
        /// <summary>
        /// Handles Set Text Matrix operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            // Builds the text matrix from slots 1 to 6, like ConcatenateMatrix.
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
            // Tlm gets its own copy, so later in-place changes to Tm do not reach Tlm.
            gs.Tlm = new PdfMatrix(gs.Tm);
        }
        #endregion

        #region HandleMoveTextPosition
        /// <summary>
        /// Handles Move Text Position operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            // Translate changes Tm in place, and Tlm is then set to a copy of the result so the
            // two stay separate objects.
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }
        #endregion

        #region HandleMoveTextPositionSetLeading
        /// <summary>
        /// Handles Move Text Position Set Leading operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            // The move is done first, then the leading is set to the negated second operand. For
            // example, "0 -14" moves down by 14 and sets TextLeading to 14.
            HandleMoveTextPosition(gs, operands);
            gs.TextLeading = -operands[2];
        }
        #endregion

        #region HandleMoveStartNextTextLine
        /// <summary>
        /// Handles Move Start Next Text Line operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            // Moves down by the current leading. With TextLeading 14, Tm is translated by (0,
            // -14), and Tlm then copies the result.
            gs.Tm.Translate(0, -gs.TextLeading);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }
        #endregion

        #region HandleSetCharacterSpacing
        /// <summary>
        /// Handles Set Character Spacing operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetCharacterSpacing(PdfGraphicsState gs, double[] operands)
        {
            // Stores the single numeric operand as is, with no range check.
            gs.CharacterSpacing = operands[1];
        }
        #endregion

        #region HandleSetWordSpacing
        /// <summary>
        /// Handles Set Word Spacing operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetWordSpacing(PdfGraphicsState gs, double[] operands)
        {
            // Stores slot 1 unchanged.
            gs.WordSpacing = operands[1];
        }
        #endregion

        #region HandleSetTextHorizontalScaling
        /// <summary>
        /// Handles Set Text Horizontal Scaling operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
        {
            // The operand is a percentage and is stored as a fraction, so 50 becomes 0.5 and 100
            // becomes 1.
            gs.HorizontalScaling = operands[1] / 100;
        }
        #endregion

        #region HandleSetTextLeading
        /// <summary>
        /// Handles Set Text Leading operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            // Stored directly, unlike the negated value that HandleMoveTextPositionSetLeading
            // writes.
            gs.TextLeading = operands[1];
        }
        #endregion

        #region HandleSetTextRendering
        /// <summary>
        /// Handles Set Text Rendering operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            // Cut to an int and cast to the enum, so an unnamed value such as 9 is kept as is.
            gs.TextRenderingMode = (PdfTextRenderingMode)(int)operands[1];
        }
        #endregion

        #region HandleSetTextRise
        /// <summary>
        /// Handles Set Text Rise operator.
        /// </summary>
        /// <param name="gs">Graphics sate.</param>
        /// <param name="operands">Operands.</param>
        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            // Stores slot 1 unchanged.
            gs.TextRise = operands[1];
        }
        #endregion

        #region HandleInlineImage
        /// <summary>
        /// Handles Inline Image operator.
        /// </summary>
        /// <param name="container">Container content stream.</param>
        /// <param name="imageDictionary">Image dictionary.</param>
        /// <param name="decodeImageData">A value indicating whether to decode image data.</param>
        /// <returns>Decoded image.</returns>
        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData)
        {
            // With no dictionary given, the entries are parsed from the object parser's current
            // position, so this method only works while ParseContent is running.
            if (imageDictionary == null)
            {
                imageDictionary = objectParser.ParseDictionary(workBuffer, 0, 0);
            }

            // Peek does not consume. One whitespace byte before the image data is skipped, and a
            // CR followed by LF counts as one separator.
            int data = objectParser.Stream.Peek();
            if (data == '\r' || data == '\n' || data == ' ')
            {
                objectParser.Stream.ReadByte();
                if (data == '\r' && objectParser.Stream.Peek() == '\n')
                {
                    data = objectParser.Stream.ReadByte();
                }
            }


            // The dictionary is turned into a stream object, and the steps below copy short keys
            // to their full names on it.
            PdfCosStream image = imageDictionary.ToStream();

            // Each short key is copied to its full name only when the full key is missing, and the
            // short key is then cleared. For example, W 16 with no Width entry becomes Width 16
            // with W removed.
            if (image[PdfNames.ColorSpace] == null)
            {
                image[PdfNames.ColorSpace] = image[PdfNames.CS];
                image[PdfNames.CS] = null;
            }

            PdfCosName colorSpaceID = image[PdfNames.ColorSpace] as PdfCosName;
            if (colorSpaceID != null)
            {
                // A named color space is replaced by the container's resource when one is found.
                // Otherwise the name stays in place.
                PdfCosObject colorSpace = container.GetColorSpaceResource(colorSpaceID);

                if (colorSpace != null)
                {
                    image[PdfNames.ColorSpace] = colorSpace;
                }
            }

            if (image[PdfNames.Width] == null)
            {
                image[PdfNames.Width] = image[PdfNames.W];
                image[PdfNames.W] = null;
            }

            if (image[PdfNames.Height] == null)
            {
                image[PdfNames.Height] = image[PdfNames.H];
                image[PdfNames.H] = null;
            }

            if (image[PdfNames.BitsPerComponent] == null)
            {
                // The short key for bits per component is written as a literal here.
                image[PdfNames.BitsPerComponent] = image["/BPC"];
                image["/BPC"] = null;
            }

            if (image[PdfNames.Decode] == null)
            {
                image[PdfNames.Decode] = image[PdfNames.D];
                image[PdfNames.D] = null;
            }

            if (image[PdfNames.ImageMask] == null)
            {
                image[PdfNames.ImageMask] = image["/IM"];
                image["/IM"] = null;
            }

            if (image[PdfNames.DecodeParms] == null)
            {
                image[PdfNames.DecodeParms] = image[PdfNames.DP];
                image[PdfNames.DP] = null;
            }

            if (image[PdfNames.Filter] == null)
            {
                image[PdfNames.Filter] = image[PdfNames.F];
                image[PdfNames.F] = null;
            }

            int lastData = 0;
            PdfVisualImage result = null;

            if (decodeImageData)
            {
                // The decoder reads straight from the content stream, so the parser's position
                // moves past whatever it consumes.
                image.InternalStream = objectParser.Stream;
                image.ClearStream = true;
                long position1 = objectParser.Stream.Position;
                result = PdfImageDecoder.Decode(image, true, true, null);
                long position2 = objectParser.Stream.Position;
                // If decoding did not move the stream, the position is moved forward by the
                // decoded image stream's length.
                if (position1 == position2)
                {
                    objectParser.Stream.Position = objectParser.Stream.Position + result.ImageStream.Length;
                }

                // After the data, a peeked 'I' is treated as the 'I' of the end marker, with a
                // space as the byte before it. A peeked 'E' is consumed, and the loop reads the
                // 'I' next.
                data = objectParser.Stream.Peek();
                if (data == 'I')
                {
                    data = 'E';
                    lastData = ' ';
                }
                else if (data == 'E')
                {
                    lastData = ' ';
                    objectParser.Stream.ReadByte();
                }
            }
            else
            {
                // Without decoding, only unfiltered data is skipped by a computed size. Filtered
                // data is scanned byte by byte by the loop below.
                if (image[PdfNames.Filter] == null)
                {
                    int width = image.GetIntValue(PdfNames.Width, 0);
                    int height = image.GetIntValue(PdfNames.Height, 0);
                    int bpc = image.GetIntValue(PdfNames.BitsPerComponent, 0);
                    int ccc = 1;
                    PdfColorSpace cs;
                    if (image[PdfNames.ColorSpace] != null)
                    {
                        cs = PdfColorSpace.CreateFromCosColorSpace(image[PdfNames.ColorSpace]);
                        ccc = cs.ColorComponentCount;
                    }

                    int lineLength = 0;
                    switch (bpc)
                    {
                        case 1:
                            // One bit per pixel gives (width + 7) / 8 bytes per row, and the
                            // component count is not used here. For example, width 10 gives 2
                            // bytes per row, and height 5 skips 10 bytes.
                            lineLength = (width + 7) / 8;
                            break;
                        case 8:
                            // Eight bits give width times components, so width 10 in a
                            // three-component space gives 30 bytes per row. Any other bit depth
                            // leaves lineLength at 0, so nothing is skipped.
                            lineLength = width * ccc;
                            break;
                    }
                    objectParser.Stream.Position += (height * lineLength);
                    // Starting the scan with a space means an 'E' right after the skipped data
                    // counts as preceded by whitespace.
                    data = ' ';
                }
            }

            // Scans until an accepted end marker or the end of the stream (-1). After a break, the
            // stream sits just after the 'I', because the whitespace after it was only peeked.
            while (data != -1)
            {
                if (data == 'E')
                {
                    data = objectParser.Stream.ReadByte();
                    // "EI" counts only when the byte after 'I' passes IsWhiteSpace, and the byte
                    // before 'E' passes it too or is '>' or '~'. This keeps an "EI" inside binary
                    // data from ending the image.
                    if (data == 'I' && PdfSyntaxHelper.IsWhiteSpace(objectParser.Stream.Peek()))
                    {
                        if (PdfSyntaxHelper.IsWhiteSpace(lastData) || lastData == '>' || lastData == '~')
                        {
                            break;
                        }
                    }
                }

                // lastData keeps the byte before the current one for the marker check.
                lastData = data;
                data = objectParser.Stream.ReadByte();
            }

            // The result is null when decodeImageData is false, since then the data is only
            // skipped.
            return result;
        }
        #endregion

        #endregion

        #region Fields
        /// <summary>
        /// A stack of saved graphics state objects.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;

        /// <summary>
        /// Set only by ParseContent for the length of one call and null otherwise.
        /// </summary>
        internal CosObjectParser objectParser;
        /// <summary>
        /// Volatile, so a write from another thread is seen when the parse loop next checks the
        /// flag.
        /// </summary>
        private volatile bool _stopRequested;

        /// <summary>
        /// Context object.
        /// </summary>
        protected object context;

        /// <summary>
        /// Start index of the operator in the content stream.
        /// </summary>
        protected long operatorStartIndex;

        /// <summary>
        /// End index of the operator.
        /// </summary>
        protected long operatorEndIndex;

        /// <summary>
        /// Holds names, strings, arrays and dictionaries in the order they were read before the
        /// current operator.
        /// </summary>
        private List<PdfCosObject> _objectOperands;
        /// <summary>
        /// Slot 0 is the count of numbers, and values start at slot 1. Only slot 0 is reset between
        /// operators, so slots above the count still hold earlier values.
        /// </summary>
        private double[] _doubleOperands;

        /// <summary>
        /// A work buffer for content stream loader.
        /// </summary>
        protected byte[] workBuffer;
        #endregion
    }
}
