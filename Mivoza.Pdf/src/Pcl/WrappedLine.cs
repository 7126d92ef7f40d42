/*
 * Describes one laid-out line of formatted content, plus a collection of such lines. A line holds
 * its blocks, the paragraph it belongs to, first and last flags, an available width and a
 * horizontal offset; its height, ascent and width are derived from the blocks each time they are
 * read. ComputeOffset places a line within a box width using the paragraph's indents, bullet and
 * alignment, and MergeBlocks joins adjacent compatible blocks.
 */
using System.Collections.ObjectModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.Pcl
{
	internal class WrappedLine
	{
		private PdfFormattedBlockCollection blocks;
		private bool endsWithLineBreak;
		private bool isFirstLine;
		private bool isLastLine;
		private PdfFormattedParagraph paragraph;
		private double offset;
		private double availableWidth;

		internal WrappedLine()
		{
			blocks = new PdfFormattedBlockCollection();
		}

		internal PdfFormattedBlockCollection Blocks
		{
			get
			{
				return blocks;
			}
		}

		/// <summary>
		/// Returns the tallest block line height, or 0 when there are no blocks.
		/// </summary>
		internal double Height
		{
			get
			{
				double currentLineHeight = 0;
				for (int i = 0; i < blocks.Count; i++)
				{
					currentLineHeight = System.Math.Max(currentLineHeight, blocks[i].LineHeight);
				}
				return currentLineHeight;
			}
		}

		internal double Ascent
		{
			get
			{
				double ascent = 0;

				for (int i = 0; i < blocks.Count; i++)
				{
					ascent = System.Math.Max(ascent, blocks[i].Ascent);
				}

				return ascent;
			}
		}

		/// <summary>
		/// Sums the measured widths of the blocks, not their render widths.
		/// </summary>
		internal double Width
		{
			get
			{
				double width = 0;

				for (int i = 0; i < blocks.Count; i++)
				{
					width += blocks[i].Width;
				}

				return width;
			}
		}

		internal bool EndsWithLineBreak
		{
			get
			{
				return endsWithLineBreak;
			}
			set
			{
				endsWithLineBreak = value;
			}
		}

		internal bool IsFirstLine
		{
			get
			{
				return isFirstLine;
			}
			set
			{
				isFirstLine = value;
			}
		}

		internal bool IsLastLine
		{
			get
			{
				return isLastLine;
			}
			set
			{
				isLastLine = value;
			}
		}

		internal PdfFormattedParagraph Paragraph
		{
			get
			{
				return paragraph;
			}
			set
			{
				paragraph = value;
			}
		}

		internal double Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		internal double AvailableWidth
		{
			get
			{
				return availableWidth;
			}
			set
			{
				availableWidth = value;
			}
		}

		/// <summary>
		/// Returns the x offset from the box's left edge. Example: width 300, left 20, right 10, no
		/// bullet, first-line indent 15, centered, line width 200: lineWidth is 270 and the offset
		/// is 20 + 15 + (270 - 200) / 2 = 70.
		/// </summary>
		internal static double ComputeOffset(WrappedLine line, double width)
		{
			// Continuation lines of a bulleted paragraph skip past the bullet's width; the first
			// line holds the bullet block itself.
			double lineBulletWidth = line.Paragraph.Bullet != null && !line.IsFirstLine ? line.Paragraph.Bullet.Width : 0;
			double lineWidth = width - line.Paragraph.LeftIndentation - line.Paragraph.RightIndentation - lineBulletWidth;
			double widthOffset = line.Paragraph.LeftIndentation + lineBulletWidth;

			if (line.IsFirstLine && line.Paragraph.FirstLineIndent >= 0)
			{
				widthOffset += line.Paragraph.FirstLineIndent;
			}

			// A negative first-line indent shifts continuation lines right by its size.
			if (!line.IsFirstLine && line.Paragraph.FirstLineIndent < 0)
			{
				widthOffset -= line.Paragraph.FirstLineIndent;
			}

			if (line.Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				widthOffset += (lineWidth - line.Width) / 2;
			}
			else if (line.Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				widthOffset += lineWidth - line.Width;
			}

			return widthOffset;
		}

		/// <summary>
		/// Folds each following block into the current one while they can merge, then advances;
		/// after RemoveAt, j already points at the next candidate.
		/// </summary>
		internal void MergeBlocks()
		{
			int i = 0;
			int j = i + 1;

			while (true)
			{
				if (j >= blocks.Count)
				{
					return;
				}

				if (blocks[i].CanMerge(blocks[j]))
				{
					blocks[i].Merge(blocks[j]);
					blocks.RemoveAt(j);
				}
				else
				{
					i++;
					j = i + 1;
				}
			}
		}
	}

	internal class WrappedLineCollection : Collection<WrappedLine>
	{
		internal WrappedLineCollection()
		{
		}

		/// <summary>
		/// Sums raw line heights, without paragraph spacing or line-spacing modes.
		/// </summary>
		internal double TotalHeight
		{
			get
			{
				double totalHeight = 0;

				for (int i = 0; i < Count; i++)
				{
					totalHeight += this[i].Height;
				}

				return totalHeight;
			}
		}
	}
}
