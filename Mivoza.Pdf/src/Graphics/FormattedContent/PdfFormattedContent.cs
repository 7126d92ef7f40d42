/*
 * Holds a list of paragraphs, lays them out into wrapped lines for a given box width, and then
 * measures and splits that layout. WrapLines is reached through Wrap or SplitByBox. It breaks each
 * paragraph's words into WrappedLine objects, merges blocks, computes each line's horizontal
 * offset and stretches the blocks that contain spaces to the available width. The result is cached
 * in wrappedLines together with wrapWidth. Height, ParagraphHeights and CountFittedLines all read
 * that cache, so Wrap or SplitByBox must run first. SplitByBox moves the lines that fit a height
 * into a new instance, leaves the rest here, and can rewrite the paragraphs to match.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
	/// <summary>
	/// Represents formatted content.
	/// </summary>
	public class PdfFormattedContent
	{
		/// <summary>
		/// Paragraphs to lay out; SplitByBox with updateParagraphs removes those whose lines were
		/// all moved out.
		/// </summary>
		private PdfFormattedParagraphCollection paragraphs;
		/// <summary>
		/// Cached wrap result; null until a wrap runs, and after SplitByBox it holds only the lines
		/// that did not fit.
		/// </summary>
		private WrappedLineCollection wrappedLines;
		/// <summary>
		/// Width the cache was built for; -1 means there is no valid wrap, which Height and
		/// ParagraphHeights reject.
		/// </summary>
		private double wrapWidth;
		/// <summary>
		/// Set only on instances returned by SplitByBox.
		/// </summary>
		private bool isSplit;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
		/// </summary>
		public PdfFormattedContent()
		{
			paragraphs = new PdfFormattedParagraphCollection();
			// -1 marks the content as not yet wrapped.
			wrapWidth = -1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
		/// </summary>
		/// <param name="text">The text string.</param>
		public PdfFormattedContent(string text) : this()
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			paragraphs.Add(new PdfFormattedParagraph(text));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public PdfFormattedContent(PdfFormattedContent source)
		{
			paragraphs = new PdfFormattedParagraphCollection();
			for (int i = 0; i < source.paragraphs.Count; i++)
			{
				// Each paragraph is copied through its copy constructor; the wrap cache is not
				// carried over, so the copy must be wrapped again.
				paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
			}

			wrapWidth = -1;
		}

		/// <summary>
		/// Gets the collection of paragraphs contained in the formatted content.
		/// </summary>
		public PdfFormattedParagraphCollection Paragraphs
		{
			get
			{
				return paragraphs;
			}
		}

		/// <summary>
		/// Gets the height of the formatted content.
		/// </summary>
		public double Height
		{
			get
			{
				// wrapWidth stays -1 until a wrap runs, so this check stops wrappedLines from
				// being read before it is built.
				if (wrapWidth < 0)
				{
					throw new InvalidOperationException("The Height property can be read after the Wrap method has been called with a specific width.");
				}

				double height = 0;

				for (int i = 0; i < wrappedLines.Count; i++)
				{
					if (wrappedLines[i].IsFirstLine)
					{
						height += wrappedLines[i].Paragraph.SpacingBefore;
					}

					// The content's first line always counts at full height, even when a split
					// left it mid-paragraph; later lines follow the paragraph's spacing mode.
					// Example: with line height 12, Multiple with LineSpacing 1.5 adds 18, and
					// Exact with LineSpacing 14 adds 14.
					if (i == 0 || wrappedLines[i].IsFirstLine)
					{
						height += wrappedLines[i].Height;
					}
					else
					{
						switch (wrappedLines[i].Paragraph.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								height += wrappedLines[i].Height;
								break;

							case PdfFormattedParagraphLineSpacing.Exact:
								height += wrappedLines[i].Paragraph.LineSpacing;
								break;

							case PdfFormattedParagraphLineSpacing.Multiple:
								height += wrappedLines[i].Height * wrappedLines[i].Paragraph.LineSpacing;
								break;
						}
					}

					// Spacing after is added once, on the paragraph's last line.
					if (wrappedLines[i].IsLastLine)
					{
						height += wrappedLines[i].Paragraph.SpacingAfter;
					}
				}

				return height;
			}
		}

		/// <summary>
		/// Gets the heights of paragraphs contained in the formatted content.
		/// </summary>
		public double[] ParagraphHeights
		{
			get
			{
				if (wrapWidth < 0)
				{
					throw new InvalidOperationException("The ParagraphHeights property can be read after the Wrap method has been called with a specific width.");
				}

				double[] heights = new double[paragraphs.Count];

				int i = -1;
				for (int j = 0; j < wrappedLines.Count; j++)
				{
					if (wrappedLines[j].IsFirstLine || j == 0)
					{
						i++;
						if (wrappedLines[j].IsFirstLine)
						{
							heights[i] += wrappedLines[j].Paragraph.SpacingBefore;
						}
					}

					if (wrappedLines[j].IsFirstLine || j == 0)
					{
						heights[i] += wrappedLines[j].Height;
					}
					else
					{
						switch (wrappedLines[j].Paragraph.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								heights[i] += wrappedLines[j].Height;
								break;

							case PdfFormattedParagraphLineSpacing.Exact:
								heights[i] += wrappedLines[j].Paragraph.LineSpacing;
								break;

							case PdfFormattedParagraphLineSpacing.Multiple:
								heights[i] += wrappedLines[j].Height * wrappedLines[j].Paragraph.LineSpacing;
								break;
						}
					}

					if (wrappedLines[j].IsLastLine)
					{
						heights[i] += wrappedLines[j].Paragraph.SpacingAfter;
					}
				}

				return heights;
			}
		}

		internal WrappedLineCollection WrappedLines
		{
			get
			{
				return wrappedLines;
			}
		}

		internal double WrapWidth
		{
			get
			{
				return wrapWidth;
			}
		}

		internal bool IsSplit
		{
			get
			{
				return isSplit;
			}
		}

		/// <summary>
		/// Slices the formatted content box.
		/// </summary>
		/// <param name="width">The box rectangle width.</param>
		/// <param name="height">The box rectangle height.</param>
		/// <returns>Returns new instance of <see cref="PdfFormattedContent"/> class.</returns>
		public PdfFormattedContent SplitByBox(double width, double height)
		{
			return SplitByBox(width, height, false);
		}

		/// <summary>
		/// Slices the formatted content box.
		/// </summary>
		/// <param name="width">The box rectangle width.</param>
		/// <param name="height">The box rectangle height.</param>
		/// <param name="updateParagraphs">Specifies to slice paragraphs.</param>
		/// <returns>Returns new instance of <see cref="PdfFormattedContent"/> class.</returns>
		public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
		{
			// Rewraps, or reuses the cache when the width matches; this instance keeps whatever
			// lines are not moved below.
			wrappedLines = WrapLines(width);

			if (wrappedLines.Count == 0)
			{
				// Empty content gives null rather than an empty instance.
				return null;
			}

			WrappedLineCollection fittedLines = new WrappedLineCollection();

			int fittedLineCount = CountFittedLines(height);

			// Fitted lines are moved from the front, so this instance keeps only the remainder.
			// Example: with 10 lines and 4 fitting, 6 stay here.
			for (int j = 0; j < fittedLineCount; j++)
			{
				fittedLines.Add(wrappedLines[0]);
				wrappedLines.RemoveAt(0);
			}

			if (updateParagraphs)
			{
				// Drops paragraphs that were fully moved out and rebuilds a partly moved one, so
				// the remainder can be wrapped again on its own.
				TrimSplitParagraphs();
			}

			PdfFormattedContent fittedContent = new PdfFormattedContent();
			// The new instance takes the moved lines as its cache at the same width, so Height
			// works on it without wrapping; its paragraph list stays empty.
			fittedContent.SetWrappedLines(fittedLines, width);
			fittedContent.isSplit = true;

			return fittedContent;
		}

		/// <summary>
		/// Performs word wrap for the text content.
		/// </summary>
		/// <param name="width">The width of a box.</param>
		public void Wrap(double width)
		{
			// The same width keeps the existing cache.
			if (wrapWidth == width)
			{
				return;
			}

			wrappedLines = WrapLines(width);
		}

		/// <summary>
		/// Clears the word wrap state.
		/// </summary>
		public void ClearWordWrapState()
		{
			// Resetting to -1 forces the next wrap to rebuild and makes Height throw until then.
			wrapWidth = -1;
			if (wrappedLines != null)
			{
				wrappedLines.Clear();
			}
		}

		internal void SetWrappedLines(WrappedLineCollection lines, double width)
		{
			wrappedLines = lines;
			wrapWidth = width;
		}

		private void TrimSplitParagraphs()
		{
			// Every line was moved out, so no paragraph remains.
			if (wrappedLines.Count == 0)
			{
				paragraphs.Clear();
				return;
			}

			// Removes leading paragraphs until it reaches the one that owns the first remaining
			// line.
			while (paragraphs.Count > 0)
			{
				if (paragraphs[0] != wrappedLines[0].Paragraph)
				{
					paragraphs.RemoveAt(0);
				}
				else
				{
					break;
				}
			}

			// A paragraph whose first line remains needs no rebuilding.
			if (wrappedLines[0].IsFirstLine)
			{
				return;
			}

			PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
			PdfFormattedParagraph old = wrappedLines[0].Paragraph;

			// Only lines of the partly moved paragraph go into the new paragraph; the first line
			// belonging to a different paragraph ends the loop.
			for (int i = 0; i < wrappedLines.Count; i++)
			{
				if (wrappedLines[i].Paragraph != old)
				{
					break;
				}
				wrappedLines[i].Paragraph = paragraph;
				for (int j = 0; j < wrappedLines[i].Blocks.Count; j++)
				{
					paragraph.Blocks.Add(wrappedLines[i].Blocks[j]);

					PdfFormattedTextBlock textBlock = wrappedLines[i].Blocks[j] as PdfFormattedTextBlock;
					if (textBlock != null)
					{
						// WrapLines trimmed trailing whitespace from line ends, so a space is
						// appended to keep words apart when these blocks are wrapped again.
						if (!textBlock.Text.EndsWith(" "))
						{
							textBlock.Text = textBlock.Text + " ";
						}
					}
				}
			}

			// The remainder continues an earlier paragraph, so it gets no bullet, no first-line
			// indent and no spacing before, but keeps the old line spacing and spacing after.
			paragraph.FirstLineIndent = 0;
			paragraph.Bullet = null;
			paragraph.SpacingBefore = 0;

			paragraph.LineSpacing = old.LineSpacing;
			paragraph.LineSpacingMode = old.LineSpacingMode;
			paragraph.SpacingAfter = old.SpacingAfter;

			paragraph.LeftIndentation = old.LeftIndentation;
			paragraph.RightIndentation = old.RightIndentation;
			paragraph.HorizontalAlign = old.HorizontalAlign;

			// Indents by the bullet's rendered width, so the continuation lines up with the text
			// that followed the bullet.
			if (old.Bullet != null)
			{
				paragraph.LeftIndentation += old.Bullet.RenderWidth;
			}

			// After the loop above, paragraphs[0] is the old paragraph, which the rebuilt one
			// replaces.
			paragraphs.RemoveAt(0);
			paragraphs.Insert(0, paragraph);
		}

		internal WrappedLineCollection WrapLines(double width)
		{
			// Width 0 means reuse the last wrap width, or effectively no limit when there is none.
			if (width == 0)
			{
				if (wrapWidth > 0)
				{
					width = wrapWidth;
				}
				else
				{
					width = 999999;
				}
			}

			// Returns the cached lines when the width is unchanged.
			if (wrapWidth == width)
			{
				return wrappedLines;
			}

			wrapWidth = width;

			int currentLine = 0;

			double lineWidth = width;
			double widthLeft = lineWidth;

			wrappedLines = new WrappedLineCollection();

			bool isLineStart = true;
			List<PdfFormattedWord> lines = null;
			PdfFormattedWord line = null;

			PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();

			// First pass: places each paragraph's words into lines.
			for (int i = 0; i < paragraphs.Count; i++)
			{
				wrappedLines.Add(new WrappedLine());
				wrappedLines[wrappedLines.Count - 1].Paragraph = paragraphs[i];
				wrappedLines[wrappedLines.Count - 1].IsFirstLine = true;

				// Text width is the box width minus both indents and, below, the bullet width.
				// Example: 300 - 20 - 10 = 270.
				lineWidth = width - paragraphs[i].LeftIndentation - paragraphs[i].RightIndentation;

				if (paragraphs[i].Bullet != null)
				{
					lineWidth -= paragraphs[i].Bullet.Width;
					wrappedLines[wrappedLines.Count - 1].Blocks.Add(paragraphs[i].Bullet);
				}

				widthLeft = lineWidth;
				// A positive first-line indent narrows only the first line; a negative one narrows
				// the continuation lines instead.
				if (paragraphs[i].FirstLineIndent >= 0)
				{
					widthLeft -= paragraphs[i].FirstLineIndent;
				}

				wrappedLines[wrappedLines.Count - 1].AvailableWidth = widthLeft;

				isLineStart = true;

				stringLayoutOptions.HorizontalAlign = paragraphs[i].HorizontalAlign;

				lines = paragraphs[i].Words;

				// An empty paragraph still gets one line holding a space, so it takes the font's
				// height.
				if (lines.Count == 0)
				{
					wrappedLines[wrappedLines.Count - 1].Blocks.Add(new PdfFormattedTextBlock(" "));
					wrappedLines[wrappedLines.Count - 1].IsLastLine = true;
				}
				else
				{
					bool hasLineBreak = false;
					for (currentLine = 0; currentLine < lines.Count; currentLine++)
					{
						line = lines[currentLine];

						// Starts a new line when the word overflows the space left, unless it is
						// the paragraph's first word, or when the previous word ended with a
						// newline. Example: on a 100-wide line with words 60 and 50, the 50
						// exceeds the 40 left and opens line two. A first word wider than the line
						// stays and overflows.
						if ((line.Width > widthLeft && currentLine > 0) || hasLineBreak)
						{
							wrappedLines.Add(new WrappedLine());
							wrappedLines[wrappedLines.Count - 1].Paragraph = paragraphs[i];

							widthLeft = lineWidth;
							if (paragraphs[i].FirstLineIndent < 0)
							{
								// Adding a negative indent shrinks continuation lines, which
								// matches the shift ComputeOffset applies to them.
								widthLeft += paragraphs[i].FirstLineIndent;
							}

							wrappedLines[wrappedLines.Count - 1].AvailableWidth = widthLeft;
						}

						PdfFormattedTextBlock newFirstBlock = line.TextBlocks[0];
						PdfFormattedTextBlock newLastBlock = line.TextBlocks[line.TextBlocks.Count - 1];

						// Recorded before trimming, so a newline ending the paragraph's last word
						// still counts.
						hasLineBreak = newLastBlock.Text.EndsWith("\n");

						if (currentLine == lines.Count - 1)
						{
							// Trailing whitespace of the paragraph's last word and leading
							// whitespace of its first word are dropped; the text blocks are
							// changed in place.
							newLastBlock.Text = newLastBlock.Text.TrimEnd('\r', '\n', ' ', '\t');
						}
						if (isLineStart)
						{
							newFirstBlock.Text = newFirstBlock.Text.TrimStart('\r', '\n', ' ', '\t');
						}

						widthLeft = widthLeft - line.Width;
						isLineStart = false;

						WrappedLine newLine = wrappedLines[wrappedLines.Count - 1];
						newLine.Paragraph = paragraphs[i];

						for (int j = 0; j < line.TextBlocks.Count; j++)
						{
							newLine.Blocks.Add(line.TextBlocks[j]);
						}

						newLine.EndsWithLineBreak = hasLineBreak;
					}

					wrappedLines[wrappedLines.Count - 1].IsLastLine = true;
				}
			}

			PdfFormattedBlockCollection currentBlocks = null;

			// Second pass: merges blocks, positions each line and sizes blocks for justification.
			for (int i = 0; i < wrappedLines.Count; i++)
			{
				wrappedLines[i].MergeBlocks();

				wrappedLines[i].Offset = WrappedLine.ComputeOffset(
					wrappedLines[i], width);

				widthLeft = wrappedLines[i].AvailableWidth;

				currentBlocks = wrappedLines[i].Blocks;

				((PdfFormattedTextBlock)currentBlocks[currentBlocks.Count - 1]).Text =
					((PdfFormattedTextBlock)currentBlocks[currentBlocks.Count - 1]).Text.TrimEnd();

				bool[] hasSpaces = new bool[currentBlocks.Count];
				double spaceWidth = 0;

				int firstJustified = 0;

				// A bullet on a paragraph's first line is left out of stretching and keeps its own
				// width.
				if (wrappedLines[i].IsFirstLine && wrappedLines[i].Paragraph.Bullet != null)
				{
					firstJustified = 1;
					wrappedLines[i].Blocks[0].RenderWidth = wrappedLines[i].Blocks[0].Width;
				}

				// Width taken by blocks without spaces is subtracted from the available width;
				// blocks with spaces add their natural width to spaceWidth.
				for (int j = firstJustified; j < currentBlocks.Count; j++)
				{
					hasSpaces[j] = currentBlocks[j].HasSpaces;

					if (!hasSpaces[j])
					{
						widthLeft -= currentBlocks[j].Width;
					}
					else
					{
						spaceWidth += currentBlocks[j].Width;
					}
				}

				for (int j = firstJustified; j < currentBlocks.Count; j++)
				{
					if (hasSpaces[j])
					{
						// The remaining width is shared among the space-containing blocks in
						// proportion to their widths. Example: with 200 available, a 50 block
						// without spaces and space blocks of 60 and 30, 150 is left, so they
						// render at 100 and 50. When no block has spaces this branch never runs,
						// so spaceWidth 0 is never divided by.
						currentBlocks[j].RenderWidth = widthLeft * (currentBlocks[j].Width / spaceWidth);
					}
					else
					{
						currentBlocks[j].RenderWidth = currentBlocks[j].Width;
					}
				}
			}

			return wrappedLines;
		}

		internal int CountFittedLines(double height)
		{
			double over;
			int countFittedLines = CountFittedLines(height, out over);
			return countFittedLines;
		}

		/// <summary>
		/// Counts how many leading lines fit in height, using the same spacing rules as Height;
		/// fittedHeight gets the height up to the last fitted line, without that line's spacing
		/// after.
		/// </summary>
		internal int CountFittedLines(double height, out double fittedHeight)
		{
			int fittedLineCount = 0;
			fittedHeight = 0;

			double tempHeight = 0;
			double includedHeight = 0;

			for (int i = 0; i < wrappedLines.Count; i++)
			{
				tempHeight = 0;

				if (wrappedLines[i].IsFirstLine)
				{
					tempHeight += wrappedLines[i].Paragraph.SpacingBefore;
				}

				if (i == 0 || wrappedLines[i].IsFirstLine)
				{
					tempHeight += wrappedLines[i].Height;
				}
				else
				{
					switch (wrappedLines[i].Paragraph.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							tempHeight += wrappedLines[i].Height;
							break;

						case PdfFormattedParagraphLineSpacing.Exact:
							tempHeight += wrappedLines[i].Paragraph.LineSpacing;
							break;

						case PdfFormattedParagraphLineSpacing.Multiple:
							tempHeight += wrappedLines[i].Height *
								wrappedLines[i].Paragraph.LineSpacing;
							break;
					}
				}

				// A line fits when it and its spacing before stay within height; its spacing after
				// is charged only against later lines. Example: with height 30 and two one-line
				// paragraphs of height 12 with spacing after 4, the first fits at 12 and the
				// second at 16 + 12 = 28, so fittedHeight is 28.
				if (includedHeight + tempHeight <= height)
				{
					fittedHeight = includedHeight + tempHeight;
					fittedLineCount++;

					if (wrappedLines[i].IsLastLine)
					{
						tempHeight += wrappedLines[i].Paragraph.SpacingAfter;
					}

					includedHeight += tempHeight;
				}
				else
				{
					// Stops at the first line that does not fit, so later shorter lines are never
					// taken.
					break;
				}
			}

			return fittedLineCount;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Joins the paragraph strings with CRLF between them.
			string result = "";

			for (int i = 0; i < paragraphs.Count; i++)
			{
				if (i > 0)
				{
					result += "\r\n";
				}

				result += paragraphs[i].ToString();
			}

			return result;
		}
	}
}
