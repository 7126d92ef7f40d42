using System.Collections.Generic;
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Represents a group of text blocks that form a single word chunk.
    /// </summary>
	internal class PdfFormattedWord : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> textBlocks;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedWord"/> class.
        /// </summary>
        internal PdfFormattedWord()
        {
            this.textBlocks = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Gets a collection of text blocks.
        /// </summary>
        internal List<PdfFormattedTextBlock> TextBlocks
        {
            get
            {
                return this.textBlocks;
            }
        }

        /// <summary>
        /// Gets the combined text of the text blocks.
        /// </summary>
		internal string Text
        {
            get
            {
                string filteredString = "";
                // A single block returns its text directly, which avoids building a new string for
                // the common one-block chunk.
                if (this.textBlocks.Count == 1)
                {
                    filteredString = this.textBlocks[0].Text;
                }
                else
                {
                    // With no blocks the result stays an empty string.
                    for (int i00 = 0; i00 < this.textBlocks.Count; i00++)
                    {
                        filteredString += this.textBlocks[i00].Text;
                    }
                }

                return filteredString;
            }
        }

        /// <summary>
        /// Gets the sum of this value over all text blocks.
        /// </summary>
		internal override double Width
        {
            get
            {
                // The chunk value is the plain sum over its blocks, for example blocks of 12.5 and
                // 7.25 give 19.75.
                double estimatedWidth = 0;
                for (int i00 = 0; i00 < this.textBlocks.Count; i00++)
                {
					estimatedWidth += this.textBlocks[i00].Width;
                }

                return estimatedWidth;
            }
        }

        /// <summary>
        /// Returns the combined text of the text blocks.
        /// </summary>
        public virtual string GetText()
        {
            return this.Text;
        }
    }
}
