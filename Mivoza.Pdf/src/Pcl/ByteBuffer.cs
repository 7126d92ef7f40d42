/*
 * Keeps a growable list of bytes whose logical size can be smaller than its array. The
 * parameterless constructor leaves the array null, and the first Append allocates it.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	internal sealed class ByteBuffer
	{
		private const int InitialCapacity = 0x20;
		private byte[] bytes;
		private int size;

		internal ByteBuffer()
		{
			this.bytes = null;
			this.size = 0;
		}

		internal ByteBuffer(int size)
		{
			this.bytes = new byte[size];
			this.size = size;
		}

		internal ByteBuffer(byte[] bytes)
		{
			this.bytes = bytes;
			// Wraps the caller's array itself, so later writes are visible to both.
			this.size = this.bytes.Length;
		}

		internal int Get(int index)
		{
			// Masks with 0xff so that the result falls in 0..255.
			return (this.bytes[index] & 0xff);
		}

		internal void Set(int index, int value)
		{
			this.bytes[index] = (byte) value;
		}

		internal int Size()
		{
			return this.size;
		}

		internal bool IsEmpty()
		{
			return (this.size == 0);
		}

		internal void Append(int value)
		{
			if ((this.size == 0) || (this.size >= this.bytes.Length))
			{
				// Grows to 32 bytes or to twice size, whichever is larger. A size of zero also
				// takes this branch, so a null array gets allocated.
				int capacity = System.Math.Max(InitialCapacity, this.size << 1);
				EnsureCapacity(capacity);
			}
			this.bytes[this.size] = (byte) value;
			this.size++;
		}

		internal void EnsureCapacity(int capacity)
		{
			if ((this.bytes == null) || (this.bytes.Length < capacity))
			{
				byte[] destinationArray = new byte[capacity];
				if (this.bytes != null)
				{
					System.Array.Copy(this.bytes, 0, destinationArray, 0, this.bytes.Length);
				}
				this.bytes = destinationArray;
			}
		}

		internal void CopyFrom(byte[] source, int offset, int count)
		{
			// Replaces the contents with exactly count bytes copied from source starting at
			// offset, discarding the earlier array.
			this.bytes = new byte[count];
			this.size = count;
			for (int i = 0; i < count; i++)
			{
				this.bytes[i] = source[offset + i];
			}
		}
	}
}
