using System;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    /// <summary>
    /// Represents the paragraph in the formatted text.
    /// </summary>
    public class PdfFormattedParagraph
    {
        private PdfFormattedBlockCollection blocks;
        private PdfStringHorizontalAlign horizontalAlign;
        private PdfFormattedParagraphLineSpacing lineSpacingMode;
        private double lineSpacing;
        private double spacingBefore;
        private double spacingAfter;
        private double firstLineIndent;
        private double leftIndentation;
        private double rightIndentation;
        private PdfFormattedBlock bullet;
        private PdfBrush backgroundColor;
        private double backgroundBaselineOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class. 
        /// </summary>
        public PdfFormattedParagraph()
        {
            // Blocks start empty; Single spacing and Left alignment are the only non-default
            // settings, so every numeric spacing and indent starts at zero.
            this.blocks = new PdfFormattedBlockCollection();
            this.horizontalAlign = PdfStringHorizontalAlign.Left;
            this.lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class.
        /// </summary>
        public PdfFormattedParagraph(string text)
            : this()
        {
            // The whole string becomes one text block; splitting into word chunks happens later in
            // Words.
            this.blocks.Add(new PdfFormattedTextBlock(text));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class.
        /// </summary>
        public PdfFormattedParagraph(params PdfFormattedBlock[] blocks)
            : this()
        {
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

            // Null entries in the array are skipped, so Blocks never holds a null from this
            // constructor.
            for (int i00 = 0; i00 < blocks.Length; i00++)
            {
                if (blocks[i00] != null)
                {
                    this.blocks.Add(blocks[i00]);
                }
            }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedParagraph"/> class.
        /// </summary>
        /// <param name="source">The source object.</param>
        public PdfFormattedParagraph(PdfFormattedParagraph source)
            : this()
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The background brush and its baseline offset are not copied, so a copy starts with
            // no background.
            this.horizontalAlign = source.horizontalAlign;
            this.lineSpacingMode = source.lineSpacingMode;
            this.lineSpacing = source.lineSpacing;
            this.spacingBefore = source.spacingBefore;
            this.spacingAfter = source.spacingAfter;
            this.firstLineIndent = source.firstLineIndent;
            this.leftIndentation = source.leftIndentation;
            this.rightIndentation = source.rightIndentation;
            // The bullet block is shared by reference with the source paragraph, not duplicated.
            this.bullet = source.bullet;

            // Blocks are shared by reference as well, so editing a block through the copy also
            // changes the source paragraph.
            for (int i00 = 0; i00 < source.Blocks.Count; i00++)
            {
                if (source.Blocks[i00] != null)
                {
                    this.blocks.Add(source.Blocks[i00]);
                }
            }
        }

        /// <summary>
        /// Gets the blocks of the paragraph.
        /// </summary>
        public PdfFormattedBlockCollection Blocks
        {
            get
            {
                return this.blocks;
            }
        }

        /// <summary>
		/// Gets or sets the paragraph's horizontal alignment.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return this.horizontalAlign;
            }

            set
            {
                this.horizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the mode of line height calculation.
        /// </summary>
        public PdfFormattedParagraphLineSpacing LineSpacingMode
        {
            get
            {
                return this.lineSpacingMode;
            }

            set
            {
                this.lineSpacingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the line.
        /// </summary>
        public double LineSpacing
        {
            get
            {
                return this.lineSpacing;
            }

            set
            {
                this.lineSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the spacing before the paragraph.
        /// </summary>
        public double SpacingBefore
        {
            get
            {
                return this.spacingBefore;
            }

            set
            {
                this.spacingBefore = value;
            }
        }

        /// <summary>
        /// Gets or sets the spacing after the paragraph.
        /// </summary>
        public double SpacingAfter
        {
            get
            {
                return this.spacingAfter;
            }

            set
            {
                this.spacingAfter = value;
            }
        }

        /// <summary>
        /// Gets or sets the first line indent size.
        /// </summary>
        public double FirstLineIndent
        {
            get
            {
                return this.firstLineIndent;
            }

            set
            {
                this.firstLineIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the left paragraph indentation.
        /// </summary>
        public double LeftIndentation
        {
            get
            {
                return this.leftIndentation;
            }

            set
            {
                this.leftIndentation = value;
            }
        }

        /// <summary>
        /// Gets or sets the right paragraph indentation.
        /// </summary>
        public double RightIndentation
        {
            get
            {
                return this.rightIndentation;
            }

            set
            {
                this.rightIndentation = value;
            }
        }

        /// <summary>
        /// Gets or sets the paragraph bullet (lists).
        /// </summary>
        public PdfFormattedBlock Bullet
        {
            get
            {
                return this.bullet;
            }

            set
            {
                this.bullet = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets background baseline offset.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get
            {
                return this.backgroundBaselineOffset;
            }

            set
            {
                this.backgroundBaselineOffset = value;
            }
        }

        /// <summary>
        /// Returns string representation of this instance.
        /// </summary>
        /// <returns>String representation of this instance.</returns>
		public override string ToString()
        {
            var builder = new StringBuilder();
            // Blocks are joined with no separator, so the result is the paragraph text as laid out
            // block by block.
            for (int i00 = 0; i00 < this.blocks.Count; i00++)
            {
                builder.Append(this.blocks[i00].ToString());
            }

			return builder.ToString();
        }

        /// <summary>
		/// Gets the paragraph text split into word chunks.
        /// </summary>
		internal List<PdfFormattedWord> Words
        {
            get
            {
                PdfFormattedTextBlock sourceTextBlock = null;
				var result = new List<PdfFormattedWord>();

                if (this.blocks.Count > 0)
                {
                    for (int i00 = 0; i00 < this.blocks.Count; i00++)
                    {
                        // Blocks that are not a PdfFormattedTextBlock have no word chunks and are
                        // skipped here.
                        sourceTextBlock = this.blocks[i00] as PdfFormattedTextBlock;
                        if (sourceTextBlock == null)
                        {
                            continue;
                        }
                        List<PdfFormattedTextBlock> tokens = sourceTextBlock.SplitIntoWords();
                        if (tokens.Count > 0)
                        {
                            int skippedTokensCount = 0;
							// When the previous chunk ends mid-word and this block starts
							// mid-word, the two pieces belong to one word that changes formatting
							// across blocks. For example "bo" in one block and "ld next" in the
							// next give "bo"+"ld" as one chunk followed by a chunk for "next".
							if (result.Count > 0)
                            {
                                // Only the last text block of the last chunk is examined, because
                                // that is where the previous word ended.
                                string lastChunk = result[result.Count - 1].TextBlocks[result[result.Count - 1].TextBlocks.Count - 1].Text;
                                bool lastChunkEndSpace = lastChunk.EndsWith(" ") || lastChunk.EndsWith("\n");
                                string tokenText = tokens[0].Text;
                                // A carriage return counts as a break at the start of a token but
                                // not at the end of the previous chunk; only a space or a newline
                                // ends it.
                                bool tokenStartSpace = tokenText.StartsWith(" ") || tokenText.StartsWith("\n") || tokenText.StartsWith("\r");
                                if (lastChunkEndSpace == false && tokenStartSpace == false)
                                {
									// The first token is appended to the existing chunk rather
									// than opening a new one, so the joined word is measured and
									// wrapped as one unit.
									result[result.Count - 1].TextBlocks.Add(tokens[0]);
                                    skippedTokensCount++;
                                }
                            }

                            // Every remaining token starts a chunk of its own, beginning after any
                            // token already merged above.
                            for (int i01 = skippedTokensCount; i01 < tokens.Count; i01++)
                            {
                                var nextString = new PdfFormattedWord();
								result.Add(nextString);
								nextString.TextBlocks.Add(tokens[i01]);
                            }
                        }
                    }
                }

                return result;
            }
        }
    }
}
