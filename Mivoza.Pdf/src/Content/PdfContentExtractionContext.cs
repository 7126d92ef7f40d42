namespace Mivoza.Pdf.Content
{
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// Represents the context of the content extraction process.
    /// </summary>
    public class PdfContentExtractionContext
    {
        private PageParsingContext parsingContext;
        private DialogResolver internalContext;

        /// <summary>
        /// Creates a new instance of the PdfContentExtractionContext class.
        /// </summary>
        public PdfContentExtractionContext()
        {
            // Both helpers are created at construction, so ParsingContext and InternalContext are never null.
            parsingContext = new PageParsingContext(null);
            internalContext = new DialogResolver(null);
        }

        /// <summary>
        /// Gets the internal extraction state that holds the text extraction options.
        /// </summary>
        internal PageParsingContext ParsingContext
        {
            get
            {
                return parsingContext;
            }
        }

        /// <summary>
        /// Gets or sets the text extraction options for page content stream.
        /// </summary>
        public PdfTextExtractionOptions TextExtractionOptions
        {
            get
            {
                // The options are kept on the internal extraction state rather than in a field of
                // this class, so a value set here is the one that state reads.
                return parsingContext.ExtractionOptions;
            }
            set
            {
                parsingContext.ExtractionOptions = value;
            }
        }

        /// <summary>
        /// Gets the internal extraction resolver.
        /// </summary>
        internal DialogResolver InternalContext
        {
            get
            {
                return internalContext;
            }
        }
    }
}
