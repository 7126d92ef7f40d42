namespace Mivoza.Pdf.Pcl
{
    using System.Collections.Generic;

    using Core;
    using Core.Cos;

    using Graphics;
    using Graphics.Operators;

    using Transforms;

    /// <summary>
    /// Collects every operator of the page into Operators, and writes only form XObject
    /// display operators to the output.
    /// </summary>
    internal class PageOperatorCollector : PdfPageTransform
    {
        private PdfContentStreamOperatorCollection operators;              //The Operators that are pushed out here

        internal PageOperatorCollector()
        {
            this.operators = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection Operators
        {
            get { return this.operators; }
        }

        /// <summary>
        /// Parses each stream of a Contents array in order through one parser, so state carries
        /// across the streams; a single Contents stream is parsed on its own.
        /// </summary>
        internal override void TransformContent()
        {
            this.transformedStreams.Push(new PdfBlockStream());
            this.outputOperators = new List<PdfContentStreamOperator>();

            this.Setup();

            var contents = this.context.ContentStreamContainer[PdfNames.Contents];
            PdfCosArray streamList = contents as PdfCosArray;
            PdfCosStream singleStream = contents as PdfCosStream;

            if (streamList != null || singleStream != null)
            {
                ContentTransformParser toParse = new ContentTransformParser(this);

                toParse.Context = this.context;

                int streamCount = streamList != null ? streamList.Length : 1;

                for (int i = 0; i < streamCount; i++)
                {
                    PdfCosStream stream = streamList != null ? streamList[i] as PdfCosStream : singleStream;

                    if (stream != null)
                    {
                        toParse.ParseContent(stream.DecodedStream, false, false);
                    }
                }

                toParse.HandleEndParsing();
            }

            this.CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Every operator is recorded, whether or not it is written to the output.
            this.operators.Add(input);
            PdfDisplayFormXObjectOperator op = input as PdfDisplayFormXObjectOperator;

            if (op != null)
            {
                output.Add(op);
            }
        }
    }
}
