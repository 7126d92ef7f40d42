/*
 * Holds a fixed-size set of bits packed 32 per int, with bit i stored at position i & 31 of word i
 * >> 5. Get, Set and Flip index straight into bits without checking against size. GetBitArray and
 * SetBulk expose or overwrite whole words. Reverse builds a new word array, and IsRange tests a
 * half-open range word by word with a mask.
 */
using System;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
	internal sealed class BitArray
	{
		internal int[] bits;
		internal int size;

		internal BitArray(int size)
		{
			// Size must be at least 1. MakeArray then allocates one word per 32 bits, rounded up;
			// for example, 33 bits need 2 words.
			if (size < 1)
			{
				throw new ArgumentException("Array size must be greater than 1.");
			}
			this.size = size;
			this.bits = MakeArray(size);
		}

		internal int GetSize()
		{
			return size;
		}

		internal bool Get(int index)
		{
			return ((this.bits[index >> 5] & (1 << (index & 0x1F))) != 0);
		}

		internal void Set(int index)
		{
			this.bits[index >> 5] |= 1 << (index & 0x1F);
		}

		internal void Flip(int index)
		{
			this.bits[index >> 5] ^= 1 << (index & 0x1F);
		}

		/// <summary>
		/// Overwrites the entire word that holds index, so index should be a multiple of 32 for the
		/// value to land on the intended bits.
		/// </summary>
		internal void SetBulk(int index, int value)
		{
			this.bits[index >> 5] = value;
		}

		internal void Clear()
		{
			for (int i = bits.Length, j = 0; j < i; j++)
			{
				bits[j] = 0;
			}
		}

		internal bool IsRange(int start, int end, bool value)
		{
			if (end < start)
			{
				throw new ArgumentException();
			}
			if (end == start)
			{
				return true;
			}
			// From here on, end is inclusive. Example: start 30 and end 34 check bits 30-31 of
			// word 0 and bits 0-1 of word 1.
			end--;
			int firstWord = start >> 5;
			int lastWord = end >> 5;
			for (int word = firstWord; word <= lastWord; word++)
			{
				int firstBit = (word > firstWord) ? 0 : (start & 0x1F);
				int lastBit = (word < lastWord) ? 0x1F : (end & 0x1F);
				int mask;
				if ((firstBit == 0) && (lastBit == 0x1F))
				{
					// The whole word is covered, and -1 has all 32 bits set.
					mask = -1;
				}
				else
				{
					mask = 0;
					for (int i = firstBit; i <= lastBit; i++)
					{
						mask |= 1 << i;
					}
				}
				if ((this.bits[word] & mask) != (value ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the live array rather than a copy, so writes through it change this instance.
		/// </summary>
		internal int[] GetBitArray()
		{
			return bits;
		}

		/// <summary>
		/// Reverses the first size bits: bit i takes the old bit size - 1 - i.
		/// </summary>
		internal void Reverse()
		{
			// Writing into a fresh array keeps the reads of the old bits unaffected by the writes.
			int[] reversedBits = new int[bits.Length];
			int size = this.size;
			for (int i = 0; i < size; i++)
			{
				if (Get(size - i - 1))
				{
					reversedBits[i >> 5] |= 1 << (i & 0x1F);
				}
			}
			bits = reversedBits;
		}

		private static int[] MakeArray(int size)
		{
			int wordCount = size >> 5;
			if ((size & 0x1F) > 0)
			{
				wordCount++;
			}
			return new int[wordCount];
		}

		/// <summary>
		/// Each group of 8 bits is preceded by a space. Set bits show as X and clear bits as a dot.
		/// </summary>
		public string OpenPath()
		{
			StringBuilder builder = new StringBuilder(size);
			for (int i = 0; i < size; i++)
			{
				if ((i & 7) == 0)
				{
					builder.Append(' ');
				}
				builder.Append(Get(i) ? 'X' : '.');
			}
			return builder.ToString();
		}
	}
}
