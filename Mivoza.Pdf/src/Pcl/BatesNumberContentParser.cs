/*
 * Walks a page or form content stream in one of two modes chosen by RemoveBatesNumbers. In
 * collecting mode it records the /Contents of each marked-content property list whose /Subtype is
 * /BatesN, descends into form XObjects with a child parser, and skips over inline image data. In
 * copying mode it writes the source bytes of each operator to OutputStream, leaving out whole
 * /BatesN marked-content sections together with their opening and closing operators. Both modes
 * are reached through HandleOperator, so RemoveBatesNumbers and OutputStream must be set before
 * parsing starts.
 */
namespace Mivoza.Pdf.Pcl {
    using System;
    using System.Collections.Generic;
    using Graphics;
    using Graphics.Operators;
    using Content;

    /// <summary>
    /// Content parser that collects Bates numbers or copies content without them.
    /// </summary>
    internal class BatesNumberContentParser : PdfContentParser
    {
        #region Fields
        private bool removeBatesNumbers;
        /// <summary>
        /// Reusable chunk buffer for copying operator bytes; an operator longer than 16384 bytes is
        /// copied in several reads.
        /// </summary>
        private byte[] copyBuffer;
        private Core.PdfBlockStream outputStream;
        /// <summary>
        /// Marked-content depth inside the current /BatesN section; 0 means no section is open and
        /// operators are copied.
        /// </summary>
        private int batesNestingLevel;
        /// <summary>
        /// Stream offset of the operator that opened the current /BatesN section, or -1 when none
        /// is open; it makes the closing EMC be dropped instead of copied.
        /// </summary>
        private long batesStartIndex;
        private List<string> batesNumbers;
        /// <summary>
        /// Contexts of the page and forms enclosing this parser, used to stop a form from being
        /// parsed again while it is already being parsed.
        /// </summary>
        private List<object> enclosingContexts;
        #endregion

