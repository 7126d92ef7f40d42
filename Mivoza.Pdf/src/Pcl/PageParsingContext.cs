/*
 * Holds the state that text extraction parsers share while walking a page's content: the resource
 * dictionary in effect, font decoder and font metrics caches keyed by font dictionary, the
 * encodings and the extraction options. One instance is passed on to nested form parsers, which
 * fill the same caches while Resources points at the form.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Pcl
{
    class PageParsingContext
    {
        PdfCosDictionary resources;
        Dictionary<PdfCosDictionary, FontDecoder> fontDecoders;
        /// <summary>
        /// Gets an entry only when metrics could be built; fonts without one yield fragments whose
        /// glyphs are never laid out.
        /// </summary>
        Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        PdfEncodingCollection encodings;
        PdfTextExtractionOptions extractionOptions;

        internal PageParsingContext(PdfCosDictionary resources)
        {
            this.resources = resources;
            fontDecoders = new Dictionary<PdfCosDictionary, FontDecoder>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
        }

        internal PdfCosDictionary Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        internal Dictionary<PdfCosDictionary, FontDecoder> FontDecoders
        { get { return this.fontDecoders; } }
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> FontMetrics
        { get { return fontMetrics; } }

        internal PdfEncodingCollection Encodings
        {
            get { return encodings; }
            set { encodings = value; }
        }

        internal PdfTextExtractionOptions ExtractionOptions
        {
            get { return extractionOptions; }
            set { extractionOptions = value; }
        }
    }
}
