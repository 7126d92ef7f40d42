using System;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    /// <summary>
    /// Represents the collection of formatted paragraphs.
    /// </summary>
    public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedParagraphCollection"/> class.
        /// </summary>
        internal PdfFormattedParagraphCollection()
        {
        }

        /// <summary>
        /// Adds the specified string to the collection.
        /// </summary>
        /// <param name="content">The content.</param>
        public PdfFormattedParagraph Add(string content)
        {
            // The null check runs before the paragraph is built, so nothing is added to the
            // collection on failure.
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

			// The created paragraph is returned so the caller can set alignment, spacing and other
			// properties after adding it.
			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
            this.Add(paragraph);
			return paragraph;
        }

        /// <summary>
		/// Adds the specified object to the collection.
        /// </summary>
        /// <param name="blocks">The objects to add.</param>
        public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
        {
            // Null array entries are accepted here and dropped by the paragraph constructor; only
            // a null array is rejected.
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
            this.Add(paragraph);
            return paragraph;
        }
    }
}