        #region Constructors
        /// <summary>
        /// Generate instance of Bates Number Content Parser.
        /// </summary>
        internal BatesNumberContentParser()
        {
            batesNumbers = new List<string>();
            enclosingContexts = new List<object>();

            outputStream = new Core.PdfBlockStream();

            copyBuffer = new byte[16384];
            batesNestingLevel = 0;
            batesStartIndex = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether content is copied without Bates numbers.
        /// </summary>
        internal bool RemoveBatesNumbers
        {
            get { return this.removeBatesNumbers; }
            set { this.removeBatesNumbers = value; }
        }

        /// <summary>
        /// Gets or sets the stream that receives the copied content.
        /// </summary>
        internal Core.PdfBlockStream OutputStream
        {
            get { return this.outputStream; }
            set { this.outputStream = value; }
        }

        /// <summary>
        /// Gets the Bates numbers found in the content.
        /// </summary>
        internal List<string> BatesNumbers
        {
            get { return this.batesNumbers; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Check the operator type and its parameters.
        /// </summary>
        /// <param name="op">The operator type.</param>
        /// <param name="doubleOperands">Double parameters.</param>
        /// <param name="objectOperands">Object parameters.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
        {
            // Each operator goes to exactly one of the two handlers, according to the mode.
            if (this.removeBatesNumbers)
            {
                this.CopyWithoutBatesNumbers(op, doubleOperands, objectOperands);
            }
            else
            {
                this.ExtractBatesNumbers(op, doubleOperands, objectOperands);
            }
        }

        /// <summary>
        /// Collects the Bates numbers found in the content.
        /// </summary>
        /// <param name="op">The operator type.</param>
        /// <param name="doubleOperands">Double parameters.</param>
        /// <param name="objectOperands">Object parameters.</param>
        internal void ExtractBatesNumbers(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
        {
            // A Do operator naming a form XObject is parsed by a child parser, and the Bates
            // numbers it finds are appended at this point, after those already collected.
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                Core.Cos.PdfCosName imageName = objectOperands[0] as Core.Cos.PdfCosName;
                Core.Cos.PdfCosStream imageXObject = this.FindXObjectInResources(this.context as Core.Cos.PdfCosDictionary, imageName);
                if (imageXObject != null)
                {
                    string itemSubtype = imageXObject.GetStringValue(Core.PdfNames.Subtype, "");
                    // Skipped when the form is this parser's context or an enclosing one, which
                    // stops a form that draws itself, directly or through other forms, from
                    // recursing without end.
                    if (itemSubtype == "/Form" && !this.IsContextInUse(imageXObject))
                    {
                        BatesNumberContentParser formParser = new BatesNumberContentParser();
                        // The child inherits the enclosing chain plus this context, so its own
                        // cycle checks see the whole path from the page down.
                        formParser.enclosingContexts.AddRange(this.enclosingContexts);
                        formParser.enclosingContexts.Add(this.context);
                        // The form's /Parent entry points at the current context only while the
                        // child parses it and is set back to null right after.
                        imageXObject[Core.PdfNames.Parent] = this.context as Core.Cos.PdfCosDictionary;
                        formParser.Context = imageXObject;
                        formParser.RemoveBatesNumbers = this.removeBatesNumbers;
                        formParser.ParseContent(imageXObject.DecodedStream, false, true);
                        imageXObject[Core.PdfNames.Parent] = null;
                        for (int i = 0; i < formParser.BatesNumbers.Count; i++)
                        {
                            this.batesNumbers.Add(formParser.BatesNumbers[i]);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image: the image dictionary is parsed, then the binary data is skipped
                // byte by byte so it is not read as operators. The byte after the dictionary is
                // the separator before the data, and a CR LF pair counts as one separator.
                this.objectParser.ParseDictionary(this.workBuffer, 0, 0);
                int code = this.objectParser.Stream.ReadByte();
                if (code == '\r' && this.objectParser.Stream.Peek() == '\n')
                {
                    code = this.objectParser.Stream.ReadByte();
                }

                int lastCode = 0;
                while (code != -1)
                {
                    // Scanning stops at 'E' 'I' followed by whitespace and preceded by whitespace,
                    // '>' or '~'; any other occurrence of those letters counts as image data, and
                    // at end of stream the loop simply ends.
                    if (code == 'E')
                    {
                        code = this.objectParser.Stream.ReadByte();
                        if (code == 'I' && PdfSyntaxHelper.IsWhiteSpace(this.objectParser.Stream.Peek()))
                        {
                            if (PdfSyntaxHelper.IsWhiteSpace(lastCode) || lastCode == '>')
                            {
                                return;
                            }
                            else if (lastCode == '~')
                            {
                                return;
                            }

                        }
                    }
                    
                    lastCode = code;
                    code = this.objectParser.Stream.ReadByte();
                    
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList && objectOperands.Count > 1)
            {
                // The property list is the second operand of BDC; only /BatesN lists with a
                // non-empty /Contents add a number.
                Core.Cos.PdfCosDictionary mcProps = objectOperands[1] as Core.Cos.PdfCosDictionary;
                if (mcProps != null)
                {
                    string itemSubtype = mcProps.GetStringValue(Core.PdfNames.Subtype, "");
                    if (itemSubtype == "/BatesN")
                    {
                        string itemContents = mcProps.GetStringValue(Core.PdfNames.Contents, "");
                        if (itemContents != "")
                        {
                            this.batesNumbers.Add(itemContents);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the given form is the current context or one of its enclosing contexts.
        /// </summary>
        /// <param name="form">The form XObject.</param>
        /// <returns>True if the form is already being parsed.</returns>
        private bool IsContextInUse(object form)
        {
            // Compares by reference, so a separate dictionary object with equal contents does not
            // count as in use.
            if (object.ReferenceEquals(form, this.context))
            {
                return true;
            }

            foreach (object item in this.enclosingContexts)
            {
                if (object.ReferenceEquals(form, item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the content to the output stream, leaving out Bates numbers.
        /// </summary>
        /// <param name="op">The operator type.</param>
        /// <param name="doubleOperands">Double parameters.</param>
        /// <param name="objectOperands">Object parameters.</param>
        internal void CopyWithoutBatesNumbers(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
        {
            // Byte length of the current operator with its operands in the source stream, used to
            // copy it verbatim.
            long operatorSize = this.operatorEndIndex - this.operatorStartIndex;

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside a Bates section any BDC only deepens the nesting; outside one, a BDC with
                // a /BatesN property list opens a section and records where it starts.
                if (this.batesNestingLevel > 0)
                {
                    ++this.batesNestingLevel;
                }
                else if (objectOperands.Count > 1)
                {
                    // probably bates
                    Core.Cos.PdfCosDictionary itemProp = objectOperands[1] as Core.Cos.PdfCosDictionary;
                    if (itemProp != null)
                    {
                        string itemSubtype = itemProp.GetStringValue(Core.PdfNames.Subtype, "");
                        if (itemSubtype == "/BatesN")
                        {
                            ++this.batesNestingLevel;
                            this.batesStartIndex = this.operatorStartIndex;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC and EMC change the depth only while a section is open, so marked content
                // outside Bates sections passes through untouched.
                if (this.batesNestingLevel > 0)
                {
                    ++this.batesNestingLevel;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.batesNestingLevel > 0)
                {
                    --this.batesNestingLevel;
                }
            }

            // For /Artifact <</Subtype /BatesN /Contents (A1)>> BDC BT ... ET EMC: BDC raises the
            // level to 1 and is skipped, BT..ET are skipped at level 1, and EMC drops it to 0 but
            // is skipped as well because batesStartIndex is set, after which the index returns to
            // -1.
            if (this.batesNestingLevel == 0)
            {
                // do not handle BMC/EMC sequence containing BatesN
                if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && this.batesStartIndex < 0))
                {
                    // copy operator to output stream
                    base.HandleOperator(op, doubleOperands, objectOperands);

                    // base.HandleOperator runs first, then the source stream is moved back to the
                    // operator's first byte so its exact bytes, operands included, are copied in
                    // chunks of at most the buffer size.
                    this.objectParser.Stream.Position = this.operatorStartIndex;
                    while (operatorSize > 0)
                    {
                        int readBytesCount = (int)Math.Min(operatorSize, this.copyBuffer.Length);
                        // Read may return fewer bytes than requested, so the remaining count drops
                        // by what was actually read.
                        readBytesCount = this.objectParser.Stream.Read(this.copyBuffer, 0, readBytesCount);

                        this.outputStream.Write(this.copyBuffer, 0, readBytesCount);
                        operatorSize -= readBytesCount;
                    }
                }

                if (op == PdfContentStreamOperatorType.EndMarkedContent && this.batesStartIndex >= 0)
                {
                    this.batesStartIndex = -1;
                }
            }
        }
        #endregion
    }
}
