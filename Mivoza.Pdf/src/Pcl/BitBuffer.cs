/*
 * Stores a growable bit sequence packed most-significant-bit first into bytes, with size counting
 * bits. The three append methods all write through AppendBit or AppendByte. AppendByte doubles the
 * byte array whenever it is full, starting from 32 bytes.
 */
using System;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
	internal sealed class BitBuffer
	{
		private const int DefaultSize = 0x20;
		private int size;
		private byte[] bytes;

		internal BitBuffer()
		{
			this.size = 0;
			this.bytes = new byte[DefaultSize];
		}

		internal int GetBit(int index)
		{
			// Only bits below size can be read. Bit 0 is the top bit of byte 0.
			if ((index < 0) || (index >= this.size))
			{
				throw new IndexOutOfRangeException("index");
			}
			int byteValue = this.bytes[index >> 3] & 0xff;
			return ((byteValue >> (7 - (index & 7))) & 1);
		}

		internal int GetSize()
		{
			return this.size;
		}

		internal int GetSizeInBytes()
		{
			return ((this.size + 7) >> 3);
		}

		internal void AppendBit(int bit)
		{
			if ((bit != 0) && (bit != 1))
			{
				throw new ArgumentOutOfRangeException("bit");
			}
			int bitOffset = this.size & 7;
			// At a byte boundary, AppendByte appends a zero byte (growing if needed) and adds
			// 8. Taking the 8 back leaves size pointing at that fresh byte.
			if (bitOffset == 0)
			{
				AppendByte(0);
				this.size -= 8;
			}
			this.bytes[this.size >> 3] = (byte) (this.bytes[this.size >> 3] | ((byte) (bit << (7 - bitOffset))));
			this.size++;
		}

		internal void AppendBits(int value, int numberOfBits)
		{
			// Writes at most 32 bits, taken from the low numberOfBits bits of value, highest bit
			// first. Example: value 0x1A5 with 9 bits at a byte boundary appends byte 0xD2 and
			// then bit 1.
			if ((numberOfBits < 0) || (numberOfBits > DefaultSize))
			{
				throw new ArgumentOutOfRangeException("numberOfBits");
			}
			int bitsLeft = numberOfBits;
			while (bitsLeft > 0)
			{
				if (((this.size & 7) == 0) && (bitsLeft >= 8))
				{
					int byteValue = (value >> (bitsLeft - 8)) & 0xff;
					AppendByte(byteValue);
					bitsLeft -= 8;
				}
				else
				{
					int bit = (value >> (bitsLeft - 1)) & 1;
					AppendBit(bit);
					bitsLeft--;
				}
			}
		}

		internal void AppendBitBuffer(BitBuffer other)
		{
			int otherSize = other.GetSize();
			for (int i = 0; i < otherSize; i++)
			{
				AppendBit(other.GetBit(i));
			}
		}

		internal void Xor(BitBuffer other)
		{
			// Covers only this buffer's used bytes, so other's array must be at least that long.
			int byteCount = (this.size + 7) >> 3;
			for (int i = 0; i < byteCount; i++)
			{
				this.bytes[i] = (byte) (this.bytes[i] ^ other.bytes[i]);
			}
		}

		public string ToBitString()
		{
			StringBuilder builder = new StringBuilder(this.size);
			for (int i = 0; i < this.size; i++)
			{
				if (GetBit(i) == 0)
				{
					builder.Append('0');
				}
				else if (GetBit(i) == 1)
				{
					builder.Append('1');
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns the backing array, which can be longer than GetSizeInBytes bytes.
		/// </summary>
		internal byte[] GetArray()
		{
			return this.bytes;
		}

		private void AppendByte(int value)
		{
			// The array is full when the next byte index equals its length; the replacement is
			// twice as long.
			if ((this.size >> 3) == this.bytes.Length)
			{
				byte[] destinationArray = new byte[this.bytes.Length << 1];
				Array.Copy(this.bytes, 0, destinationArray, 0, this.bytes.Length);
				this.bytes = destinationArray;
			}
			this.bytes[this.size >> 3] = (byte) value;
			this.size += 8;
		}
	}
}
