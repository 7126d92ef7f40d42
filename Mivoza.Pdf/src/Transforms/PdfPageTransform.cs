/*
 * Rewrites the content of a page, form or tiling pattern. TransformContent runs every content
 * stream through a ContentTransformParser, which calls TransformAndWriteOperator for each
 * operator, and the rewritten text then replaces the container's content. TransformOperator is the
 * hook that derived classes override, and Setup and CleanUp run before and after each container.
 * Forms drawn by the content and tiling patterns it selects are transformed in turn through
 * TransformNested. That method swaps the current context, and each nested TransformContent pushes
 * its own output stream, so recursion works on a stack of outputs and a list of in-progress
 * containers that stops cycles.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Transforms
{
    /// <summary>
    /// Provides base for page transform. 
    /// </summary>
    public class PdfPageTransform
    {
        /// <summary>
        /// Work buffer.
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// Output operators.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;

        /// <summary>
        /// Context.
        /// </summary>
        protected PdfContentStreamContainer context;

        /// <summary>
        /// Transformed streams.
        /// </summary>
        protected System.Collections.Generic.Stack<PdfBlockStream> transformedStreams;

        /// <summary>
        /// Content containers of the forms and patterns currently being transformed.
        /// </summary>
        private readonly List<object> activeContainers = new List<object>();

        public PdfPageTransform()
        {
            // The stack starts empty; each TransformContent call pushes its own output stream and
            // pops it when done.
            this.transformedStreams = new System.Collections.Generic.Stack<PdfBlockStream>();
            this.workBuffer = new byte[4096];
        }

        /// <summary>
        /// Gets a context.
        /// </summary>
        public PdfContentStreamContainer Context
        {
            get
            {
                return this.context;
            }
            internal set
            {
                this.context = value;
            }
        }

        /// <summary>
        /// Context must be set first. Creates a fresh output stream and operator list, parses every
        /// content stream, then replaces the container's content with the rewritten result.
        /// </summary>
        internal virtual void TransformContent()
        {
            this.transformedStreams.Push(new PdfBlockStream());
            this.outputOperators = new List<PdfContentStreamOperator>();
            this.Setup();
            // Contents may be an array of streams or a single stream. When it is neither, the
            // container's own dictionary is added, which is how a form or pattern stream gets
            // parsed.
            PdfCosArray array = this.context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array == null) {
                array = new PdfCosArray();
                PdfCosStream singleContents = this.context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
                if (singleContents != null) {
                    array.Add(singleContents);
                }
                else {
                    array.Add(this.Context.ContentStreamContainer);
                }
            }
            if (array != null) {
                ContentTransformParser parser = new ContentTransformParser(this);
                parser.Context = this.context;
                // Entries that are not streams are skipped. One parser handles all the streams,
                // and HandleEndParsing is called once, after the last.
                for (int i = 0; i < array.Length; i++) {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null) {
                        parser.ParseContent(stream.DecodedStream, false, false);
                    }
                }
                parser.HandleEndParsing();
            }
            PdfBlockStream outputStream = this.transformedStreams.Pop();
            PdfCosName filterName = null;
            // Output longer than 16 bytes is Flate-compressed. Shorter output is stored as it is,
            // and the null filter name is written as its Filter entry.
            if (outputStream.Length > 16L) {
                outputStream = StreamFilters.FlateEncode(outputStream);
                filterName = PdfNames.FlateDecode;
            }
            // A page gets a single new stream in place of its old Contents. A form or pattern
            // has its own stream data and filter replaced in place.
            if (this.context is PdfPage) {
                PdfCosStream contentStream = new PdfCosStream();
                contentStream[PdfNames.Filter] = filterName;
                contentStream.InternalStream = outputStream;
                this.context.ContentStreamContainer[PdfNames.Contents] = contentStream;
                (this.context as PdfPage).InitializeBackground();
            }
            else {
                (this.context.ContentStreamContainer as PdfCosStream).InternalStream = outputStream;
                this.context.ContentStreamContainer[PdfNames.Filter] = filterName;
            }
            this.CleanUp();
        }


        /// <summary>
        /// Transforms the specified operator and writes the result to the current stream.
        /// </summary>
        /// <param name="inputOperator">Operator to transform.</param>
        internal void TransformAndWriteOperator(PdfContentStreamOperator inputOperator)
        {
            // Ties the operator to the current context, which inside a nested transform is the
            // form or pattern being processed. Each operator that TransformOperator puts in the
            // list is written on its own line to the stream on top of the stack.
            inputOperator.Context = this.context;
            this.TransformOperator(inputOperator, this.outputOperators);
            PdfBlockStream stream = this.transformedStreams.Peek();
            for (int i = 0; i < this.outputOperators.Count; i++) {
                this.outputOperators[i].Write(stream);
                stream.WriteByte((byte)'\n');
            }
            PdfDisplayFormXObjectOperator formOperator = inputOperator as PdfDisplayFormXObjectOperator;
            // A form's content is transformed only when the transform kept at least one output
            // operator for it, so dropping the operator also skips its content.
            if (formOperator != null && this.outputOperators.Count > 0) {
                this.outputOperators.Clear();
                this.TransformNested(formOperator.FormXObject);
            }
            PdfSetStrokeColorNOperator strokeColorOperator = inputOperator as PdfSetStrokeColorNOperator;
            // A pattern is followed only when this very operator is among the outputs and names a
            // pattern; only tiling patterns, which have their own content, are transformed.
            if ((strokeColorOperator != null) && (this.outputOperators.IndexOf(strokeColorOperator) != -1) && (strokeColorOperator.PatternID != null)) {
                PdfCosDictionary strokePatternResource = this.context.GetPatternResource(strokeColorOperator.PatternID);
                PdfTilingPattern strokePattern = PdfPattern.LoadPattern(strokePatternResource) as PdfTilingPattern;
                if (strokePattern != null) {
                    this.outputOperators.Clear();
                    this.TransformNested(strokePattern.PatternContainer);
                }
            }
            PdfSetFillColorNOperator fillColorOperator = inputOperator as PdfSetFillColorNOperator;
            if ((fillColorOperator != null) && (this.outputOperators.IndexOf(fillColorOperator) != -1) && (fillColorOperator.PatternID != null)) {
                PdfCosDictionary fillPatternResource = this.context.GetPatternResource(fillColorOperator.PatternID);
                PdfTilingPattern fillPattern = PdfPattern.LoadPattern(fillPatternResource) as PdfTilingPattern;
                if (fillPattern != null) {
                    this.outputOperators.Clear();
                    this.TransformNested(fillPattern.PatternContainer);
                }
            }
            // Clears the list so the next operator starts from an empty output.
            this.outputOperators.Clear();
        }

        private void TransformNested(PdfContentStreamContainer nested)
        {
            // The key is the underlying COS object, compared by reference. A form or pattern that
            // reaches itself again, directly or through others, returns at once instead of
            // recursing without end.
            object key = nested.ContentStreamContainer;
            for (int i = 0; i < this.activeContainers.Count; i++) {
                if (object.ReferenceEquals(this.activeContainers[i], key)) {
                    return;
                }
            }
            // The caller's context is restored and its key removed in the finally block, even if
            // the nested transform throws; the nested output went to its own stream, which
            // TransformContent pushed and popped.
            PdfContentStreamContainer savedContext = this.context;
            this.activeContainers.Add(key);
            this.context = nested;
            try {
                this.TransformContent();
            }
            finally {
                this.context = savedContext;
                this.activeContainers.RemoveAt(this.activeContainers.Count - 1);
            }
        }

        /// <summary>
        /// When overriden in derived class performs transformation of a specified operator.
        /// </summary>
        /// <param name="input">Input operator.</param>
        /// <param name="output">Output list of operators.</param>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // By default each operator passes through unchanged, so the output holds the same
            // operators as the input.
            output.Add(input);
        }

        /// <summary>
        /// When overriden in derived class performs transformation setup.
        /// </summary>
        protected virtual void Setup()
        {
        }

        /// <summary>
        /// When overriden in derived class performs transformation clean-up.
        /// </summary>
        protected virtual void CleanUp()
        {
        }
    }
}
