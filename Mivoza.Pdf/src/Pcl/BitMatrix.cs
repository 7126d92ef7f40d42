/*
 * Stores a width by height grid of bits, with each row padded to whole ints so that every row
 * starts on a word boundary. Get, Set and Flip compute y * rowSize + x / 32 without bounds checks.
 * SetRegion fills a rectangle after checking it, and GetRow copies one row into a BitArray word by
 * word.
 */
using System;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Bit matrix stored row by row, with rowSize ints per row and bit x &amp; 0x1F of word x
	/// &gt;&gt; 5 for column x.
	/// </summary>
	internal sealed class BitMatrix
	{
		internal int width;
		internal int height;
		internal int rowSize;
		internal int[] bits;

		internal BitMatrix(int dimension) : this(dimension, dimension)
		{
		}

		internal BitMatrix(int width, int height)
		{
			if ((width < 1) || (height < 1))
			{
				// Both dimensions must be at least 1.
				throw new ArgumentException("Width and Height cannot be less than zero.");
			}
			this.width = width;
			this.height = height;
			// Example: a width of 33 needs 2 ints per row, so a 33 by 10 matrix uses 20 ints.
			int wordsPerRow = width >> 5;
			if ((width & 0x1F) > 0)
			{
				wordsPerRow++;
			}
			this.rowSize = wordsPerRow;
			this.bits = new int[wordsPerRow * height];
		}

		internal bool Get(int x, int y)
		{
			int index = (y * this.rowSize) + (x >> 5);
			return (((this.bits[index] >> (x & 0x1F)) & 1) != 0);
		}

		internal void Set(int x, int y)
		{
			int index = (y * this.rowSize) + (x >> 5);
			this.bits[index] |= 1 << (x & 0x1F);
		}

		internal void Flip(int x, int y)
		{
			int index = (y * this.rowSize) + (x >> 5);
			this.bits[index] ^= 1 << (x & 0x1F);
		}

		internal void Clear()
		{
			for (int i = bits.Length, j = 0; j < i; j++)
			{
				bits[j] = 0;
			}
		}

		internal void SetRegion(int left, int top, int width, int height)
		{
			if ((top < 0) || (left < 0))
			{
				throw new ArgumentException("Left and top must be greater than 0.");
			}
			if ((height < 1) || (width < 1))
			{
				throw new ArgumentException("Height and Width must greater than 1");
			}
			int right = left + width;
			int bottom = top + height;
			// The rectangle covers columns left to right-1 and rows top to bottom-1, and it must
			// lie inside the matrix.
			if ((bottom > this.height) || (right > this.width))
			{
				throw new ArgumentException("Region does not fit the matrix");
			}
			for (int i = top; i < bottom; i++)
			{
				int rowOffset = i * this.rowSize;
				for (int j = left; j < right; j++)
				{
					this.bits[rowOffset + (j >> 5)] |= 1 << (j & 0x1F);
				}
			}
		}

		internal BitArray GetRow(int y, BitArray row)
		{
			// A null or too-short row is replaced by a new one sized to width; otherwise the
			// caller's array is reused and returned.
			if ((row == null) || (row.GetSize() < this.width))
			{
				row = new BitArray(this.width);
			}
			int rowOffset = y * this.rowSize;
			for (int i = 0; i < this.rowSize; i++)
			{
				// Whole words are copied, so the row's last word is overwritten in full, including
				// any bits past width.
				row.SetBulk(i << 5, this.bits[rowOffset + i]);
			}
			return row;
		}

		internal int GetWidth()
		{
			return width;
		}

		internal int GetHeight()
		{
			return height;
		}

		/// <summary>
		/// Returns the width, the same value as GetWidth.
		/// </summary>
		internal int GetDimension()
		{
			return width;
		}

		public string ToText()
		{
			StringBuilder builder = new StringBuilder(height * (width + 1));
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					// Each cell takes two characters: "X " when set and two spaces when clear.
					builder.Append(Get(j, i) ? "X " : "  ");
				}
				builder.Append('\n');
			}
			return builder.ToString();
		}
	}
}
